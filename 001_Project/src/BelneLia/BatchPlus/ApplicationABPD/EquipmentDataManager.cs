/*
 * Reads and writes one OLE DB database at a time. It covers equipment records, equipment classes
 * and their properties, plants, areas, buildings, factories and materials of construction, all
 * through one connection held by the single instance that GetEquipmentDataManagerSingleton
 * returns. Setting DBPath or DBPathCatalog replaces that connection. Most public methods then open
 * it, run their queries and close it again, so two calls must never run at the same time. Built-in
 * classes and properties come from XML resources embedded in the assembly, and custom ones come
 * from database tables. The property and choice dictionaries must be loaded first, because the
 * class and equipment loaders link their rows to those shared objects. Writes go through private
 * Insert, Update and Delete helpers that run inside the caller's transaction and use positional
 * parameters built by the GenerateParameters overloads.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Text;
using Configuration = BelneLia.BatchPlus.Operations.Configuration;
using System.Xml;
using System.IO;
using System.Reflection;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// Instances come only from GetEquipmentDataManagerSingleton, so a path set by one caller
    /// changes the database that every other caller of this class reads and writes.
    /// </summary>
    public class EquipmentDataManager
    {
        #region Member Variables
        /// <summary>
        /// Stays null until the first call to GetEquipmentDataManagerSingleton creates the
        /// instance; after that the same object is handed out on every call.
        /// </summary>
        static EquipmentDataManager m_Singleton  = null;   
    
        // XML paths within assembly
        private const string PropertyDropDownLoaction = "BelneLia.BatchPlus.Application.EquipmentDAL.EquipmentPropertyDropDown.xml";
        private const string PropertyLocation         = "BelneLia.BatchPlus.Application.EquipmentDAL.EquipmentProperty.xml";
        private const string EquipmentDropDownLocation = "BelneLia.BatchPlus.Application.EquipmentDAL.EquipmentDropDown.xml";
        private const string ClassLocation            = "BelneLia.BatchPlus.Application.EquipmentDAL.TypeEquipment.xml";
        private const string ClassAssociationLocation = "BelneLia.BatchPlus.Application.EquipmentDAL.TypeEquipmentPropertyAssociation.xml";

        /// <summary>
        /// The one connection that every database method uses. It is null until DBPath or
        /// DBPathCatalog is set, which is why most loaders test it first and return an empty result
        /// or false. The methods that take a connection and transaction as arguments are handed
        /// this same object by their public callers.
        /// </summary>
        OleDbConnection m_Connection;
        /// <summary>
        /// Setting the path stores it and swaps in a new writable connection from CreateConnection.
        /// The previous connection, if any, is closed before being dropped.
        /// </summary>
        public string DBPath
        {
            get { return m_Path; }
            set
            {
                m_Path = value;
                if (m_Connection != null)
                {
                    m_Connection.Close();
                }
                // Built from the getter, which returns the m_Path value just stored, so the
                // assignment above has to come first.
                m_Connection = Configuration.SQLCommandAdapter.CreateConnection(DBPath);
            }
        }

        /// <summary>
        /// Works like DBPath but builds the connection with CreateReadOnlyConnection. Both
        /// properties share m_Path and m_Connection, so whichever was set last decides the database
        /// and the access mode for every method. The catalog loaders read the Catalog-prefixed
        /// tables through this same connection.
        /// </summary>
        public string DBPathCatalog
        {
            get { return m_Path; }
            set
            {
                m_Path = value;
                if (m_Connection != null)
                {
                    m_Connection.Close();
                }
                m_Connection = Configuration.SQLCommandAdapter.CreateReadOnlyConnection(DBPath);
            }
        }
        /// <summary>
        /// Backing field for both path properties; their getters return the same value.
        /// </summary>
        string m_Path = "";

        #endregion

        /// <summary>
        /// Private, so new instances cannot be created outside this class and all callers share the
        /// one connection.
        /// </summary>
        private EquipmentDataManager()
        {
        }
        /// <summary>
        /// Creates the instance on the first call and returns it on every later call. A freshly
        /// created instance has no connection until one of the path properties is set, so loaders
        /// called before that return empty results.
        /// </summary>
        public static EquipmentDataManager GetEquipmentDataManagerSingleton()
        {
            if (m_Singleton == null)
            {
                m_Singleton = new EquipmentDataManager();
            }
            return m_Singleton;
        }

        #region Catalog Related

        /// <summary>
        /// Load all equipments in the catalog. Some of the information necessary
        /// for import/export(in ABPD).
        /// </summary>
        /// <returns>
        /// Returns a dictionary of equipments where the key is equipmentID
        /// </returns>
        public SortedDictionary<long, Equipment> LoadCatalogAllEquipments()
        {
            // Keyed by catalog equipment ID. It is returned empty when there is no connection, and
            // partly filled when a database error stops the read partway through.
            SortedDictionary<long, Equipment> equipments = new SortedDictionary<long, Equipment>();

            if (m_Connection == null)
            {
                return equipments;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();

                // Only property IDs 1 and 65 are joined in. Each catalog equipment therefore
                // yields one row when it has neither property, and one row per matching property
                // otherwise.
                string prop1 = string.Format("{0}.{1} = {2}", "CatalogEquipmentProperty", "EquipmentPropertyID", 1);
                string prop2 = string.Format("{0}.{1} = {2}", "CatalogEquipmentProperty", "EquipmentPropertyID", 65);
                // Table-qualified ID columns are used because both joined tables have a
                // CatalogEquipmentID column, and an unqualified name would be ambiguous in the
                // join condition.
                string commonEqID = string.Format("{0}.{1}", "CatalogEquipmentCommon", "CatalogEquipmentID");
                string propEqID = string.Format("{0}.{1}", "CatalogEquipmentProperty", "CatalogEquipmentID");
                // Expanded, the statement reads: select CatalogEquipmentCommon.CatalogEquipmentID
                // AS CatalogEquipmentID, CatalogEquipmentName, EquipmentClassID,
                // EquipmentPropertyID, DoubleValue, ValueUOM, TextValue from
                // CatalogEquipmentCommon left join CatalogEquipmentProperty on
                // (CatalogEquipmentCommon.CatalogEquipmentID =
                // CatalogEquipmentProperty.CatalogEquipmentID and
                // (CatalogEquipmentProperty.EquipmentPropertyID = 1 or
                // CatalogEquipmentProperty.EquipmentPropertyID = 65)). The property filter sits in
                // ON rather than WHERE so that equipment without either property still returns a
                // row with null property columns. The alias lets GetOrdinal find the ID column by
                // its plain name.
                string sql = string.Format("select {0} AS {1}, {2}, {3}, {4}, {5}, {6}, {7} from {8} left join {9} on ({10} = {11} and ({12} or {13}))",
                    commonEqID, "CatalogEquipmentID", "CatalogEquipmentName", "EquipmentClassID", "EquipmentPropertyID", "DoubleValue","ValueUOM", "TextValue",
                    "CatalogEquipmentCommon", 
                    "CatalogEquipmentProperty",
                    commonEqID, propEqID, prop1, prop2);

                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                // Ordinals are looked up once before the loop and reused for every row, instead of
                // resolving column names on each read.
                int tagOrdinal = reader.GetOrdinal("CatalogEquipmentName");
                int idOrdinal = reader.GetOrdinal("CatalogEquipmentID");
                int classOrdinal = reader.GetOrdinal("EquipmentClassID");
                int propOrdinal = reader.GetOrdinal("EquipmentPropertyID");
                int numOrdinal = reader.GetOrdinal("DoubleValue");
                int uomOrdinal = reader.GetOrdinal("ValueUOM");
                int strOrdinal = reader.GetOrdinal("TextValue");

                // One box is reused for every GetValue call, and each call overwrites it. Every
                // value therefore has to be used before the next GetValue runs.
                object obj = new object();

                while (reader.Read())
                {
                    Configuration.SQLHelper.GetValue(reader, idOrdinal, ref obj);
                    // Convert.ToInt64 accepts any boxed integer type, so the ID does not depend on
                    // the exact column type the provider returns.
                    long id = Convert.ToInt64(obj);

                    Configuration.SQLHelper.GetValue(reader, classOrdinal, ref obj);
                    long classID = Convert.ToInt64(obj);

                    Equipment eq = null;
                    // A second row for the same ID reuses the Equipment made for the first row.
                    // Example: ID 7 having both property 1 and property 65 gives two rows. The
                    // first creates Equipment(7, classID), and the second only adds its property.
                    if( !equipments.TryGetValue(id, out eq) )
                    {
                        eq = new Equipment(id, classID);
                        equipments[eq.EquipmentID] = eq;
                    }

                    Configuration.SQLHelper.GetValue(reader, tagOrdinal, ref obj);
                    // Set again on every row of the same equipment; all of those rows carry the
                    // same name from the common table, so the repeated assignment gives the same
                    // result.
                    eq.EquipmentName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, propOrdinal, ref obj);
                    // A null property ID marks a row where the left join found neither property.
                    // That equipment is kept in the result with no properties added.
                    if (obj != null)
                    {
                        EquipmentProperty property = new EquipmentProperty();
                        // The definition comes from the shared
                        // EquipmentManager.BPTypeEquipmentProperty table. The (int) cast unboxes,
                        // so it only works when the column value arrives boxed as an Int32.
                        property.Property = EquipmentManager.BPTypeEquipmentProperty[(int)obj];
                        
                        Configuration.SQLHelper.GetValue(reader, uomOrdinal, ref obj);
                        property.UOM = (String)obj;

                        // String-typed properties read TextValue. Every other type reads
                        // DoubleValue and keeps it as text through ToString, so a stored 2.5 ends
                        // up in Value as a string.
                        if (property.Property.Type == TypeValues.STRING)
                        {
                            Configuration.SQLHelper.GetValue(reader, strOrdinal, ref obj);
                            property.Value = (String)obj;
                        }
                        else
                        {
                            Configuration.SQLHelper.GetValue(reader, numOrdinal, ref obj);
                            property.Value = obj != null ? obj.ToString() : null;
                        }

                        // Dictionary Add throws ArgumentException if the same property ID arrives
                        // twice for one equipment. That exception is not an OleDbException, so it
                        // leaves this method after the finally block has closed the reader and the
                        // connection.
                        eq.Properties.Add(property.Property.PropertyID, property);
                    }
                }
            }
            catch (OleDbException e)
            {
                // The error is reported, and whatever equipment was gathered before the failure is
                // returned.
                ErrorReporter.ErrorReporter.ReportError("CatalogEquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return equipments;
            }
            finally
            {
                // The reader is closed before the connection, and only if ExecuteReader got far
                // enough to assign it.
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            return equipments;
        }

        /// <summary>
        /// Fill properties for the equipments with the given ids.
        /// Nothing is filled if the input ids array is null or empty.
        /// </summary>
        /// <param name="sdEquipment"></param>
        /// <param name="typeEquipmentLst"></param>
        /// <param name="idArray"></param>
        /// <returns></returns>
        public void FillAllProperties(SortedDictionary<long, Equipment> sdEquipment,  SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst, params long[] IDArray)
        {
            // Returns without touching the connection when the equipment dictionary is null or
            // empty, as well as when no IDs are given.
            if ((sdEquipment == null) || (sdEquipment.Count == 0) || (IDArray == null) || (IDArray.Length == 0))
                return;

            try
            {
                // Opened here and held open for both helpers, which run their queries on an
                // already open connection and never open or close it themselves.
                m_Connection.Open();
                // Common columns are applied first, then property rows. For any property ID that
                // both steps supply, the row from ActualEquipmentProperty overwrites the entry the
                // common step created.
                LoadEquipmentCommonPropertyWhenConnectionOpen(sdEquipment, IDArray);
                LoadActualEquipmentPropertyWhenConnectionOpen(sdEquipment, typeEquipmentLst, IDArray);
            }
            catch (OleDbException e)
            {
                // The report title is looked up from the Database resource key, unlike the other
                // handlers, which pass a fixed class name.
                ErrorReporter.ErrorReporter.ReportError(Configuration.ResourceKey.GetString("Database"), ErrorReporter.ErrorLevel.Critical,
                    e.ToString(), true, false, false);
                return;
            }
            finally
            {
                m_Connection.Close();
            }

            return;
        }
        /// <summary>
        /// This function will load detail properties for the equipments.
        /// </summary>
        /// <param name="equipmentList"></param>
        /// <param name="typeEquipmentLst"></param>
        /// <returns></returns>
        public bool LoadCatalogEquipmentProperty(SortedDictionary<long, Equipment> sdEquipment, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst)
        {
            // Each equipment costs two open and close cycles of the connection, one per helper.
            // The loop stops at the first helper that fails and returns false. Equipment already
            // visited stays filled and later entries are left untouched.
            foreach (var pair in sdEquipment)
            {
                //Load ActualEquipmentCommon properties from Catalog
                if (!LoadCatalogCommonEquipmentProperty(pair.Value))
                {
                    return false;
                }

                //Load ActualEquipmentProperty properties from Catalog
                if (!LoadCatalogActualEquipmentProperty(pair.Value,typeEquipmentLst))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Load ActualEquipmentCommon properties from Catalog
        /// </summary>
        /// <param name="type_id"></param>
        /// <param name="equipment"></param>
        /// <returns></returns>
        private bool LoadCatalogCommonEquipmentProperty(Equipment equipment)
        {
            // A missing connection counts as failure here rather than as an empty result, so
            // LoadCatalogEquipmentProperty stops its loop.
            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();

                // The numeric ID is written straight into the SQL text. Equipment 12 gives SELECT
                // * FROM CatalogEquipmentCommon WHERE CatalogEquipmentID = 12;
                string sql = "SELECT * FROM CatalogEquipmentCommon WHERE CatalogEquipmentID = " + equipment.EquipmentID + ";";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                // Only the first matching row is used. With no match, the equipment is left as it
                // was and the method still returns true.
                if (reader.Read())
                {
                    object obj = new object();
                    Configuration.SQLHelper.GetValue(reader, "EquipmentClassID", ref obj);
                    // Unboxing must name the exact boxed type, so the value is first unboxed as
                    // Int32 and then widened. A direct (Int64) cast on a boxed Int32 would throw
                    // InvalidCastException.
                    equipment.EquipmentClassID = (Int64)((Int32)obj);

                    Configuration.SQLHelper.GetValue(reader, "CatalogEquipmentName", ref obj);
                    equipment.EquipmentName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, "Comments", ref obj);
                    // Each common column becomes an EquipmentProperty stored under its
                    // ABPD_EquipmentProperty key, replacing any entry already under that key. This
                    // catalog reader does not read AreaID, BuildingID, FactoryID, CompanyCode,
                    // Pool or SAPNumber, which the local-table readers do.
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.Comments] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Comments, obj);

                    Configuration.SQLHelper.GetValue(reader, "Description", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.Description] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Description, obj);

                    Configuration.SQLHelper.GetValue(reader, "Manufacturer", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.Manufacturer] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Manufacturer, obj);

                    Configuration.SQLHelper.GetValue(reader, "ModelNumber", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.ModelNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.ModelNumber, obj);

                    Configuration.SQLHelper.GetValue(reader, "SafetyNote", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.SafetyNote] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SafetyNote, obj);

                    Configuration.SQLHelper.GetValue(reader, "SerialNumber", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.SerialNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SerialNumber, obj);

                    Configuration.SQLHelper.GetValue(reader, "MaximumDesignPressure", ref obj);
                    // Numeric design limits arrive boxed and are turned into text inside
                    // CreateEquipmentCommonProperty. A null value leaves that property's Value
                    // unset rather than storing an empty string.
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignPressure, obj);

                    Configuration.SQLHelper.GetValue(reader, "MaximumDesignTemperature", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature, obj);

                    Configuration.SQLHelper.GetValue(reader, "MinimumDesignPressure", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignPressure, obj);

                    Configuration.SQLHelper.GetValue(reader, "MinimumDesignTemperature", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature, obj);

                    Configuration.SQLHelper.GetValue(reader, "PressureUOM", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.PressureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.PressureUOM, obj);

                    Configuration.SQLHelper.GetValue(reader, "TemperatureUOM", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.TemperatureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.TemperatureUOM, obj);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("CatalogEquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Load ActualEquipmentProperty properties from Catalog
        /// </summary>
        /// <param name="type_id"></param>
        /// <param name="equipment"></param>
        /// <returns></returns>
        private bool LoadCatalogActualEquipmentProperty(Equipment equipment, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst)
        {
            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                // The stored query QryCatalogEquipmentProperty takes exactly one parameter, the
                // equipment ID, passed as a one-element array.
                OleDbParameter[] oleDbParameterArray = new OleDbParameter[1];               
                oleDbParameterArray[0] = new OleDbParameter("@pEquipmentID", equipment.EquipmentID);
            
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, "QryCatalogEquipmentProperty", CommandType.StoredProcedure, oleDbParameterArray).ExecuteReader();

                object obj = null;

                while (reader.Read())
                {
                    EquipmentProperty property = new EquipmentProperty();

                    Configuration.SQLHelper.GetValue(reader, "EquipmentPropertyID", ref obj);
                    // There is no ContainsKey test here, unlike in the local loaders. A property
                    // ID missing from typeEquipmentLst throws KeyNotFoundException, which the
                    // OleDbException handler does not catch. The int key is widened to the
                    // dictionary's long key type.
                    property.Property = typeEquipmentLst[(Int32)obj];
                    Configuration.SQLHelper.GetValue(reader, "ValueUOM", ref obj);
                    property.UOM = (String)obj;

                    if (property.Property.Type == TypeValues.STRING)
                    {
                        Configuration.SQLHelper.GetValue(reader, "TextValue", ref obj);
                        property.Value = (String)obj;
                    }
                    else
                    {
                        Configuration.SQLHelper.GetValue(reader, "DoubleValue", ref obj);
                        // Non-string values are kept as their ToString text, and a null
                        // DoubleValue leaves Value null.
                        property.Value = (obj != null) ? obj.ToString() : null;
                    }

                    // Uses the indexer, so a row whose property ID is already present, for
                    // instance from the common loader, replaces that entry instead of throwing as
                    // Add would.
                    equipment.Properties[property.Property.PropertyID] = property;

                    
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("CatalogEquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        }
        #endregion
        #region Regular EquipmentData Load/Save
        /// <summary>
        /// Load EquipmentServerInfo from Local Database
        /// </summary>
        /// <param name="eqID"></param>
        /// <param name="serverInfo"></param> 
        public bool LoadEquipmentServerInfo(long eqID, out EquipmentServerInfo serverInfo)
        {
            // An out parameter has to be assigned before any return. It stays null when there is
            // no connection, no matching row, or a database error.
            serverInfo = null;
            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();

                // Matched on the ServerEquipmentID column. DeleteEquipmentServerInfo, by contrast,
                // filters on BatchPlusEquipmentID, so the eqID passed here is a server-side ID.
                string sql = "SELECT * FROM EquipmentServerInfo WHERE ServerEquipmentID = " + eqID + ";";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                // No matching row leaves serverInfo null but still returns true, so callers have
                // to test serverInfo as well as the return value.
                if (reader.Read())
                {
                    serverInfo = new EquipmentServerInfo();
                    object obj = new object();

                    Configuration.SQLHelper.GetValue(reader, "ServerEquipmentID", ref obj);
                    // Both ID columns are unboxed as Int32, so they must come back boxed as that
                    // exact type.
                    serverInfo.ServerEquipmentID = (Int32)obj;

                    Configuration.SQLHelper.GetValue(reader, "BatchPlusEquipmentID", ref obj);
                    serverInfo.BPEquipmentID = (Int32)obj;

                    Configuration.SQLHelper.GetValue(reader, "ServerEquipmentName", ref obj);
                    serverInfo.ServerEquipmentName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, "ServerName", ref obj);
                    serverInfo.ServerName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, "ServerDataBankName", ref obj);
                    serverInfo.ServerDataBankName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, "EquipmentTimeStamp", ref obj);
                    // The unboxing expects a DateTime and throws if the timestamp column holds no
                    // date.
                    serverInfo.EquipmentTimestamp = (DateTime)obj;
                }
            }
            catch ( OleDbException e )
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Load Project Plant from Local Database
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<long, ProjectPlant> LoadProjectPlant()
        {
            // Keyed by PlantID. It is empty without a connection, and partly filled after a
            // database error.
            SortedDictionary<long, ProjectPlant> ppLst = new SortedDictionary<long, ProjectPlant>();
            
            if (m_Connection == null)
            {
                return ppLst;
            }

            OleDbDataReader reader = null;

            try
            {
                m_Connection.Open();
                string sql = "SELECT * FROM Plant;";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                // Ordinals are resolved once before the loop.
                int plantIDOrdinal = reader.GetOrdinal("PlantID");
                int plantNameOrdinal  = reader.GetOrdinal("PlantName");

                object obj = new object();

                while (reader.Read())
                {
                    ProjectPlant newPlant = new ProjectPlant();

                    Configuration.SQLHelper.GetValue(reader, plantNameOrdinal, ref obj);
                    newPlant.PlantName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, plantIDOrdinal, ref obj);
                    // PlantID must arrive boxed as Int32 for this unboxing to succeed.
                    newPlant.PlantID = (Int32)obj;

                    // Add throws ArgumentException on a repeated PlantID, and that exception is
                    // not an OleDbException, so it is not caught here.
                    ppLst.Add(newPlant.PlantID, newPlant);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return ppLst;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return ppLst;
        }

        /// <summary>
        /// Reload project plant
        /// </summary>
        /// <param name="ppLst"></param>
        public void ReloadProjectPlant(List<ProjectPlant> ppList)
        {
            // Without a connection the plants are left exactly as they were.
            if (m_Connection == null)
            {
                return;
            }

            OleDbDataReader reader = null;

            try
            {
                m_Connection.Open();

                // Runs one query per plant over a single open connection and updates the plant
                // objects in place; nothing is returned.
                foreach (ProjectPlant pp in ppList)
                {
                    // Only the two needed columns are selected, keyed by the plant's current ID.
                    string sql = "SELECT PlantID, PlantName FROM Plant WHERE PlantID=" + pp.PlantID + ";";
                    reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                    int plantIDOrdinal = reader.GetOrdinal("PlantID");
                    int plantNameOrdinal = reader.GetOrdinal("PlantName");

                    object obj = new object();
                    // Only plants found in the table get their name refreshed and Status set. A
                    // plant missing from the table keeps its current name and status.
                    if (reader.Read())
                    {
                        Configuration.SQLHelper.GetValue(reader, plantNameOrdinal, ref obj);
                        pp.PlantName = (String)obj;

                        Configuration.SQLHelper.GetValue(reader, plantIDOrdinal, ref obj);
                        pp.PlantID = (Int32)obj;

                        // Marks the in-memory plant as matching the row just read from the
                        // database.
                        pp.Status = PersistenceStatus.SAVED;
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }

        }



        /// <summary>
        /// Builds a new Equipment from the current row of a reader over ActualEquipmentCommon. The
        /// caller advances the reader; this method only reads the row it is positioned on.
        /// LoadAllEquipments calls it once per row.
        /// </summary>
        private void GetEquipmentCommonPropertyFromReader(OleDbDataReader rdr, out Equipment equipment)
        {
            object obj = null;
            equipment = null;

            Configuration.SQLHelper.GetValue(rdr, "ActualEquipmentID", ref obj);
            // Convert.ToInt64 is used for all three IDs, so they do not depend on the exact
            // integer type the provider boxes.
            Int64 eqID = Convert.ToInt64(obj);

            Configuration.SQLHelper.GetValue(rdr, "EquipmentClassID", ref obj);
            Int64 classID = Convert.ToInt64(obj);

            Configuration.SQLHelper.GetValue(rdr, "PlantID", ref obj);
            Int64 plantID = Convert.ToInt64(obj);

            //Create a new equipment
            equipment = new Equipment(eqID,classID,plantID);            

            Configuration.SQLHelper.GetValue(rdr, "BPTag", ref obj);
            equipment.EquipmentName = (String)obj;

            #region Load Common Property
            Configuration.SQLHelper.GetValue(rdr, "AreaID", ref obj);
            // The location IDs and the descriptive columns are stored as properties under their
            // ABPD_EquipmentProperty keys, so other code reads them through Properties rather than
            // fields. GenerateParameters(Equipment) reads the same keys back when the row is
            // written.
            equipment.Properties[Configuration.ABPD_EquipmentProperty.AreaID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.AreaID, obj);

            Configuration.SQLHelper.GetValue(rdr, "BuildingID", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.BuildingID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.BuildingID, obj);

            Configuration.SQLHelper.GetValue(rdr, "FactoryID", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.FactoryID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.FactoryID, obj);



            Configuration.SQLHelper.GetValue(rdr, "Comments", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Comments] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Comments, obj);

            Configuration.SQLHelper.GetValue(rdr, "CompanyCode", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.CompanyCode] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.CompanyCode, obj);

            Configuration.SQLHelper.GetValue(rdr, "Description", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Description] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Description, obj);

            Configuration.SQLHelper.GetValue(rdr, "Manufacturer", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Manufacturer] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Manufacturer, obj);

            Configuration.SQLHelper.GetValue(rdr, "ModelNumber", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.ModelNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.ModelNumber, obj);

            Configuration.SQLHelper.GetValue(rdr, "SafetyNote", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.SafetyNote] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SafetyNote, obj);

            Configuration.SQLHelper.GetValue(rdr, "SerialNumber", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.SerialNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SerialNumber, obj);

            Configuration.SQLHelper.GetValue(rdr, "MaximumDesignPressure", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignPressure, obj);

            Configuration.SQLHelper.GetValue(rdr, "MaximumDesignTemperature", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature, obj);

            Configuration.SQLHelper.GetValue(rdr, "MinimumDesignPressure", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignPressure, obj);

            Configuration.SQLHelper.GetValue(rdr, "MinimumDesignTemperature", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature, obj);

            Configuration.SQLHelper.GetValue(rdr, "Pool", ref obj);
            // Pool is read like the other columns and becomes a text Value through ToString.
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Pool] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Pool, obj);

            Configuration.SQLHelper.GetValue(rdr, "PressureUOM", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.PressureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.PressureUOM, obj);

            Configuration.SQLHelper.GetValue(rdr, "SAPNumber", ref obj);
            // SAPNumber and CompanyCode exist only in the local table; the catalog reader has no
            // equivalent.
            equipment.Properties[Configuration.ABPD_EquipmentProperty.SAPNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SAPNumber, obj);

            Configuration.SQLHelper.GetValue(rdr, "TemperatureUOM", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.TemperatureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.TemperatureUOM, obj);

            #endregion
        }
        /// <summary>
        /// Load all equipments in the local database
        /// 
        /// </summary>
        /// <param name="typeEquipmentLst"></param>
        /// <returns></returns>
        public SortedDictionary<long, Equipment> LoadAllEquipments(long plantID, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst)
        {
            //Create a dictionary of equipments and the key is the equipmentID
            SortedDictionary<long, Equipment> equipmentDic = new SortedDictionary<long, Equipment>();

            // Without a connection the empty dictionary is returned and typeEquipmentLst is never
            // consulted.
            if (m_Connection == null)
            {
                return equipmentDic;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                //Load ActualEquipmentCommon
                string sql = "SELECT * FROM ActualEquipmentCommon WHERE PlantID=" + plantID + ";";
                // Returns only the common rows of the requested plant, so equipmentDic holds just
                // that plant's equipment.
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                while (reader.Read())
                {
                    Equipment eq = null;
                    GetEquipmentCommonPropertyFromReader(reader, out eq);
                    // Add throws ArgumentException on a repeated ActualEquipmentID, which the
                    // OleDbException handler does not catch.
                    equipmentDic.Add(eq.EquipmentID, eq);
                }

                //Load ActualEquipmentProperty
                sql = "SELECT * FROM ActualEquipmentProperty;";
                // Reads every property row in the table for all plants. Rows belonging to
                // equipment outside this plant fail the TryGetValue test below and are skipped.
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                while (reader.Read())
                {
                    object obj = null;

                    //Get which equipment the property belongs to
                    Configuration.SQLHelper.GetValue(reader, "ActualEquipmentID", ref obj);
                    // Unboxed as Int32 and widened so it matches the long dictionary key.
                    Int64 eqID = (Int32)obj;

                    Equipment eq = null;
                    // The eq != null test also covers a key present with a null value.
                    if (equipmentDic.TryGetValue(eqID, out eq) && (eq != null))
                    {
                        //Create a new property
                        EquipmentProperty property = new EquipmentProperty();

                        //check for this due to corruption in db.
                        Configuration.SQLHelper.GetValue(reader, "EquipmentPropertyID", ref obj);
                        // The int ID is widened to the long key. An unknown ID is reported with
                        // the equipment's name and ID, and the row is skipped with continue, so
                        // one bad row does not stop the rest of the load.
                        if (!typeEquipmentLst.ContainsKey((int)obj))
                        {
                            String msg = "Unrecognized property id " + obj.ToString() + " for equipment unit " +
                                    eq.EquipmentName + ":" + eq.EquipmentID;
                            ErrorReporter.ErrorReporter.ReportError("Aspen Batch Process Developer", ErrorReporter.ErrorLevel.Critical, msg, true, true, true);
                            continue;
                        }
                        property.Property = typeEquipmentLst[(int)obj];

                        Configuration.SQLHelper.GetValue(reader, "ValueUOM", ref obj);
                        property.UOM = (String)obj;

                        // String properties take TextValue; all other types take DoubleValue as
                        // text, with null kept as null.
                        if (property.Property.Type == TypeValues.STRING)
                        {
                            Configuration.SQLHelper.GetValue(reader, "TextValue", ref obj);
                            property.Value = (String)obj;
                        }
                        else
                        {
                            Configuration.SQLHelper.GetValue(reader, "DoubleValue", ref obj);
                            property.Value = (obj != null) ? obj.ToString() : null;
                        }

                        //bonus item to fix phantom common properties. the issue is that the property info for
                        // non value / uom references is only in the change file. We need to check it and load
                        // it if the value properties are not set correctly. The only risk is duplication of
                        // properties, we don't need to worry about null pointers.

                        if (eq.Properties.ContainsKey(property.Property.PropertyID))
                        {

                            EquipmentProperty prop = eq.Properties[property.Property.PropertyID];

                            // The existing object is updated in place rather than replaced, so
                            // anything else already holding that EquipmentProperty sees the new
                            // Property, UOM and Value.
                            prop.Property = property.Property;
                            prop.UOM      = property.UOM;
                            prop.Value    = property.Value;
                        }
                        else
                        {
                            // Put the key and property value data in the dictionary
                            eq.Properties.Add(property.Property.PropertyID, property);
                        }
                    }
                }

                // Associations and pool members are linked last, after all of the plant's
                // equipment is in equipmentDic, because both helpers resolve IDs against that
                // dictionary. They run on the still-open connection, which the finally block
                // closes. No IDs are passed, so each helper receives an empty array for its
                // CreateSelectSQL filter.
                LoadAssociatedEquipmentWhenConnectionOpen(equipmentDic);
                LoadEquipmentPoolWhenConnectionOpen(equipmentDic);  
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return equipmentDic;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return equipmentDic;
        }
        // Get equipment information necessary for plant grid display only. Individual details are loaded later. 
        public SortedDictionary<long, Equipment> LoadAllEquipmentsNecessaryData(long plantID)
        {
            // Holds only the ID, class, tag and the two joined properties for each equipment; the
            // full property sets come from the other loaders later.
            SortedDictionary<long, Equipment> equipments = new SortedDictionary<long, Equipment>();

            if (m_Connection == null)
            {
                return equipments;
            }

            try
            {
                m_Connection.Open();

                // As in LoadCatalogAllEquipments, only property IDs 1 and 65 are joined, giving
                // one row per equipment, or one row per matching property.
                string prop1 = string.Format("{0}.{1} = {2}", "ActualEquipmentProperty", "EquipmentPropertyID", 1);
                string prop2 = string.Format("{0}.{1} = {2}", "ActualEquipmentProperty", "EquipmentPropertyID", 65);
                string plant = string.Format("{0} = {1}", "PlantID", plantID);
                string commonEqID = string.Format("{0}.{1}", "ActualEquipmentCommon", "ActualEquipmentID");
                string propEqID = string.Format("{0}.{1}", "ActualEquipmentProperty", "ActualEquipmentID");
                // The plant filter sits in the WHERE clause, so only common rows of the requested
                // plant are returned.
                string sql = string.Format("select {0} AS {1}, {2}, {3}, {4}, {5}, {6}, {7} from {8} left join {9} on ( {10} = {11} and ({13} or {14})) where {12}",
                    commonEqID, "ActualEquipmentID", "BPTag", "EquipmentClassID", "EquipmentPropertyID", "DoubleValue", "ValueUOM", "TextValue",
                    "ActualEquipmentCommon",
                    "ActualEquipmentProperty",
                    commonEqID, propEqID, plant, prop1, prop2);

                // With plantID 5 the statement reads: select
                // ActualEquipmentCommon.ActualEquipmentID AS ActualEquipmentID, BPTag,
                // EquipmentClassID, EquipmentPropertyID, DoubleValue, ValueUOM, TextValue from
                // ActualEquipmentCommon left join ActualEquipmentProperty on (
                // ActualEquipmentCommon.ActualEquipmentID =
                // ActualEquipmentProperty.ActualEquipmentID and
                // (ActualEquipmentProperty.EquipmentPropertyID = 1 or
                // ActualEquipmentProperty.EquipmentPropertyID = 65)) where PlantID = 5. The format
                // indexes are deliberately out of order: {12} is the plant filter, and {13} and
                // {14} are the property tests.
                using (OleDbDataReader reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader())
                {
                    int tagOrdinal = reader.GetOrdinal("BPTag");
                    int idOrdinal = reader.GetOrdinal("ActualEquipmentID");
                    int classOrdinal = reader.GetOrdinal("EquipmentClassID");
                    int propOrdinal = reader.GetOrdinal("EquipmentPropertyID");
                    int numOrdinal = reader.GetOrdinal("DoubleValue");
                    int uomOrdinal = reader.GetOrdinal("ValueUOM");
                    int strOrdinal = reader.GetOrdinal("TextValue");

                    while (reader.Read())
                    {
                        object obj = null;
                        Configuration.SQLHelper.GetValue(reader, idOrdinal, ref obj);
                        Int64 id = Convert.ToInt64(obj);

                        Configuration.SQLHelper.GetValue(reader, classOrdinal, ref obj);
                        Int64 classID = Convert.ToInt64(obj);

                        Equipment eq = null;
                        // Repeated rows for one ID reuse the Equipment already created, exactly as
                        // in the catalog version.
                        if (!equipments.TryGetValue(id, out eq))
                        {
                            // The plant ID comes from the argument rather than the row, which is
                            // sound because the WHERE clause returns only that plant.
                            eq = new Equipment(id, classID, plantID);
                            equipments.Add(eq.EquipmentID, eq);
                        }

                        Configuration.SQLHelper.GetValue(reader, tagOrdinal, ref obj);
                        eq.EquipmentName = (String)obj;

                        Configuration.SQLHelper.GetValue(reader, propOrdinal, ref obj);
                        // A null property ID is a left-join row with neither property; the
                        // equipment is kept without properties.
                        if (obj != null)
                        {
                            EquipmentProperty property = new EquipmentProperty();
                            // The (int) unboxing needs an Int32 in the box, and the definition
                            // comes from the shared EquipmentManager table rather than a passed-in
                            // dictionary.
                            property.Property = EquipmentManager.BPTypeEquipmentProperty[(int)obj];

                            Configuration.SQLHelper.GetValue(reader, uomOrdinal, ref obj);
                            property.UOM = (String)obj;

                            if (property.Property.Type == TypeValues.STRING)
                            {
                                Configuration.SQLHelper.GetValue(reader, strOrdinal, ref obj);
                                property.Value = (String)obj;
                            }
                            else
                            {
                                Configuration.SQLHelper.GetValue(reader, numOrdinal, ref obj);
                                property.Value = obj != null ? obj.ToString() : null;
                            }

                            // Add throws ArgumentException on a duplicate property ID for one
                            // equipment, which is not caught here.
                            eq.Properties.Add(property.Property.PropertyID, property);
                        }
                    }
                }

                // Links are filled after the using block has disposed the reader, on the same
                // still-open connection.
                LoadAssociatedEquipmentWhenConnectionOpen(equipments);
                LoadEquipmentPoolWhenConnectionOpen(equipments);
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return equipments;
            }
            finally
            {
                // Nothing else to release here, because the using block already disposed the
                // reader.
                m_Connection.Close();
            }

            return equipments;
        }
        public void ReloadEquipment(SortedDictionary<long, Equipment> equipmentSet, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst, List<Equipment> reloadList)
        {
            // Returns without work for no connection, a null reload list, or an empty one.
            if ((m_Connection == null) || (reloadList == null) || (reloadList.Count == 0))
            {
                return;
            }

            try
            {
                m_Connection.Open();

                // Only the IDs are taken from reloadList. The Equipment objects that get updated
                // are the ones already in equipmentSet, so an ID missing from equipmentSet is
                // queried but its rows are ignored.
                List<long> requestLoad = new List<long>();
                foreach (var eq in reloadList)
                {
                    requestLoad.Add(eq.EquipmentID);
                }

                // All four helpers share this one open connection and restrict their queries to
                // the requested IDs. Example: reloading equipment 3 and 8 reads common, property,
                // association and pool rows for just those two IDs and applies them to
                // equipmentSet[3] and equipmentSet[8].
                LoadEquipmentCommonPropertyWhenConnectionOpen(equipmentSet, requestLoad.ToArray());
                LoadActualEquipmentPropertyWhenConnectionOpen(equipmentSet, typeEquipmentLst, requestLoad.ToArray());
                LoadAssociatedEquipmentWhenConnectionOpen(equipmentSet, requestLoad.ToArray());
                LoadEquipmentPoolWhenConnectionOpen(equipmentSet, requestLoad.ToArray());
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                m_Connection.Close();
            }
        }

        /// <summary>
        /// Load ActualEquipmentCommon properties from Local Database
        /// </summary>
        /// <param name="equipment"></param>
        /// <returns></returns>
        public bool LoadEquipmentCommonProperty(Equipment equipment)
        {
            // Returns false rather than leaving the equipment silently unchanged when there is no
            // connection.
            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();

                // Selects the single common row of this equipment by its ID.
                string sql = "SELECT * FROM ActualEquipmentCommon WHERE ActualEquipmentID = " + equipment.EquipmentID + ";";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                // No matching row leaves the equipment untouched and still returns true.
                if (reader.Read())
                {
                    object obj = new object();

                    //Find the equipment type
                    Configuration.SQLHelper.GetValue(reader, "EquipmentClassID", ref obj);
                    // Unboxed as Int32 first and then widened, because a boxed Int32 cannot be
                    // unboxed straight to Int64.
                    equipment.EquipmentClassID = (Int64)((Int32)obj);

                    Configuration.SQLHelper.GetValue(reader, "PlantID", ref obj);
                    // PlantID is read here as well, unlike in the catalog reader, which has no
                    // plant column.
                    equipment.PlantID = (Int64)((Int32)obj);

                    Configuration.SQLHelper.GetValue(reader, "BPTag", ref obj);
                    equipment.EquipmentName = (String)obj;

                    #region Load Common Property
                    Configuration.SQLHelper.GetValue(reader, "AreaID", ref obj);
                    // Each column replaces the entry under its property key through the indexer,
                    // so calling this twice for the same equipment gives the same set of keys.
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.AreaID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.AreaID, obj);

                    Configuration.SQLHelper.GetValue(reader, "BuildingID", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.BuildingID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.BuildingID, obj);

                    Configuration.SQLHelper.GetValue(reader, "FactoryID", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.FactoryID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.FactoryID, obj);


                    Configuration.SQLHelper.GetValue(reader, "Comments", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.Comments] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Comments, obj);

                    Configuration.SQLHelper.GetValue(reader, "CompanyCode", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.CompanyCode] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.CompanyCode, obj);

                    Configuration.SQLHelper.GetValue(reader, "Description", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.Description] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Description, obj);

                    Configuration.SQLHelper.GetValue(reader, "Manufacturer", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.Manufacturer] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Manufacturer, obj);

                    Configuration.SQLHelper.GetValue(reader, "ModelNumber", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.ModelNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.ModelNumber, obj);

                    Configuration.SQLHelper.GetValue(reader, "SafetyNote", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.SafetyNote] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SafetyNote, obj);

                    Configuration.SQLHelper.GetValue(reader, "SerialNumber", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.SerialNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SerialNumber, obj);

                    Configuration.SQLHelper.GetValue(reader, "MaximumDesignPressure", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignPressure, obj);

                    Configuration.SQLHelper.GetValue(reader, "MaximumDesignTemperature", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature, obj);

                    Configuration.SQLHelper.GetValue(reader, "MinimumDesignPressure", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignPressure, obj);

                    Configuration.SQLHelper.GetValue(reader, "MinimumDesignTemperature", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature, obj);

                    Configuration.SQLHelper.GetValue(reader, "Pool", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.Pool] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Pool, obj);

                    Configuration.SQLHelper.GetValue(reader, "PressureUOM", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.PressureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.PressureUOM, obj);

                    Configuration.SQLHelper.GetValue(reader, "SAPNumber", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.SAPNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SAPNumber, obj);

                    Configuration.SQLHelper.GetValue(reader, "TemperatureUOM", ref obj);
                    equipment.Properties[Configuration.ABPD_EquipmentProperty.TemperatureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.TemperatureUOM, obj);

                    #endregion
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        }


        /// <summary>
        /// Load/Check Acutal Equipment Property
        /// for valid version for future use
        /// </summary>
        /// <param name="equipment"></param>
        /// <param name="typeEquipmentLst"></param>
        /// <returns></returns>
        public void CheckAcutalEquipmentProperty(Equipment equipment, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst)
        {
            // Invalid IDs are collected first and removed after the loop, because removing entries
            // from a Dictionary while enumerating it makes the enumerator throw
            // InvalidOperationException.
            List<long> invalidIDList = new List<long>();
            foreach (var id in equipment.Properties)
            {
                //don't check common property
                if (IsActualCommonProperty(id.Key))
                {
                    continue;
                }

                //Ignore invalid equipment properties from old database
                bool validProperty = false;
                // Any ID outside the common set that is absent from typeEquipmentLst is reported
                // and dropped. That includes the four IDs IsActualCommonProperty excludes from its
                // range, whenever they are missing from typeEquipmentLst.
                validProperty = typeEquipmentLst.ContainsKey(id.Key);

                if (!validProperty)
                {
                    String msg = "Unrecognized property id " + id.Key + " for equipment unit " +
                                    equipment.EquipmentName + ":" + equipment.EquipmentID;
                    ErrorReporter.ErrorReporter.ReportError("Aspen Batch Process Developer", ErrorReporter.ErrorLevel.Critical, msg, true, true, true);
                    invalidIDList.Add(id.Key);
                }
            }

            // The equipment passed in is modified: every reported ID is removed from its
            // Properties.
            foreach (long id in invalidIDList)
                equipment.Properties.Remove(id);
        }
        /// <summary>
        /// Load ActualEquipmentProperty properties from Local Database
        /// </summary>
        /// <param name="equipment"></param>
        /// <returns></returns>
        public bool LoadActualEquipmentProperty(Equipment equipment, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst)
        {
            // Returns false without a connection; the equipment's existing properties are kept.
            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                OleDbParameter[] oleDbParameterArray = new OleDbParameter[1];               
                // The stored query QryActualEquipmentProperty receives the equipment ID as its
                // single parameter.
                oleDbParameterArray[0] = new OleDbParameter("@pEquipmentID", equipment.EquipmentID);
            
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, "QryActualEquipmentProperty", CommandType.StoredProcedure, oleDbParameterArray).ExecuteReader();

                object obj = null;

                while (reader.Read())
                {
                    EquipmentProperty property = new EquipmentProperty();

                    Configuration.SQLHelper.GetValue(reader, "EquipmentPropertyID", ref obj);

                    //check for this due to corruption in db.
                    if (!typeEquipmentLst.ContainsKey((int)obj))
                    {
                        String msg = "Unrecognized property id " + obj.ToString() + " for equipment unit " +
                                    equipment.EquipmentName + ":" + equipment.EquipmentID;
                        ErrorReporter.ErrorReporter.ReportError("Aspen Batch Process Developer", ErrorReporter.ErrorLevel.Critical, msg, true, true, true);
                        // Skips only this row; the rest of the equipment's properties still load.
                        continue;
                    }
                    property.Property = typeEquipmentLst[(int)obj];
                    Configuration.SQLHelper.GetValue(reader, "ValueUOM", ref obj);
                    property.UOM = (String)obj;

                    if (property.Property.Type == TypeValues.STRING)
                    {
                        Configuration.SQLHelper.GetValue(reader, "TextValue", ref obj);
                        property.Value = (String)obj;
                    }
                    else
                    {
                        Configuration.SQLHelper.GetValue(reader, "DoubleValue", ref obj);
                        // Non-string values are kept as their ToString text, and a null
                        // DoubleValue stays null.
                        property.Value = (obj != null) ? obj.ToString() : null;
                    }

                    //bonus item to fix phantom common properties. the issue is that the property info for
                    // non value / uom references is only in the change file. We need to check it and load
                    // it if the value properties are not set correctly. The only risk is duplication of
                    // properties, we don't need to worry about null pointers.

                    if (equipment.Properties.ContainsKey(property.Property.PropertyID))
                    {

                        // Updated in place, as in LoadAllEquipments, so existing references to the
                        // entry see the refreshed values.
                        EquipmentProperty prop = equipment.Properties[property.Property.PropertyID];

                        prop.Property = property.Property;
                        prop.UOM      = property.UOM;
                        prop.Value    = property.Value;
                    }
                    else
                    {
                        // Put the key and property value data in the dictionary
                        equipment.Properties.Add(property.Property.PropertyID, property);
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        }
        /// <summary>
        /// Load all ids of the associated equipment given one
        /// Load the associated equipments to the given equipment based on the given equipmentd dictionary.
        /// </summary>
        /// <param name="equipment"></param>
        /// <param name="equipmentList"></param>
        public bool LoadAssociatedEquipment(Equipment equipment, SortedDictionary<long, Equipment> equipmentList)
        {
            OleDbDataReader reader = null;

            try
            {
                // Cleared inside the try before the connection opens, so even a failed open leaves
                // the list empty rather than stale.
                equipment.AssociatedEquipment.Clear();
                m_Connection.Open();

                OleDbParameter[] oleDbParameterArray = new OleDbParameter[1];
                oleDbParameterArray[0] = new OleDbParameter("@pEquipmentID", equipment.EquipmentID);

                // The stored query QryAssociatedEquipment returns the associated IDs of the
                // equipment passed as its parameter.
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, "QryAssociatedEquipment", CommandType.StoredProcedure, oleDbParameterArray).ExecuteReader();

                int associatedOrdinal = reader.GetOrdinal("AssociatedEquipmentID");
                int loadID = 0;

                // Read and fill the equipment data
                while (reader.Read())
                {
                    // GetInt32 reads the raw column value and throws on a null instead of going
                    // through SQLHelper.GetValue.
                    loadID = reader.GetInt32(associatedOrdinal);
                    // Only IDs present in equipmentList can be linked, because the association
                    // list holds Equipment objects rather than IDs.
                    if (equipmentList.ContainsKey(loadID))
                    {
                        equipment.AssociatedEquipment.Add(equipmentList[loadID]);
                    }
                    else
                    {
                        // We should already have loaded the equipment beforehand
                        // If this is a subset upsert then the id associated might not be loaded.
                        ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical,
                            "ERROR: No associated equipment ID is " + loadID, false, true, true);
                    }
                }

            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        }
        /// <summary>
        /// Load information identifying which equipment are in equipment pool 
        /// given a equipment, looking up the equipment pool database
        /// and then mapping it to the corresponding equipments
        /// </summary>
        /// <param name="equipment"></param>
        public bool LoadEquipmentInPool(Equipment equipment, SortedDictionary<long, Equipment> equipmentList)
        {
            // Returns false without a connection, leaving EquipmentInPool as it was.
            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader = null;
            try
            {
                // Same clear-then-fill pattern as LoadAssociatedEquipment.
                equipment.EquipmentInPool.Clear();
                m_Connection.Open();

                // Selects rows whose EquipmentPoolID is this equipment's ID. The equipment is the
                // pool, and the EquipmentID of each row names a member.
                string sql = "SELECT * FROM EquipmentPool WHERE EquipmentPoolID = " + equipment.EquipmentID + ";";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int eqOrdinal = reader.GetOrdinal("EquipmentID");
                int loadID = 0;

                while (reader.Read())
                {
                    loadID = reader.GetInt32(eqOrdinal);
                    // Members not present in equipmentList are reported with both the member and
                    // pool IDs and are left out.
                    if (equipmentList.ContainsKey(loadID))
                    {
                        equipment.EquipmentInPool.Add(equipmentList[loadID]);
                    }
                    else
                    {
                        ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical,
                            "ERROR: No equipment(" + loadID + ") in equipment pool(" + equipment.EquipmentID + ").", false, true, true);
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        }
        #endregion

        #region BPTypeEquipment/TypeEquipmentProperty File Load/Save
        /// <summary>
        /// Returns a dictionary of TypeEquipments. The key is the Equipment Class ID.
        /// Each TypeEquipment contains a dictionary of TypeEquipmentProperties
        /// Only reads BatchPlus Default Types, not Custom Types
        /// </summary>
        public SortedDictionary<long, TypeEquipment> LoadBPTypeEquipment(SortedDictionary<long, TypeEquipmentProperty> bpEquipmentProperty, SortedDictionary<long, List<string>> bpEquipmentCategories)
        {
            // Loads the embedded class resource into a DOM; the stream is closed once the document
            // is loaded.
            Stream stm = this.GetType().Assembly.GetManifestResourceStream(ClassLocation);
			XmlReader rdr = XmlReader.Create(stm);
            XmlDocument myDocument = new XmlDocument();
            myDocument.Load(rdr);
            stm.Close();

            // put returned objects in dictionary with ID as the key
            SortedDictionary<long, TypeEquipment> typeEquipmentDic = new SortedDictionary<long, TypeEquipment>();

            //exception checks for improper xml file format
            if ( myDocument.FirstChild == null )
                return typeEquipmentDic;
            // The first child is taken to be the XML declaration and its next sibling the dataroot
            // element. A file starting with an XML declaration followed by dataroot passes. A file
            // without a declaration has dataroot as FirstChild, so NextSibling is null and an
            // empty dictionary is returned.
            XmlNode myXmlSpyPreservedData = myDocument.FirstChild.NextSibling;
            if ( myXmlSpyPreservedData == null || myXmlSpyPreservedData.Name != "dataroot" )
                return typeEquipmentDic;

            // Only EquipmentClass children are read; any other element under dataroot is ignored.
            foreach (XmlNode node in myXmlSpyPreservedData.ChildNodes)
            {
                // Read in "EquipmentClass" node into TypeEquipment Object
                if (node.Name.CompareTo("EquipmentClass") == 0)
                {
                    TypeEquipment equipType = new TypeEquipment();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // Child elements are matched by name in any order. A missing element
                        // leaves whatever value the new TypeEquipment already holds.
                        if (childNode.Name == "ClassName")
                        {
                            equipType.EquipmentClassName = childNode.InnerText;
                        }
                        if (childNode.Name == "EquipmentClassID")
                        {
                            // Convert.ToInt64 throws FormatException on non-numeric text, and
                            // nothing here catches it.
                            equipType.EquipmentClassID = System.Convert.ToInt64(childNode.InnerText);
                        }
                        if (childNode.Name == "EquipmentType")
                        {
                            // Enum.Parse throws ArgumentException if the text is not a
                            // TypeEquipmentProcess member name.
                            equipType.ProcessType = (TypeEquipmentProcess)Enum.Parse(typeof(TypeEquipmentProcess), childNode.InnerText);
                        }
                    }
                    // Classes with no entry in bpEquipmentCategories keep the categories the new
                    // object starts with.
                    if (bpEquipmentCategories.ContainsKey(equipType.EquipmentClassID))
                    {
                        equipType.EquipmentCategories = bpEquipmentCategories[equipType.EquipmentClassID];
                    }
                    // Add throws ArgumentException if two EquipmentClass elements share a class
                    // ID.
                    typeEquipmentDic.Add(equipType.EquipmentClassID, equipType);
                }
            }

            // Create Associations between TypeEquipments, Properties
            LoadBPTypeEquipmentPropertyAssoc(typeEquipmentDic, bpEquipmentProperty);

            // return Dictionary of TypeEquipments
            return typeEquipmentDic;
        }

        /// <summary>
        /// Returns a dictionary of TypeEquipmentProperties 
        /// The key is the PropertyID. 
        /// Each TypeEquipmentProperty includes the validation data.
        /// Does NOT read Custom Types Properties
        /// </summary>
        public SortedDictionary<long, TypeEquipmentProperty> LoadBPTypeEquipmentProperty(SortedDictionary<long, List<string>> bpPropertyChoice)
        {
            // Call LoadBPPropertyChoices first: its result is the bpPropertyChoice argument here.
            // This method's result is in turn the bpEquipmentProperty argument of
            // LoadBPTypeEquipment.
            Stream stm = this.GetType().Assembly.GetManifestResourceStream(PropertyLocation);
			XmlReader rdr = XmlReader.Create(stm);
            XmlDocument myDocument = new XmlDocument();
            myDocument.Load(rdr);
            stm.Close();

            // put returned objects in dictionary with ID as the key
            SortedDictionary<long, TypeEquipmentProperty> typeEquipmentPropertyDic = new SortedDictionary<long, TypeEquipmentProperty>();

            //exception checks for improper xml file format
            if ( myDocument.FirstChild == null )
                return typeEquipmentPropertyDic;
            // Uses the same declaration-then-dataroot check as the class loader; a file without a
            // declaration yields an empty dictionary.
            XmlNode myXmlSpyPreservedData = myDocument.FirstChild.NextSibling;
            if ( myXmlSpyPreservedData == null || myXmlSpyPreservedData.Name != "dataroot" )
                return typeEquipmentPropertyDic;

            foreach (XmlNode node in myXmlSpyPreservedData.ChildNodes)
            {
                // Read in "EquipmentProperty" node into TypeEquipmentProperty
                if (node.Name.CompareTo("EquipmentProperty") == 0)
                {
                    TypeEquipmentProperty property = new TypeEquipmentProperty();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "EquipmentPropertyID")
                        {
                            property.PropertyID = System.Convert.ToInt64(childNode.InnerText);
                        }
                        if (childNode.Name == "PropertyName")
                        {
                            property.PropertyName = childNode.InnerText;
                        }
                        if (childNode.Name == "ValidationRule")
                        {
                            // ValidationRule text goes through Convert.ToInt32, which throws
                            // FormatException on non-numeric text.
                            property.ValidationID = System.Convert.ToInt32(childNode.InnerText);
                        }
                    }
                    // Properties without a choices entry keep the Choices the new object starts
                    // with.
                    if (bpPropertyChoice.ContainsKey(property.PropertyID))
                    {
                        property.Choices = bpPropertyChoice[property.PropertyID];
                    }
                    // Add throws ArgumentException on a repeated property ID.
                    typeEquipmentPropertyDic.Add(property.PropertyID, property);
                }
            }

            // return sorted dictionary of typeproperties
            return typeEquipmentPropertyDic;
        }

        /// <summary>
        /// load "EquipmentDropDown.xml" for class categories
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<long, List<string>> LoadBPTypeEquipmentDropDown()
        {
            // Reads class categories from the embedded drop-down resource; the result feeds the
            // bpEquipmentCategories argument of LoadBPTypeEquipment.
            Stream stm = this.GetType().Assembly.GetManifestResourceStream(EquipmentDropDownLocation);
			XmlReader rdr = XmlReader.Create(stm);
            XmlDocument myDocument = new XmlDocument();
            myDocument.Load(rdr);
            stm.Close();
            SortedDictionary<long, List<string>> classDropDownDic = new SortedDictionary<long, List<string>>();
            //exception checks for improper xml file format
            if (myDocument.FirstChild == null)
                return classDropDownDic;
            XmlNode myXmlSpyPreservedData = myDocument.FirstChild.NextSibling;
            if (myXmlSpyPreservedData == null || myXmlSpyPreservedData.Name != "dataroot")
                return classDropDownDic;

            foreach (XmlNode node in myXmlSpyPreservedData.ChildNodes)
            {
                if (node.Name.CompareTo("EquipmentDropDown") == 0)
                {
                    // Nullable so that a row with no EquipClassID element can be told apart from
                    // class 0. Such rows, and rows with a missing or empty category, are skipped.
                    long? equipClassID = null;
                    string dropDownCategory = null;

                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "EquipClassID")
                        {
                            equipClassID = System.Convert.ToInt64(childNode.InnerText);
                        }
                        if (childNode.Name == "DropDownCategory")
                        {
                            dropDownCategory = childNode.InnerText;
                        }
                    }
                    if (equipClassID.HasValue && !string.IsNullOrEmpty(dropDownCategory))
                    {
                        // Categories of one class accumulate in document order. Example: three
                        // rows for class 4 with categories A, B and C give classDropDownDic[4] =
                        // [A, B, C].
                        if (classDropDownDic.ContainsKey(equipClassID.Value))
                        {
                            List<string> choiceList = classDropDownDic[equipClassID.Value];
                            if (choiceList == null)
                            {
                                choiceList = new List<string>();
                            }
                            choiceList.Add(dropDownCategory);
                        }
                        else
                        {
                            List<string> choiceList = new List<string>();
                            choiceList.Add(dropDownCategory);
                            classDropDownDic.Add(equipClassID.Value, choiceList);
                        }
                    }

                }
            }

            // return sorted dictionary of typeproperties
            return classDropDownDic;
        }
        /// <summary>
        /// load "EquipmentPropertyDropDown.xml" for property drop down category
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<long, List<string>> LoadBPPropertyChoices()
        {
            // Reads property choices from the embedded resource; the result is the input
            // LoadBPTypeEquipmentProperty expects.
            Stream stm = this.GetType().Assembly.GetManifestResourceStream(PropertyDropDownLoaction);
			XmlReader rdr = XmlReader.Create(stm);
            XmlDocument myDocument = new XmlDocument();
            myDocument.Load(rdr);
            stm.Close();

            // put returned objects in dictionary with ID as the key
            SortedDictionary<long, List<string>> propertyChoiceDic = new SortedDictionary<long, List<string>>();

            //exception checks for improper xml file format
            if (myDocument.FirstChild == null)
                return propertyChoiceDic;
            XmlNode myXmlSpyPreservedData = myDocument.FirstChild.NextSibling;
            if (myXmlSpyPreservedData == null || myXmlSpyPreservedData.Name != "dataroot")
                return propertyChoiceDic;

            foreach (XmlNode node in myXmlSpyPreservedData.ChildNodes)
            {
                if (node.Name.CompareTo("EquipmentPropertyDropDown") == 0)
                {
                    // Nullable for the same reason as in the class drop-down loader: a row without
                    // a property ID is skipped.
                    long? equipPropID = null;
                    string dropDownChoice = null;

                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name == "EquipmentPropertyID")
                        {
                            equipPropID = System.Convert.ToInt64(childNode.InnerText);
                        }
                        if (childNode.Name == "PropertyDropDownChoices")
                        {
                            dropDownChoice = childNode.InnerText;
                        }
                    }
                    if (equipPropID.HasValue && !string.IsNullOrEmpty(dropDownChoice))
                    {
                        // Choices of one property accumulate in document order under its ID.
                        if (propertyChoiceDic.ContainsKey(equipPropID.Value))
                        {
                            List<string> choiceList = propertyChoiceDic[equipPropID.Value];
                            if (choiceList == null)
                            {
                                choiceList = new List<string>();
                            }
                            choiceList.Add(dropDownChoice);
                        }
                        else
                        {
                            List<string> choiceList = new List<string>();
                            choiceList.Add(dropDownChoice);
                            propertyChoiceDic.Add(equipPropID.Value, choiceList);
                        }
                    }

                }
            }

            // return sorted dictionary of propertychoice
            return propertyChoiceDic;
        }


        #endregion

        #region CustomTypeEquipment/CustomTypeEquipmentProperty DB Load

        /// <summary>
        /// Load custom type equipment from database
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<long, TypeEquipment> LoadCustomTypeEquipment(SortedDictionary<long, TypeEquipmentProperty> allEquipmentProperty, SortedDictionary<long, List<string>> allEquipmentCategories)
        {
            SortedDictionary<long, TypeEquipment> customTypeEquipments = new SortedDictionary<long, TypeEquipment>();

            // Without a connection no classes are returned, and the association step is never
            // reached.
            if (m_Connection == null)
            {
                return customTypeEquipments;
            }

            
            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                string sql = "SELECT DISTINCTROW * FROM CustomEquipmentClass";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int classOrdinal = reader.GetOrdinal("ClassName");
                int idOrdinal =  reader.GetOrdinal("EquipmentClassID");
                int procOrdinal = reader.GetOrdinal("EquipmentType");

                while (reader.Read())
                {
                    // Created as TypeCustomEquipment rather than TypeEquipment. The update and
                    // delete methods recognise custom classes through this type with their is
                    // tests.
                    TypeCustomEquipment newType = new TypeCustomEquipment();

                    object obj = new object();

                    Configuration.SQLHelper.GetValue(reader, classOrdinal, ref obj);
                    newType.EquipmentClassName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, idOrdinal, ref obj);
                    // The class ID must arrive boxed as Int32; assigning it widens it to the long
                    // property.
                    newType.EquipmentClassID = (Int32)obj;

                    Configuration.SQLHelper.GetValue(reader, procOrdinal, ref obj);
                    String procName = (String)obj;

                    // Enum.Parse throws ArgumentException for a name that is not a
                    // TypeEquipmentProcess member, and ArgumentNullException if the column was
                    // null; neither is caught.
                    newType.ProcessType = (TypeEquipmentProcess)Enum.Parse(typeof(TypeEquipmentProcess), procName);

                    if (allEquipmentCategories.ContainsKey(newType.EquipmentClassID))
                    {
                        newType.EquipmentCategories = allEquipmentCategories[newType.EquipmentClassID];
                    }

                    // Add throws ArgumentException on a repeated class ID.
                    customTypeEquipments.Add(newType.EquipmentClassID, newType);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                // A database error returns the classes read so far and skips the association load,
                // since the return happens before that call.
                return customTypeEquipments;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            //Load TypeEquipmentProperties Association
            LoadCustomTypeEquipmentPropertyAssoc(customTypeEquipments, allEquipmentProperty);
            
            // The association load above runs after the finally block has closed the connection,
            // because LoadCustomTypeEquipmentPropertyAssoc opens the connection itself. Calling
            // Open on an already open OleDbConnection throws InvalidOperationException.
            return customTypeEquipments;
        }

        /// <summary>
        /// Refreshes the custom classes in the list and their custom property definitions in place
        /// from the database, then rebuilds their property associations. Built-in classes in the
        /// list are passed over.
        /// </summary>
        public void ReloadCustomTypeEquipment(List<TypeEquipment> typeEquipments, SortedDictionary<long, List<string>> propertyChoices,
            SortedDictionary<long, List<string>> allEquipmentCategories, SortedDictionary<long, TypeEquipmentProperty> allTypeEquipmentProperties)
        {
            // Gathers the custom property definitions of every custom class, keyed by property ID.
            // A property ID that several classes share ends up once, holding the last object seen.
            SortedDictionary<long, TypeEquipmentProperty> customTypeEquipmentProperties = new SortedDictionary<long, TypeEquipmentProperty>();

            //Reload custom type equipment properties
            foreach (TypeEquipment te in typeEquipments)
            {
                if (te is TypeCustomEquipment)
                {
                    foreach (var pair in te.Properties)
                    {
                        if ((pair.Value) is TypeCustomEquipmentProperty)
                        {
                            customTypeEquipmentProperties[pair.Key] = pair.Value;
                        }
                    }
                }
            }

            //Reload custom equipment properties
            ReloadCustomTypeEquipmentProperty(customTypeEquipmentProperties, propertyChoices);

            // Without a connection the class rows and associations are not refreshed; the property
            // reload above has already returned at once in that case.
            if (m_Connection == null)
            {
                return;
            }

            SortedDictionary<long, TypeEquipment> customEquipments = new SortedDictionary<long, TypeEquipment>();
            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();

                foreach (TypeEquipment te in typeEquipments)
                {
                    if (te is TypeCustomEquipment)
                    {
                        // One query per custom class, refreshing the TypeEquipment object in
                        // place.
                        string sql = "SELECT DISTINCTROW * FROM CustomEquipmentClass WHERE EquipmentClassID=" + te.EquipmentClassID + ";";
                        reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                        int classOrdinal = reader.GetOrdinal("ClassName");
                        int idOrdinal = reader.GetOrdinal("EquipmentClassID");
                        int procOrdinal = reader.GetOrdinal("EquipmentType");

                        // A class no longer in the table keeps its old values. It is still added
                        // to customEquipments below, so its associations are cleared and rebuilt
                        // from whatever rows remain.
                        if (reader.Read())
                        {
                            object obj = new object();

                            Configuration.SQLHelper.GetValue(reader, classOrdinal, ref obj);
                            te.EquipmentClassName = (String)obj;

                            Configuration.SQLHelper.GetValue(reader, idOrdinal, ref obj);
                            // The ID is reassigned from the row it was selected by, so it keeps
                            // the same value.
                            te.EquipmentClassID = (Int32)obj;

                            Configuration.SQLHelper.GetValue(reader, procOrdinal, ref obj);
                            String procName = (String)obj;

                            te.ProcessType = (TypeEquipmentProcess)Enum.Parse(typeof(TypeEquipmentProcess), procName);

                            if (allEquipmentCategories.ContainsKey(te.EquipmentClassID))
                            {
                                te.EquipmentCategories = allEquipmentCategories[te.EquipmentClassID];
                            }
                        }
                        // Add throws ArgumentException if the list holds two custom classes with
                        // the same ID.
                        customEquipments.Add(te.EquipmentClassID, te);
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }

            //Load TypeEquipmentProperties Association
            ReLoadCustomTypeEquipmentPropertyAssoc(customEquipments, allTypeEquipmentProperties);
        }

        /// <summary>
        /// Load/Reload the given custom properties to the given type equipments.
        /// This could load some new properties, which are new to the type equipments.
        /// Also some o the previous loaded properties might be updated.
        /// </summary>
        /// <param name="customTypeEquipments"></param>
        /// <param name="allEquipmentProperties"></param>
        /// <returns></returns>
        private void ReloadCustomTypeEquipmentProperty(SortedDictionary<long, TypeEquipmentProperty> properties, SortedDictionary<long, List<string>> allPropertyChoice)
        {
            // Returns without work for no connection or no properties to refresh.
            if ((m_Connection == null) || (properties == null) || (properties.Count == 0))
            {
                return;
            }
            // A null or empty choices dictionary also ends the method, so no property is refreshed
            // in that case either.
            if ((allPropertyChoice == null) || (allPropertyChoice.Count == 0))
            {
                return;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                foreach (KeyValuePair<long, TypeEquipmentProperty> pair in properties)
                {
                    // One query per property ID. A property whose row is gone keeps its current
                    // values.
                    string sql = "SELECT DISTINCTROW * FROM CustomEquipmentProperty WHERE EquipmentPropertyID=" + pair.Key + ";";
                    reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                    int propOrdinal = reader.GetOrdinal("EquipmentPropertyID");
                    int nameOrdinal = reader.GetOrdinal("PropertyName");
                    int validOrdinal = reader.GetOrdinal("ValidationRule");

                    if (reader.Read())
                    {
                        // The existing TypeEquipmentProperty object is updated, so every class
                        // that holds it sees the new name, validation rule and choices.
                        TypeEquipmentProperty property = pair.Value;
                        object obj = new object();

                        Configuration.SQLHelper.GetValue(reader, propOrdinal, ref obj);
                        property.PropertyID = (Int32)obj;

                        Configuration.SQLHelper.GetValue(reader, nameOrdinal, ref obj);
                        property.PropertyName = (String)obj;

                        Configuration.SQLHelper.GetValue(reader, validOrdinal, ref obj);
                        property.ValidationID = (Int32)obj;

                        // Choices are replaced only when allPropertyChoice has an entry; otherwise
                        // the old list stays.
                        if (allPropertyChoice.ContainsKey(property.PropertyID))
                        {
                            property.Choices = allPropertyChoice[property.PropertyID];
                        }
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }

            return;
        }

        /// <summary>
        /// Reload association between class and properties
        /// </summary>
        /// <param name="customTypeEquipments"></param>
        /// <param name="allEquipmentProperties"></param>
        /// <returns></returns>
        private void ReLoadCustomTypeEquipmentPropertyAssoc(SortedDictionary<long, TypeEquipment> customTypeEquipments, SortedDictionary<long, TypeEquipmentProperty> allEquipmentProperties)
        {
            // Needs a connection plus non-empty class and property dictionaries; otherwise the
            // current associations are left alone.
            if ((m_Connection == null) || (customTypeEquipments == null)
                || (customTypeEquipments.Count == 0) || (allEquipmentProperties == null) || (allEquipmentProperties.Count == 0))
            {
                return;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();

                // Reads every association row in the table, then keeps only those for the classes
                // being reloaded.
                string sql = "SELECT DISTINCTROW * FROM CustomEquipmentClassPropertyAssociation";

                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int propOrdinal = reader.GetOrdinal("EquipmentPropertyID");
                int eqOrdinal = reader.GetOrdinal("EquipmentClassID");
                int uomOrdinal = reader.GetOrdinal("PropertyUOMBasis");

                //Clear all existing associations, so clear all assoc.
                foreach (var pair in customTypeEquipments)
                {
                    // Clearing happens only after the query has succeeded, so a failing query
                    // leaves the old associations in place. The rows read below then rebuild each
                    // list.
                    pair.Value.Properties.Clear();
                }

                while (reader.Read())
                {
                    long id = 0;
                    long classID = 0;
                    string intListName = "";
                    object obj = new object();

                    Configuration.SQLHelper.GetValue(reader, eqOrdinal, ref obj);
                    classID = (Int32)obj;

                    // Rows for classes not being reloaded, or for property IDs missing from
                    // allEquipmentProperties, are skipped.
                    if (customTypeEquipments.ContainsKey(classID))
                    {
                        Configuration.SQLHelper.GetValue(reader, propOrdinal, ref obj);
                        id = (Int32)obj;

                        if (allEquipmentProperties.ContainsKey(id))
                        {
                            Configuration.SQLHelper.GetValue(reader, uomOrdinal, ref obj);
                            intListName = (String)obj;

                            TypeEquipmentProperty property = allEquipmentProperties[id];
                            // InternalListName is set on the shared property object. When one
                            // property belongs to several classes, the last association row read
                            // decides its value for all of them.
                            property.InternalListName = intListName;
                            

                            customTypeEquipments[classID].Properties[id] = property;
                        }
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }
        }

        /// <summary>
        /// Load custom type equipment property from db
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<long, TypeEquipmentProperty> LoadCustomTypeEquipmentProperty(SortedDictionary<long, List<string>> allPropertyChoice)
        {
            // Keyed by property ID; empty without a connection, partly filled after a database
            // error.
            SortedDictionary<long, TypeEquipmentProperty> properties = new SortedDictionary<long, TypeEquipmentProperty>();

            if (m_Connection == null)
            {
                return properties;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                string sql = "SELECT DISTINCTROW * FROM CustomEquipmentProperty";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int propOrdinal = reader.GetOrdinal("EquipmentPropertyID");
                int nameOrdinal = reader.GetOrdinal("PropertyName");
                int validOrdinal = reader.GetOrdinal("ValidationRule");

                while (reader.Read())
                {
                    // Created as TypeCustomEquipmentProperty so the write and delete methods treat
                    // these as custom definitions with their own table rows.
                    TypeCustomEquipmentProperty property = new TypeCustomEquipmentProperty();

                    object obj = new object();

                    Configuration.SQLHelper.GetValue(reader, propOrdinal, ref obj);
                    // The ID must arrive boxed as Int32 and is widened to the long property.
                    property.PropertyID = (Int32)obj;

                    Configuration.SQLHelper.GetValue(reader, nameOrdinal, ref obj);
                    property.PropertyName = (String)obj;

                    Configuration.SQLHelper.GetValue(reader, validOrdinal, ref obj);
                    property.ValidationID = (Int32)obj;

                    // Choices come from LoadCustomPropertyChoices, so call that method first.
                    if (allPropertyChoice.ContainsKey(property.PropertyID))
                    {
                        property.Choices = allPropertyChoice[property.PropertyID];
                    }

                    // Add throws ArgumentException on a repeated property ID.
                    properties.Add(property.PropertyID, property);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return properties;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            return properties;
        }

        /// <summary>
        /// load custom type equipment "DropDown"/Category from db
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<long, List<string>> LoadCustomTypeEquipmentDropDown()
        {
            // Keyed by class ID; empty without a connection.
            SortedDictionary<long, List<string>> customClassDropDownDic = new SortedDictionary<long, List<string>>();

            if (m_Connection == null)
            {
                return customClassDropDownDic;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                string sql = "SELECT DISTINCTROW * FROM CustomEquipmentDropDown";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int classOrdinal = reader.GetOrdinal("EquipClassID");
                int ddOrdinal = reader.GetOrdinal("DropDownCategory");

                while (reader.Read())
                {
                    object obj = new object();
                    Configuration.SQLHelper.GetValue(reader, classOrdinal, ref obj);
                    // EquipClassID is unboxed as int and widened to the long key.
                    long key = (int)obj;

                    Configuration.SQLHelper.GetValue(reader, ddOrdinal, ref obj);
                    string value = (String)obj;

                    // Null or empty categories are dropped, so a class with only empty rows gets
                    // no entry.
                    if (!string.IsNullOrEmpty(value))
                    {
                        List<string> valueList = null;
                        if (customClassDropDownDic.ContainsKey(key))
                        {
                            valueList = customClassDropDownDic[key];
                            if (valueList == null)
                            {
                                valueList = new List<string>();
                            }
                            // Categories of one class accumulate in the order the rows arrive.
                            valueList.Add(value);
                        }
                        else
                        {
                            valueList = new List<string>();
                            valueList.Add(value);
                            customClassDropDownDic.Add(key, valueList);
                        }
                    }

                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return customClassDropDownDic;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return customClassDropDownDic;
        }

        /// <summary>
        /// load custom type equipment property  "DropDown"/category from db
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<long, List<string>> LoadCustomPropertyChoices()
        {
            // Keyed by property ID; the result feeds LoadCustomTypeEquipmentProperty and the
            // reload methods.
            SortedDictionary<long, List<string>> customPropertyChoiceDic = new SortedDictionary<long, List<string>>();

            if (m_Connection == null)
            {
                return customPropertyChoiceDic;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                string sql = "SELECT DISTINCTROW * FROM CustomEquipmentPropertyDropDown";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int propOrdinal = reader.GetOrdinal("EquipmentPropertyID");
                int ddOrdinal = reader.GetOrdinal("PropertyDropDownChoices");

                while (reader.Read())
                {
                    object obj = new object();
                    Configuration.SQLHelper.GetValue(reader, propOrdinal, ref obj);
                    // Unboxed as int and widened to the long key, the same as the class drop-down
                    // loader.
                    long key = (int)obj;

                    Configuration.SQLHelper.GetValue(reader, ddOrdinal, ref obj);
                    String value = (String)obj;

                    // Null or empty choices are dropped.
                    if (!string.IsNullOrEmpty(value))
                    {
                        List<string> valueList = null;
                        if (customPropertyChoiceDic.ContainsKey(key))
                        {
                            valueList = customPropertyChoiceDic[key];
                            if (valueList == null)
                            {
                                valueList = new List<string>();
                            }
                            valueList.Add(value);
                        }
                        else
                        {
                            valueList = new List<string>();
                            valueList.Add(value);
                            customPropertyChoiceDic.Add(key, valueList);
                        }
                    }

                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return customPropertyChoiceDic;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            return customPropertyChoiceDic;
        }
        #endregion

        #region Plant/Project Related Load/Reload
        /// <summary>
        /// Load Areas
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<Int64, Area> LoadAreas()
        {
            //Create a dictionary to contain Areas
            //the key is the ID of the Area
            SortedDictionary<Int64, Area> idFuncDic = new SortedDictionary<Int64, Area>();

            if (m_Connection == null)
            {
                return idFuncDic;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                // TableDirect reads the whole Area table by name, with no SQL text and no
                // parameters.
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, "Area", CommandType.TableDirect, null).ExecuteReader();

                // Get column ordinals for the ID and Name
                int idOrdinal = reader.GetOrdinal("AreaID");
                int nameOrdinal = reader.GetOrdinal("AreaName");

                // Read and fill the Area data
                while (reader.Read())
                {
                    // create a new Area
                    Area areaObj = new Area();

                    // GetInt32 and GetString read the columns directly, so a null in either column
                    // throws instead of being turned into a default.
                    areaObj.ID = (long)reader.GetInt32(idOrdinal);
                    areaObj.Name = reader.GetString(nameOrdinal);

                    // Add throws ArgumentException on a repeated AreaID.
                    idFuncDic.Add(areaObj.ID, areaObj);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return idFuncDic;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            return idFuncDic;
        }

        /// <summary>
        /// Reload Area
        /// </summary>
        /// <param name="areaList"></param>
        public void ReloadArea(List<Area> areaList)
        {
            if (m_Connection == null)
            {
                return;
            }

            OleDbDataReader reader = null;

            try
            {
                m_Connection.Open();

                // One query per area over one open connection; only the name is refreshed, and the
                // ID serves as the lookup key.
                foreach (Area pp in areaList)
                {
                    string sql = "SELECT AreaName FROM Area WHERE AreaID=" + pp.ID + ";";
                    reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                    int plantNameOrdinal = reader.GetOrdinal("AreaName");

                    object obj = new object();
                    if (reader.Read())
                    {
                        Configuration.SQLHelper.GetValue(reader, plantNameOrdinal, ref obj);
                        pp.Name = (String)obj;

                        // Only areas found in the table are marked SAVED.
                        pp.Status = PersistenceStatus.SAVED;
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }
        }

        /// <summary>
        /// Load Buildings
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<Int64, Building> LoadBuildings()
        {
            //Create a dictionary to contain Buildings
            //the key is the ID of the Building
            SortedDictionary<Int64, Building> idFuncDic = new SortedDictionary<Int64, Building>();

            if (m_Connection == null)
            {
                return idFuncDic;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                // Reads the whole Building table by name, in the same way as LoadAreas.
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, "Building", CommandType.TableDirect, null).ExecuteReader();

                // Get column ordinals for the ID and Name
                int idOrdinal = reader.GetOrdinal("BuildingID");
                int nameOrdinal = reader.GetOrdinal("BuildingName");

                // Read and fill the Building data
                while (reader.Read())
                {
                    // create a new Building
                    Building areaObj = new Building();

                    // A null ID or name throws, as in LoadAreas.
                    areaObj.ID = (long)reader.GetInt32(idOrdinal);
                    areaObj.Name = reader.GetString(nameOrdinal);

                    idFuncDic.Add(areaObj.ID, areaObj);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return idFuncDic;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            return idFuncDic;
        }

        /// <summary>
        /// Reload Building
        /// </summary>
        /// <param name="factoryList"></param>
        public void ReloadBuilding(List<Building> buildingList)
        {
            if (m_Connection == null)
            {
                return;
            }

            OleDbDataReader reader = null;

            try
            {
                m_Connection.Open();

                foreach (Building pp in buildingList)
                {
                    // One query per building; only the name is refreshed.
                    string sql = "SELECT BuildingName FROM Building WHERE BuildingID=" + pp.ID + ";";
                    reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                    int plantNameOrdinal = reader.GetOrdinal("BuildingName");

                    object obj = new object();
                    if (reader.Read())
                    {
                        Configuration.SQLHelper.GetValue(reader, plantNameOrdinal, ref obj);
                        pp.Name = (String)obj;

                        // Only buildings found in the table are marked SAVED.
                        pp.Status = PersistenceStatus.SAVED;
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }
        }

        /// <summary>
        /// Load Factories
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<Int64, Factory> LoadFactories()
        {
            //Create a dictionary to contain Factories
            //the key is the ID of the Factory
            SortedDictionary<Int64, Factory> idFuncDic = new SortedDictionary<Int64, Factory>();

            if (m_Connection == null)
            {
                return idFuncDic;
            }

            OleDbDataReader reader = null;
            try
            {
                m_Connection.Open();
                // Reads the whole Factory table by name, in the same way as LoadAreas.
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, "Factory", CommandType.TableDirect, null).ExecuteReader();

                // Get column ordinals for the ID and Name
                int idOrdinal = reader.GetOrdinal("FactoryID");
                int nameOrdinal = reader.GetOrdinal("FactoryName");

                // Read and fill the Factory data
                while (reader.Read())
                {
                    // create a new Factory
                    Factory areaObj = new Factory();

                    areaObj.ID = (long)reader.GetInt32(idOrdinal);
                    areaObj.Name = reader.GetString(nameOrdinal);

                    idFuncDic.Add(areaObj.ID, areaObj);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                // On a database error this loader returns null rather than the partial dictionary,
                // so its callers must handle null.
                return null;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            return idFuncDic;
        }

        /// <summary>
        /// Reload Factory
        /// </summary>
        /// <param name="factoryList"></param>
        public void ReloadFactory(List<Factory> factoryList)
        {
            if (m_Connection == null)
            {
                return;
            }

            OleDbDataReader reader = null;

            try
            {
                m_Connection.Open();

                foreach (Factory pp in factoryList)
                {
                    // One query per factory; only the name is refreshed.
                    string sql = "SELECT FactoryName FROM Factory WHERE FactoryID=" + pp.ID + ";";
                    reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                    int plantNameOrdinal = reader.GetOrdinal("FactoryName");

                    object obj = new object();
                    if (reader.Read())
                    {
                        Configuration.SQLHelper.GetValue(reader, plantNameOrdinal, ref obj);
                        pp.Name = (String)obj;

                        // Only factories found in the table are marked SAVED.
                        pp.Status = PersistenceStatus.SAVED;
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }
        }
        #endregion
        #region PRIVATES

        /// <summary>
        /// Load association between TypeEquipment and TypeEquipmentProperty from internal XML file
        /// </summary>
        private bool LoadBPTypeEquipmentPropertyAssoc(
            SortedDictionary<long, TypeEquipment> bpTypeEquipments, 
            SortedDictionary<long, TypeEquipmentProperty> bpEquipmentProperties)
        {
            // The using block disposes the resource stream when the method leaves it, including
            // the early false returns.
            using (Stream stm = this.GetType().Assembly.GetManifestResourceStream(ClassAssociationLocation))
            {
                XmlReader rdr = XmlReader.Create(stm);
                XmlDocument myDocument = new XmlDocument();
                myDocument.Load(rdr);

                //exception checks for improper xml file format
                if (myDocument.FirstChild == null)
                    return false;
                // Same declaration-then-dataroot check as the other XML loaders; a failure returns
                // false, which LoadBPTypeEquipment ignores.
                XmlNode myXmlSpyPreservedData = myDocument.FirstChild.NextSibling;
                if (myXmlSpyPreservedData == null || myXmlSpyPreservedData.Name != "dataroot")
                    return false;

                foreach (XmlNode node in myXmlSpyPreservedData.ChildNodes)
                {
                    // Read in "EquipmentClassPropertyAssociation" node into TypeEquipmentProperty
                    if (node.Name.CompareTo("EquipmentClassPropertyAssociation") == 0)
                    {
                        // These defaults stand when a child element is absent. An ID left at 0 is
                        // then looked up as key 0.
                        long propertyID = 0;
                        long equipClassID = 0;
                        string basis = "";
     

                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            if (childNode.Name == "EquipmentClassID")
                            {
                                equipClassID = System.Convert.ToInt64(childNode.InnerText);
                            }
                            if (childNode.Name == "EquipmentPropertyID")
                            {
                                propertyID = System.Convert.ToInt64(childNode.InnerText);
                            }
                            if (childNode.Name == "PropertyUOMBasis")
                            {
                                basis = childNode.InnerText;
                            }
                        }

                        // Both lookups use the indexer. A property ID missing from
                        // bpEquipmentProperties, or a class ID missing from bpTypeEquipments,
                        // throws KeyNotFoundException. So every class and property named in the
                        // association file must already be loaded.
                        TypeEquipmentProperty cmp = bpEquipmentProperties[propertyID];
                        {
                            // An empty PropertyUOMBasis falls back to the property name with
                            // spaces removed. A property named Max Volume with no basis gets
                            // InternalListName MaxVolume; with basis Volume it gets Volume.
                            if (basis.Length == 0)
                            {
                                cmp.InternalListName = cmp.PropertyName.Replace(" ", string.Empty);
                            }
                            else
                            {
                                // The same TypeEquipmentProperty object is placed in every class
                                // that lists it. InternalListName set here therefore applies to
                                // all of those classes, and the last association row wins.
                                cmp.InternalListName = basis;
                            }

                            // Add Property Association to TypeEquipment
                            bpTypeEquipments[equipClassID].Properties[propertyID] = cmp;
                        }
                        rdr.Close();
                    }
                }
                
            }
            return true;
        }

        /// <summary>
        /// Load association between TypeEquipment and TypeEquipmentProperty from custom db
        /// </summary>
        /// <returns></returns>
        private bool LoadCustomTypeEquipmentPropertyAssoc(SortedDictionary<long, TypeEquipment> customTypeEquipments, SortedDictionary<long, TypeEquipmentProperty> allEquipmentProperties)
        {
            // Returns false without a connection; LoadCustomTypeEquipment does not look at the
            // result.
            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader =null;
                
            try
            {
                m_Connection.Open();
                
                // Reads all association rows; the ones for classes outside customTypeEquipments
                // are skipped below.
                string sql = "SELECT DISTINCTROW * FROM CustomEquipmentClassPropertyAssociation";

                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int eqOrdinal = reader.GetOrdinal("EquipmentClassID");
                int propOrdinal = reader.GetOrdinal("EquipmentPropertyID");
                int uomOrdinal = reader.GetOrdinal("PropertyUOMBasis");

                while (reader.Read())
                {
                    long id = 0;
                    long classID = 0;
                    string intListName= "";

                    object obj = new object();
                    Configuration.SQLHelper.GetValue(reader, eqOrdinal, ref obj);
                    classID = (Int32)obj;

                    // Skips rows for unknown classes and, inside, rows for unknown property IDs,
                    // so neither case throws.
                    if (customTypeEquipments.ContainsKey(classID))
                    {
                        Configuration.SQLHelper.GetValue(reader, propOrdinal, ref obj);
                        id = (Int32)obj;

                        if (allEquipmentProperties.ContainsKey(id))
                        {
                            Configuration.SQLHelper.GetValue(reader, uomOrdinal, ref obj);
                            intListName = (String)obj;

                            TypeEquipmentProperty property = allEquipmentProperties[id];
                            // Sets InternalListName on the shared property object, so with several
                            // classes the last row read wins.
                            property.InternalListName = intListName;

                            // The indexer assignment means a repeated class and property pair
                            // overwrites the entry instead of throwing.
                            customTypeEquipments[classID].Properties[id] = property;
                        }
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }
            return true;
        } 
        #endregion

 
        #region Material of Construction
        /// <summary>
        /// Load material of construction from database
        /// </summary>
        /// <returns></returns>
        public List<EqMaterialOfConstruction> GetMaterialOfConstruction()
        {
            // The list is returned empty without a connection, and partly filled after a database
            // error.
            List<EqMaterialOfConstruction> memList = new List<EqMaterialOfConstruction>();

            if (m_Connection == null)
            {
                return memList;
            }

            OleDbDataReader reader =null;
            try
            {
                m_Connection.Open();
                // Calls the stored query QryMaterialOfConstruction with no parameters.
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, "QryMaterialOfConstruction", CommandType.StoredProcedure, null).ExecuteReader();

                int constructOrdinal = reader.GetOrdinal("MaterialOfConstruction");
                int appOrdinal = reader.GetOrdinal("AppliesTo");

                object obj = new object();

                while (reader.Read())
                {
                    EqMaterialOfConstruction mem = new EqMaterialOfConstruction();

                    Configuration.SQLHelper.GetValue(reader, constructOrdinal, ref obj);
                    mem.MaterialOfConstruction = (string)obj;

                    Configuration.SQLHelper.GetValue(reader, appOrdinal, ref obj);
                    mem.AppliesTo = (string)obj;

                    // Entries keep the order the query returns them in; duplicates are kept, since
                    // the result is a plain list.
                    memList.Add(mem);
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return memList;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                m_Connection.Close();
            }

            return memList;
        }
        #endregion

        #region Store Functions

        /// <summary>
        /// Store all Equipments in given List.
        /// </summary>
        /// <returns></returns>
        public void UpdateEquipments(List<Equipment> equipmentList )
        {
            // A null or empty list returns before the connection is opened.
            if ((equipmentList == null) || (equipmentList.Count == 0))
            {
                return;
            }

            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();
                // One transaction covers the whole list, so an OleDbException for any equipment
                // rolls back the changes to all of them.
                transaction = m_Connection.BeginTransaction();
                foreach (Equipment e in equipmentList)
                {
                    // Insert each Equipment data into ActualEquipmentCommon table
                    UpdateActualEquipmentCommon(e, m_Connection, transaction);

                    // update each associated equipment into AssociatedEquipment table
                    UpdateAssociatedEquipment(e, m_Connection, transaction);

                    // update each equipment in pool into EquipmentPool table
                    UpdateEquipmentInPool(e, m_Connection, transaction);

                    // Delete All the Property of the equipment in ActualEquipmentProperty table
                    DeleteEquipmentProperty(e.EquipmentID, m_Connection, transaction);

                    // Insert Properties into database
                    InsertEquipmentProperty(e.EquipmentID, e.Properties, m_Connection, transaction);

                    // Delete BPLink information of the equipment in EquipmentServerInfo table
                    DeleteEquipmentServerInfo(e.EquipmentID, m_Connection, transaction);

                    // IMPORTANT NOTE: Don't save BP Link here. BP Link is saved separately.
                }

                // Reached only when every equipment in the list was written without an
                // OleDbException.
                transaction.Commit(); 
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        // A failure during rollback is swallowed by the empty catch, so the
                        // original error report stands.
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }
            m_Connection.Close();
        }

        /// <summary>
        /// Update custom type equipment and the corresponding properties association.
        /// The input type equipment list shouldn't at cantains the default type equipment.
        /// If the type equipment object exists in db, it'll be updated, otherwise,
        /// it'll be inserted.
        /// </summary>
        /// <param name="typeEquipmentList"></param>
        public void UpdateCustomTypeEquipments(List<TypeEquipment> typeEquipmentList)
        {
            // The input list must not be null; unlike the insert method, there is no null guard
            // here.
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();

                foreach (TypeEquipment te in typeEquipmentList)
                {
                    if (te is TypeCustomEquipment)
                    {
                        // Each custom class gets its own transaction. A failure rolls back only
                        // the class in progress, and classes already committed stay written.
                        // Built-in classes in the list get no database work.
                        transaction = m_Connection.BeginTransaction();

                        // Associations are deleted first and re-inserted property by property
                        // below, so the stored associations end up matching the class's current
                        // Properties exactly.
                        DeleteCustomTypeEquipmentPropertyAssoc(te, m_Connection, transaction);

                        // update custom class information into CustomEquipmentClass
                        DeleteCustomTypeEquipment(te, m_Connection, transaction);
                        // EquipmentClassID column of TypeCustomEquipment is auto generated number
                        InsertCustomTypeEquipment(te, m_Connection, transaction);

                        //Insert custom properties
                        foreach (var pair in te.Properties)
                        {
                            // Only custom property definitions are rewritten, both the property
                            // row and its choice rows. Built-in properties get only an association
                            // row.
                            if (pair.Value is TypeCustomEquipmentProperty)
                            {
                                // Deleting before inserting makes each write replace the previous
                                // definition and choice list rather than duplicating them.
                                DeleteCustomTypeEquipmentProperty(pair.Value, m_Connection, transaction);
                                DeleteCustomPropertyChoice(pair.Value, m_Connection, transaction);
                                InsertCustomPropertyChoices(pair.Value, m_Connection, transaction);
                                InsertCustomTypeEquipmentProperty(pair.Value, m_Connection, transaction);
                            }

                            // Runs for every property of the class, custom or built-in.
                            InsertCustomTypeEquipmentPropertyAssoc(te.EquipmentClassID, pair.Value, m_Connection, transaction);
                        }   
                        // The category rows are replaced as a whole from EquipmentCategories.
                        DeleteCustomTypeEquipmentDropDown(te, m_Connection, transaction);
                        InsertCustomTypeEquipmentDropDown(te, m_Connection, transaction);

                        transaction.Commit();
                    }
                }

            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }
            finally
            {
                m_Connection.Close();
            }
        }
        /// <summary>
        /// Update project plant list
        /// </summary>
        /// <param name="ppLst"></param>
        public void UpdateProjectPlants(List<ProjectPlant> ppList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();
                // One transaction for all plants; an OleDbException rolls back every plant in the
                // list.
                transaction = m_Connection.BeginTransaction();
                foreach (ProjectPlant p in ppList)
                {
                    // The Plant table and the Plant-To-Project table are both rewritten, so the
                    // plant name is kept in both.
                    UpdateProjectPlant(p, m_Connection, transaction);
                    UpdatePlantToProject(p, m_Connection, transaction);
                }

                transaction.Commit();
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                { }
            }
            finally
            {
                m_Connection.Close();
            }
        }

        /// <summary>
        /// Update area into equipment database
        /// </summary>
        /// <param name="areaList"></param>
        public void UpdateAreas(List<Area> areaList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();
                // One transaction for all areas; any OleDbException rolls all of them back.
                transaction = m_Connection.BeginTransaction();

                foreach (Area area in areaList)
                {
                    UpdateArea(area, m_Connection, transaction);
                }

                transaction.Commit();
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                { }
            }

            m_Connection.Close();
        }

        /// <summary>
        /// Update Buildings into equipment database
        /// </summary>
        /// <param name="buildingList"></param>
        public void UpdateBuildings(List<Building> buildingList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();
                // One transaction for all buildings; any OleDbException rolls all of them back.
                transaction = m_Connection.BeginTransaction();

                foreach (Building bulding in buildingList)
                {
                    UpdateBuilding(bulding, m_Connection, transaction);
                }

                transaction.Commit();
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                { }
            }
            m_Connection.Close();
        }

        /// <summary>
        /// Update Factories into equipment database
        /// </summary>
        /// <param name="factoryList"></param>
        public void UpdateFactories(List<Factory> factoryList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();
                // One transaction for all factories; any OleDbException rolls all of them back.
                transaction = m_Connection.BeginTransaction();

                foreach (Factory factory in factoryList)
                {
                    UpdateFactory(factory, m_Connection, transaction);
                }

                transaction.Commit();
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }
            m_Connection.Close();
        }

        #endregion

        #region Update Functions
        /// <summary>
        /// Update the corresponding properties in database. The given property must exist
        /// in the database. 
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool UpdateEquipmentProperty(long equipmentID, EquipmentProperty data, OleDbConnection connection, OleDbTransaction transaction)
        {
            // The six question marks are filled in order by GenerateParameters(long,
            // EquipmentProperty), which yields the same six columns in the same order. The WHERE
            // clause is built from the two IDs directly.
            String sql = "UPDATE ActualEquipmentProperty SET "
                + "ActualEquipmentID = ?,EquipmentPropertyID = ?,PropertyName = ?,DoubleValue = ?,"
                + "TextValue = ?,ValueUOM = ? "
                + "WHERE ActualEquipmentID = " + equipmentID + " AND EquipmentPropertyID = " + data.Property.PropertyID;

            // True when at least one row changed; a property with no existing row gives false and
            // is not inserted.
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(equipmentID, data)) > 0;
        }

        /// <summary>
        /// Overwrite the Equipment data into database
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int UpdateActualEquipmentCommon(Equipment equipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Every column, the key included, is rewritten from the Equipment. An equipment with
            // no existing row changes zero rows and is not inserted. The ActualEquipmentID
            // parameter writes back the same ID the WHERE clause matches.
            String sql = "UPDATE ActualEquipmentCommon SET "
                + "ActualEquipmentID = ?,EquipmentClassID = ?,PlantID = ?,BPTag = ?,"
                + "AreaID = ?,BuildingID = ?,FactoryID = ?,Comments = ?,"
                + "CompanyCode = ?,Description = ?,Manufacturer = ?,ModelNumber = ?,"
                + "SafetyNote = ?,SerialNumber = ?,"
                + "MaximumDesignPressure = ?,MaximumDesignTemperature = ?,"
                + "MinimumDesignPressure = ?,MinimumDesignTemperature = ?,"
                + "Pool = ?,PressureUOM = ?,SAPNumber = ?,TemperatureUOM = ? "
                + "WHERE ActualEquipmentID = " + equipment.EquipmentID;

            // Returns the affected row count from ExcuteNonQuery, which UpdateEquipments does not
            // examine.
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(equipment));
        }

        /// <summary>
        /// Update equipment in pool into database
        /// </summary>
        /// <param name="equipment"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool UpdateEquipmentInPool(Equipment equipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            // All member rows of this pool are deleted, then the current EquipmentInPool list is
            // inserted. The result is false for an empty member list, even though the delete took
            // effect.
            DeleteEquipmentInPool(equipment.EquipmentID, connection, transaction);

            return InsertEquipmentInPool(equipment, connection, transaction) > 0;
        }

        /// <summary>
        /// Update associated equipment 
        /// </summary>
        /// <param name="equipment"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool UpdateAssociatedEquipment(Equipment equipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            // All rows where this equipment is the host are deleted, then its current
            // AssociatedEquipment list is inserted. False means no rows were inserted.
            DeleteAssociatedEquipments(equipment.EquipmentID, connection, transaction);

            return InsertAssociatedEquipment(equipment, connection, transaction) > 0;
        }

        /// <summary>
        /// Update Plant into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool UpdateProjectPlant(ProjectPlant data, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Writes PlantID back to its own value together with the current name, matched on the
            // current PlantID.
            string sql = "UPDATE Plant SET PlantID = ?,PlantName = ? " +
                "WHERE PlantID = " + data.PlantID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(data)) > 0;
        }

        private bool UpdatePlantToProject(ProjectPlant data, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Square brackets are needed because the table name contains hyphens; the same three
            // values are written as in the insert.
            string sql = "UPDATE [Plant-To-Project] SET PlantID = ?,ProjectID = ?,PlantName = ? " +
                "WHERE PlantID = " + data.PlantID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParametersForPlantToProject(data)) > 0;
        }

        /// <summary>
        /// Update Area into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool UpdateArea(Area area, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Writes AreaID back to itself and sets the name, matched on the area's ID.
            string sql = "UPDATE Area SET AreaID = ?,AreaName = ? " +
                "WHERE AreaID = " + area.ID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(area)) > 0;
        }

        /// <summary>
        /// Update Building into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool UpdateBuilding(Building data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "UPDATE Building SET BuildingID = ?,BuildingName = ? " +
                "WHERE BuildingID = " + data.ID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(data)) > 0;
        }

        /// <summary>
        /// Update Factory into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool UpdateFactory(Factory data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "UPDATE Factory SET FactoryID = ?,FactoryName = ? " +
                "WHERE FactoryID = " + data.ID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(data)) > 0;
        }
        #endregion

        #region Delete Functions
        /// <summary>
        /// Delete all Equipments in given List.
        /// </summary>
        /// <param name="equipmentList"></param>
        public void DeleteEquipments(List<Equipment> equipmentList)
        {
            // The input list must not be null; there is no guard here.
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();

                foreach (Equipment equipment in equipmentList)
                {
                    // Each equipment gets its own transaction, so its five deletes commit
                    // together. Equipment deleted earlier in the list stays deleted if a later one
                    // fails.
                    transaction = m_Connection.BeginTransaction();

                    // Delete All the Property of the equipment in ActualEquipmentProperty table
                    DeleteEquipmentProperty(equipment.EquipmentID, m_Connection, transaction);

                    // Delete all associated Equipments
                    DeleteAssociatedEquipments(equipment.EquipmentID, m_Connection, transaction);

                    // Delete the Equipment in ActualEquipmentCommon Table
                    DeleteActualEquipmentCommon(equipment.EquipmentID, m_Connection, transaction);

                    // Delete Equipment from Pool if applicable
                    DeleteEquipmentInPool(equipment.EquipmentID, m_Connection, transaction);

                    // Delete BPLink information of the equipment
                    DeleteEquipmentServerInfo(equipment.EquipmentID, m_Connection, transaction);

                    transaction.Commit();
                }

            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {
                }
            }
            finally
            {
                m_Connection.Close();
            }
        }

        /// <summary>
        /// Delete Equipment
        /// </summary>
        /// <param name="equipment"></param>
        /// <param name="transaction"></param>
        private void DeleteEquipment(Equipment equipment, OleDbTransaction transaction)
        {
            // Used by ReplaceEquipment. Performs the same five deletes as DeleteEquipments, but
            // inside the caller's transaction, reaching the connection through
            // transaction.Connection.
            if (equipment == null)
            {
                return;
            }

            // Delete All the Property of the equipment in ActualEquipmentProperty table
            DeleteEquipmentProperty(equipment.EquipmentID, transaction.Connection, transaction);

            // Delete all associated Equipments
            DeleteAssociatedEquipments(equipment.EquipmentID, transaction.Connection, transaction);

            // Delete the Equipment in ActualEquipmentCommon Table
            DeleteActualEquipmentCommon(equipment.EquipmentID, transaction.Connection, transaction);

            // Delete Equipment from Pool if applicable
            DeleteEquipmentInPool(equipment.EquipmentID, transaction.Connection, transaction);

            // Delete BPLink information of the equipment
            DeleteEquipmentServerInfo(equipment.EquipmentID, transaction.Connection, transaction);
        }

        /// <summary>
        /// Removes custom classes together with their categories, associations, custom property
        /// definitions and choices. Equipment built on those classes is not touched here.
        /// </summary>
        public void DeleteCustomTypeEquipments(List<TypeEquipment> typeEquipmentList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();

                foreach (TypeEquipment te in typeEquipmentList)
                {
                    // Only have to delete the custom type equipment and the corresponding properties
                    // all equipments based on this type has already been deleted. 
                    if (te is TypeCustomEquipment)
                    {
                        // One transaction per custom class; built-in classes in the list are
                        // skipped.
                        transaction = m_Connection.BeginTransaction();

                        // Child rows are deleted before the class row itself, which is removed
                        // last.
                        DeleteCustomTypeEquipmentDropDown(te, m_Connection, transaction);

                        //Delete custom properties
                        //Don't need to delete any common properties as well as any dropdown choice
                        DeleteCustomTypeEquipmentPropertyAssoc(te, m_Connection, transaction);

                        foreach (var pair in te.Properties)
                        {
                            if ((pair.Value) is TypeCustomEquipmentProperty)
                            {
                                DeleteCustomPropertyChoice(pair.Value, m_Connection, transaction);
                                DeleteCustomTypeEquipmentProperty(pair.Value, m_Connection, transaction);
                            }
                        }   

                        // update custom class information into CustomEquipmentClass
                        DeleteCustomTypeEquipment(te, m_Connection, transaction);

                        transaction.Commit();
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {
                }
            }
            m_Connection.Close();
        }
        /// <summary>
        /// Delete plant list from database
        /// </summary>
        /// <param name="ppList"></param>
        public void DeleteProjectPlants(List<ProjectPlant> ppList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();

                foreach (ProjectPlant p in ppList)
                {
                    // One transaction per plant, removing it from both the Plant and
                    // Plant-To-Project tables together.
                    transaction = m_Connection.BeginTransaction();

                    DeleteProjectPlant(p, m_Connection, transaction);
                    DeletePlantToProject(p, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                { }
            }
            m_Connection.Close();
        }

        /// <summary>
        /// Delete Areas from local DB
        /// </summary>
        /// <param name="areaList"></param>
        public void DeleteAreas(List<Area> areaList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();

                foreach (Area a in areaList)
                {
                    // One transaction per area; areas before a failing one stay deleted.
                    transaction = m_Connection.BeginTransaction();

                    DeleteArea(a, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                { }
            }

            m_Connection.Close();
        }

        /// <summary>
        /// Delete Buildings from local DB
        /// </summary>
        /// <param name="buildingList"></param>
        public void DeleteBuildings(List<Building> buildingList)
        {
            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();

                foreach (Building b in buildingList)
                {
                    // One transaction per building; buildings before a failing one stay deleted.
                    transaction = m_Connection.BeginTransaction();

                    DeleteBuilding(b, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }

            m_Connection.Close();
        }

        /// <summary>
        /// Delete Factories from local DB
        /// </summary>
        /// <param name="factoryList"></param>
        public void DeleteFactories(List<Factory> factoryList)
        {
            OleDbTransaction transaction = null;

            try
            {
                m_Connection.Open();

                foreach (Factory f in factoryList)
                {
                    // One transaction per factory; factories before a failing one stay deleted.
                    transaction = m_Connection.BeginTransaction();

                    DeleteFactory(f, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }

            m_Connection.Close();
        }

        /// <summary>
        /// Delete ActualEquipmentCommon table
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteActualEquipmentCommon(long equipmentID, OleDbConnection connection, OleDbTransaction transaction)
        {
            // True when at least one row was removed. A missing row gives false, not an error.
            string sql = "DELETE FROM ActualEquipmentCommon WHERE ActualEquipmentID = " + equipmentID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete Associated Equipments
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteAssociatedEquipments(long equipmentID, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes only the rows where this equipment is the host. Rows in which it appears as
            // another equipment's associated entry remain; IsEquipmentRelated finds those.
            string sql = "DELETE FROM AssociatedEquipment WHERE ActualEquipmentID = " + equipmentID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete Equipment In Pool
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteEquipmentInPool(long equipmentID, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes rows where this equipment is the pool. Rows listing it as a member of
            // another pool are not touched.
            string sql = "DELETE FROM EquipmentPool WHERE EquipmentPoolID = " + equipmentID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete Equipment ServerInfo
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteEquipmentServerInfo(long equipmentID, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Matched on BatchPlusEquipmentID, the column that holds the local equipment ID.
            string sql = "DELETE FROM EquipmentServerInfo WHERE BatchPlusEquipmentID = " + equipmentID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete the given property of the given equipment from the db
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteEquipmentProperty(long equipmentID, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes every property row of the equipment. UpdateEquipments relies on this before
            // re-inserting the current set.
            string sql = "DELETE FROM ActualEquipmentProperty WHERE ActualEquipmentID = " + equipmentID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete the given property of the given equipment from the db
        /// </summary>
        /// <param name="pair"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteEquipmentProperty(KeyValuePair<long, EquipmentProperty> pair, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "DELETE FROM ActualEquipmentProperty WHERE ActualEquipmentID = " + pair.Key +
                " AND EquipmentPropertyID = " + pair.Value.Property.PropertyID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete custom type equipment into database CustomEquipmentClass table
        /// </summary>
        /// <param name="type"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteCustomTypeEquipment(TypeEquipment type, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes the class row by its ID; the callers delete dependent rows first or
            // afterwards within the same transaction.
            String sql = "DELETE FROM CustomEquipmentClass " +
                "WHERE EquipmentClassID = " + type.EquipmentClassID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete property assoc of the given type equipment into database CustomEquipmentClassPropertyAssociation table
        /// </summary>
        /// <param name="type"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteCustomTypeEquipmentPropertyAssoc(TypeEquipment type, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes all property associations of the class at once.
            string sql = "DELETE FROM CustomEquipmentClassPropertyAssociation " +
                "WHERE EquipmentClassID = " + type.EquipmentClassID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete custom type equipment into database CustomEquipmentprogerty table
        /// </summary>
        /// <param name="typeProperty"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteCustomTypeEquipmentProperty(TypeEquipmentProperty typeProperty, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes the definition row of one custom property by its ID.
            String sql = "DELETE FROM CustomEquipmentProperty WHERE EquipmentPropertyID = " + typeProperty.PropertyID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete custom type equipment's drop down list
        /// </summary>
        /// <param name="type"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteCustomTypeEquipmentDropDown(TypeEquipment type, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes all category rows of the class.
            String sql = "DELETE FROM CustomEquipmentDropDown WHERE EquipClassID = " + type.EquipmentClassID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete custom type equipment property's drop down list
        /// </summary>
        /// <param name="type"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteCustomPropertyChoice(TypeEquipmentProperty property, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes all choice rows of one property.
            String sql = "DELETE FROM CustomEquipmentPropertyDropDown WHERE EquipmentPropertyID = " + property.PropertyID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete plant from database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteProjectPlant(ProjectPlant data, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Removes the plant row; DeletePlantToProject removes its project link in the same
            // transaction.
            string sql = "DELETE FROM Plant WHERE PlantID = " + data.PlantID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        private bool DeletePlantToProject(ProjectPlant data, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Brackets are needed for the hyphenated table name.
            string sql = "DELETE FROM [Plant-To-Project] WHERE PlantID = " + data.PlantID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete Area into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteArea(Area data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "DELETE FROM Area WHERE AreaID = " + data.ID;
            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete Building into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteBuilding(Building data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "DELETE FROM Building WHERE BuildingID = " + data.ID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }

        /// <summary>
        /// Delete Factory into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private bool DeleteFactory(Factory data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "DELETE FROM Factory WHERE FactoryID = " + data.ID;

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql) > 0;
        }
        #endregion  

        #region Insert Functions
        /// <summary>
        /// Insert a list of PP into database
        /// </summary>
        /// <param name="ppLst"></param>
        public void InsertProjectPlants(List<ProjectPlant> ppList)
        {
            // Only a null list is rejected; an empty list just opens and closes the connection.
            if (ppList == null)
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                m_Connection.Open();

                foreach (ProjectPlant pp in ppList)
                {
                    // One transaction per plant, so the Plant row and its Plant-To-Project row
                    // commit together.
                    transaction = m_Connection.BeginTransaction();

                    // Insert Data
                    InsertProjectPlant(pp, m_Connection, transaction);
                    InsertPlantToProject(pp, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }
            m_Connection.Close();
        }
        /// <summary>
        /// Insert a list of equipment into database
        /// </summary>
        /// <param name="equipmentList"></param>
        public void InsertEquipments(List<Equipment> equipmentList)
        {
            // A null or empty list returns before the connection is opened.
            if ((equipmentList == null) || (equipmentList.Count == 0))
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                m_Connection.Open();

                foreach (Equipment eqt in equipmentList)
                {
                    // One transaction per equipment. Its common row, properties, associations,
                    // pool members and server link commit together, and earlier equipment stays
                    // inserted if a later one fails.
                    transaction = m_Connection.BeginTransaction();

                    // Insert Equipment data
                    InsertActualEquipmentCommon(eqt, m_Connection, transaction);

                    // Insert Property data
                    InsertEquipmentProperty(eqt.EquipmentID, eqt.Properties, m_Connection, transaction);

                    // Insert Associated Equipment 
                    InsertAssociatedEquipment(eqt, m_Connection, transaction);

                    // Insert Equipment in Pool
                    InsertEquipmentInPool(eqt, m_Connection, transaction);

                    // Insert BPLink information of the equipment
                    if (eqt.EquipmentServerInfo != null)
                    {
                        // The server link row is written only when the equipment carries server
                        // info.
                        InsertEquipmentServerInfo(eqt.EquipmentServerInfo, m_Connection, transaction);
                    }

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }
            finally
            {
                m_Connection.Close();
            }
        }


        /// <summary>
        /// Insert custom type equipment into db
        /// </summary>
        /// <param name="typeEquipmentList"></param>
        public void InsertCustomTypeEquipments(List<TypeEquipment> typeEquipmentList)
        {
            // Only a null list is rejected.
            if (typeEquipmentList == null)
            {
                return;
            }

            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();
                foreach (TypeEquipment te in typeEquipmentList)
                {
                    if (te is TypeCustomEquipment)
                    {
                        transaction = m_Connection.BeginTransaction();

                        // Existing associations are deleted first, but the class row itself is
                        // not, unlike in UpdateCustomTypeEquipments.
                        DeleteCustomTypeEquipmentPropertyAssoc(te, m_Connection, transaction);
                        // update custom class information into CustomEquipmentClass
                        // EquipmentClassID column of TypeCustomEquipment is auto generated number
                        InsertCustomTypeEquipment(te, m_Connection, transaction);

                        //Insert custom properties
                        foreach (var pair in te.Properties)
                        {
                            if (pair.Value is TypeCustomEquipmentProperty)
                            {
                                DeleteCustomTypeEquipmentProperty(pair.Value, m_Connection, transaction);
                                DeleteCustomPropertyChoice(pair.Value, m_Connection, transaction);
                                // Choices are inserted before the property definition row, inside
                                // the same transaction.
                                InsertCustomPropertyChoices(pair.Value, m_Connection, transaction);
                                InsertCustomTypeEquipmentProperty(pair.Value, m_Connection, transaction);
                            }

                            InsertCustomTypeEquipmentPropertyAssoc(te.EquipmentClassID, pair.Value, m_Connection, transaction);
                        }

                        #region drop downs
                        DeleteCustomTypeEquipmentDropDown(te, m_Connection, transaction);
                        InsertCustomTypeEquipmentDropDown(te, m_Connection, transaction);
                        #endregion

                        transaction.Commit();
                    }
                }

            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }
            m_Connection.Close();
        }

        /// <summary>
        /// Insert a list of Areas into Area table of equipment DB
        /// </summary>
        /// <param name="areaList"></param>
        public void InsertAreas(List<Area> areaList)
        {
            // Only a null list is rejected; each area is inserted in its own transaction.
            if (areaList == null)
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                m_Connection.Open();

                foreach (Area area in areaList)
                {
                    transaction = m_Connection.BeginTransaction();

                    // Insert Data
                    InsertArea(area, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {
                    
                }
            }

            m_Connection.Close();
        }

        /// <summary>
        /// Insert a list of Building into Building table of equipment DB
        /// </summary>
        /// <param name="buildingList"></param>
        public void InsertBuildings(List<Building> buildingList)
        {
            // Only a null list is rejected; each building is inserted in its own transaction.
            if (buildingList == null)
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                m_Connection.Open();

                foreach (Building building in buildingList)
                {
                    transaction = m_Connection.BeginTransaction();

                    // Insert Data
                    InsertBuilding(building, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }

            m_Connection.Close();
        }

        /// <summary>
        /// Insert a list of Factory into Factory table of equipment DB
        /// </summary>
        /// <param name="factoryList"></param>
        public void InsertFactories(List<Factory> factoryList)
        {
            // Only a null list is rejected; each factory is inserted in its own transaction.
            if (factoryList == null)
            {
                return;
            }

            OleDbTransaction transaction = null;

            try
            {
                m_Connection.Open();

                foreach (Factory factory in factoryList)
                {
                    transaction = m_Connection.BeginTransaction();

                    // Insert Data
                    InsertFactory(factory, m_Connection, transaction);

                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                try
                {
                    if (transaction != null)
                    {
                        transaction.Rollback();
                    }
                }
                catch
                {

                }
            }

            m_Connection.Close();
        }

        /// <summary>
        /// Insert the given equipment into database
        /// </summary>
        /// <param name="equipment"></param>
        /// <param name="transaction"></param>
        private void InsertEquipment(Equipment equipment, OleDbTransaction transaction)
        {
            // Used by ReplaceEquipment inside its transaction. Performs the same writes as
            // InsertEquipments for one equipment, passing m_Connection, which is the connection
            // that transaction belongs to.
            if (equipment == null)
            {
                return;
            }

            // Insert Equipment data
            InsertActualEquipmentCommon(equipment, m_Connection, transaction);

            // Insert Property data
            InsertEquipmentProperty(equipment.EquipmentID, equipment.Properties, m_Connection, transaction);

            // Insert Associated Equipment 
            InsertAssociatedEquipment(equipment, m_Connection, transaction);

            // Insert Equipment in Pool
            InsertEquipmentInPool(equipment, m_Connection, transaction);

            // Insert BPLink information of the equipment
            if (equipment.EquipmentServerInfo != null)
            {
                InsertEquipmentServerInfo(equipment.EquipmentServerInfo, m_Connection, transaction);
            }
        }
        /// <summary>
        /// Insert the equipment into database
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int InsertActualEquipmentCommon(Equipment equipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Twenty-two columns and twenty-two question marks, filled in order by
            // GenerateParameters(Equipment), which yields twenty-two parameters in this same
            // column order.
            String sql = "INSERT INTO ActualEquipmentCommon ("
                + "ActualEquipmentID,EquipmentClassID,PlantID,BPTag,AreaID,BuildingID,FactoryID,"
                + "Comments,CompanyCode,Description,Manufacturer,ModelNumber,SafetyNote,"
                + "SerialNumber,MaximumDesignPressure,MaximumDesignTemperature,"
                + "MinimumDesignPressure,MinimumDesignTemperature,Pool,"
                + "PressureUOM,SAPNumber,TemperatureUOM"
                + ") VALUES "
                + "(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(equipment));
        }
        /// <summary>
        /// Insert equipment property into database
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int InsertEquipmentProperty(long equipmentID, EquipmentProperty property,
            OleDbConnection connection, OleDbTransaction transaction)
        {
            // Six columns filled in order by GenerateParameters(long, EquipmentProperty).
            String sql = "INSERT INTO ActualEquipmentProperty ("
                + "ActualEquipmentID,EquipmentPropertyID,PropertyName,"
                + "DoubleValue,TextValue,ValueUOM"
                + ") VALUES "
                + "(?,?,?,?,?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(equipmentID, property));
        }

        /// <summary>
        /// Insert all properties of the given equipment into database
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="newList"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertEquipmentProperty(long equipmentID, Dictionary<long, EquipmentProperty> newList, 
            OleDbConnection connection, OleDbTransaction transaction)
        {
            // A null dictionary inserts nothing and returns 0.
            int cmdCount = 0;
            if (newList == null)
            {
                return cmdCount;
            }

            foreach (var pair in newList)
            {
                // Common properties are skipped because they live in ActualEquipmentCommon
                // columns. The four listed IDs are skipped too, even though IsActualCommonProperty
                // does not count them as common, so this method writes them nowhere. Example: an
                // ID of 430 other than those four returns true from IsActualCommonProperty and is
                // skipped, while ID 12 is inserted as a row.
                if (!IsActualCommonProperty(pair.Key) 
                    && (pair.Key != Configuration.ABPD_EquipmentProperty.ReferenceMode)
                    && (pair.Key != Configuration.ABPD_EquipmentProperty.WirelessMode)
                    && (pair.Key != Configuration.ABPD_EquipmentProperty.SchedulingMode)
                    && (pair.Key != Configuration.ABPD_EquipmentProperty.Cost))
                {
                    // Sums the affected row counts of the single-property inserts.
                    cmdCount += InsertEquipmentProperty(equipmentID, pair.Value, connection, transaction);
                }
            }

            return cmdCount;
        }

        /// <summary>
        /// Insert all associated equipment of the equipment into database
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int InsertAssociatedEquipment(Equipment equipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            int cmdCount = 0;

            // A null list inserts nothing; an empty one runs no statements.
            if (equipment.AssociatedEquipment == null)
            {
                return cmdCount;
            }

            // One row per associated equipment, with the host ID taken from equipment and the
            // second ID from each list entry.
            foreach (Equipment a in equipment.AssociatedEquipment)
            {
                String sql = "INSERT INTO AssociatedEquipment ("
                    + "ActualEquipmentID,AssociatedEquipmentID"
                    + ") VALUES "
                    + "(?,?)";

                cmdCount += Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateAssocParameters(equipment.EquipmentID, a));
            }

            return cmdCount;
        }

        /// <summary>
        /// Insert all equipment in the equipment if the equipment acts as a
        /// equipment pool
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int InsertEquipmentInPool(Equipment equipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            int cmdCount = 0;
            if (equipment.EquipmentInPool == null)
            {
                return cmdCount;
            }

            // One row per member, with this equipment's ID as EquipmentPoolID.
            foreach (Equipment eq in equipment.EquipmentInPool)
            {
                String sql = "INSERT INTO EquipmentPool ("
                    + "EquipmentPoolID,EquipmentID"
                    + ") VALUES "
                    + "(?,?)";

                cmdCount += Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GeneratePoolParameters(equipment.EquipmentID, eq));
            }

            return cmdCount;
        }

        /// <summary>
        /// Insert BPLink info of an equipment into database
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private int InsertEquipmentServerInfo(EquipmentServerInfo serverInfo, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Returns 0 for a null server info, so callers need not check.
            if (serverInfo == null)
            {
                return 0;
            }

            string sql = "INSERT INTO EquipmentServerInfo ("
                + "BatchPlusEquipmentID,ServerEquipmentID,ServerEquipmentName,"
                + "ServerName,ServerDataBankName,EquipmentTimeStamp"
                + ") VALUES (?,?,?,?,?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(serverInfo));
        }

        /// <summary>
        /// Insert custom type equipment into database CustomEquipmentClass table
        /// </summary> 
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertCustomTypeEquipment(TypeEquipment typeEquipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            // The class ID is passed explicitly as the first parameter, together with the class
            // name and the process type name.
            string sql = "INSERT INTO CustomEquipmentClass "
                + "(EquipmentClassID,ClassName,EquipmentType) "
                + "VALUES (?,?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(typeEquipment));
        }

        /// <summary>
        /// Insert custom type equipment's drop down list into database table CustomEquipmentDropDown
        /// </summary>
        /// <param name="typeEquipment"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertCustomTypeEquipmentDropDown(TypeEquipment typeEquipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            int count = 0;

            // A null category list inserts nothing.
            if (typeEquipment.EquipmentCategories == null)
            {
                return count;
            }
            // One row per category, each also carrying the class name and process type from the
            // same TypeEquipment.
            foreach (string category in typeEquipment.EquipmentCategories)
            {
                string sql = "INSERT INTO CustomEquipmentDropDown "
                    + "(DropDownCategory,EquipClassID,Description1,Description2) "
                    + "VALUES (?,?,?,?)";

                count += Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(category, typeEquipment));
            }

            return count;
        }

        /// <summary>
        /// Insert custom type equipment's property drop down list into database table CustomEquipmentPropertyDropDown
        /// </summary>
        /// <param name="property"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertCustomPropertyChoices(TypeEquipmentProperty property, OleDbConnection connection, OleDbTransaction transaction)
        {
            int count = 0;

            // A null choice list inserts nothing.
            if (property.Choices == null)
            {
                return count;
            }

            foreach (string choice in property.Choices)
            {
                // One row per choice, keyed by the property ID.
                string sql = "INSERT INTO CustomEquipmentPropertyDropDown "
                    + "(EquipmentPropertyID,PropertyDropDownChoices) "
                    + "VALUES (?,?)";

                count += Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(choice, property));
            }

            return count;
        }


        /// <summary>
        /// Insert custom type equipment property into database CustomEquipmentProperty table
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertCustomTypeEquipmentProperty(TypeEquipmentProperty typeEquipment, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Writes the property's ID, name and validation rule ID in that order.
            string sql = "INSERT INTO CustomEquipmentProperty "
                + "(EquipmentPropertyID,PropertyName,ValidationRule) "
                + "VALUES (?,?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(typeEquipment));
        }

        /// <summary>
        /// Insert custom type equipment and type equipment property association
        /// </summary>
        /// <param name="type"></param>
        /// <param name="property"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertCustomTypeEquipmentPropertyAssoc(long typeEquipmentID, TypeEquipmentProperty property, OleDbConnection connection, OleDbTransaction transaction)
        {
            // InternalListName is stored as PropertyUOMBasis, which the association loaders read
            // back into InternalListName.
            string sql = "INSERT INTO CustomEquipmentClassPropertyAssociation "
                + "(EquipmentClassID,EquipmentPropertyID,PropertyUOMBasis) "
                + "VALUES (?,?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateAssocParameters(typeEquipmentID, property));
        }

        /// <summary>
        /// Insert plant into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertProjectPlant(ProjectPlant data, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Writes the plant's ID and name; InsertPlantToProject adds the project link in the
            // same transaction.
            string sql = "INSERT INTO Plant (PlantID,PlantName) " +
                "VALUES (?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(data));
        }

        private int InsertPlantToProject(ProjectPlant data, OleDbConnection connection, OleDbTransaction transaction)
        {
            // Brackets are needed for the hyphenated table name; the ProjectID comes from the
            // plant object.
            string sql = "INSERT INTO [Plant-To-Project] (PlantID,ProjectID,PlantName) " +
                "VALUES (?,?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParametersForPlantToProject(data));
        }

        /// <summary>
        /// Insert Area into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertArea(Area data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "INSERT INTO Area (AreaID,AreaName) " +
                "VALUES (?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(data));
        }

        /// <summary>
        /// Insert Building into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertBuilding(Building data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "INSERT INTO Building (BuildingID,BuildingName) " +
                "VALUES (?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(data));
        }

        /// <summary>
        /// Insert Factory into database
        /// </summary>
        /// <param name="data"></param>
        /// <param name="connection"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private int InsertFactory(Factory data, OleDbConnection connection, OleDbTransaction transaction)
        {
            string sql = "INSERT INTO Factory (FactoryID,FactoryName) " +
                "VALUES (?,?)";

            return Configuration.SQLCommandAdapter.ExcuteNonQuery(connection, transaction, sql, GenerateParameters(data));
        }

        #endregion

        #region Functions: Merge
        /// <summary>
        /// Replace each local equipment with its source equipment
        /// </summary>
        /// <param name="list"></param>
        public bool ReplaceEquipment(List<EquipmentReplace> list)
        {
            // Returns false only for a null or empty list.
            if ((list == null) || (list.Count == 0))
            {
                return false;
            }

            OleDbTransaction transaction = null;
            try
            {
                m_Connection.Open();

                foreach (EquipmentReplace er in list)
                {
                    // One transaction per replacement pair, so each pair's delete and insert
                    // commit together.
                    transaction = m_Connection.BeginTransaction();

                    // Delete Equipment based on the EquipmentID
                    DeleteEquipment(er.LocalEquipment, transaction);

                    // Insert Equipments based on the EquipmentID
                    InsertEquipment(er.SourceEquipment, transaction);

                    // The delete uses LocalEquipment's ID and the insert uses SourceEquipment's.
                    // If they differ, the local ID disappears and the source ID is created.
                    transaction.Commit();
                }
            }
            catch (OleDbException e)
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }

                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
            }
            finally
            {
                m_Connection.Close();
            }

            return true;
        }

        #endregion

        #region Misc

        /// <summary>
        /// Requires m_Connection to be open already; the caller owns opening and closing it.
        /// </summary>
        private void LoadAssociatedEquipmentWhenConnectionOpen(SortedDictionary<long, Equipment> equipmentList,  params long[] actualEquipmentIDArray)
        {
            if ((equipmentList == null) || (equipmentList.Count == 0))
                return;

            //Clean this up first. 
            foreach (var eq in equipmentList.Values)
                eq.AssociatedEquipment.Clear();
 
            // Builds a SELECT on AssociatedEquipment filtered on ActualEquipmentID with the given
            // IDs. Callers with no ID list pass an empty array.
            string sql = Configuration.SQLHelper.CreateSelectSQL("AssociatedEquipment", null, "ActualEquipmentID", actualEquipmentIDArray); 
            // A plain command with no transaction, matching callers that read inside an open
            // connection without one.
            OleDbCommand cmd = new OleDbCommand(sql, m_Connection);
            using (OleDbDataReader reader = cmd.ExecuteReader())
            {
                int associatedOrdinal = reader.GetOrdinal("AssociatedEquipmentID");
                int actualEquipmentIDOrdinal = reader.GetOrdinal("ActualEquipmentID"); 
                int loadID = 0;
                int hostID = 0;
                // Read and fill the equipment data
                while (reader.Read())
                {
                    loadID = reader.GetInt32(associatedOrdinal);
                    hostID = reader.GetInt32(actualEquipmentIDOrdinal);
                    Equipment hostEquipment = null;
                    Equipment associated    = null;
                    // Both the host and the associated equipment must be in equipmentList. A link
                    // to anything outside the dictionary is dropped without a report, unlike in
                    // LoadAssociatedEquipment.
                    if (equipmentList.TryGetValue(hostID, out hostEquipment) && (hostEquipment != null)
                        && equipmentList.TryGetValue(loadID, out associated) && (associated != null)                    )
                    {
                        hostEquipment.AssociatedEquipment.Add(associated);
                    }
                }
            }
        }

        /// <summary>
        /// Requires an open connection; poolIDArray filters on the pool's ID, not on the member
        /// IDs.
        /// </summary>
        private void LoadEquipmentPoolWhenConnectionOpen(SortedDictionary<long, Equipment> equipmentList,  params long[] poolIDArray)
        {
            if ((equipmentList == null) || (equipmentList.Count == 0))
                return;

            //Clean this up first. 
            foreach (var eq in equipmentList.Values)
                eq.EquipmentInPool.Clear();

            // Builds a SELECT on EquipmentPool filtered on EquipmentPoolID with the given IDs.
            string sql = Configuration.SQLHelper.CreateSelectSQL("EquipmentPool", null, "EquipmentPoolID", poolIDArray);
            OleDbCommand cmd = new OleDbCommand(sql, m_Connection);
            using (OleDbDataReader reader = cmd.ExecuteReader())
            {
                int poolOrdinal = reader.GetOrdinal("EquipmentPoolID");
                int equipmentOrdinal = reader.GetOrdinal("EquipmentID");
                int loadID = 0;
                int hostID = 0;
                // Read and fill the equipment data
                while (reader.Read())
                {
                    // loadID holds the pool's ID and hostID the member's ID, so below
                    // hostEquipment is the pool and inPool is the member.
                    loadID = reader.GetInt32(poolOrdinal);
                    hostID = reader.GetInt32(equipmentOrdinal);
                    Equipment hostEquipment = null;
                    Equipment inPool = null;

                    // Both the pool and the member must be in equipmentList; otherwise the row is
                    // ignored.
                    if (equipmentList.TryGetValue(loadID, out hostEquipment) && (hostEquipment != null)
                        && equipmentList.TryGetValue(hostID, out inPool) && (inPool != null))
                    {
                        hostEquipment.EquipmentInPool.Add(inPool);
                    }
                }
            }
        }

        /// <summary>
        /// Requires an open connection. Returns false only for a null or empty dictionary; database
        /// errors propagate to the caller.
        /// </summary>
        private bool LoadEquipmentCommonPropertyWhenConnectionOpen(SortedDictionary<long, Equipment> equipmentList, params long[] requestLoad)
        {
            if ((equipmentList == null) || (equipmentList.Count == 0))
                return false;

            // Builds a SELECT on ActualEquipmentCommon limited to the requested IDs.
            string sql = Configuration.SQLHelper.CreateSelectSQL("ActualEquipmentCommon", null, "ActualEquipmentID", requestLoad);
            using ( OleDbDataReader reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader())
            {
                int actualIDOrdinal = reader.GetOrdinal("ActualEquipmentID");

                while (reader.Read())
                {
                    // The Int32 from GetInt32 widens into long to match the dictionary key.
                    long id = reader.GetInt32(actualIDOrdinal);
                    Equipment equipment = null;

                    if (equipmentList.TryGetValue(id, out equipment) && (equipment != null))
                    {
                        // Rows for IDs not present in the dictionary are ignored.
                        GetCommonProperty(reader, equipment);
                    }

                }
            }

            return true;
        }
        
        /// <summary>
        /// Requires an open connection, a non-empty equipment dictionary and a non-empty definition
        /// dictionary.
        /// </summary>
        private bool LoadActualEquipmentPropertyWhenConnectionOpen(SortedDictionary<long, Equipment> equipmentList, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst, params long[] requestLoad)
        {
            if ((equipmentList == null) || (equipmentList.Count == 0) || (typeEquipmentLst == null) || (typeEquipmentLst.Count == 0))
                return false;

            // Builds a SELECT on ActualEquipmentProperty limited to the requested equipment IDs;
            // each row is handed to GetActualProperty.
            string sql = Configuration.SQLHelper.CreateSelectSQL("ActualEquipmentProperty", null, "ActualEquipmentID", requestLoad);
            using ( OleDbDataReader reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader())
            {
                int idOrdinal = reader.GetOrdinal("ActualEquipmentID");

                while (reader.Read())
                {
                    long id = reader.GetInt32(idOrdinal);
                    Equipment equipment = null;

                    if (equipmentList.TryGetValue(id, out equipment) && (equipment != null))
                    {
                        GetActualProperty(reader, equipment, typeEquipmentLst);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Read common equipment property from database
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="equipment"></param>
        /// <param name="typeEquipmentLst"></param>
        /// <returns></returns>
        private void GetCommonProperty(OleDbDataReader reader, Equipment equipment)
        {
            //Object Check, although it"s highly unlikely
            if (equipment == null)
            {
                return;
            }

            // Reads the reader's current row of ActualEquipmentCommon into an existing Equipment,
            // without creating a new one.
            object obj = null;
            //Load ActualEquipmentCommon
            Configuration.SQLHelper.GetValue(reader, "EquipmentClassID", ref obj);
            // The column must be boxed as Int32; assigning the unboxed value to the long property
            // widens it.
            equipment.EquipmentClassID = (Int32)obj;

            Configuration.SQLHelper.GetValue(reader, "PlantID", ref obj);
            equipment.PlantID = (Int32)obj;

            Configuration.SQLHelper.GetValue(reader, "BPTag", ref obj);
            equipment.EquipmentName = (String)obj;

            #region Load Common Property
            Configuration.SQLHelper.GetValue(reader, "AreaID", ref obj);
            // Each column replaces the entry under its property key, so earlier values for these
            // keys are overwritten.
            equipment.Properties[Configuration.ABPD_EquipmentProperty.AreaID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.AreaID, obj);

            Configuration.SQLHelper.GetValue(reader, "BuildingID", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.BuildingID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.BuildingID, obj);

            Configuration.SQLHelper.GetValue(reader, "FactoryID", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.FactoryID] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.FactoryID, obj);


            Configuration.SQLHelper.GetValue(reader, "Comments", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Comments] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Comments, obj);

            Configuration.SQLHelper.GetValue(reader, "CompanyCode", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.CompanyCode] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.CompanyCode, obj);

            Configuration.SQLHelper.GetValue(reader, "Description", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Description] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Description, obj);

            Configuration.SQLHelper.GetValue(reader, "Manufacturer", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Manufacturer] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Manufacturer, obj);

            Configuration.SQLHelper.GetValue(reader, "ModelNumber", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.ModelNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.ModelNumber, obj);

            Configuration.SQLHelper.GetValue(reader, "SafetyNote", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.SafetyNote] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SafetyNote, obj);

            Configuration.SQLHelper.GetValue(reader, "SerialNumber", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.SerialNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SerialNumber, obj);

            Configuration.SQLHelper.GetValue(reader, "MaximumDesignPressure", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignPressure, obj);

            Configuration.SQLHelper.GetValue(reader, "MaximumDesignTemperature", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature, obj);

            Configuration.SQLHelper.GetValue(reader, "MinimumDesignPressure", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignPressure] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignPressure, obj);

            Configuration.SQLHelper.GetValue(reader, "MinimumDesignTemperature", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature, obj);

            Configuration.SQLHelper.GetValue(reader, "Pool", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.Pool] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.Pool, obj);

            Configuration.SQLHelper.GetValue(reader, "PressureUOM", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.PressureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.PressureUOM, obj);

            Configuration.SQLHelper.GetValue(reader, "SAPNumber", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.SAPNumber] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.SAPNumber, obj);

            Configuration.SQLHelper.GetValue(reader, "TemperatureUOM", ref obj);
            equipment.Properties[Configuration.ABPD_EquipmentProperty.TemperatureUOM] = EquipmentDataManager.CreateEquipmentCommonProperty(Configuration.ABPD_EquipmentProperty.TemperatureUOM, obj);

            #endregion
        }

        /// <summary>
        /// Read actual equipment property from database
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="equipment"></param>
        /// <param name="typeEquipmentLst"></param>
        /// <returns></returns>
        private void GetActualProperty(OleDbDataReader reader, Equipment equipment, SortedDictionary<long, TypeEquipmentProperty> typeEquipmentLst)
        {
            //Object Check, although it"s highly unlikely
            if (equipment == null)
            {
                return;
            }

            //Create a new property
            EquipmentProperty property = new EquipmentProperty();

            //check for this due to corruption in db.
            object obj = null;
            Configuration.SQLHelper.GetValue(reader, "EquipmentPropertyID", ref obj);
            // An unknown property ID is reported and the method returns, which skips just this row
            // because the caller handles one row per call.
            if (!typeEquipmentLst.ContainsKey((int)obj))
            {
                String msg = "Unrecognized property id " + obj.ToString() + " for equipment unit " +
                        equipment.EquipmentName + ":" + equipment.EquipmentID;
                ErrorReporter.ErrorReporter.ReportError("Aspen Batch Process Developer", ErrorReporter.ErrorLevel.Critical, msg, true, true, true);
                return;
            }
            // The int ID is widened to the long dictionary key.
            property.Property = typeEquipmentLst[(int)obj];

            Configuration.SQLHelper.GetValue(reader, "ValueUOM", ref obj);
            property.UOM = (String)obj;

            if (property.Property.Type == TypeValues.STRING)
            {
                Configuration.SQLHelper.GetValue(reader, "TextValue", ref obj);
                property.Value = (String)obj;
            }
            else
            {
                Configuration.SQLHelper.GetValue(reader, "DoubleValue", ref obj);
                property.Value = (obj != null) ? obj.ToString() : null;
            }

            //bonus item to fix phantom common properties. the issue is that the property info for
            // non value / uom references is only in the change file. We need to check it and load
            // it if the value properties are not set correctly. The only risk is duplication of
            // properties, we don't need to worry about null pointers.

            if (equipment.Properties.ContainsKey(property.Property.PropertyID))
            {

                EquipmentProperty prop = equipment.Properties[property.Property.PropertyID];

                // Updates the existing entry in place, so other holders of that EquipmentProperty
                // see the change.
                prop.Property = property.Property;
                prop.UOM      = property.UOM;
                prop.Value    = property.Value;
            }
            else
            {
                // Put the key and property value data in the dictionary
                equipment.Properties.Add(property.Property.PropertyID, property);
            }
        }

        // Determine if this is a property describing the equipment or a derived/application property
        public static bool IsActualCommonProperty(long propertyID)
        {
            // True for IDs 421 through 447, except the four listed ones. Example: 420 and 448 give
            // false, and 421 gives true unless it is one of the four constants.
            return ((propertyID >= 421L)
                && (propertyID < 448L) 
                && (propertyID != Configuration.ABPD_EquipmentProperty.ReferenceMode) 
                && (propertyID != Configuration.ABPD_EquipmentProperty.WirelessMode)
                && (propertyID != Configuration.ABPD_EquipmentProperty.SchedulingMode)
                && (propertyID != Configuration.ABPD_EquipmentProperty.Cost));
        }

        public static bool IsBPProperty(long propertyID)
        {
            // True for IDs 1 through 447. Both 0 and 448 give false, and the upper bound matches
            // the end of the range in IsActualCommonProperty.
            return ((propertyID > 0) && (propertyID < 448L));
        }

        /// <summary>
        /// Check if the given equipment is associated by other equipment, and
        /// Return the ids of those equipments
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="relatedEquipment"></param>
        /// <returns></returns>
        public bool IsEquipmentRelated(long equipmentID, out List<long> relatedEquipment)
        {
            // Always a fresh list, even when the method returns false.
            relatedEquipment = new List<long>();

            if (m_Connection == null)
            {
                return false;
            }

            OleDbDataReader reader = null;
            long id = 0;
            try
            {
                m_Connection.Open();

                // A reverse lookup: finds the rows where this equipment is the associated entry,
                // and collects the host IDs of those rows.
                string sql = "SELECT DISTINCTROW * FROM AssociatedEquipment " +
                        "WHERE AssociatedEquipmentID = " + equipmentID + ";";
                reader = Configuration.SQLCommandAdapter.CreateCommand(m_Connection, sql).ExecuteReader();

                int actualEquipIDOrdinal = reader.GetOrdinal("ActualEquipmentID");

                while (reader.Read())
                {
                    id = 0;

                    object obj = new object();
                    Configuration.SQLHelper.GetValue(reader, actualEquipIDOrdinal, ref obj);
                    id = (Int32)obj;

                    // A host ID of 0 is not added.
                    if (id != 0)
                    {
                        relatedEquipment.Add(id);
                    }
                }
            }
            catch (OleDbException e)
            {
                ErrorReporter.ErrorReporter.ReportError("EquipmentDataManager", ErrorReporter.ErrorLevel.Critical, e.ToString(), false, true, true);
                return false;
            }
            finally
            {
                if( reader != null )
                    reader.Close();
                m_Connection.Close();
            }

            // True only when at least one host was found.
            return (relatedEquipment.Count > 0);
        }

        /// <summary>
        /// Check if the equipment is an "equipment pool" that contains other equipment
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <returns></returns>
        public bool IsEquipmentPoolRelated(long equipmentID)
        {
            // Counts the pool rows that list this equipment as a member.
            string sql = "SELECT DISTINCTROW COUNT(EquipmentPoolID) FROM EquipmentPool "
                + "WHERE EquipmentID=" + equipmentID + ";";
            // The connection is passed to ExcuteScalar without being opened here, and the count is
            // expected boxed as Int32.
            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            return (Int32)obj > 0;
        }

        /// <summary>
        /// only valid for pool equipment
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <returns></returns>
        public bool IsEquipmentPool(long equipmentPoolID)
        {
            // Counts the rows that have this ID as the pool, so an equipment with at least one
            // member counts as a pool.
            string sql = "SELECT DISTINCTROW COUNT(EquipmentPoolID) FROM EquipmentPool "
                + "WHERE EquipmentPoolID=" + equipmentPoolID + ";";
            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            return (Int32)obj > 0;
        }


        /// <summary>
        /// Returns true if and only if all the equipment in pool exist on the given pool
        /// </summary>
        /// <param name="eqID"></param>
        /// <returns></returns>
        public bool CheckPoolIntegrality(long eqPoolID)
        {
            // Counts members of the pool with no common row, or with a null BPTag. Example: pool
            // 10 with members 3 and 4, where member 4 has been deleted, gives a count of 1 and
            // returns false; with both present it returns true.
            string sql = "SELECT DISTINCTROW COUNT(*) " +
              "FROM EquipmentPool LEFT JOIN ActualEquipmentCommon " +
              "ON EquipmentPool.EquipmentID=ActualEquipmentCommon.ActualEquipmentID " +
              "WHERE ActualEquipmentCommon.BPTag is NULL AND " +
              "EquipmentPool.EquipmentPoolID=" + eqPoolID + ";";
            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            return (((Int32)obj) == 0);
        }

        /// <summary>
        /// test to see if the current equipment has any association
        /// </summary>
        /// <param name="eqID"></param>
        /// <returns></returns>
        public bool HasAssociation(long eqID)
        {
            // True when this equipment hosts at least one association row.
            string sql = "SELECT DISTINCTROW COUNT(*) " +
               "FROM AssociatedEquipment " +
               "WHERE ActualEquipmentID=" + eqID + ";";
            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            return (((Int32)obj) > 0);
        }


        /// <summary>
        /// Checks any equipment from the associated equipment list, is null on actual equipment list
        /// </summary>
        /// <param name="eqID"></param>
        /// <returns></returns>
        public bool CheckAssociation(long eqID)
        {
            // Counts the associated IDs of this host that have no common row or a null BPTag. A
            // count of zero means every associated equipment still exists, and the method returns
            // true.
            string sql = "SELECT DISTINCTROW COUNT(*) " +
               "FROM AssociatedEquipment LEFT JOIN ActualEquipmentCommon " +
               "ON AssociatedEquipment.AssociatedEquipmentID=ActualEquipmentCommon.ActualEquipmentID " +
               "WHERE ActualEquipmentCommon.BPTag is NULL AND " +
               "AssociatedEquipment.ActualEquipmentID=" + eqID + ";";
            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            return (((Int32)obj) == 0);
        }

        /// <summary>
        /// Get the maximum project plant ID from the database
        /// </summary>
        /// <returns></returns>
        public long GetMaxProjectPlantID()
        {
            // MAX over an empty table gives no value, and that case returns 0.
            string sql = "SELECT MAX(PlantID) FROM Plant";
            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            // A null result returns 0 without conversion.
            if (obj == null)
            {
                return 0;
            }

            long id = 0;
            // Any value Convert.ToInt64 cannot handle, such as DBNull.Value, is caught and leaves
            // the result at 0.
            try
            {
                id = Convert.ToInt64(obj);
            }
            catch (Exception)
            {
            }
            return id;
        }

        public bool IsEquipmentDefindInEquipClass(long teID)
        {
            // True when any equipment record uses this class ID.
            string sql = " SELECT DISTINCTROW COUNT(ActualEquipmentCommon.ActualEquipmentID) " 
                +   "FROM ActualEquipmentCommon WHERE ActualEquipmentCommon.EquipmentClassID = "
                + teID + " ;";

            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            return (Int32)obj > 0;
        }

        // check to see if the property is in use by any equipment
        public bool IsEquipmentPropertyInUsed(long propID)
        {
            // True when any equipment has a stored row for this property ID.
            string sql = " SELECT DISTINCTROW COUNT(ActualEquipmentProperty.ActualEquipmentID) "
                + "FROM ActualEquipmentProperty WHERE ActualEquipmentProperty.EquipmentPropertyID = "
                + propID + " ;";

            object obj = Configuration.SQLCommandAdapter.ExcuteScalar(m_Connection, sql);
            return (Int32)obj > 0;
        }
        #endregion Misc

        #region Generate OleDBParameter

        /// <summary>
        /// Generate Parameters
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(Equipment data)
        {
            // The order must match the column order of both the UPDATE and the INSERT for
            // ActualEquipmentCommon, because OLE DB binds question-mark markers by position and
            // ignores parameter names. Each Properties indexer throws KeyNotFoundException if that
            // common entry is missing, so the equipment must carry all eighteen common properties.
            OleDbParameter[] parameters = new OleDbParameter[]{
                //Generate Parameters in ActualEquipmentCommon
                Configuration.SQLHelper.CreateParameter("ActualEquipmentID",OleDbType.Integer,data.EquipmentID),
                Configuration.SQLHelper.CreateParameter("EquipmentClassID",OleDbType.Integer,data.EquipmentClassID),
                Configuration.SQLHelper.CreateParameter("PlantID",OleDbType.Integer,data.PlantID),
                Configuration.SQLHelper.CreateParameter("BPTag",OleDbType.VarChar,data.EquipmentName),
                Configuration.SQLHelper.CreateParameter("AreaID",OleDbType.Integer,data.Properties[Configuration.ABPD_EquipmentProperty.AreaID].Value),
                Configuration.SQLHelper.CreateParameter("BuildingID",OleDbType.Integer,data.Properties[Configuration.ABPD_EquipmentProperty.BuildingID].Value),
                Configuration.SQLHelper.CreateParameter("FactoryID",OleDbType.Integer,data.Properties[Configuration.ABPD_EquipmentProperty.FactoryID].Value),
                Configuration.SQLHelper.CreateParameter("Comments",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.Comments].Value),
                Configuration.SQLHelper.CreateParameter("CompanyCode",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.CompanyCode].Value),
                Configuration.SQLHelper.CreateParameter("Description",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.Description].Value),
                Configuration.SQLHelper.CreateParameter("Manufacturer",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.Manufacturer].Value),
                Configuration.SQLHelper.CreateParameter("ModelNumber",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.ModelNumber].Value),
                Configuration.SQLHelper.CreateParameter("SafetyNote",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.SafetyNote].Value),
                Configuration.SQLHelper.CreateParameter("SerialNumber",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.SerialNumber].Value),
                Configuration.SQLHelper.CreateParameter("MaximumDesignPressure",OleDbType.Double,data.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignPressure].Value),
                Configuration.SQLHelper.CreateParameter("MaximumDesignTemperature",OleDbType.Double,data.Properties[Configuration.ABPD_EquipmentProperty.MaximumDesignTemperature].Value),
                Configuration.SQLHelper.CreateParameter("MinimumDesignPressure",OleDbType.Double,data.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignPressure].Value),
                Configuration.SQLHelper.CreateParameter("MinimumDesignTemperature",OleDbType.Double,data.Properties[Configuration.ABPD_EquipmentProperty.MinimumDesignTemperature].Value),
                Configuration.SQLHelper.CreateParameter("Pool",OleDbType.Boolean,data.Properties[Configuration.ABPD_EquipmentProperty.Pool].Value),
                Configuration.SQLHelper.CreateParameter("PressureUOM",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.PressureUOM].Value),
                Configuration.SQLHelper.CreateParameter("SAPNumber",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.SAPNumber].Value),
                Configuration.SQLHelper.CreateParameter("TemperatureUOM",OleDbType.VarChar,data.Properties[Configuration.ABPD_EquipmentProperty.TemperatureUOM].Value)
            };
            return parameters;
        }


        /// <summary>
        /// Generate Parameters of the EquipmentProperty
        /// </summary>
        /// <param name="equipmentID"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(long equipmentID, EquipmentProperty data)
        {
            // Get the database specific value based on broadcast settings
            Object dblvalue;
            Object strvalue;
            // Fills the two outputs that become the DoubleValue and TextValue parameters below.
            data.GetPropertyValue(out dblvalue, out strvalue);

            // Generate Parameters
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("ActualEquipmentID",OleDbType.Integer,equipmentID),
                Configuration.SQLHelper.CreateParameter("EquipmentPropertyID",OleDbType.Integer,data.Property.PropertyID),
                Configuration.SQLHelper.CreateParameter("PropertyName",OleDbType.VarChar,data.Property.PropertyName),
                Configuration.SQLHelper.CreateParameter("DoubleValue",OleDbType.Double,dblvalue),
                Configuration.SQLHelper.CreateParameter("TextValue",OleDbType.VarChar,strvalue),
                Configuration.SQLHelper.CreateParameter("ValueUOM",OleDbType.VarChar,data.UOM)
            };
            return parameters;
        }

        /// <summary>
        /// The host ID comes first and the associated ID second, matching the (ActualEquipmentID,
        /// AssociatedEquipmentID) column list.
        /// </summary>
        private OleDbParameter[] GenerateAssocParameters(long equipmentID, Equipment data)
        {
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("ActualEquipmentID",OleDbType.Integer,equipmentID),
                Configuration.SQLHelper.CreateParameter("AssociatedEquipmentID",OleDbType.Integer,data.EquipmentID)
            };

            return parameters;
        }

        /// <summary>
        /// The pool ID comes first and the member ID second, matching the (EquipmentPoolID,
        /// EquipmentID) column list.
        /// </summary>
        private OleDbParameter[] GeneratePoolParameters(long equipmentID, Equipment data)
        {
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("EquipmentPoolID",OleDbType.Integer,equipmentID),
                Configuration.SQLHelper.CreateParameter("EquipmentID",OleDbType.Integer,data.EquipmentID)
            };

            return parameters;
        }

        /// <summary>
        /// Generate OleDbParameter for EquipmentServerInfo table
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(EquipmentServerInfo data)
        {
            // The order matches the insert's column list, starting with BatchPlusEquipmentID.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("BatchPlusEquipmentID",OleDbType.Integer,data.BPEquipmentID),
                Configuration.SQLHelper.CreateParameter("ServerEquipmentID",OleDbType.Integer,data.ServerEquipmentID),
                Configuration.SQLHelper.CreateParameter("ServerEquipmentName",OleDbType.VarChar,data.ServerEquipmentName),
                Configuration.SQLHelper.CreateParameter("ServerName",OleDbType.VarChar,data.ServerName),
                Configuration.SQLHelper.CreateParameter("ServerDataBankName",OleDbType.VarChar,data.ServerDataBankName),
                Configuration.SQLHelper.CreateParameter("EquipmentTimeStamp",OleDbType.DBTimeStamp,data.EquipmentTimestamp)
            };

            return parameters;
        }

        /// <summary>
        /// Generate OleDbParameter for TypeEquipment
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(TypeEquipment data)
        {
            // ProcessType is stored by its enum name, which LoadCustomTypeEquipment parses back
            // with Enum.Parse.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("EquipmentClassID",OleDbType.Integer,data.EquipmentClassID),
                Configuration.SQLHelper.CreateParameter("ClassName",OleDbType.VarChar,data.EquipmentClassName),
                Configuration.SQLHelper.CreateParameter("EquipmentType",OleDbType.VarChar,data.ProcessType.ToString())
            };
            return parameters;
        }

        /// <summary>
        /// Generate Parameters for TypeEquipmentProperty
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(string choice, TypeEquipmentProperty data)
        {
            // The property ID comes first and the choice second, matching (EquipmentPropertyID,
            // PropertyDropDownChoices).
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("EquipmentPropertyID",OleDbType.Integer,data.PropertyID),
                Configuration.SQLHelper.CreateParameter("PropertyDropDownChoices",OleDbType.VarChar,choice)
            };
            return parameters;
        }

        /// <summary>
        /// Generate Parameters for custom type equipment's class category
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(string category, TypeEquipment data)
        {
            // Four values in the same order as the four columns of the CustomEquipmentDropDown
            // insert.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("DropDownCategory",OleDbType.VarChar,category),
                Configuration.SQLHelper.CreateParameter("EquipClassID",OleDbType.Integer,data.EquipmentClassID),
                //Description 1 is the class name
                Configuration.SQLHelper.CreateParameter("Description1",OleDbType.VarChar,data.EquipmentClassName),
                //Description 2 is the class precessing type
                Configuration.SQLHelper.CreateParameter("Description2",OleDbType.VarChar,data.ProcessType.ToString())
            };
            return parameters;
        }

        /// <summary>
        /// Generate Parameters for custom type equipment's property
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(TypeEquipmentProperty data)
        {
            // Three values in the same order as the CustomEquipmentProperty insert.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("EquipmentPropertyID",OleDbType.Integer,data.PropertyID),
                Configuration.SQLHelper.CreateParameter("PropertyName",OleDbType.VarChar,data.PropertyName),
                Configuration.SQLHelper.CreateParameter("ValidationRule",OleDbType.Integer,data.ValidationID)
            };
            return parameters;
        }

        /// <summary>
        /// Generate OleDBParameter for CustomTypeEquipmentPropertyAssoc
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateAssocParameters(long typeID, TypeEquipmentProperty data)
        {
            // InternalListName goes into the PropertyUOMBasis column, third in the column list.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("EquipmentClassID",OleDbType.Integer,typeID),
                Configuration.SQLHelper.CreateParameter("EquipmentPropertyID",OleDbType.Integer,data.PropertyID),
                Configuration.SQLHelper.CreateParameter("PropertyUOMBasis",OleDbType.VarChar,data.InternalListName)
            };
            return parameters;
        }
        /// <summary>
        /// Generate Parameters for Plant
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(ProjectPlant data)
        {
            // Used by both the insert and the update of Plant, whose question marks appear in this
            // same order.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("PlantID",OleDbType.Integer,data.PlantID),
                Configuration.SQLHelper.CreateParameter("PlantName",OleDbType.LongVarChar,data.PlantName)
            };

            return parameters;
        }

        /// <summary>
        /// Generate Parameters for the plant to project association
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParametersForPlantToProject(ProjectPlant data)
        {
            // Three values for the Plant-To-Project insert and update, with ProjectID in the
            // middle.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("PlantID",OleDbType.Integer,data.PlantID),
                Configuration.SQLHelper.CreateParameter("ProjectID",OleDbType.Integer,data.ProjectID),
                Configuration.SQLHelper.CreateParameter("PlantName",OleDbType.LongVarChar,data.PlantName)
            };
            return parameters;
        }

        /// <summary>
        /// Generate Parameters for Area
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(Area data)
        {
            // Used by both the insert and the update of Area, with the ID first and the name
            // second.
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("AreaID",OleDbType.Integer,data.ID),
                Configuration.SQLHelper.CreateParameter("AreaName",OleDbType.LongVarChar,data.Name)
            };
            return parameters;
        }

        /// <summary>
        /// Generate Parameters for Building
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(Building data)
        {
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("BuildingID",OleDbType.Integer,data.ID),
                Configuration.SQLHelper.CreateParameter("BuildingName",OleDbType.LongVarChar,data.Name)
            };
            return parameters;
        }

        /// <summary>
        /// Generate Parameters for Factory
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private OleDbParameter[] GenerateParameters(Factory data)
        {
            OleDbParameter[] parameters = new OleDbParameter[]{
                Configuration.SQLHelper.CreateParameter("FactoryID",OleDbType.Integer,data.ID),
                Configuration.SQLHelper.CreateParameter("FactoryName",OleDbType.LongVarChar,data.Name)
            };
            return parameters;
        }
        #endregion

        /// <summary>
        /// Builds an EquipmentProperty that holds only a property ID and a text value. It is used
        /// for the common columns of both the local and catalog tables.
        /// </summary>
        static public EquipmentProperty CreateEquipmentCommonProperty(long propertyID, Object value)
        {
            EquipmentProperty property = new EquipmentProperty();
            // Writes into the Property object of the new instance; no name, type or UOM is set.
            property.Property.PropertyID = propertyID;
            // A null value leaves Value as the new object holds it. Any other value goes through
            // ToString, so a boxed integer 12 becomes "12".
            if (value != null)
            {
                property.Value = value.ToString();
            }
            return property;
        }
    }
}
