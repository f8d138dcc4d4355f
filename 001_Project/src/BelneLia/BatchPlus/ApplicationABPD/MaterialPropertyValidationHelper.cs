/*
 * Answers whether a property of a material type needs a value by looking the pair up in a fixed
 * table that the static constructor fills once.
 */
using System;
using System.Collections.Generic;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public class MaterialPropertyValidationHelper
    {
        private static Dictionary<long, List<long>> dictionary;
        static MaterialPropertyValidationHelper()
        {
            dictionary = new Dictionary<long, List<long>>(); 
            List<long> lstProps = new List<long>();
            lstProps.Add(906);
            lstProps.Add(904);
            dictionary.Add(4, lstProps);
        }

        public static bool NeedValue(long materialType, long propertyID)
        {
            bool result = false;
            // Unlisted material types return false, so only type 4 with property 906 or 904 yields
            // true.
            if (dictionary.ContainsKey(materialType))
            {
                result = dictionary[materialType].Contains(propertyID);
            }
            return result;
        }
    }
}
