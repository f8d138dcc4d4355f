/*
 * Keeps one EmissionCtrlDeviceManager per project location in a static cache, so a project's
 * emission control devices are read from its equipment database only on the first request. The
 * private constructor points the shared EmissionCtrlDeviceDataManager at that database and keeps
 * the dictionary it loads.
 */
using System.Data.OleDb;
using System.Collections.Generic;

using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.ErrorReporter;
using BelneLia.BatchPlus.Types;
using BelneLia.BatchPlus.Interfaces;

namespace BelneLia.BatchPlus.ApplicationABPD
{
	public class EmissionCtrlDeviceManager
	{
		public SortedDictionary<long, EmissionControlDevice> EmissionCtrlDevices
		{
			get { return m_sdEmissionCtrlDevice; }
		}

		private static SortedDictionary<ABPDProjectNamesLocations, EmissionCtrlDeviceManager> s_EquipmentManagers =
			new SortedDictionary<ABPDProjectNamesLocations, EmissionCtrlDeviceManager>();

		public static EmissionCtrlDeviceManager GetEmissionCtrlDeviceManager(Project prj)
		{
			EmissionCtrlDeviceManager emissCTLDeviceManager = null;
			// A cached manager is returned as it is; its device dictionary is not reloaded.
			if (s_EquipmentManagers.ContainsKey(prj.Locations))
			{
				emissCTLDeviceManager = s_EquipmentManagers[prj.Locations];
				return emissCTLDeviceManager;
			}
			try
			{
				emissCTLDeviceManager = new EmissionCtrlDeviceManager(prj);
				s_EquipmentManagers.Add(prj.Locations, emissCTLDeviceManager);
			}
			catch (OleDbException err)
			{
				ErrorReporter.ErrorReporter.ReportError("EmissionCtrlDeviceManager", 
					ErrorLevel.Critical							, 
					err.Message									,
					false,true,true);
			}
			
			return emissCTLDeviceManager;
		}

		private SortedDictionary<long, EmissionControlDevice> m_sdEmissionCtrlDevice
			= new SortedDictionary<long, EmissionControlDevice>();

		private Project m_prj;
		private EmissionCtrlDeviceManager(Project prj)
		{
			m_prj = prj;
			EmissionCtrlDeviceDataManager emissCTLDeviceDataManager = EmissionCtrlDeviceDataManager.GetEmissionCtrlDeviceDataManagerSingleton();
			// Reassigning DBPath redirects the one shared connection, so building a manager for
			// another project moves the data manager away from any earlier path.
			emissCTLDeviceDataManager.DBPath = prj.Locations.FullPathEquipment;
			m_sdEmissionCtrlDevice = emissCTLDeviceDataManager.LoadEmissionCtrlDevice(null, null);
		}
	}
}
