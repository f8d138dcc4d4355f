/*
 * Holds one shared Project per configured location and checks user-entered names and temperatures.
 * GetProject and GetProjectForImport look up a static cache keyed by the location's contact full
 * path, and they create the Project through the private constructor only on the first request. The
 * constructor takes the project's ID from a static counter, or from the unmanaged host, and gives
 * the project one Settings object. The static validators need no instance, and each returns a bool
 * with a resource message in its out parameter.
 */
namespace BelneLia.BatchPlus.ApplicationABPD
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using ABPDUnmanagedInterface;
    using BelneLia.BatchPlus.Operations;
    using cfg = BelneLia.BatchPlus.Operations.Configuration;
    using BelneLia.BatchPlus.Types;

    public class Project
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through ProjectID.
        /// </summary>
        private int m_lID = 0;

        public bool IsForImport { get { return m_bIsForImport; } }
        private bool m_bIsForImport = false;
        public Settings Settings { get; set; }

        public long StepIDCurrent { get; set; }    // used for step ID creation

        public int ProjectID { get { return m_lID; } }

        public bool IsNewlyCreated { get; set; }

        #region Private members
        /// <summary>
        /// Both factory methods share this cache, so one location path maps to exactly one Project,
        /// whichever method created it first.
        /// </summary>
        static Dictionary<string, Project> sdProjects = new Dictionary<string, Project>();
        /// <summary>
        /// Next ID to hand out, shared by every Project; the constructor increments it after each
        /// creation.
        /// </summary>
        static int seed = 1;
        #endregion

        #region Public Interface
        public static Project GetProject(cfg.ABPDProjectNamesLocations location)
        {
            if (location == null)
            {
                return null;
            }

            string key = location.GetContactFullPath();
            // A Project that already exists is returned unchanged, so a later GetProjectForImport
            // call for the same path still gets a project whose IsForImport is false if GetProject
            // created it.
            if (!sdProjects.ContainsKey(key))
            {
                sdProjects.Add(key, new Project(location, false));
            }
            return sdProjects[key];
        }

        public static Project GetProjectForImport(cfg.ABPDProjectNamesLocations location)
        {
            if (location == null)
            {
                return null;
            }

            string key = location.GetContactFullPath();
            if (!sdProjects.ContainsKey(key))
            {
                sdProjects.Add(key, new Project(location, true));
            }
            return sdProjects[key];
        }

        /// <summary>
        /// In the unmanaged runtime, a non-import project takes its ID from the host and moves the
        /// counter to match. For example, with seed at 1 and the host returning 7, the ID is 7 and
        /// seed becomes 8, so a following import project gets ID 8.
        /// </summary>
        private Project(cfg.ABPDProjectNamesLocations location, bool bIsForImport)
        {
            m_bIsForImport = bIsForImport;

            if (m_bIsForImport)
            {
                m_lID = seed;
            }
            else
            {
                if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
                {
                    m_lID = seed = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.GetProjectIDNumber();
                }
                else
                {
                    m_lID = seed;
                }
            }
            seed++;
            // Set to true here; no code in this class resets it.
            IsNewlyCreated = true;

            Locations = location;

            // only one instance of Settings per project - used by all steps so that settings are global
            Settings = new Settings();
        }
        public Settings GetSettings()
        {
            return Settings;
        }

        public cfg.ABPDProjectNamesLocations Locations { get; private set; }

        public string Path { get { return Locations.Path; } }

        public string Name
        { get { return Locations.Name; } }

        /// <summary>
        /// Each manager property calls the manager's static getter with this project on every
        /// access, instead of storing the manager in a field.
        /// </summary>
        public MaterialManager MaterialManager { get { return MaterialManager.GetMaterialManager(this); } }

        public EquipmentManager EquipmentManager { get { return BelneLia.BatchPlus.ApplicationABPD.EquipmentManager.GetEquipmentManager(this); } }

        public EmissionCtrlDeviceManager EmissionControlDeviceManager
        {
            get { return EmissionCtrlDeviceManager.GetEmissionCtrlDeviceManager(this); }
        }

        public ReactionSetManager ReactionSetManager
        {
            get { return BelneLia.BatchPlus.ApplicationABPD.ReactionSetManager.GetReactionSetManager(this); }
        }

        /// <summary>
        /// Builds the file name from the location name, so the name "Plant" gives "Plant.wc".
        /// </summary>
        public string FileName { get { return Name + ".wc"; } }

        /// <summary>
        /// Validate File name for Special Characters
        /// </summary>
        /// <param name="name">File name</param>        
        /// <param name="msg">out msg</param>
        public static bool HasSpecialCharacters(ref string name, out string msg)
        {
            msg = "";
            // Null or empty names count as having no special characters, and msg stays empty.
            if (string.IsNullOrEmpty(name))
                return false;

            char[] arr_special_symbols = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            // Returns true as soon as any one of these path-reserved characters appears, and msg
            // then holds the localized info text.
            if (name.IndexOfAny(arr_special_symbols) == -1)
                return false;

            msg = cfg.ResourceKey.GetString("SpecialCharactersInfoMsg");

            name.Trim(arr_special_symbols);
            return true;
        }

        /// <summary>
        /// The unit match ignores case, so "c" and "C" use the same range. Bounds are inclusive, so
        /// 800 °C passes and 800.1 °C fails. An unrecognized unit returns false with msg still
        /// empty.
        /// </summary>
        public static bool CheckValidRangeTemp(double Temperature, string TemperatureUnit, out string msg)
        {
            msg = "";
            if ((string.Compare(TemperatureUnit, "C", true) == 0) && (Temperature >= -200 && Temperature <= 800))
                return true;
            else if (string.Compare(TemperatureUnit, "C", true) == 0)
            {
                msg = cfg.ResourceKey.GetString("CValidTemperatureRange");
                return false;
            }
            else if ((string.Compare(TemperatureUnit, "F", true) == 0) && (Temperature >= -418 && Temperature <= 1472))
                return true;
            else if (string.Compare(TemperatureUnit, "F", true) == 0)
            {
                msg = cfg.ResourceKey.GetString("FValidTemperatureRange");
                return false;
            }
            else if ((string.Compare(TemperatureUnit, "K", true) == 0) && (Temperature >= 23.15 && Temperature <= 1073.15))
                return true;
            else if (string.Compare(TemperatureUnit, "K", true) == 0)
            {
                msg = cfg.ResourceKey.GetString("KValidTemperatureRange");
                return false;
            }
            else if ((string.Compare(TemperatureUnit, "R", true) == 0) && (Temperature >= 41.67 && Temperature <= 1931.67))
                return true;
            else if (string.Compare(TemperatureUnit, "R", true) == 0)
            {
                msg = cfg.ResourceKey.GetString("RValidTemperatureRange");
                return false;
            }
            else
                return false;
        }

        public static bool ResourceDlgTempValidation(double Temperature, string TemperatureUnit, out string msg)
        {
            msg = "";
            // Outside the unmanaged runtime there is no conversion callback, so every temperature
            // is accepted.
            if (!(ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment))
                return true;

            double val = 0;
            if (!String.IsNullOrEmpty(TemperatureUnit))
            {
                // The temperature is converted to the host's internal unit, and that internal
                // value alone decides the result below.
                double dSearchTemperature = ABPDUnmanagedInterface.ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.ConversionUserToInternal(TemperatureUnit, Temperature, 1.0, 1.0);

                // The error message is built in advance with the user-unit value that matches
                // internal zero. For K, zero is used directly without a conversion call.
                if (string.Compare(TemperatureUnit, "C", true) == 0)
                { 
                    val = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.ConversionInternalToUser("C", 0.0, 1.0, 1.0);
                    msg = cfg.ResourceKey.GetFormattedString("InvalidTeperatureForUnit", val.ToString());
                }
                else if (string.Compare(TemperatureUnit, "F", true) == 0)
                { 
                    val = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.ConversionInternalToUser("F", 0.0, 1.0, 1.0);
                    msg = cfg.ResourceKey.GetFormattedString("InvalidTeperatureForUnit", val.ToString());
                }
                else if (string.Compare(TemperatureUnit, "K", true) == 0)
                {
                    val = 0;
                    msg = cfg.ResourceKey.GetFormattedString("InvalidTeperatureForUnit", val.ToString());
                }
                else if (string.Compare(TemperatureUnit, "R", true) == 0)
                {
                    val = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.ConversionInternalToUser("R", 0.0, 1.0, 1.0);
                    msg = cfg.ResourceKey.GetFormattedString("InvalidTeperatureForUnit", val.ToString());
                }

                // Internal values of zero or more pass and clear the prepared message. A
                // recognized unit below zero keeps its message. A non-empty but unrecognized unit
                // still gets the sign check, but with an empty msg.
                if (dSearchTemperature >= 0)
                {
                    msg = "";
                    return true;
                }

                return false;
            }
            else
            {
                // A null or empty unit is rejected before any conversion is attempted.
                msg = cfg.ResourceKey.GetString("TemperatureUOMEmpty");
                return false;
            }
        }
        #endregion
    }
}
