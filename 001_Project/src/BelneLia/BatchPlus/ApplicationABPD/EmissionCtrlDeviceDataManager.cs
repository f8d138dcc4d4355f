/*
 * Reads emission control device rows from an OLE DB table into a dictionary keyed by equipment ID,
 * pairing each row with an Equipment the caller already loaded. One shared instance owns the only
 * connection: assigning DBPath replaces it, and each load opens it for one table read and closes
 * it in its finally block. Until DBPath is set, the loads return an empty result or false.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;

using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.ErrorReporter;
using BelneLia.BatchPlus.Types;


namespace BelneLia.BatchPlus.ApplicationABPD
{
	public class EmissionCtrlDeviceDataManager
	{
		public string DBPath
		{
			get
			{
				return m_Path;
			}

			set
			{
				m_Path = value;
				if (m_Connection != null)
					m_Connection.Close();

				m_Connection =
					SQLCommandAdapter.CreateConnection(DBPath);
			}
		}
		private string m_Path = "";

		/// <summary>
		/// Created on first request by the getter below; with the private constructor this is the
		/// only instance, so every caller shares one path and one connection.
		/// </summary>
		private static EmissionCtrlDeviceDataManager m_Singleton;

		private EmissionCtrlDeviceDataManager()
		{
		}

		public static EmissionCtrlDeviceDataManager GetEmissionCtrlDeviceDataManagerSingleton()
		{
			if (m_Singleton == null)
			{
				m_Singleton = new EmissionCtrlDeviceDataManager();
			}
			return m_Singleton;
		}

		private OleDbConnection m_Connection;

		#region Internal Methods

		public SortedDictionary<long, EmissionControlDevice> LoadEmissionCtrlDevice(SortedDictionary<long, Equipment> sdEquipment, SortedDictionary<long, Utility> sdUtility)
		{
			//Create empty empty emission control device list
			SortedDictionary<long, EmissionControlDevice> emissionCDList = new SortedDictionary<long, EmissionControlDevice>();
			if (m_Connection == null)
				return emissionCDList;

			m_Connection.Open();
			OleDbCommand command = SQLCommandAdapter.CreateCommand(m_Connection,
				"TblEmissionControlDevice",
				CommandType.TableDirect,
				null);
			OleDbDataReader dataReader = null;
            
			try
			{
				//Read Data from TblEmissionControlDevice
				dataReader = command.ExecuteReader();
				int nIndex_EquipmentID = dataReader.GetOrdinal("EquipmentID");
				int nIndex_MultipleUse = dataReader.GetOrdinal("MultipleUse");

				while (dataReader.Read())
				{
					EmissionControlDevice emissionCD = new EmissionControlDevice();						
					long ID = (long)(dataReader.GetInt32(nIndex_EquipmentID));

					//Set the Device
					Equipment device = null;
					// Rows whose EquipmentID has no entry in sdEquipment are skipped, so the
					// result holds only devices whose equipment is already known. Example: rows
					// for IDs 3 and 8 against an sdEquipment holding only 3 yield one entry, keyed
					// 3.
					if (sdEquipment.TryGetValue(ID, out device))
					{
						emissionCD.Device = device;
						//set isMulipleUse
						emissionCD.IsMulipleUse = dataReader.GetBoolean(nIndex_MultipleUse);

						// Add throws ArgumentException if two rows carry the same EquipmentID;
						// only OleDbException is caught below, but the finally block still closes
						// the reader and connection.
						emissionCDList.Add(device.EquipmentID, emissionCD);
					}
				}
			}
			catch (OleDbException err)
			{
				ErrorReporter.ErrorReporter.ReportError("EmissionCtrlDeviceDataManager"	,
					ErrorLevel.Critical							,
					err.Message									,
					false,true,true);
				// On a database error the entries read before the failure are returned, not an
				// empty dictionary.
				return emissionCDList;
			}
			finally
			{
				if (dataReader != null)
					dataReader.Close();

				m_Connection.Close();
			}
			return emissionCDList;
		}

		private bool LoadFlashECDDetail(SortedDictionary<long, EmissionControlDevice> sdEmissionCD, SortedDictionary<long, Utility> sdUtility)
		{
			if (m_Connection == null)
				return false;

			m_Connection.Open();
			OleDbCommand command = SQLCommandAdapter.CreateCommand(m_Connection,
				"TblECDFlashDetail",
				CommandType.TableDirect,
				null);

			OleDbDataReader dataReader = null;
            
			try
			{
				dataReader = command.ExecuteReader();
				int nIndex_EquipmentID = dataReader.GetOrdinal("EquipmentID");

				while (dataReader.Read())
				{
					FlashEmissionDevice flashEmissionCD = new FlashEmissionDevice();
					
					long ID = (long)(dataReader.GetInt32(nIndex_EquipmentID));

					//Set the Device
					EmissionControlDevice emissionCD = null;
					// Only IDs already in sdEmissionCD are upgraded: the plain entry is replaced
					// in place by a FlashEmissionDevice copying its Device and IsMulipleUse, so
					// this must run after LoadEmissionCtrlDevice has filled the dictionary.
					if (sdEmissionCD.TryGetValue(ID, out emissionCD))
					{
						flashEmissionCD.Device = emissionCD.Device;
						flashEmissionCD.IsMulipleUse = emissionCD.IsMulipleUse;
						
						sdEmissionCD[ID] = flashEmissionCD;
					}
				}
			}
			catch (OleDbException err)
			{
				ErrorReporter.ErrorReporter.ReportError("EmissionCtrlDeviceDataManager"	,
					ErrorLevel.Critical							,
					err.Message									,
					false,true,true);
				return false;
			}
			finally
			{
				if (dataReader != null)
					dataReader.Close();
				m_Connection.Close();
			}
			return true;
		}

		private bool LoadPercentECDDetail( SortedDictionary<long, EmissionControlDevice> emissionCDList)
		{			
			return true;
		}

		#endregion
	}
}
