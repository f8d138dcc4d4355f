/*
 * Loads a component assembly from the application's startup folder, creates the type in it that
 * implements IUserComponentModule, and exposes that module's named data banks as
 * UserEquipmentDataBank objects. One shared instance is handed out, and UnInitialize shuts the
 * module down so the next singleton request loads it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using BelneLia.BatchPlus.ErrorReporter;
using BelneLia.BatchPlus.Interfaces;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public class UserEquipmentDataManager
    {
        /// <summary>
        /// Creating the instance runs Initialize once. The flag check then retries it, so a missing
        /// or failing component is tried again on each call until it loads, and again after
        /// UnInitialize.
        /// </summary>
        public static UserEquipmentDataManager GetUserEquipmentDataManagerSingleton()
        {
            if (m_Singleton == null)
            {
                m_Singleton = new UserEquipmentDataManager();
                m_Singleton.Initialize();
            }

            if (m_Singleton.m_bUnintialized)
            {
                m_Singleton.Initialize();
            }

            return m_Singleton;
        }

        private UserEquipmentDataManager() { }
        private static UserEquipmentDataManager m_Singleton;

        /// <summary>
        /// Stays true until Initialize completes every step, and is set back to true by
        /// UnInitialize.
        /// </summary>
        bool m_bUnintialized = true;

        //get user equipment component module
        private bool Initialize()
        {
            try
            {
                string sFileName = Application.StartupPath + "." + "\\UserEquipmentComponent.dll";
                if (!File.Exists(sFileName))
                {
                    // Returns with the flag still set, so the load is retried on the next
                    // singleton request.
                    return false;
                }

                Assembly ass = Assembly.LoadFrom(sFileName);

                Type[] types = ass.GetTypes();
                Type baseType = typeof(IUserComponentModule);
                // Every matching type is instantiated. If several match, the one found last is
                // kept.
                foreach (Type ty in types)
                {
                    Type[] interfaceTypes = ty.GetInterfaces();
                    foreach (Type interfaceTy in interfaceTypes)
                    {
                        if (interfaceTy == baseType)
                        {
                            m_userComponentModule = (IUserComponentModule)Activator.CreateInstance(ty);
                        }
                    }
                }

                if (m_userComponentModule == null)
                {
                    return false;
                }

                // The flag is cleared only after the module's own Initialize returns without
                // throwing.
                m_userComponentModule.Initialize();
                m_bUnintialized = false;
            }
            catch (Exception ex)
            {
                // Failures are reported rather than rethrown, which leaves the flag set.
                ErrorReporter.ErrorReporter.ReportError("Initialize user equipment component", ErrorLevel.Error,
                    ex.ToString(), false, false, true);
                return false;
            }

            return true;
        }

        IUserComponentModule m_userComponentModule = null;

        /// <summary>
        /// Returns an empty list when no module is loaded. Names whose bank is null are skipped.
        /// </summary>
        public List<EquipmentDataBank> GetDataBank()
        {
            List<EquipmentDataBank> databanks = new List<EquipmentDataBank>();

            if (m_userComponentModule != null)
            {
                foreach (string name in m_userComponentModule.GetDataBankNames())
                {
                    IDataBank databank = m_userComponentModule.GetDataBank(name);
                    if (databank != null)
                    {
                        databanks.Add(new UserEquipmentDataBank(name, databank));
                    }
                }
            }

            return databanks;
        }

        public void UnInitialize()
        {
            try
            {
                if (m_userComponentModule != null)
                {
                    m_userComponentModule.UnInitialize();
                    // With the reference cleared, GetDataBank returns an empty list until the
                    // module is loaded again.
                    m_userComponentModule = null;
                }

                m_bUnintialized = true;
            }
            catch (Exception ex)
            {
                ErrorReporter.ErrorReporter.ReportError("UnInitialize user equipment component", ErrorLevel.Error,
                    ex.ToString(), false, false, true);
            }
        }
    }
}
