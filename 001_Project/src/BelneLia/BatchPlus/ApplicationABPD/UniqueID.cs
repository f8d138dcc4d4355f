using System;

using BelneLia.BatchPlus.Types;
using BelneLia.BatchPlus.Operations.Configuration;

namespace BelneLia.BatchPlus.ApplicationABPD
{
	/// <summary>
	/// All IDs are hashes of new GUID strings. They are random, and uniqueness is not checked
	/// against stored data.
	/// </summary>
	public class UniqueID
	{
		
		#region ID Generation Methods
		/// <summary>
		/// Returns a GUID in a string format.
		/// </summary>
		public static string GetGloballyUniqueID()
		{
			Guid uniqueId = System.Guid.NewGuid();
			// The result is the GUID wrapped in braces, for example "{xxxxxxxx-...}".
			return "{" + uniqueId + "}";
		}

		/// <summary>
		/// Return a unique material id outside the range [10000, 40000)
		/// </summary>
		public static int GetUniqueMaterialID()
		{
			int ret;
			do
			{
				// The loop repeats until the value is neither of the reserved values nor in
				// [10000, 40000).
				ret = GetGloballyUniqueID().GetHashCode();
			} while (ret == UIGeneralSettings.UniqueID_None ||
					ret == UIGeneralSettings.UniqueID_SensitiveValue || ( ret < 40000 && ret >= 10000) );

			return ret;
		}

		/// <summary>
		/// Return a unique equipment id
		/// </summary>
		public static int GetUniqueEquipmentID()
		{
			int ret;
			do
			{
				// The range (100000, 1000000] is excluded, and negative values are allowed.
				ret = GetGloballyUniqueID().GetHashCode();
			} while (ret == UIGeneralSettings.UniqueID_None ||
					ret == UIGeneralSettings.UniqueID_SensitiveValue ||
					(ret > 100000 && ret <= 1000000));

			return ret;
		}

        /// <summary>
        /// Return a unique packaging material id
        /// </summary>
        public static int GetUniquePackagingMaterialID()
        {
            int ret;
            do
            {
                // Values in (0, 100000] are excluded.
                ret = GetGloballyUniqueID().GetHashCode();
            } while (ret == UIGeneralSettings.UniqueID_None ||
                    ret == UIGeneralSettings.UniqueID_SensitiveValue ||
                    (ret > 0 && ret <= 100000));

            return ret;
        }

        /// <summary>
		/// Return a unique materialPropertyID
		/// </summary>
		public static int GetUniqueHashID()
		{
			// No reserved values are filtered out, so this can return UniqueID_None.
			int ret = GetGloballyUniqueID().GetHashCode();
			return ret;
		}



		/// <summary>
		/// Return a unique calendar id
		/// </summary>
		public static int GetUniqueCalendarID()
		{
			int ret;
			do
			{
				ret = GetGloballyUniqueID().GetHashCode();
			}  while (ret == UIGeneralSettings.UniqueID_None ||
						ret == UIGeneralSettings.UniqueID_SensitiveValue ||
						(ret > 0 && ret <= 100000));

            return ret;
        }

	    public static int GetUniqueStepID()
	    { 
	        int nStepID;
	        do
	        {
	            // Requiring an absolute value of at least 10000 guarantees at least five digits
	            // before trimming.
	            nStepID = GetGloballyUniqueID().GetHashCode();
	        } while (Math.Abs(nStepID) <= 9999);

	        // Always ensure that ID is 4 digit positive number.
	        nStepID = Math.Abs(nStepID);
	        // Find the exact count of the digits
	        long numNotZeroCount = nStepID;
	        int digitsCount = 0;
	        // For example, 1234567 has 7 digits. With DigitsInStepIDCount of 4, three divisions
	        // give 1234. If DigitsInStepIDCount is greater than or equal to digitsCount, the loop
	        // does not end properly.
	        while (numNotZeroCount > 0)
	        {
	            numNotZeroCount = numNotZeroCount / 10;
	            digitsCount++;
	        }
	        // Remove extra digits
	        for (int i = digitsCount; i != UIGeneralSettings.DigitsInStepIDCount; i--)
	        {
	            nStepID = nStepID/10;
	        }

	        return nStepID;
	    }

        /// <summary>
        /// Return a unique id
        /// </summary>
        public static int GetUniqueAreaID()
        {
            int ret;
            do
            {
                // Any sign and magnitude is accepted. Only the two reserved values are rejected.
                ret = GetGloballyUniqueID().GetHashCode();
            } while (ret == UIGeneralSettings.UniqueID_None ||
                    ret == UIGeneralSettings.UniqueID_SensitiveValue);


            return ret;
        }
		#endregion

	}
}
