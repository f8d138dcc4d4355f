/*
 * Connects Aspen property databases (APED) to Batch Plus materials through a singleton created on
 * the first getter call. Construction reads the APED-to-Batch Plus property-ID transform table,
 * creates the Aspen configuration file and loads the databases into m_lstDatabases. Unitialize
 * empties these, and the singleton getter rebuilds them on request. LoadMaterials must run before
 * any property loading: it sets UsingDataBank and UsingDataBase and fills sdIDIComponentMap, which
 * GetCompoundFromMat and LoadMatProperty then read. LoadMatProperty gathers identifier, global and
 * unary values from the database's managers and maps them onto numbered material properties, and
 * the IFindCompoundLauncher members expose the current databank to the Aspen find-compound dialog.
 */
using System;
using System.Collections.Generic;
using BelneLia.APED;
using BelneLia.BatchPlus.Types;
using BelneLia.BatchPlus.ErrorReporter;
using System.Collections;
using BelneLia.APED.Controls;
using System.IO;
using BelneLia.APED.AspenProperties;
using ABPDUnmanagedInterface;
using System.Windows.Forms;
using APED = BelneLia.APED;
using BelneLia.BatchPlus.Utility;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// This class provides material manager which is specialized for APED databank
    /// </summary>
    public class APEDMaterialDataManager : IFindCompoundLauncher
    {
        /// <summary>
        /// Set by Unitialize and cleared again when the singleton getter rebuilds the database
        /// list; the getter reads it to decide whether to reload.
        /// </summary>
        private bool m_bUnintialized;
        /// <summary>
        /// Filled from the configuration file in GetDataBaseCollection; emptied when that fails,
        /// and by Unitialize.
        /// </summary>
        private DatabaseCollection m_clDatabases;
        /// <summary>
        /// Holds the entries of m_clDatabases in index order, and every alias lookup walks this
        /// list. GetDataBaseList appends without clearing, so a rebuild relies on Unitialize having
        /// emptied it first.
        /// </summary>
        private List<IDatabase> m_lstDatabases = new List<IDatabase>();
        /// <summary>
        /// Maps each pure compound's MaterialID (its databank Id) to its FoundCompounds entry from
        /// the most recent LoadMaterials call only.
        /// </summary>
        private SortedDictionary<long, FoundCompounds> sdIDIComponentMap = new SortedDictionary<long, FoundCompounds>();
        private CConfigFileInstaller m_cfpi;
        /// <summary>
        /// Created by the first getter call and never replaced, so the MatPath of every later call
        /// is ignored.
        /// </summary>
        private static APEDMaterialDataManager m_apedManager;
        /// <summary>
        /// Keyed by APED property name; each entry's lPropertyId is the first Batch Plus property
        /// ID for that property's values. It stays null when no path was given or the store failed
        /// to open.
        /// </summary>
        private SortedDictionary<string, APEDTransformData> m_sdAPEDTransfProp;
        /// <summary>
        /// Setting this through Path after construction does not reload the transform table, which
        /// is read only in the constructor.
        /// </summary>
        private string m_strDBPath;
        private string m_strPassword;

        #region Properties

        public string Path
        {
            get { return m_strDBPath; }
            set { m_strDBPath = value; }
        }

        /// <summary>
        /// Using data bank for a concrete transaction period
        /// </summary>
        public IDatabank UsingDataBank { get; set; }

        /// <summary>
        /// Using data base for a concrete transaction period
        /// </summary>
        public IDatabase UsingDataBase { get; set; }
        #endregion

        #region Private methods

        /// <summary>
        /// Constructor for APEDMaterialDataManager
        /// </summary>
        /// <param name="Path"></param>
        private APEDMaterialDataManager(string Path)
        {
            // The path must be in place before LoadAPEDTransformTbl, which opens it.
            m_strDBPath = Path;
            m_strPassword = "YOUR_DATABANK_PASSWORD";
            LoadAPEDTransformTbl();

            // GetDataBaseCollection must run before GetDataBaseList, which copies the collection
            // it builds. Both depend on m_strPassword being set above.
            GetDataBaseCollection();
            GetDataBaseList();
            m_bUnintialized = false;
        }

        /// <summary>
        /// Get the singleton of the manager
        /// </summary>
        /// <param name="MatPath">Path to BPP</param>
        /// <returns>the singleton</returns>
        public static APEDMaterialDataManager GetAPEDMaterialManaterSingleton(string MatPath)
        {
            // Passing true makes the getter rebuild the databases if Unitialize was called.
            return GetAPEDMaterialManaterSingleton(MatPath, true);
        }

        /// <summary>
        /// Get the singleton of the manager when initialized already
        /// </summary>
        /// <param name="MatPath">Path to BPP</param>
        /// <param name="bNeedInitialize">Whether it need initialize</param>
        /// <returns>the singleton</returns>
        public static APEDMaterialDataManager GetAPEDMaterialManaterSingleton(string MatPath, bool bNeedInitialize)
        {
            if (m_apedManager == null)
            {
                m_apedManager = new APEDMaterialDataManager(MatPath);
            }
            // Rebuilds only after Unitialize; with bNeedInitialize false the caller gets the
            // emptied instance as it is. The transform table is not reloaded here.
            if (m_apedManager.m_bUnintialized & bNeedInitialize)
            {
                m_apedManager.GetDataBaseCollection();
                m_apedManager.GetDataBaseList();
                m_apedManager.m_bUnintialized = false;
            }
            return m_apedManager;
        }

        /// <summary>
        /// Get transformations for APED property names to BPP property IDs
        /// </summary>
        private void LoadAPEDTransformTbl()
        {
            // With an empty path, or if Open fails, m_sdAPEDTransfProp stays null.
            if (!string.IsNullOrEmpty(m_strDBPath))
            {
                // Opens the shared MaterialDataManager store only long enough to read the table,
                // and closes it right after.
                MaterialDataManager dataMng = MaterialDataManager.GetMaterialDataManagerSingleton(null);
                if (dataMng.Open(m_strDBPath))
                {
                    dataMng.LoadAPEDTransformTbl(out m_sdAPEDTransfProp);
                    dataMng.Close();
                }
            }
        }

        /// <summary>
        /// Add material to the material list
        /// </summary>
        /// <param name="materialID">material ID need to add</param>
        /// <param name="materialName">material name</param>
        /// <param name="dbName">databank name</param>
        /// <returns>True for succeed, vice versa</returns>
        public bool AddMaterialOnLoad(long materialID, string materialName, string dbName)
        {
            // Resolves dbName to an APED databank, loads that databank's materials, fills the
            // chosen material's properties and imports it through MaterialDataManager. Each of
            // four failures (no databases, unparsable name, unknown bank, material not in bank)
            // reports an error and returns false.
            if (m_lstDatabases != null && m_lstDatabases.Count > 0)
            {
                // A space takes precedence over a dot: "DB1 PURE" and "DB1.PURE" both give DB1 and
                // PURE, but "A.B C" splits at the space into "A.B" and "C".
                int pos = dbName.IndexOf(" ");
                if (pos == -1)
                {
                    pos = dbName.IndexOf(".");
                }

                if (pos != -1)
                {
                    //Get pure data base name and databank name
                    string strDataBankName = dbName.Substring(0, pos);
                    // The first part is matched against a database Alias and the rest against a
                    // databank Name.
                    string strDataBaseName = dbName.Substring(pos + 1, dbName.Length - pos - 1);
                    APEDMaterialDataBank Apeddbank = null;
                    bool bFound = false;

                    //When import time, we can ensure that data base counts are the same
                    foreach (IDatabase db in m_lstDatabases)
                    {
                        // The first database whose alias matches and that holds the named bank
                        // wins; a matching alias without that bank lets the search continue.
                        if (db.Alias.ToString().Equals(strDataBankName))
                        {
                            foreach (APEDMaterialDataBank apd in GetDataBanksFromDatabase(db).Values)
                            {
                                if (apd.DataBank.Name.Equals(strDataBaseName))
                                {
                                    Apeddbank = apd;
                                    bFound = true;
                                    break;
                                }
                            }
                            if (bFound)
                            {
                                break;
                            }
                        }
                    }

                    //We have got the APEDbank
                    if (Apeddbank != null)
                    {
                        // LoadMaterials also sets UsingDataBank/UsingDataBase and refills
                        // sdIDIComponentMap, and GetCompoundFromMat and LoadMatProperty below
                        // depend on both.
                        SortedDictionary<long, MaterialBase> sdMaterials = LoadMaterials(Apeddbank);
                        if (sdMaterials.ContainsKey(materialID))
                        {
                            MaterialBase mb = sdMaterials[materialID];
                            //Get compound of this material, in order to add its property to this material
                            ICompound compound = GetCompoundFromMat(mb);
                            // Properties are filled using MaterialManager.BPTypeMaterialProperties
                            // as the type table before the material is imported.
                            LoadMatProperty(compound, mb, MaterialManager.BPTypeMaterialProperties);
                            // The material is imported as a one-item list paired with its source
                            // databank.
                            MaterialImport mialImp = new MaterialImport(mb, (MaterialDataBank)Apeddbank);
                            List<MaterialImport> materialImports = new List<MaterialImport>();
                            materialImports.Add(mialImp);

                            //User "Save As" to import the material
                            MaterialDataManager.GetMaterialDataManagerSingleton(null).ImportMaterial(null, materialImports, null, null, true);
                        }
                        else
                        {
                            string strMessage = "Databank " + strDataBankName + "." + strDataBaseName + " does not contain parameters for component " + materialID.ToString() + " (" + materialName + ").";
                            strMessage += "\nParameters for component " + materialName + " could not be loaded.";

                            ErrorReporter.ErrorReporter.ReportError("Parameter Lookup", ErrorLevel.Error, strMessage, true, false, true);
                            return false;
                        }
                    }
                    else //We cannot find that APED databank, so this material will be a broken prop material
                    {
                        string strMessage = "Unable to locate databank " + strDataBankName + "." + strDataBaseName + ".";
                        strMessage += "\nParameters for component " + materialName + " could not be loaded.";

                        ErrorReporter.ErrorReporter.ReportError("Parameter Lookup", ErrorLevel.Error, strMessage, true, false, true);
                        return false;
                    }
                }
                else
                {
                    string strMessage = "Databank " + dbName + " name could not be parsed.";
                    strMessage += "\nParameters for component " + materialName + " could not be loaded.";

                    ErrorReporter.ErrorReporter.ReportError("Parameter Lookup", ErrorLevel.Error, strMessage, true, false, true);
                    return false;
                }

            }
            else
            {
                string strMessage = "APED Databanks failed to load.";
                strMessage += "\nParameters for component " + materialName + " could not be loaded.";

                ErrorReporter.ErrorReporter.ReportError("Parameter Lookup", ErrorLevel.Error, strMessage, true, false, true);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Get all data bases collection
        /// </summary>
        private void GetDataBaseCollection()
        {
            try
            {
                // A new collection is built on each call, so a rebuild after Unitialize starts
                // from scratch.
                m_clDatabases = new DatabaseCollection();
                m_cfpi = new CConfigFileInstaller();
                //First, we need create config file of Aspen data bases
                m_cfpi.CreateConfigurationFile();
                //Then, we use this method to load all databases
                m_clDatabases.InitializeFromConfigurationFile(null, m_strPassword);
            }
            catch (Exception er)
            {
                // Any failure is reported and leaves the collection empty, so GetDataBaseList adds
                // nothing and later calls see no databases.
                ErrorReporter.ErrorReporter.ReportError("Exception happens in initialize the databases from Aspen Property", ErrorLevel.Error, er.Message, false, false, true);
                
                m_clDatabases.Clear();

                return;
            }
        }

        /// <summary>
        /// Make list of all data bases
        /// </summary>
        private void GetDataBaseList()
        {
            if (m_clDatabases != null)
            {
                for (int i = 0; i < m_clDatabases.Count; i++)
                {
                    IDatabase database = m_clDatabases[i];
                    m_lstDatabases.Add(database);
                }
            }
        }


        #endregion

        #region Public functions
        /// <summary>
        /// Get all databanks from certain database
        /// </summary>
        /// <param name="database">Object of APED DataBase</param>
        /// <returns>All data banks</returns>
        public SortedDictionary<string, APEDMaterialDataBank> GetDataBanksFromDatabase(IDatabase database)
        {
            // Returns banks keyed "Alias.Name", for example alias DB1 and bank PURE give
            // "DB1.PURE". SetUsingBankAndBase later splits this key at its first dot to find the
            // database again. The result is empty when the database lacks Aspen Plus access or
            // enumerates no banks.
            SortedDictionary<string, APEDMaterialDataBank> sdDataBanks = new SortedDictionary<string, APEDMaterialDataBank>();

            IDatabankCollection dataBanks = null;
            if (database.AspenPlusAccess)
            {
                database.EnumerateDatabanks(ref dataBanks);
            }
            else
            {
                return sdDataBanks;
            }

            if (dataBanks == null)
            {
                return sdDataBanks;
            }

            for (int i = 0; i < dataBanks.Count; i++)
            {
                string strBankName = database.Alias + "." + dataBanks[i].Name;
                APEDMaterialDataBank datbank = new APEDMaterialDataBank(strBankName, dataBanks[i]);
                // Add throws if the database reports two banks with the same name.
                sdDataBanks.Add(strBankName, datbank);
            }

            return sdDataBanks;
        }

        /// <summary>
        /// Get all data banks from all data bases
        /// </summary>
        /// <returns>Dictionary of data bank name and data banks</returns>
        public SortedDictionary<string, APEDMaterialDataBank> GetAllDataBanks()
        {
            // Merges every database's banks under their Alias.Name keys; Add throws if two
            // databases produce the same key. The result is empty when no databases are loaded.
            SortedDictionary<string, APEDMaterialDataBank> retDatabanks = new SortedDictionary<string, APEDMaterialDataBank>();

            if (m_lstDatabases != null && m_lstDatabases.Count > 0)
            {
                foreach (IDatabase database in m_lstDatabases)
                {
                    SortedDictionary<string, APEDMaterialDataBank> dbBanksTmp = GetDataBanksFromDatabase(database);
                    foreach (KeyValuePair<string, APEDMaterialDataBank> kpDbname in dbBanksTmp)
                    {
                        retDatabanks.Add(kpDbname.Key, kpDbname.Value);
                    }
                }
            }
            return retDatabanks;
        }

        /// <summary>
        /// Load material from given databank
        /// </summary>
        /// <param name="APEDDataBank">The APEDDataBank to load</param>
        /// <returns>The material list loaded</returns>
        public SortedDictionary<long, MaterialBase> LoadMaterials(APEDMaterialDataBank APEDDataBank)
        {
            // Must come first, because the compound lookup below goes through UsingDataBase's
            // compound manager.
            SetUsingBankAndBase(APEDDataBank);

            IDatabank datablank = APEDDataBank.DataBank;
            SortedDictionary<long, MaterialBase> materialList = new SortedDictionary<long, MaterialBase>();

            //Get all matrials collection
            ICollection foundCompound = GetCompoundsCollectiongFromDataBank(datablank);

            // Clearing here drops compounds from any earlier databank, so later GetCompoundFromMat
            // calls resolve only this bank's materials.
            sdIDIComponentMap.Clear();
            MaterialBase mb;
            foreach (FoundCompounds fc in foundCompound)
            {
                //We only consider pure component
                if (fc.Compound.CompoundType == CompoundType.Pure && fc.Compound.InteractionType == InteractionType.None)
                {
                    mb = WrapCompoundToMaterial(fc.Compound);
                    // Add throws on a duplicate MaterialID, that is, when two pure compounds share
                    // an Id.
                    materialList.Add(mb.MaterialID, mb);
                    sdIDIComponentMap.Add(mb.MaterialID, fc);
                }
            }
            return materialList;
        }

        /// <summary>
        /// Set data bank and data base according to the bank name
        /// </summary>
        /// <param name="APEDDataBank"></param>
        private void SetUsingBankAndBase(APEDMaterialDataBank APEDDataBank)
        {
            // Splits at the first dot only, so "DB1.PURE.X" gives alias "DB1". UsingDataBase
            // becomes null when no loaded database has that alias.
            string[] strNamesSplited = APEDDataBank.BankName.Split(new char[] { '.' }, 2);
            UsingDataBank = APEDDataBank.DataBank;
            UsingDataBase = this.FindUsingDataBase(strNamesSplited[0]);
        }

        /// <summary>
        /// Get all compounds in a data bank
        /// </summary>
        /// <param name="DataBank"></param>
        /// <returns></returns>
        private ICollection GetCompoundsCollectiongFromDataBank(IDatabank DataBank)
        {
            // Returns null when UsingDataBase does not support compounds or exposes no compound
            // manager.
            ICollection retCollection = null;
            ICompoundManager manager = null;
            ISupportsCompounds supportCom = UsingDataBase as ISupportsCompounds;
            if (supportCom != null)
            {
                manager = supportCom.CompoundManager;
            }

            if (manager != null)
            {
                manager.GetAllCompounds(DataBank, ref retCollection);
            }
            return retCollection;
        }

        /// <summary>
        /// Find using data base
        /// </summary>
        /// <param name="DbName"></param>
        /// <returns></returns>
        private IDatabase FindUsingDataBase(string DbName)
        {
            // Uses an exact, case-sensitive alias match and returns null when none matches.
            foreach (IDatabase database in m_lstDatabases)
            {
                if (database.Alias == DbName)
                {
                    return database;
                }
            }
            return null;
        }

        /// <summary>
        /// Load property for material from Aspen data base
        /// </summary>
        /// <param name="sdMaterial"></param>
        /// <param name="sdType"></param>
        /// <returns></returns>
        public bool LoadMaterialProperty(SortedDictionary<long, MaterialBase> sdMaterial, SortedDictionary<long, TypeMaterialProperty> sdType)
        {
            // Each material's compound comes from the last LoadMaterials call. An exception for
            // one material is reported and the loop moves on to the next.
            foreach (KeyValuePair<long, MaterialBase> kp in sdMaterial)
            {
                ICompound compound = GetCompoundFromMat(kp.Value);
                try
                {
                    LoadMatProperty(compound, kp.Value, sdType);
                }
                catch (Exception er)
                {
                    ErrorReporter.ErrorReporter.ReportError("Exception in loading Material Property", ErrorLevel.Error, er.Message, false, true, true);
                }
            }
            // Renumbering comes last because GetCompoundFromMat looks compounds up by the original
            // databank MaterialID. The method always returns true.
            ChangeOxyNitWatMaterialID(sdMaterial);
            return true;
        }

        /// <summary>
        /// Load all property for a set of material from APED
        /// </summary>
        /// <param name="sdType">Dictionary of property for loading</param>
        /// <param name="sourceMaterialArray">Source material for loading property</param>
        /// <returns>If succeed</returns>
        public bool LoadAllProperties(SortedDictionary<long, TypeMaterialProperty> sdType, params MaterialBase[] sourceMaterialArray)
        {
            // Unlike LoadMaterialProperty, exceptions propagate from here and the special oxygen,
            // nitrogen and water IDs are not renumbered.
            if (sourceMaterialArray == null)
            {
                return false;
            }

            foreach (MaterialBase mat in sourceMaterialArray)
            {
                ICompound compound = GetCompoundFromMat(mat);
                LoadMatProperty(compound, mat, sdType);
            }
            return true;
        }

        /// <summary>
        /// Uninitialize all resources the Manger used.
        /// This function is required to be called by external caller explicitly when there no calls are made on APEDMaterialDataManager
        /// </summary>
        public void Unitialize()
        {
            // Repeated calls do nothing until the singleton getter rebuilds. The transform table
            // and the UsingDataBank/UsingDataBase properties are kept.
            if (m_bUnintialized)
            {
                return;
            }

            //Clear these cached collections
            sdIDIComponentMap.Clear();
            if (m_clDatabases != null)
            {
                m_clDatabases.Clear();
            }
            m_lstDatabases.Clear();
            m_bUnintialized = true;
        }

        /// <summary>
        /// Change ID of special component oxygen, nitrogen, and water
        /// </summary>
        /// <param name="sdMaterial"></param>
        private void ChangeOxyNitWatMaterialID(SortedDictionary<long, MaterialBase> sdMaterial)
        {
            // Names are compared case-insensitively. Only each material's MaterialID changes; the
            // dictionary keys keep the databank IDs.
            foreach (KeyValuePair<long, MaterialBase> kp in sdMaterial)
            {
                if (string.Compare(kp.Value.Name, STR_OXYGEN, true) == 0)
                {
                    kp.Value.MaterialID = MATID_OXYGEN;
                }
                else if (string.Compare(kp.Value.Name, STR_NITROGEN, true) == 0)
                {
                    kp.Value.MaterialID = MATID_NITROGEN;
                }
                else if (string.Compare(kp.Value.Name, STR_WATER, true) == 0)
                {
                    kp.Value.MaterialID = MATID_WATER;
                }
            }
        }

        /// <summary>
        /// Get a Batch+ data bank's database
        /// </summary>
        /// <param name="databank"></param>
        /// <returns></returns>
        private IDatabase GetDatabaseByDataBank(BelneLia.BatchPlus.Interfaces.IDataBank databank)
        {
            // Returns the first database whose enumerated banks contain an element equal to
            // databank, or null if none does.
            IDatabase db = null;
            IDatabankCollection banks = null;
            foreach (IDatabase database in m_lstDatabases)
            {
                database.EnumerateDatabanks(ref banks);
                if (banks != null)
                {
                    foreach (BelneLia.BatchPlus.Interfaces.IDataBank b in banks)
                    {
                        if (b.Equals(databank))
                        {
                            db = database;
                            break;
                        }
                    }
                }
                if (db != null)
                {
                    break;
                }
            }
            return db;
        }

        /// <summary>
        /// Fetches the compound's global, identifier and unary property values from UsingDataBase's
        /// managers, maps them onto Mat through BuildMatCommonProp and BuildMatPropType, then
        /// stores the compound-based global value under the sdType entry keyed 2. When the database
        /// offers no value manager, only that key-2 property is added, with an empty value.
        /// </summary>
        private void LoadMatProperty(ICompound compound, MaterialBase Mat, SortedDictionary<long, TypeMaterialProperty> sdType)
        {
            IPropertyValueManager pValueManager = null;
            ISupportsPropertyValues supSpportPV = UsingDataBase as ISupportsPropertyValues;
            string cmpBasedValue = "";
            ICollection Ids = null;
            ICollection cmpValues = null;

            ICompoundManager compManager = null;
            ISupportsCompounds supportCom = UsingDataBase as ISupportsCompounds;
            if (supportCom != null)
            {
                compManager = supportCom.CompoundManager;
            }


            if (supSpportPV != null)
            {
                pValueManager = supSpportPV.PropertyValueManager;
            }

            ICollection commonValues = null;
            ICollection propertyValues = null;
            if (pValueManager != null)
            {
                pValueManager.GetAllGlobalPropertyValues(compound, 1, ref cmpBasedValue, ref Ids, ref cmpValues);
                ArrayList alComps = new ArrayList();
                alComps.Add(compound);
                // Makes this compound the manager's only working compound before its identifiers
                // are read.
                compManager.SetWorkingCompounds(alComps);
                compManager.GetAllIdentifierValues(compound, ref commonValues);
                pValueManager.GetAllUnaryPropertyValues(UsingDataBank, compound, ref propertyValues);
            }

            BuildMatCommonProp(ref Mat, sdType, commonValues);
            BuildMatPropType(ref Mat, sdType, propertyValues);

            MaterialProperty matProp = new MaterialProperty();
            // sdType must contain key 2 or the indexer throws KeyNotFoundException. An existing
            // property of that type keeps its value.
            matProp.PropertyType = sdType[2];
            matProp.Value = cmpBasedValue;
            matProp.UOM = "";
            if (!Mat.Properties.ContainsKey(matProp.PropertyType.PropertyID))
            {
                Mat.Properties.Add(matProp.PropertyType.PropertyID, matProp);
            }
        }

        /// <summary>
        /// Maps the ALIAS, CASRN and NAME identifiers to property IDs 903, 916 and 901 and skips
        /// any other identifier, then sets properties 912 and 925 from UsingDataBase and
        /// UsingDataBank.
        /// </summary>
        private void BuildMatCommonProp(ref MaterialBase Mat, SortedDictionary<long, TypeMaterialProperty> sdType, ICollection commonValues)
        {
            // Returning here also skips the 912 and 925 updates below.
            if (commonValues == null)
            {
                return;
            }
            foreach (IdentifierValueObject identValue in commonValues)
            {
                long lPropId = -1;

                switch (identValue.Identifier.Name)
                {
                    case "ALIAS":
                        lPropId = 903;
                        break;
                    case "CASRN":
                        lPropId = 916;
                        break;
                    case "NAME":
                        lPropId = 901;
                        break;
                    default:
                        continue;
                }

                //We only use the first string to make the component's name, alias, and CAS registration number
                string strTmpValue = "";
                // If every string is empty, the property gets an empty value.
                foreach (string strIdValue in identValue.ValueList)
                {
                    if (!string.IsNullOrEmpty(strIdValue))
                    {
                        strTmpValue = strIdValue;
                        break;
                    }
                }

                if (Mat.Properties.ContainsKey(lPropId))
                {
                    //If the material already has this property, we update its value, and then set all the value of the properties into the material
                    Mat.Properties[lPropId].Value = strTmpValue;
                }
                else
                {
                    // A null result from CreateProperty means the identifier is not added.
                    MaterialProperty tmpMatProp = MaterialProperty.CreateProperty(lPropId, strTmpValue, null, sdType);
                    if (tmpMatProp != null)
                    {
                        Mat.Properties.Add(lPropId, tmpMatProp);
                    }
                }
            }

            //Add SOURCE_ID to Material
            if (Mat.Properties.ContainsKey(912))
            {
                // The value is the database alias and bank name joined by a space, for example
                // "DB1 PURE", which is a form AddMaterialOnLoad can parse.
                Mat.Properties[912].Value = this.UsingDataBase.Alias + ' '+ this.UsingDataBank.Name;
            }
            else
            {
                MaterialProperty tmpMatProp = MaterialProperty.CreateProperty(912, this.UsingDataBase.Alias +' '+ this.UsingDataBank.Name, null, sdType);
                if (tmpMatProp != null)
                {
                    Mat.Properties.Add(912, tmpMatProp);
                }
            }

            // Property 925 is only updated, never created, and holds the negation of isPublic as
            // "True" or "False".
            if (Mat.Properties.ContainsKey(925))
            {
                Mat.Properties[925].Value = (!this.UsingDataBase.isPublic).ToString();
            }
        }

        /// <summary>
        /// Build material type property from APED databank
        /// </summary>
        /// <param name="Mat"></param>
        /// <param name="sdType"></param>
        /// <param name="propertyValues"></param>
        private void BuildMatPropType(ref MaterialBase Mat, SortedDictionary<long, TypeMaterialProperty> sdType, ICollection propertyValues)
        {

            // For each unary value whose property name is in the transform table, the numeric list
            // is spread over consecutive property IDs starting at that entry's lPropertyId. THRSWT
            // and TRNSWT go to the fixed bases 502 and 510, and other names are ignored. With null
            // inputs or an empty sdType nothing is added.
            if (Mat == null || propertyValues == null || sdType == null || sdType.Count == 0)
            {
                return;
            }
            foreach (IPropertyValue pValue in propertyValues)
            {
                if (m_sdAPEDTransfProp.ContainsKey(pValue.Property.Name))
                {
                    ICollection tmpCol = pValue.Value as ICollection;
                    int intCount = 0;
                    int intOffset = 0;
                    foreach (double tmpDouble in tmpCol)
                    {
                        // For names containing both CP and XP, the first two values are moved past
                        // the rest: with base B, values 0 and 1 go to B+8 and B+9, and values 2,
                        // 3, and so on go to B, B+1, and so on.
                        if (pValue.Property.Name.Contains("CP") && pValue.Property.Name.Contains("XP"))
                        {
                            if (intCount < 2)
                            {
                                intOffset = 8;
                            }
                            else
                            {
                                intOffset = -2;
                            }
                        }

                        // Without the CP/XP shift, value i maps to base + i; for example, base 100
                        // gives 100, 101 and 102 for three values. sdType must hold each resulting
                        // ID or CreateNewProperty throws.
                        long lPropId = m_sdAPEDTransfProp[pValue.Property.Name].lPropertyId + intCount + intOffset;
                        MaterialProperty matProp = CreateNewProperty(pValue, lPropId, sdType);

                        // A value whose string form equals BAD_PROP_DATA marks missing data. For
                        // IDs 38 through 57 the property is skipped entirely; for other IDs it is
                        // kept with no value.
                        if (tmpDouble.ToString() != BAD_PROP_DATA)
                        {
                            matProp.Value = tmpDouble.ToString();
                        }
                        else if (lPropId >= 38 && lPropId <= 57)
                        {
                            // intCount must still advance here so the following values keep their
                            // IDs.
                            intCount++;
                            continue;
                        }

                        //Use default unit for this property
                        if (matProp.PropertyType.InternalListName != "EMPTY_UOM" && pValue.Property.UnitsTypeList.Length > 0 && ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack != null)
                        {
                            // Takes the first unit type's default APED unit and converts it to a
                            // Batch Plus unit through the unmanaged callback. This is skipped for
                            // EMPTY_UOM types or when no callback is registered.
                            matProp.UOM = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.GetBPUnit(pValue.Property.UnitsTypeList[0].DefaultUOM);
                        }

                        //This is for some property only returns one property value but contains multi UOM types
                        if (matProp.PropertyType.InternalListName == "EMPTY_UOM"
                            && sdType[lPropId + 1].InternalListName != "EMPTY_UOM"
                            && intCount == tmpCol.Count - 1 - intOffset
                            && pValue.Property.UnitsTypeList.Length > 1)
                        {
                            // This applies to the value at index Count-1-intOffset (the last value
                            // when no CP/XP shift applies) of a property whose type is EMPTY_UOM,
                            // whose next ID carries a unit, and which has several unit types. Each
                            // APED unit row is matched to one of the IDs lPropId+1 through
                            // lPropId+n by comparing the row name with the Batch Plus list name,
                            // translated for six lists. That ID then gets a unit-only property
                            // holding the row's default unit.
                            foreach (IUnitRow tmpUnitRow in pValue.Property.UnitsTypeList)
                            {
                                //Get the key of this property's UOM type
                                long lPropUomKey = -1;
                                // sdType must hold every key from lPropId+1 through lPropId+n or
                                // the indexer throws. lPropUomKey stays -1 when no name matches.
                                for (int i = 1; i <= pValue.Property.UnitsTypeList.Length; i++)
                                {
                                    string strPrpUom = "";

                                    switch (sdType[lPropId + i].InternalListName)
                                    {
                                        case "DENSITY_UOM":
                                            strPrpUom = "MOLE-DENSITY";
                                            break;
                                        case "ENTHALPY":
                                            strPrpUom = "MOLE-ENTHALP";
                                            break;
                                        case "HEAT_CAPACITY_UOM":
                                            strPrpUom = "MOLE-HEAT-CA";
                                            break;
                                        case "VISCOCITY":
                                            strPrpUom = "VISCOSITY";
                                            break;
                                        case "THERMO_CONDUCTIVITY":
                                            strPrpUom = "THERMAL-COND";
                                            break;
                                        case "MOLAR_VOLUME":
                                            strPrpUom = "MOLE-VOLUME";
                                            break;
                                        default:
                                            strPrpUom = sdType[lPropId + i].InternalListName;
                                            break;
                                    }
                                    if (strPrpUom == tmpUnitRow.UnitRowName)
                                    {
                                        lPropUomKey = lPropId + i;
                                        break;
                                    }
                                }

                                // An existing unit property is kept; the indexer assignment below
                                // runs only for a new key.
                                if (!Mat.Properties.ContainsKey(lPropUomKey))
                                {
                                    string strDefUOM = null;
                                    if (ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack != null)
                                    {
                                        strDefUOM = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.GetBPUnit(tmpUnitRow.DefaultUOM);
                                    }
                                    MaterialProperty matPrpUOM = MaterialProperty.CreateProperty(lPropUomKey, null, strDefUOM, sdType);
                                    if (matPrpUOM != null)
                                    {
                                        Mat.Properties[lPropUomKey] = matPrpUOM;
                                    }
                                }
                            }
                        }

                        // Adds only when absent, so an existing property with this ID keeps its
                        // value and a repeated call does not overwrite it.
                        if (!Mat.Properties.ContainsKey(lPropId))
                        {
                            Mat.Properties.Add(lPropId, matProp);
                        }
                        intCount++;
                    }
                }
                else if (pValue.Property.Name == "THRSWT")
                {
                    AddSwithPropertiesIntoMat(502, pValue, Mat, sdType);
                }
                else if (pValue.Property.Name == "TRNSWT")
                {
                    AddSwithPropertiesIntoMat(510, pValue, Mat, sdType);
                }

            }
        }

        /// <summary>
        /// Add specal keyword properties into Material
        /// </summary>
        /// <param name="basePropId"></param>
        /// <param name="prop"></param>
        /// <param name="material"></param>
        /// <param name="sdType"></param>
        private void AddSwithPropertiesIntoMat(int basePropId, IPropertyValue prop, MaterialBase material, SortedDictionary<long, TypeMaterialProperty> sdType)
        {
            // The Nth value maps to basePropId+N. A BAD_PROP_DATA value becomes an empty string
            // rather than being skipped, and existing properties are kept.
            ICollection swtCollection = prop.Value as ICollection;
            int intCount = 0;
            foreach (double tmpDouble in swtCollection)
            {
                long lPropId = basePropId + intCount;
                MaterialProperty matProp = CreateNewProperty(prop, lPropId, sdType);
                if (tmpDouble.ToString() != BAD_PROP_DATA)
                {
                    matProp.Value = tmpDouble.ToString();
                }
                else
                {
                    matProp.Value = "";
                }

                if (!material.Properties.ContainsKey(lPropId))
                {
                    material.Properties.Add(lPropId, matProp);
                }
                intCount++;
            }
        }

        /// <summary>
        /// Create new property
        /// </summary>
        /// <param name="prop"></param>
        /// <param name="propID"></param>
        /// <param name="sdType"></param>
        /// <returns></returns>
        private MaterialProperty CreateNewProperty(IPropertyValue prop, long propID, SortedDictionary<long, TypeMaterialProperty> sdType)
        {
            MaterialProperty retMatProp = new MaterialProperty();

            //First, we use the prop id get a material property type
            long lPropId = propID;
            // Throws KeyNotFoundException when sdType has no entry for propID. The value and unit
            // are left for the caller to set.
            retMatProp.PropertyType = sdType[lPropId];
            
            //Set property status as NonPersisted
            retMatProp.PropertyStatus = PersistenceStatus.NonPersisted;

            return retMatProp;
        }

        /// <summary>
        /// Wrap compound to material
        /// </summary>
        /// <param name="compound"></param>
        /// <returns></returns>
        private PureComponent WrapCompoundToMaterial(ICompound compound)
        {
            PureComponent retPureComponent = new PureComponent();
            retPureComponent.Name = compound.Compound1Name;
            //we should set persistence to NonPersisted; otherwise,
            //BatchPlus.SavePureComponent will throw ExCannotSaveHasNoPersisted
            //during: MaterialManager.ImportMaterial
            retPureComponent.MaterialStatus = PersistenceStatus.NonPersisted;
            // The compound Id, converted to long, becomes the MaterialID that keys both
            // sdIDIComponentMap and the result of LoadMaterials.
            retPureComponent.MaterialID = Convert.ToInt64(compound.Id);
            retPureComponent.MaterialTypeID = 1;
            return retPureComponent;
        }

        /// <summary>
        /// Get Aspen material from BPP material
        /// </summary>
        /// <param name="mb"></param>
        /// <returns></returns>
        private ICompound GetCompoundFromMat(MaterialBase mb)
        {
            // The lookup uses the current MaterialID, so it must happen before
            // ChangeOxyNitWatMaterialID. Returns null for materials not loaded by the last
            // LoadMaterials call.
            if (sdIDIComponentMap.ContainsKey(mb.MaterialID))
            {
                return sdIDIComponentMap[mb.MaterialID].Compound;

            }
            return null;
        }
        #endregion

        #region IFindCompoundLauncher Members

        /// <summary>
        /// Raised by CompoundsAdded, with the added list passed as an object.
        /// </summary>
        public event ApedSelectedCompoundsCtlEventHandler NewCompoundsAdded;

        //Transfer define material id based on Aspen compounds
        public void CompoundsAdded(IList AddedCompounds)
        {
            object o = (object)AddedCompounds;
            OnCompoundsAdded(o);
        }

        /// <summary>
        /// These launcher answers are fixed: no databank list editing, no databanks tab, filtering
        /// enabled and an empty initial search string.
        /// </summary>
        public bool CanModifyDatabankLists()
        {
            return false;
        }

        public bool CanShowDatabanksTab()
        {
            return false;
        }

        //We do not consider the data bank selection now, as there is not rigger requirement yet
        public void GetSelectedDatabanks(out IDatabankCollection selectedDbanks)
        {
            // Offers only the current databank, as a one-element collection, or null while
            // UsingDataBank is unset.
            if (UsingDataBank != null)
            {
                IDatabank[] dbank = new IDatabank[1];
                dbank[0] = UsingDataBank;
                selectedDbanks = new DatabankCollection(dbank);
            }
            else
            {
                selectedDbanks = null;
            }
        }

        /// <summary>
        /// Selection changes from the dialog are ignored.
        /// </summary>
        public void SetSelectedDatabanks(IDatabankCollection selectedDbanks)
        {
        }

        public void GetAvailableDatabanks(out IDatabankCollection availableDbanks)
        {
            availableDbanks = null;
        }

        public void SetAvailableDatabanks(IDatabankCollection availableDbanks)
        {
        }

        public bool FilterEnabled()
        {
            return true;
        }

        /// <summary>
        /// Exposes the database chosen by the last SetUsingBankAndBase call.
        /// </summary>
        public IDatabase Database
        {
            get
            {
                return UsingDataBase;
            }
        }

        public string GetInitialSearchString()
        {
            return "";
        }

        #endregion

        #region Event
        private void OnCompoundsAdded(object compounds)
        {
            if (NewCompoundsAdded != null)
            {
                NewCompoundsAdded(this, compounds);
            }

        }

        //Show Aspen Find Compound Dialog Box
        public void LaunchSelectCompoundsDlg()
        {
            // The dialog receives this instance as its launcher and FindCompoundHelp as its help
            // handler; the reference is not kept here.
            DbankCompoundDialogBox dg = new DbankCompoundDialogBox(this, new HelpEventHandler(FindCompoundHelp));
        }

        private void FindCompoundHelp(object sender, HelpEventArgs hlpevent)
        {
            // Opens a fixed help topic by its number.
            HTMLHelp.displayHelp(null, 130149);
        }

        //Called by Aspen DbankCompoundDialogBox to construct material using compounds got from Aspen databank
        public void FormMaterial(out MaterialBase mb, object compounds)
        {
            // An argument that is not an ICompound becomes null through the as cast.
            mb = WrapCompoundToMaterial(compounds as ICompound);
        }

        #endregion

        /// <summary>
        /// Compared against each APED value's ToString output to detect missing data.
        /// </summary>
        public static string BAD_PROP_DATA = "1E+35";
        /// <summary>
        /// Replacement IDs that ChangeOxyNitWatMaterialID assigns to materials whose names match
        /// the STR_ constants below.
        /// </summary>
        public static long MATID_OXYGEN = 11507;
        public static long MATID_WATER = 11450;
        public static long MATID_NITROGEN = 11488;
        /// <summary>
        /// Compared case-insensitively with material names.
        /// </summary>
        public static string STR_OXYGEN = "OXYGEN";
        public static string STR_WATER = "WATER";
        public static string STR_NITROGEN = "NITROGEN";
    }
}
