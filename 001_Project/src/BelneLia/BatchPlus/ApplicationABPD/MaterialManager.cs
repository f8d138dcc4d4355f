/*
 * Keeps one in-memory catalogue of materials per project location and keeps it in step with the
 * project's material database and its periodic-element and property-type tables.
 * GetMaterialManager builds each instance, and the constructor loads every material and merges the
 * built-in property types with the project's custom ones. Callers change the catalogue by setting
 * each material's PersistenceStatus, and UpdateDBData or ImportMaterial later write those changes
 * to the database. All database access goes through one MaterialDataManager per location, opened
 * and closed around each operation. Static helpers compute molecular weight and oxygen-demand
 * figures from atom tables, and a filter-keyed cache of name-to-ID lists is patched whenever
 * materials are saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;

using System.Xml.Serialization;

using System.ComponentModel;

using System.IO;

using System.Windows.Forms;


using System.Data;
using System.Data.OleDb;

using BelneLia.BatchPlus.Operations.Configuration;

using BelneLia.BatchPlus.Types;
using BelneLia.BatchPlus.Utility;
using BelneLia.BatchPlus.ErrorReporter;

using BelneLia.BatchPlus.ApplicationABPD;

using ABPDUnmanagedInterface;


namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// One instance per project location, cached in s_MaterialManagers. It holds the material set,
    /// the merged property-type table, the custom-type dropdowns, the estimate tables and the
    /// filtered name lists. Periodic-element tables and built-in property types are static and
    /// shared by every instance.
    /// </summary>
    public class MaterialManager
    {
        /// <summary>
        /// Cap on how many candidate IDs GetUniqueID draws before it gives up and returns false.
        /// </summary>
        const int MAX_COUNT = 10000;

        /// <summary>
        /// Material IDs tested together by IsWaterNitrogenOxygen.
        /// </summary>
        public const long PURECOMP_WATER_MATID = 11450L;
        public const long PURECOMP_OXYGEN_MATID = 11507L;
        public const long PURECOMP_NITROGEN_MATID = 11488L;

        /// <summary>
        /// Atomic numbers used as keys into s_sdPeriodicElements and as switch cases in the
        /// oxygen-demand and carbon/nitrogen calculations.
        /// </summary>
        public const int CARBON_ATOM_NUMBER = 6;
        public const int HYDROGEN_ATOM_NUMBER = 1;
        public const int CHLORINE_ATOM_NUMBER = 17;
        public const int NITROGEN_ATOM_NUMBER = 7;
        public const int SODIUM_ATOM_NUMBER = 11;
        public const int OXYGEN_ATOM_NUMBER = 8;
        public const int PHOSPHORUS_ATOM_NUMBER = 15;
        public const int SULPHUR_ATOM_NUMBER = 16;

        /// <summary>
        /// Cache filled by GetMaterialManager. A manager is added only after construction finishes
        /// with no recorded data-manager error, so a failed build is tried again on the next
        /// request.
        /// </summary>
        private static SortedDictionary<ABPDProjectNamesLocations, MaterialManager> s_MaterialManagers = new SortedDictionary<ABPDProjectNamesLocations, MaterialManager>();

        /// <summary>
        /// Project passed to the constructor. Its Locations supply every database path used here.
        /// </summary>
        private Project m_prjOwner;

        /// <summary>
        /// Every material of this project keyed by MaterialID. Its ascending key order is the order
        /// in which FindMaterial and the list builders meet duplicate names, and the first one
        /// wins.
        /// </summary>
        private SortedDictionary<long, MaterialBase> m_sdMaterialSet = new SortedDictionary<long, MaterialBase>();
        /// <summary>
        /// Merged lookup used by validation and property loading: the static built-in types first,
        /// then the project's custom types under their own IDs.
        /// </summary>
        private SortedDictionary<long, TypeMaterialProperty> m_sdTypeMaterialProperty = new SortedDictionary<long, TypeMaterialProperty>();
        /// <summary>
        /// Custom property types of this project only. GetUniqueID also checks this map when it
        /// draws a new custom property ID.
        /// </summary>
        private SortedDictionary<long, TypeCustomMaterialProperty> m_sdCustomTypeMaterialProperty = new SortedDictionary<long, TypeCustomMaterialProperty>();

        /* multi-box dropdown in material properties */
        private SortedDictionary<long, List<CustomMaterialPropDropdownData>> m_sdCustomMaterialPropertyDropdown = new SortedDictionary<long, List<CustomMaterialPropDropdownData>>();

        /// <summary>
        /// Category names loaded from the regulatory categories database that the constructor
        /// locates; left empty if that database cannot be opened.
        /// </summary>
        private List<string> m_lsCategories = new List<string>(); // All Regulatory

        /* ABPD DATABASE */
        private static SortedDictionary<long, TypeMaterialProperty> s_sdBPTypeMaterialProperty = new SortedDictionary<long, TypeMaterialProperty>();

        /// <summary>
        /// Atomic number to element data, loaded once by the static constructor and shared by all
        /// instances and static calculators.
        /// </summary>
        private static SortedDictionary<int, PeriodicElementData> s_sdPeriodicElements;

        /// <summary>
        /// Symbol to element data built from s_sdPeriodicElements with SortHelper.StringComparer.
        /// ValidateBPProps and the string overload of CalculateMW use it to look up symbols.
        /// </summary>
        private static SortedDictionary<string, PeriodicElementData> s_sdPeriodicAtoms;


        // Dynamic Material
        SortedDictionary<string, SortedDictionary<string, string>> dynamicList = new SortedDictionary<string, SortedDictionary<string, string>>(SortHelper.StringComparer);

        // Estimate

        Dictionary<long, EstInformationData> m_dictEstInfo = new Dictionary<long, EstInformationData>();
        /// <summary>
        /// The four estimate dictionaries share one key, the material ID. LoadAllEstimateInfo fills
        /// them together, SubmitEstimateData reads all four for one key, and ClearMatByStatus
        /// removes a deleted material's key from each.
        /// </summary>
        Dictionary<long, List<EstStructureGeneralData>> m_dictEstGen = new Dictionary<long, List<EstStructureGeneralData>>();
        Dictionary<long, List<EstStructureGroupsData>> m_dictEstGrp = new Dictionary<long, List<EstStructureGroupsData>>();
        Dictionary<long, EstPropertyData> m_dictEstProp = new Dictionary<long, EstPropertyData>();

        #region Material Static Methods

        /// <summary>
        /// Static, so every new manager overwrites it with the path it finds.
        /// LoadMaterialCategories opens the file at this path.
        /// </summary>
        private static string s_strCategoriesDBFileLocation = "";
        #endregion

        #region Properties

        public Project Project
        {
            get { return m_prjOwner; }
        }
        /// <summary>
        /// Data manager shared with other code at the same location. Each operation here sets or
        /// passes the database path before it opens, because the last path used may belong to the
        /// project database.
        /// </summary>
        private MaterialDataManager mdmData;

        /* multi-box dropdown in material properties */
        public SortedDictionary<long, List<CustomMaterialPropDropdownData>> CustomTypeMaterialProertyDropdown
        {
            get { return m_sdCustomMaterialPropertyDropdown; }
        }

        /// <summary>
        /// When set, the next GetMaterialManager call for this location reloads all materials
        /// before it returns the cached instance. LoadAllMaterial clears it after a successful
        /// load.
        /// </summary>
        private bool bReloadMaterialData;
        public bool ReloadMaterialData
        {
            get
            {
                return bReloadMaterialData;
            }
            set
            {
                bReloadMaterialData = value;
            }
        }
        /// <summary>
        /// The getter hands out the live dictionary. LoadAllMaterial clears that object and swaps
        /// in a new one, so a caller that kept the old reference then holds an empty map.
        /// </summary>
        public SortedDictionary<long, MaterialBase> Materials
        {
            get { return m_sdMaterialSet; }
            private set
            {
                m_sdMaterialSet = value;
            }
        }

        /// <summary>
        /// Built-in and custom types together. ValidateMaterialPropertyValue looks up property IDs
        /// here.
        /// </summary>
        public SortedDictionary<long, TypeMaterialProperty> TypeMaterialProperties
        {
            get { return m_sdTypeMaterialProperty; }
        }

        /// <summary>
        /// Built-in types loaded once by the static constructor; the constructor and ExecuteSearch
        /// use them.
        /// </summary>
        public static SortedDictionary<long, TypeMaterialProperty> BPTypeMaterialProperties
        {
            get { return s_sdBPTypeMaterialProperty; }
        }
        public SortedDictionary<long, TypeCustomMaterialProperty> CustomTypeMaterialProperties
        {
            get { return m_sdCustomTypeMaterialProperty; }
        }

        public List<string> Catergories
        {
            get { return m_lsCategories; }
        }

        /// <summary>
        /// Shared static tables returned as live references, so changes by a caller affect every
        /// manager.
        /// </summary>
        public SortedDictionary<int, PeriodicElementData> Periods
        {
            get { return MaterialManager.s_sdPeriodicElements; }
        }

        public SortedDictionary<string, PeriodicElementData> PerodsAtoms
        {
            get { return MaterialManager.s_sdPeriodicAtoms; }

        }

        /// <summary>
        /// Builds a new list of symbols on each call, in ascending atomic-number order because the
        /// source is a SortedDictionary.
        /// </summary>
        public List<string> PeriodsNames
        {
            get
            {
                List<string> lsNames = new List<string>();
                foreach (KeyValuePair<int, PeriodicElementData> kpPair in s_sdPeriodicElements)
                {
                    lsNames.Add(kpPair.Value.strSymbol);
                }

                return lsNames;
            }
        }

        /// <summary>
        /// Filters by type ID only, so materials marked Deleted are included. The result is sorted
        /// with MaterialNameComparer through PureComponentComparison.
        /// </summary>
        public List<PureComponent> PureComponents
        {
            get
            {
                var listResult = new List<PureComponent>();
                foreach (KeyValuePair<long, MaterialBase> kpPair in this.Materials)
                {
                    if (kpPair.Value.MaterialTypeID == (int)MaterialTypes.Pure)
                    {
                        listResult.Add(kpPair.Value as PureComponent);
                    }
                }

                listResult.Sort(PureComponentComparison);
                return listResult;
            }
        }

        /// <summary>
        /// Comparison delegate for List.Sort that uses the shared MaterialNameComparer instance.
        /// </summary>
        static int PureComponentComparison(PureComponent x, PureComponent y)
        {
            return MaterialNameComparer.GetSingleton().Compare(x, y);
        }

        /// <summary>
        /// Linear scan with an ordinal, case-sensitive == test, unlike the s_sdPeriodicAtoms lookup
        /// that uses SortHelper.StringComparer. Returns -1 when no element has the symbol.
        /// </summary>
        public int GetPeriodicAtomNumberBySymbol(string Symbol)
        {
            int AID = -1;
            foreach (KeyValuePair<int, PeriodicElementData> kpPair in s_sdPeriodicElements)
            {
                if (kpPair.Value.strSymbol == Symbol)
                {
                    AID = kpPair.Key;
                    break;
                }
            }
            return AID;
        }

        /// <summary>
        /// Returns an empty string for an atomic number that is not in the table.
        /// </summary>
        public string GetAtomSymbol(int atomID)
        {
            string strSymbol = string.Empty;
            if (s_sdPeriodicElements.ContainsKey(atomID))
            {
                strSymbol = s_sdPeriodicElements[atomID].strSymbol;
            }
            return strSymbol;
        }
        #endregion

        #region Material Static Constructor

        /// <summary>
        /// Runs once before the first static or instance use. Later managers reuse these tables
        /// without reloading them.
        /// </summary>
        static MaterialManager()
        {
            s_sdBPTypeMaterialProperty.Clear();
            // The Clear above empties the initializer's dictionary, and this line replaces the
            // field with the loaded dictionary.
            s_sdBPTypeMaterialProperty = MaterialDataManager.LoadBPTypeMaterialProperty();

            s_sdPeriodicElements = MaterialDataManager.LoadPeriodidElement(null);

            // Dictionary.Add throws if two elements share a symbol under
            // SortHelper.StringComparer, which would make the static constructor fail.
            s_sdPeriodicAtoms = new SortedDictionary<string, PeriodicElementData>(SortHelper.StringComparer);
            foreach (KeyValuePair<int, PeriodicElementData> kpPair in s_sdPeriodicElements)
            {
                s_sdPeriodicAtoms.Add(kpPair.Value.strSymbol, kpPair.Value);
            }
        }
        #endregion

        #region Creator
        /// <summary>
        /// Returns the cached manager for the location, reloading its materials first when
        /// ReloadMaterialData is set. Otherwise it builds a new one. An OleDbException is reported
        /// and null is returned.
        /// </summary>
        public static MaterialManager GetMaterialManager(ABPDProjectNamesLocations abpdpnl)
        {
            MaterialManager mmRet = null;

            if (s_MaterialManagers.ContainsKey(abpdpnl))
            {
                mmRet = s_MaterialManagers[abpdpnl];

                if (mmRet.ReloadMaterialData)
                {
                    mmRet.LoadAllMaterial();
                }
            }
            else
            {
                try
                {
                    // The Project comes from its own per-location lookup, so the manager and the
                    // project share one set of Locations.
                    Project prjRet = Project.GetProject(abpdpnl);
                    mmRet = new MaterialManager(prjRet);

                    // A manager built while the data manager holds a non-zero error number is
                    // still returned to this caller but is not cached, so the next call builds
                    // again.
                    if (MaterialDataManager.ErrMananger.Number == 0)/* it maybe failed in initializing */
                    {
                        s_MaterialManagers.Add(abpdpnl, mmRet);
                    }
                }
                catch (OleDbException o)
                {
                    ErrorReporter.ErrorReporter.ReportError("MaterialManager", ErrorReporter.ErrorLevel.Error, o.ToString(), false, true, true);
                }
            }

            return mmRet;
        }
        /// <summary>
        /// Convenience overload that keys the cache by the project's Locations.
        /// </summary>
        public static MaterialManager GetMaterialManager(Project prj)
        {
            return GetMaterialManager(prj.Locations);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Private so that instances come only from GetMaterialManager. Order: property types, then
        /// materials, then categories; LoadAllMaterial needs mdmData already bound to this
        /// location.
        /// </summary>
        private MaterialManager(Project prj)
        {
            m_prjOwner = prj;

            // The data manager singleton is per location, so this manager and any other user of
            // the location share its connection state.
            mdmData = MaterialDataManager.GetMaterialDataManagerSingleton(prj.Locations);

            mdmData.SetDataBasePath(prj.Locations.FullPathMaterial);
            // Always Refresh the Prop types	
            if (mdmData.Open())
            {
                try
                {
                    if (m_sdTypeMaterialProperty.Count == 0)
                    {
                        m_sdCustomTypeMaterialProperty = mdmData.LoadCustomTypeProperty();
                    }

                    /* customized material properties int dropdown UI*/
                    m_sdCustomMaterialPropertyDropdown.Clear();

                    // Rebuilt from scratch so built-in types always come first and custom types
                    // are added under their own IDs.
                    m_sdTypeMaterialProperty.Clear();
                    foreach (KeyValuePair<long, TypeMaterialProperty> kvp in s_sdBPTypeMaterialProperty)
                    {
                        m_sdTypeMaterialProperty.Add(kvp.Key, kvp.Value);
                    }

                    // Each custom type's dropdown list is registered under the same ID, so the
                    // property type and its dropdown stay paired.
                    foreach (KeyValuePair<long, TypeCustomMaterialProperty> kpPair in m_sdCustomTypeMaterialProperty)
                    {
                        m_sdTypeMaterialProperty.Add(kpPair.Key, kpPair.Value);

                        /* customized material properties int dropdown UI*/
                        m_sdCustomMaterialPropertyDropdown[kpPair.Key] = kpPair.Value.DropDownList;
                    }
                }
                catch (Exception e)
                {
                    string s = e.Message;
                }
                finally
                {
                    mdmData.Close();
                }
            }



            // Opens the material database again by path; the property-type block above has already
            // closed it.
            LoadAllMaterial();

            // now for the regulatory programs.

            MaterialManager.s_strCategoriesDBFileLocation =
                  FindDatabaseDirectory(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)) + "\\RegulatoryCategories.mdb";

            // Categories come from a different database file, located by walking up from the
            // executing assembly's folder.
            m_lsCategories = LoadMaterialCategories();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Draws an unused ID, creates an empty object of the requested type, marks it New and adds
        /// it to Materials so UpdateDBData inserts it later. Returns null when no unique ID is
        /// found or the type ID matches no case; in the second case the drawn ID is dropped.
        /// </summary>
        public BelneLia.BatchPlus.Types.MaterialBase AddNewMaterial(int materialTypeID)
        {
            MaterialBase mat = null;
            long newId = -1;

            if (GetUniqueID(IDType.MaterialID, out newId))
            {
                switch (materialTypeID)
                {
                    case (int)MaterialTypes.Pure:
                        mat = new PureComponent();
                        break;
                    case (int)MaterialTypes.Mixture:
                        mat = new Mixture();
                        break;
                    case (int)MaterialTypes.Cell:
                        mat = new Cell();
                        break;
                    case (int)MaterialTypes.PseudoComponent:
                        mat = new PseudoComponent();
                        break;
                    case (int)MaterialTypes.Utility:
                        mat = new Types.Utility();
                        break;
                }

                if (mat != null)
                {
                    mat.MaterialID = newId;
                    mat.MaterialTypeID = materialTypeID;
                    mat.MaterialStatus = PersistenceStatus.New;
                    Materials.Add(newId, mat);
                }
            }

            return mat;
        }

        /* The material with new id has been fixed in fixup procedure */
        public void AddMaterial(MaterialBase matNew)
        {
            // Every property is marked New as well, so the insert path in the data layer writes
            // the material's properties with it.
            matNew.MaterialStatus = PersistenceStatus.New;
            {
                foreach (KeyValuePair<long, MaterialProperty> kpairProp in matNew.Properties)
                {
                    kpairProp.Value.PropertyStatus = PersistenceStatus.New;
                }
            }
            // Dictionary.Add throws ArgumentException if the ID is already in the set.
            m_sdMaterialSet.Add(matNew.MaterialID, matNew);
        }

        /* mark the material as deleted, then delete it directly */
        public bool DeleteMaterial(MaterialBase matDel)
        {
            // ContainsValue scans every entry, and the later lookup uses the material's own ID.
            // Returns false when the object is not in the set.
            if (m_sdMaterialSet.ContainsValue(matDel))
            {
                // The material is marked Deleted before the direct delete, so holders of the
                // object see the status even after it leaves the set.
                m_sdMaterialSet[matDel.MaterialID].MaterialStatus = PersistenceStatus.Deleted;

                return DeleteMaterialDirect(matDel.MaterialID);
            }

            return false;
        }

        // delete material directly (without the mark process)
        public bool DeleteMaterialDirect(long lID)
        {
            // Deletes one material from the database immediately and then from memory. Returns
            // false, without touching the database, when the ID is unknown.
            if (m_sdMaterialSet.ContainsKey(lID))
            {
                List<MaterialBase> lsDeleteMaterial = new List<MaterialBase>();
                lsDeleteMaterial.Add(m_sdMaterialSet[lID]);

                mdmData.Open(GetMaterialsDBPath());
                mdmData.DeleteMaterials(lsDeleteMaterial, mdmData.DBConnection);
                mdmData.Close();

                // Removing after the database call keeps the object available to DeleteMaterials
                // while it runs.
                m_sdMaterialSet.Remove(lID);

                return true;
            }

            return false;
        }

        // go thru' the materials in memory and submit the changes to the DB 
        public void UpdateDBData()
        {
            // Materials are sorted into three lists first because the submit steps remove entries
            // from m_sdMaterialSet, which cannot happen while the set is being enumerated. Names
            // are captured here for the dynamic-list updates that run afterwards.
            List<MaterialBase> lsUpdateMatList = new List<MaterialBase>();
            List<MaterialBase> lsDeleteMatList = new List<MaterialBase>();
            List<MaterialBase> lsNewAddMatList = new List<MaterialBase>();

            List<string> lsDeletedName = new List<string>();
            List<KeyValuePair<string, string>> lsUpdateIDName = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, string>> lsNewIDName = new List<KeyValuePair<string, string>>();

            // Materials with Unchanged status fall through the switch and are not written.
            foreach (KeyValuePair<long, MaterialBase> kpairPair in this.m_sdMaterialSet)
            {
                MaterialBase mb = kpairPair.Value;

                switch (mb.MaterialStatus)
                {
                    case PersistenceStatus.Modified:
                        lsUpdateMatList.Add(mb);
                        lsUpdateIDName.Add(new KeyValuePair<string, string>(mb.Name, mb.MaterialID.ToString()));
                        break;
                    case PersistenceStatus.Deleted:
                        lsDeleteMatList.Add(mb);
                        lsDeletedName.Add(mb.Name);
                        break;
                    case PersistenceStatus.New:
                        lsNewAddMatList.Add(mb);
                        lsNewIDName.Add(new KeyValuePair<string, string>(mb.Name, mb.MaterialID.ToString()));
                        break;
                }
            }

            if (mdmData.Open(GetMaterialsDBPath()))
            {
                // Deletes run before inserts and updates. Each submit resets statuses or removes
                // entries only after its database call returns.
                SubmitDeleteMaterialList(lsDeleteMatList);
                SubmitNewAddMaterialList(lsNewAddMatList);
                SubmitUpdateMaterialList(lsUpdateMatList);

                mdmData.Close();
            }

            // The cached filter lists are patched from the captured names and IDs; this step runs
            // whether or not the database opened.
            AddMaterialToDynamicList(lsNewIDName);
            UpdateMaterialInDynamicList(lsUpdateIDName);
            DeleteMaterialFromDynamicList(lsDeletedName);
        }

        /* update memory and DB */
        public void ImportMaterial(List<MaterialBase> removeMaterialList, List<MaterialImport> importList, List<MaterialReplace> replaceList)
        {
            // Returns at once when all three lists are null or empty, so no database work is done
            // and MaterialImported is not raised.
            if ((removeMaterialList == null || removeMaterialList.Count <= 0)
                && (importList == null || importList.Count <= 0)
                && (replaceList == null || replaceList.Count <= 0))
            {
                return;
            }

            List<TypeCustomMaterialProperty> addCustomTypeList = new List<TypeCustomMaterialProperty>();

            // The in-memory passes run first because they settle final material IDs and collect
            // the new custom property types that the database import needs.
            ImportMaterialInMemory(importList, addCustomTypeList);
            ReplaceMaterialInMemory(replaceList, addCustomTypeList);

            // The path is set rather than opened here; mdmData.ImportMaterial receives the lists
            // with IDs already rewritten.
            mdmData.SetDataBasePath(GetMaterialsDBPath());
            mdmData.ImportMaterial(removeMaterialList, importList, replaceList, addCustomTypeList, false);

            // Removed materials leave memory only after the database import. A null list is
            // treated as empty.
            foreach (MaterialBase mb in removeMaterialList ?? new List<MaterialBase>())
            {
                this.m_sdMaterialSet.Remove(mb.MaterialID);
            }

            foreach (MaterialReplace mr in replaceList ?? new List<MaterialReplace>())
            {
                ResetMaterialStatus(mr.SourceMaterial);
            }

            foreach (MaterialImport mi in importList ?? new List<MaterialImport>())
            {
                ResetMaterialStatus(mi.SourceMaterial);
            }

            // Raised only after memory and database agree and statuses are reset.
            if (MaterialImported != null)
            {
                this.MaterialImported();
            }
        }

        /// <summary>
        /// Adds each imported material to the set, first giving it a fresh ID if its ID is already
        /// taken locally. For example, source ID 500 that exists locally gets a newly drawn ID; its
        /// import record keeps 500 as the server ID and the new value as the local ID.
        /// </summary>
        private void ImportMaterialInMemory(List<MaterialImport> importList, List<TypeCustomMaterialProperty> addCustomTypeList)
        {
            if (importList == null || importList.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < importList.Count; i++)
            {
                MaterialImport item = importList[i];

                MaterialBase mb = item.SourceMaterial;

                long oldId = mb.MaterialID;
                long newId = mb.MaterialID;

                // Only a colliding import has its status set to Unchanged; a non-colliding
                // material keeps the status it arrived with.
                if (this.m_sdMaterialSet.ContainsKey(mb.MaterialID))
                {
                    if (GetUniqueID(IDType.MaterialID, out newId))
                    {
                        mb.MaterialStatus = PersistenceStatus.Unchanged;
                        mb.MaterialID = newId;
                    }
                    else
                    {
                        // When no unique ID can be drawn, the item is skipped: it is not added and
                        // gets no ImportInformation.
                        continue;
                    }
                }

                // The indexer stores the material under its final ID.
                m_sdMaterialSet[newId] = mb;

                UpdateCustomPropertyType(item, addCustomTypeList);
                // The old and new IDs are recorded so the import can be traced back to its source
                // data bank.
                item.ImportInformation = CreateServerInfoData(item, oldId, newId);
            }
        }

        /// <summary>
        /// Each replacement takes over the ID of the local material it replaces, and the imported
        /// object then overwrites that local entry in the set.
        /// </summary>
        private void ReplaceMaterialInMemory(List<MaterialReplace> replaceList, List<TypeCustomMaterialProperty> addCustomTypeList)
        {
            if (replaceList == null || replaceList.Count <= 0)
                return;

            foreach (MaterialReplace replaceItem in replaceList)
            {
                long lOldID = replaceItem.SourceMaterial.MaterialID;
                long lNewId = replaceItem.LocalMaterial.MaterialID;

                // The source object takes the local ID before custom types are merged and the
                // server record is built, so both see the final local ID.
                replaceItem.SourceMaterial.MaterialID = lNewId;

                UpdateCustomPropertyType(replaceItem, addCustomTypeList);
                replaceItem.ImportInformation = CreateServerInfoData(replaceItem, lOldID, lNewId);

                this.m_sdMaterialSet[lNewId] = replaceItem.SourceMaterial;
            }

            // Runs once after all replacements so that mixtures, cells and utilities point to the
            // new objects rather than the replaced ones.
            RefreshMaterial();
        }

        /// <summary>
        /// Inserts new materials over the already open connection, then marks them Unchanged so a
        /// second UpdateDBData does not insert them again.
        /// </summary>
        private void SubmitNewAddMaterialList(List<MaterialBase> MatList)
        {
            if (MatList.Count <= 0)
            {
                return;
            }

            // Add
            mdmData.AddNewMaterial(MatList, mdmData.DBConnection);

            ResetMaterialStatus(MatList);
        }

        /// <summary>
        /// Deletes over the open connection, then drops the materials and their estimate entries
        /// from memory.
        /// </summary>
        private void SubmitDeleteMaterialList(List<MaterialBase> MatList)
        {
            if (MatList.Count <= 0)
            {
                return;
            }

            // Delete
            mdmData.DeleteMaterials(MatList, mdmData.DBConnection);

            ClearMatByStatus(MatList);
        }

        /// <summary>
        /// Updates modified materials, then marks them and their properties Unchanged.
        /// </summary>
        private void SubmitUpdateMaterialList(List<MaterialBase> MatList)
        {
            if (MatList.Count <= 0)
            {
                return;
            }

            mdmData.UpdateMaterials(MatList);

            //Change State
            ResetMaterialStatus(MatList);
        }

        private void ResetMaterialStatus(List<MaterialBase> MatList)
        {
            foreach (MaterialBase mat in MatList)
            {
                ResetMaterialStatus(mat);
            }
        }

        /// <summary>
        /// Properties marked Deleted whose IDs pass IsActualPropProperty are removed from the
        /// material; every remaining property and the material itself become Unchanged, including
        /// deleted properties of other kinds, which stay in the dictionary.
        /// </summary>
        private void ResetMaterialStatus(MaterialBase mb)
        {
            List<long> id2Delete = new List<long>();
            /* properies that are sitted in ActualIndexedProps (DB) are actual material propertes, these propertes are just not to be synchorized to MaterialProperties (memory). */
            foreach (KeyValuePair<long, MaterialProperty> kp in mb.Properties)
            {
                if (kp.Value.PropertyStatus == PersistenceStatus.Deleted
                    && MaterialDataManager.IsActualPropProperty(kp.Value.PropertyType.PropertyID))
                {
                    // this cannot be done in here, because the loop is for the dictionary.
                    id2Delete.Add(kp.Value.PropertyType.PropertyID);
                }
            }
            foreach (long l64 in id2Delete)
            {
                mb.Properties.Remove(l64);
            }

            mb.MaterialStatus = PersistenceStatus.Unchanged;
            foreach (KeyValuePair<long, MaterialProperty> kp in mb.Properties)
            {
                kp.Value.PropertyStatus = PersistenceStatus.Unchanged;
            }
        }

        /// <summary>
        /// Removes each material's ID from the four estimate dictionaries and the material set.
        /// Remove on a missing key does nothing, so IDs already gone are harmless.
        /// </summary>
        private void ClearMatByStatus(List<MaterialBase> MatList)
        {
            foreach (MaterialBase mat in MatList)
            {
                m_dictEstInfo.Remove(mat.MaterialID);
                m_dictEstGen.Remove(mat.MaterialID);
                m_dictEstGrp.Remove(mat.MaterialID);
                m_dictEstProp.Remove(mat.MaterialID);

                m_sdMaterialSet.Remove(mat.MaterialID);
            }
        }

        /// <summary>
        /// Checks materials of every type and skips those marked Deleted. ignoreCase selects
        /// case-insensitive comparison.
        /// </summary>
        public bool IsMaterialNameExisted(string name, bool ignoreCase)
        {
            foreach (var material in this.m_sdMaterialSet.Values)
            {
                if (material.MaterialStatus != PersistenceStatus.Deleted && String.Compare(name, material.Name, ignoreCase) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Names are always compared case-insensitively. Pure components, mixtures and cells share
        /// one name space; any other type is compared only with its own type. Example: a new
        /// mixture named "Water" clashes with a pure component "water".
        /// </summary>
        public bool IsNameDuplicated(string materialName, long? ignoreMaterialID, int materialTypeID, bool compareWithDeletedMaterial)
        {
            bool bDuo = false;
            List<int> relatedMaterialTypeIDList = null;
            // relatedMaterialTypeIDList stays null for the other types, so the type test below
            // falls back to exact type match.
            switch (materialTypeID)
            {
                case (int)MaterialTypes.Pure:
                case (int)MaterialTypes.Mixture:
                case (int)MaterialTypes.Cell:
                    relatedMaterialTypeIDList = new List<int>();

                    relatedMaterialTypeIDList.Add((int)MaterialTypes.Pure);
                    relatedMaterialTypeIDList.Add((int)MaterialTypes.Mixture);
                    relatedMaterialTypeIDList.Add((int)MaterialTypes.Cell);
                    break;
            }

            foreach (var material in this.m_sdMaterialSet.Values)
            {
                // Materials marked Deleted count only when compareWithDeletedMaterial is true.
                if (material.MaterialStatus != PersistenceStatus.Deleted || compareWithDeletedMaterial)
                {
                    // With a null ignoreMaterialID this lifted comparison is true for every
                    // material, so none is skipped.
                    if (material.MaterialID != ignoreMaterialID)
                    {
                        if (material.MaterialTypeID == materialTypeID || (relatedMaterialTypeIDList != null && relatedMaterialTypeIDList.Contains(material.MaterialTypeID)))
                        {
                            if (String.Compare(material.Name, materialName, true) == 0)
                            {
                                bDuo = true;
                                break;
                            }
                        }
                    }
                }
            }

            return bDuo;
        }

        /// <summary>
        /// to valid the name in the currently editing new material
        /// </summary>
        /// <param name="materialName"></param>
        /// <param name="ignoreMaterial"></param>
        /// <returns></returns>
        public bool IsNameDuplicated(string materialName, MaterialBase ignoreMaterial, bool compareWithDeletedMaterial)
        {
            // Returns false for a null material without checking the name.
            if (ignoreMaterial == null)
            {
                return false;
            }

            return IsNameDuplicated(materialName, ignoreMaterial.MaterialID, ignoreMaterial.MaterialTypeID, compareWithDeletedMaterial);
        }

        #region Common Material methods
        /// <summary>
        /// Returns the first non-deleted material of the exact type whose name matches
        /// case-insensitively, in ascending ID order, or null.
        /// </summary>
        public MaterialBase FindMaterial(string materialName, int materialType)
        {
            MaterialBase mb = null;
            foreach (MaterialBase _mb in this.m_sdMaterialSet.Values)
            {
                if (_mb.MaterialStatus != PersistenceStatus.Deleted && _mb.MaterialTypeID == materialType && String.Compare(materialName, _mb.Name, true) == 0)
                {
                    mb = _mb;
                    break;
                }
            }

            return mb;
        }
        #endregion

        /// <summary>
        /// Draws IDs from UniqueID.GetUniqueHashID until one is not in the in-memory map for the
        /// requested kind, trying at most MAX_COUNT times. Returns false with the last colliding ID
        /// left in newID when every try collides.
        /// </summary>
        public bool GetUniqueID(IDType idType, out long newID)
        {
            int count = 0;
            bool bInDatabase = false;

            do
            {
                newID = UniqueID.GetUniqueHashID();

                switch (idType)
                {
                    case IDType.MaterialID:
                        // Only the in-memory material set is checked here, not the database.
                        bInDatabase = m_sdMaterialSet.ContainsKey(newID);
                        break;
                    case IDType.CustomMaterialPropertyID:
                        bInDatabase = m_sdCustomTypeMaterialProperty.ContainsKey(newID);
                        break;
                }

                count++;
            } while (bInDatabase && count < MaterialManager.MAX_COUNT);


            // For an IDType that matches no case, bInDatabase stays false and the first drawn ID
            // is accepted.
            return !bInDatabase;
        }

        /// <summary>
        /// Validates with no unit of measure by passing null for the UOM.
        /// </summary>
        public bool ValidateNoUOMProperty(long materialType, long propertyID, Object value, out string errorMessage)
        {
            return ValidateMaterialPropertyValue(materialType, propertyID, value, null, out errorMessage);
        }

        /// <summary>
        /// Looks the property ID up in the merged type table. An unknown ID fails with the
        /// "UnknowProperty" message and does not reach the type-based validation.
        /// </summary>
        public bool ValidateMaterialPropertyValue(long materialType, long propertyID, object value, object UOM, out string errorMessage)
        {
            bool bRet = true;
            errorMessage = null;

            if (m_sdTypeMaterialProperty.ContainsKey(propertyID))
            {
                TypeMaterialProperty propType = m_sdTypeMaterialProperty[propertyID];
                bRet = ValidateMaterialPropertyValue(materialType, propType, value, UOM, out errorMessage);
            }
            else
            {
                // The message is formatted with the property ID that was not found.
                bRet = false;
                errorMessage = ResourceKey.GetFormattedString("UnknowProperty", propertyID);
            }

            return bRet;
        }

        public bool ValidateMaterialPropertyValue(TypeMaterialProperty PropType, Object Cvalue, Object CUOM, ref string ErrInfo)
        {
            return ValidateMaterialPropertyValue(-1, PropType, Cvalue, CUOM, out ErrInfo);
        }

        /// <summary>
        /// An empty or null value is accepted unless MaterialPropertyValidationHelper.NeedValue
        /// says the property is required for this material type (-1 when no type is given).
        /// Built-in properties go to ValidateBPProps, all others to ValidateCustProps.
        /// </summary>
        public bool ValidateMaterialPropertyValue(long materialType, TypeMaterialProperty PropType, Object Cvalue, Object CUOM, out string ErrInfo)
        {
            bool bRet = false;

            ErrInfo = string.Empty;

            if (Cvalue == null || Cvalue.ToString() == "")
            {
                if (MaterialPropertyValidationHelper.NeedValue(materialType, PropType.PropertyID))
                {
                    ErrInfo = ResourceKey.GetFormattedString("NULLPropertyValue", PropType.PropertyName);
                    return false;
                }
                else
                {
                    return true;
                }

            }

            // A property counts as built-in when either data-manager test recognises its ID.
            if (MaterialDataManager.IsActualCommonProperty(PropType.PropertyID) || MaterialDataManager.IsActualPropProperty(PropType.PropertyID))
            {
                bRet = ValidateBPProps(PropType, Cvalue, CUOM, ref ErrInfo);
            }
            else
            {
                bRet = ValidateCustProps(PropType, Cvalue, ref ErrInfo);
            }

            // Any failure without a specific message gets the generic "InputInvalid" text.
            if (bRet == false && string.IsNullOrEmpty(ErrInfo))
            {
                ErrInfo = ResourceKey.GetString("InputInvalid");
            }

            return bRet;
        }

        private bool ValidateCustProps(TypeMaterialProperty PropType, Object Cvalue, ref string ErrInfo)
        {
            bool bRet = false;
            try
            {
                string value = Cvalue.ToString();
                switch (PropType.ValidationID)
                {
                    case 0:
                    case 1:
                        bRet = true;
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        Convert.ToDouble(value);
                        bRet = true;
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                ErrInfo = "Please entery a number.";
                bRet = false;
            }

            return bRet;
        }

        /*The code below will be somewhat confusing , because of the dirty and not consistency data */
        private bool ValidateBPProps(TypeMaterialProperty PropType, Object Cvalue, Object CUOM, ref string ErrInfo)
        {
            // Built-in types are checked by ValidationID: 48 needs a value of 0 or more, 50 any
            // number, 52 to 54 accept anything, 55 needs 0 or more and below 1, 57 needs 0 to 14,
            // and 58 needs 0 to 100. Any other ID, 56 included, returns false. Conversion failures
            // set the "EnterNumber" message.
            bool bRet = false;
            try
            {
                string value = Cvalue.ToString();
                switch (PropType.ValidationID)
                {
                    case 48:
                        double x = Convert.ToDouble(Cvalue);
                        if (x >= 0)
                        {
                            bRet = true;
                        }
                        else
                        {
                            ErrInfo = ResourceKey.GetString("GreaterEqualThan0");
                        }
                        break;
                    case 49:
                        /* chemical formula is saved in a cell, not in a property */
                        if ((PropType.PropertyID >= 38 && PropType.PropertyID <= 47))
                        {
                            if (value != null || value != "")
                            {
                                // For property IDs 38 through 47 the value must be a key of
                                // s_sdPeriodicAtoms, so "Na" passes only if that symbol is in the
                                // element table.
                                bRet = MaterialManager.s_sdPeriodicAtoms.ContainsKey(value) ? true : false;
                                break;
                            }
                            bRet = true;
                        }
                        else
                        {
                            // Other properties with validation ID 49 must convert to a number
                            // greater than zero; 0 fails with "GreaterThan0".
                            x = Convert.ToDouble(Cvalue);
                            if (x > 0)
                            {
                                bRet = true;
                            }
                            else
                            {
                                ErrInfo = ResourceKey.GetString("GreaterThan0");
                            }
                        }
                        break;
                    case 50:
                        x = Convert.ToDouble(Cvalue);
                        bRet = true;
                        break;
                    case 51:
                        x = Convert.ToDouble(Cvalue);
                        // Range checking for ID 51 is handed to Project.ResourceDlgTempValidation
                        // with the unit text, which also supplies the error message.
                        if (!Project.ResourceDlgTempValidation(x, CUOM.ToString(), out ErrInfo))
                        {
                            bRet = false;
                        }
                        else
                        {
                            bRet = true;
                        }
                        break;
                    case 52:
                    case 53:
                    case 54:
                        {
                            bRet = true;
                            break;
                        }
                    // Upper bound excluded: 0.999 passes and 1.0 fails with "Between0and1".
                    case 55:
                        x = Convert.ToDouble(Cvalue);
                        if (x >= 0 && x < 1)
                        {
                            bRet = true;
                        }
                        else
                        {
                            ErrInfo = ResourceKey.GetString("Between0and1");
                        }
                        break;
                    // Both ends included: 0 and 14 pass, 14.1 fails with "ValidPHValue".
                    case 57:

                        x = Convert.ToDouble(Cvalue);
                        if (x >= 0 && x <= 14)
                        {
                            bRet = true;
                        }
                        else
                        {
                            ErrInfo = ResourceKey.GetString("ValidPHValue");
                        }
                        break;
                    // Both ends included: 100 passes, 100.5 fails with "ValidPercentNum".
                    case 58:

                        x = Convert.ToDouble(Cvalue);
                        if (x >= 0 && x <= 100)
                        {
                            bRet = true;
                        }
                        else
                        {
                            ErrInfo = ResourceKey.GetString("ValidPercentNum");
                        }
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                // Any exception from conversion or the checks above replaces the message with
                // "EnterNumber".
                ErrInfo = ResourceKey.GetString("EnterNumber");
                bRet = false;
            }

            return bRet;
        }
        #endregion

        #region Load Materials
        /// <summary>
        /// Replaces the whole material set with a fresh load. If the database cannot be opened, the
        /// current set and the ReloadMaterialData flag are left unchanged.
        /// </summary>
        public void LoadAllMaterial()
        {
            if(mdmData.Open(GetMaterialsDBPath()))
            {
                // Clear empties the old dictionary object before the field points to the new one,
                // so references obtained earlier through Materials see an empty map.
                this.m_sdMaterialSet.Clear();
                this.m_sdMaterialSet = mdmData.LoadAllMaterials();
                mdmData.Close();

                this.ReloadMaterialData = false;
            }
        }
        /// <summary>
        /// Returns an empty list when the categories database cannot be opened.
        /// </summary>
        private List<string> LoadMaterialCategories()
        {
            List<string> tbl = new List<string>();

            if (mdmData.Open(MaterialManager.s_strCategoriesDBFileLocation))
            {
                tbl = mdmData.LoadCategoriesList();
                mdmData.Close();
            }
            return tbl;
        }

        /// <summary>
        /// Builds a map from (property ID, type) pairs to unit text. Dictionary.Add throws if the
        /// database returns the same pair twice.
        /// </summary>
        private Dictionary<PropIdTypePair, string> LoadMatPropAssociation()
        {
            Dictionary<PropIdTypePair, string> dictPropTypeAssc = new Dictionary<PropIdTypePair, string>();
            mdmData.Open(GetMaterialsDBPath());
            List<MaterialTypePropAsscData> lstPropTypeAssc = mdmData.LoadMatTypePropAssociation(mdmData.DBConnection);
            mdmData.Close();

            if (lstPropTypeAssc != null)
            {
                foreach (MaterialTypePropAsscData matPropAssc in lstPropTypeAssc)
                {
                    PropIdTypePair pitp = default(PropIdTypePair);
                    pitp.lPorpID = matPropAssc.lMatProptyID;
                    pitp.nMatType = matPropAssc.nProptyType;
                    dictPropTypeAssc.Add(pitp, matPropAssc.strProptyUOM);
                }
            }

            return dictPropTypeAssc;
        }
        /// <summary>
        /// Returns an empty map when the material database cannot be opened.
        /// </summary>
        private Dictionary<long, string> LoadMaterialProperties()
        {
            Dictionary<long, string> dictMatProp = new Dictionary<long, string>();
            if (mdmData.Open(GetMaterialsDBPath()))
            {
                dictMatProp = mdmData.LoadMaterialPropertyName(mdmData.DBConnection);
                mdmData.Close();
            }

            return dictMatProp;
        }

        /// <summary>
        /// Loads properties only for materials of the given type that are already in memory; the
        /// three Load methods differ only in the type ID passed.
        /// </summary>
        public void LoadPureComponents()
        {
            FillMaterialPropertiesByTypeID((int)MaterialTypes.Pure);
        }

        public void LoadMixtures()
        {
            FillMaterialPropertiesByTypeID((int)MaterialTypes.Mixture);
        }

        public void LoadPseudoComponent()
        {
            FillMaterialPropertiesByTypeID((int)MaterialTypes.PseudoComponent);
        }

        /// <summary>
        /// Does nothing for a null or empty array. The set and merged type table are passed so the
        /// data layer can resolve property types while it fills each material.
        /// </summary>
        public void LoadAllProperties(params MaterialBase[] materialArray)
        {
            if (materialArray == null || materialArray.Length <= 0)
            {
                return;
            }

            if (mdmData.Open(GetMaterialsDBPath()))
            {
                mdmData.LoadMaterialAllProperties(this.m_sdMaterialSet, this.m_sdTypeMaterialProperty, materialArray);
                mdmData.Close();
            }
        }

        /// <summary>
        /// Reloads custom property types from the material database and writes each into the merged
        /// table and dropdown map with the indexer, so IDs already present are overwritten instead
        /// of throwing.
        /// </summary>
        public void DynamicLoadCustomMatProperties()
        {
            if (mdmData.Open(this.m_prjOwner.Locations.FullPathMaterial))
            {
                this.m_sdCustomTypeMaterialProperty.Clear();
                /* customized material properties int dropdown UI*/
                this.m_sdCustomMaterialPropertyDropdown.Clear();

                this.m_sdCustomTypeMaterialProperty = mdmData.LoadCustomTypeProperty();
                foreach (KeyValuePair<long, TypeCustomMaterialProperty> kpPair in m_sdCustomTypeMaterialProperty)
                {
                    m_sdTypeMaterialProperty[kpPair.Key] = kpPair.Value;

                    /* customized material properties int dropdown UI*/
                    m_sdCustomMaterialPropertyDropdown[kpPair.Key] = kpPair.Value.DropDownList;
                }

                mdmData.Close();
            }
        }
        /// <summary>
        /// The out parameter is always assigned: with the loaded table, or with an empty map using
        /// SortHelper.StringComparer when the database cannot be opened.
        /// </summary>
        public void LoadAPEDTrasformTbl(out SortedDictionary<string, APEDTransformData> sdAPEDTrasform)
        {
            if (mdmData.Open(this.m_prjOwner.Locations.FullPathMaterial))
            {
                mdmData.LoadAPEDTransformTbl(out sdAPEDTrasform);
                mdmData.Close();
            }
            else
            {
                sdAPEDTrasform = new SortedDictionary<string, APEDTransformData>(SortHelper.StringComparer);
            }
        }

        /* Save Prefer Nodes to the Preference File */
        public bool SavePreferNodes(List<int> listNodes, string strPath, string strDlgName)
        {
            // Returns false without writing when the path is null or empty.
            if (strPath != null && "" != strPath)
            {
                try
                {
                    // FileMode.Create makes a missing file and empties an existing one. An
                    // IOException is reported. After that the path is still saved and the
                    // method returns true.
                    using (FileStream fs = File.Open(strPath, FileMode.Create, FileAccess.Write))
                    {
                        using (StreamWriter sw = new StreamWriter(fs))
                        {
                            // One integer per line, the format LoadPreferNodes reads back.
                            foreach (int snode in listNodes)
                            {
                                sw.WriteLine(snode);
                            }
                        }
                    }
                }
                catch (IOException ex)
                {
                    ErrorReporter.ErrorReporter.ReportError("Exception in Prefer Node write to the file: ", ErrorReporter.ErrorLevel.Error, ex.Message, false, true, true);
                }

                // The path is stored in the project database under the dialog name;
                // LoadPreferNodes reads it back from there.
                SavePreferNodeFileDirectory(strDlgName, strPath);
                return true;
            }

            return false;
        }

        /* Load Prefer Nodes from the preference definition file */
        public bool LoadPreferNodes(ref List<int> listNodes, ref string strPath, string strDlgName)
        {
            // The file path comes from the project database entry for this dialog, not from the
            // caller. A missing entry returns false.
            strPath = this.LoadPreperNodeFileDirectory(strDlgName);

            if (strPath == null || "" == strPath)
                return false;

            FileInfo fileinfo = new FileInfo(strPath);
            try
            {
                using (FileStream fs = fileinfo.OpenRead())
                {
                    using (StreamReader sr = new StreamReader(fs))
                    {
                        // Each line must hold one integer. Only IOException is caught below, so a
                        // blank or non-numeric line throws FormatException to the caller.
                        while (sr.EndOfStream == false)
                        {
                            int strNode = Convert.ToInt32(sr.ReadLine());
                            listNodes.Add(strNode);
                        }
                    }
                }
            }
            catch (IOException iex)
            {
                ErrorReporter.ErrorReporter.ReportError("Excetion in Prefer Node file reading: ", ErrorReporter.ErrorLevel.Warning, iex.Message, false, true, true);
                return false;
            }

            // Nodes are appended to the caller's list without clearing it, so this count includes
            // entries that were already there.
            if (listNodes.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Reads and writes these paths through the project database, not the material database.
        /// </summary>
        private string LoadPreperNodeFileDirectory(string strDlgName)
        {
            mdmData.Open(GetProjectDBPath());
            string res = mdmData.LoadPreferNodeFileDirectory(mdmData.DBConnection, strDlgName);
            mdmData.Close();
            return res;
        }

        private void SavePreferNodeFileDirectory(string strDlgName, string strPath)
        {
            mdmData.Open(GetProjectDBPath());
            mdmData.SavePreferNodeFileDerectory(mdmData.DBConnection, strDlgName, strPath);
            mdmData.Close();
        }
       
        /// <summary>
        /// Walks up from CurDir one parent at a time and stops at the first level with a child
        /// folder named exactly "Database", returning that child's full path. Example: from
        /// X\bin\Release with X\Database present, it checks Release, then bin, then X, and returns
        /// X\Database. Returns an empty string when the root is passed without a match.
        /// </summary>
        public static string FindDatabaseDirectory(String CurDir)
        {
            bool bDirExist = false;
            DirectoryInfo diInfo = new DirectoryInfo(CurDir);

            while ((diInfo != null) && ((diInfo.Name == "Database") || diInfo.Exists))
            {
                bDirExist = false;

                foreach (DirectoryInfo diTmp in diInfo.GetDirectories())
                {
                    if (diTmp.Name == "Database")
                    {
                        diInfo = diTmp;
                        bDirExist = true;
                        break;
                    }
                }

                if (bDirExist)
                {
                    break;
                }
                else
                {
                    // Parent is null at the root, which ends the loop with bDirExist still false.
                    diInfo = diInfo.Parent;
                }
            }

            if (bDirExist)
                return diInfo.FullName;
            else
                return "";
        }



        /// <summary>
        /// Sums atomic weight times occurrence for each atomic number in the array. Unknown numbers
        /// add nothing, and dOccrAtom must be at least as long as nAtomNum. Example: atoms {6, 1}
        /// with occurrences {1, 4} give weight(6)*1 + weight(1)*4.
        /// </summary>
        public static double CalculateMW(int[] nAtomNum, double[] dOccrAtom)
        {
            double dMWRet = 0.0;
            for (int i = nAtomNum.GetLowerBound(0); i <= nAtomNum.GetUpperBound(0); i++)
            {
                if (s_sdPeriodicElements.ContainsKey(nAtomNum[i]))
                {
                    dMWRet += (s_sdPeriodicElements[nAtomNum[i]].dAtomicWeight * dOccrAtom[i]);
                }
            }

            return dMWRet;
        }

        /// <summary>
        /// Same sum keyed by element symbol. Null arrays or arrays of different lengths return 0.0,
        /// and unknown symbols add nothing.
        /// </summary>
        public static double CalculateMW(string[] atom, int[] occuranceNumber)
        {
            if (atom == null || occuranceNumber == null || atom.Length != occuranceNumber.Length)
            {
                return 0.0;
            }

            double ret = 0.0;
            for (int i = 0; i < atom.Length; i++)
            {
                if (MaterialManager.s_sdPeriodicAtoms.ContainsKey(atom[i]))
                {
                    ret += (MaterialManager.s_sdPeriodicAtoms[atom[i]].dAtomicWeight * occuranceNumber[i]);
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds the occurrences of atomic number 7, multiplies by 14.01 and divides by dMolWeight.
        /// Example: one such atom and dMolWeight 28.02 give 14.01 / 28.02 = 0.5. A zero dMolWeight
        /// gives infinity or NaN, not an exception.
        /// </summary>
        public static double CalculateNitrogen(double dMolWeight, int[] nAtomNum, double[] dOccrAtom)
        {
            double dNitrogenRet = 0.0;
            int iCount = 0;
            foreach (int i in nAtomNum)
            {
                if (i == NITROGEN_ATOM_NUMBER)
                {
                    dNitrogenRet += dOccrAtom[iCount];
                }
                iCount++;
            }

            dNitrogenRet *= 14.01;
            dNitrogenRet /= dMolWeight;
            return dNitrogenRet;
        }

        /// <summary>
        /// Same pattern for atomic number 6 with factor 12.01. Example: two carbons and dMolWeight
        /// 46.07 give 24.02 / 46.07, about 0.521.
        /// </summary>
        public static double CalculateTOC(double dMolWeight, int[] nAtomNum, double[] dOccrAtom)
        {
            double dTOCRet = 0.0;
            int iCount = 0;
            foreach (int i in nAtomNum)
            {
                if (i == CARBON_ATOM_NUMBER)
                {
                    dTOCRet += dOccrAtom[iCount];
                }
                iCount++;
            }

            dTOCRet *= 12.01;
            dTOCRet /= dMolWeight;
            return dTOCRet;
        }

        /// <summary>
        /// Sums a per-element coefficient times occurrence, clamps a negative total to zero,
        /// multiplies by 16 and divides by dMolWeight. Example: atoms {6, 1} with occurrences {1,
        /// 4} give 2*1 + 0.5*4 = 4, then 4*16 = 64, and 64 / 16.04 is about 3.99.
        /// </summary>
        public static double CalculateThOD(double dMolWeight, int[] nAtomNum, double[] dOccrAtom)
        {
            double dThODRet = 0.0;
            int iCount = 0;
            foreach (int i in nAtomNum)
            {
                MaterialManager.CalculateThodSub(ref dThODRet, iCount, nAtomNum, dOccrAtom);
                iCount++;
            }

            // The clamp happens before scaling, so heavily negative sums from chlorine, nitrogen
            // or oxygen end at exactly 0.
            if (dThODRet < 0.0)
            {
                dThODRet = 0.0;
            }

            dThODRet *= 16;
            dThODRet /= dMolWeight;

            return dThODRet;
        }
        /// <summary>
        /// Coefficients per occurrence: carbon +2, hydrogen +0.5, chlorine -0.5, nitrogen -1.5,
        /// sodium +0.5, oxygen -1, phosphorus +2.5, sulphur +3. Other elements add nothing.
        /// </summary>
        private static void CalculateThodSub(ref double thod, int i, int[] nAtomNum, double[] dOccrAtom)
        {
            switch (nAtomNum[i])
            {
                case CARBON_ATOM_NUMBER:
                    thod += 2 * dOccrAtom[i];
                    break;
                case HYDROGEN_ATOM_NUMBER:
                    thod += 0.5 * dOccrAtom[i];
                    break;
                case CHLORINE_ATOM_NUMBER:
                    thod -= 0.5 * dOccrAtom[i];
                    break;
                case NITROGEN_ATOM_NUMBER:
                    thod -= 1.5 * dOccrAtom[i];
                    break;
                case SODIUM_ATOM_NUMBER:
                    thod += 0.5 * dOccrAtom[i];
                    break;
                case OXYGEN_ATOM_NUMBER:
                    thod -= dOccrAtom[i];
                    break;
                case PHOSPHORUS_ATOM_NUMBER:
                    thod += 2.5 * dOccrAtom[i];
                    break;
                case SULPHUR_ATOM_NUMBER:
                    thod += 3 * dOccrAtom[i];
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Gives the same value as CalculateThOD for the same input.
        /// </summary>
        public static double CalculateCOD(double dMolWeight, int[] nAtomNum, double[] dOccrAtom)
        {
            return CalculateThOD(dMolWeight, nAtomNum, dOccrAtom);
        }

        /// <summary>
        /// Public and mutable, so changing it changes every later CalculateBOD result. Example:
        /// ThOD 3.99 times 0.6 gives about 2.39.
        /// </summary>
        public static double DEFAULT_BOD_ThOD_RATIO = 0.6;
        public static double CalculateBOD(double dMolWeight, int[] nAtomNum, double[] dOccrAtom)
        {
            return (CalculateThOD(dMolWeight, nAtomNum, dOccrAtom) * MaterialManager.DEFAULT_BOD_ThOD_RATIO);
        }

        /// <summary>
        /// Appends category names to the caller's list: first those for the CAS number, then those
        /// for each atomic number other than -1. If any atom is carbon and the phase is Liquid,
        /// Liquid1 or Gas (any case), it also calls GetExcludeListCategory. Nothing is added if the
        /// category connection does not open.
        /// </summary>
        public static void GRetrieveRegulatoryValues(List<string> RegulatoryValueLst, String strCASNumber, String strPhase, int[] lAtomNumber, string regulaCateDatabasePath)
        {
            System.Boolean bOrganic = false;
            if (MaterialDataManager.OpenCategoryConnection(regulaCateDatabasePath))
            {
                MaterialDataManager.GetCategoriesForCASNumber(RegulatoryValueLst, strCASNumber);

                foreach (int lTmpAtomNumber in lAtomNumber)
                {
                    if (lTmpAtomNumber != -1)
                    {
                        if (lTmpAtomNumber == CARBON_ATOM_NUMBER)
                        {
                            bOrganic = true;
                        }
                        MaterialDataManager.GetAtomNumberCategory(RegulatoryValueLst, lTmpAtomNumber);
                    }
                }
                if (bOrganic)
                {
                    if (String.Compare(strPhase, "Liquid", true) == 0 || String.Compare(strPhase, "Liquid1", true) == 0 || String.Compare(strPhase, "Gas", true) == 0)
                    {
                        MaterialDataManager.GetExcludeListCategory(RegulatoryValueLst, strCASNumber);
                    }
                }
                // The connection is closed only on the path where it was opened.
                MaterialDataManager.CloseCategoryConnection();
            }
        }

        /// <summary>
        /// True only for the three material IDs declared at the top of the class.
        /// </summary>
        public static bool IsWaterNitrogenOxygen(long MatId)
        {
            if (MatId == PURECOMP_NITROGEN_MATID || MatId == PURECOMP_OXYGEN_MATID || MatId == PURECOMP_WATER_MATID)
                return true;
            return false;
        }

        /// <summary>
        /// Instance wrapper over the static MaterialDataManager test, for callers that hold a
        /// manager.
        /// </summary>
        public bool IsActualCommonProperty(long propId)
        {
            return MaterialDataManager.IsActualCommonProperty(propId);
        }

        /// <summary>
        /// Live dictionaries are returned, so callers edit estimate data in place and then call
        /// SubmitEstimateData with the changed key.
        /// </summary>
        public Dictionary<long, EstInformationData> EstimateInformation
        {
            get { return m_dictEstInfo; }
        }

        public Dictionary<long, List<EstStructureGeneralData>> EstimateGeneralStructure
        {
            get { return m_dictEstGen; }
        }

        public Dictionary<long, List<EstStructureGroupsData>> EstimateGroupStructure
        {
            get { return m_dictEstGrp; }
        }
        public Dictionary<long, EstPropertyData> EstimateProperties
        {
            get { return m_dictEstProp; }
        }

        /// <summary>
        /// Clears all four dictionaries, then fills them from the material database.
        /// GetEstimatInformationList(-1) supplies the keys, and each of the other three tables is
        /// read per key.
        /// </summary>
        public void LoadAllEstimateInfo()
        {
            m_dictEstInfo.Clear();
            m_dictEstGen.Clear();
            m_dictEstGrp.Clear();
            m_dictEstProp.Clear();

            string fn = this.m_prjOwner.Locations.FullPathMaterial;
            this.mdmData.Open(fn);

            this.m_dictEstInfo = this.mdmData.GetEstimatInformationList(-1);
            // Dictionary.Add is safe here because the three dictionaries were just cleared and the
            // keys come from one dictionary.
            foreach (KeyValuePair<long, EstInformationData> kp in this.m_dictEstInfo)
            {
                m_dictEstGen.Add(kp.Key, this.mdmData.GetEstimationStructureGeneralList(kp.Key));
                m_dictEstGrp.Add(kp.Key, this.mdmData.GetEstimationStructureGroupList(kp.Key));
                m_dictEstProp.Add(kp.Key, this.mdmData.GetEstimationPropertyList(kp.Key));
            }

            mdmData.Close();
        }

        /// <summary>
        /// All four dictionaries must hold ChangedId; a missing key throws KeyNotFoundException.
        /// </summary>
        public void SubmitEstimateData(long ChangedId)
        {
            string fn = this.m_prjOwner.Locations.FullPathMaterial;
            if (mdmData.Open(fn))
            {
                this.mdmData.UpdateEstimationData(ChangedId, this.m_dictEstInfo[ChangedId],
                                    this.m_dictEstGen[ChangedId],
                                    this.m_dictEstGrp[ChangedId],
                                    this.m_dictEstProp[ChangedId]);

                mdmData.Close();
            }
        }

        /// <summary>
        /// Does nothing for a null or empty array. Only the database path is set here before the
        /// data manager is called.
        /// </summary>
        public void DeleteEstimationData(params long[] pureComponentIDArray)
        {
            if (pureComponentIDArray == null || pureComponentIDArray.Length <= 0)
            {
                return;
            }

            mdmData.SetDataBasePath(Project.Locations.FullPathMaterial);
            mdmData.DeleteEstimationData(pureComponentIDArray);
        }

        /// <summary>
        /// Returns the static array held by MaterialDataManager, not a copy.
        /// </summary>
        public EstPropResultTblRecord[] ESTPORPRESULTSLST()
        {
            return MaterialDataManager.ESTPORPRESULTSLST;
        }

        /* Here the material search is done based on the material properties only - the user has less options to search */
        public Dictionary<long, MaterialBase> ExecuteSearch(string strMatName, double dMolWLow, double dMolWHig, double dBoilTempLow, double dBoilTempHig, string strCASNum, string strCompCode)
        {
            // Returns an empty dictionary when the material database cannot be opened. The
            // in-memory set and built-in types are passed to the data-layer search.
            Dictionary<long, MaterialBase> srchResultList = new Dictionary<long, MaterialBase>();
            if (mdmData.Open(GetMaterialsDBPath()))
            {
                srchResultList = mdmData.SearchLocalProject(this.Materials, s_sdBPTypeMaterialProperty, strMatName, dMolWLow, dMolWHig, dBoilTempLow, dBoilTempHig, strCASNum, strCompCode);
                mdmData.Close();
            }
            return srchResultList;
        }

        public static bool MixtureInProject(long mixture_id, string mixtureName)
        {
            return false;
        }

        public static bool ComponentInProject(long componentID, string componentName)
        {
            return false;
        }

        /// <summary>
        /// Both paths come from the owning project's Locations on every call, so they follow any
        /// change there.
        /// </summary>
        public string GetMaterialsDBPath()
        {
            return this.m_prjOwner.Locations.FullPathMaterial;
        }

        public string GetProjectDBPath()
        {
            return this.m_prjOwner.Locations.FullPathProject;
        }

        /// <summary>
        /// This notice and the cell and utility calls below reach the unmanaged callback only when
        /// the unmanaged runtime environment is active.
        /// </summary>
        public void CellModifiedInProject(long cellID)
        {
            if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
            {
                ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.CellModifiedInProject(cellID);
            }
        }

        public void UtilityModifiedInProject(long utilityID)
        {

        }
        /// <summary>
        /// Whether the specified cell in the document
        /// </summary>
        /// <param name="CellID"></param>
        /// <param name="cellName"></param>
        /// <param name="errMsg">tell the user which document it is contained in if return true</param>
        /// <returns></returns>
        public bool CellInProject(long CellID, string cellName, out string errMsg)
        {
            // Outside the unmanaged runtime the result is false with an empty message.
            errMsg = string.Empty;
            bool bRet = false;
            if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
            {
                bRet = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.CellInProject(CellID, cellName, out errMsg);
            }

            return bRet;
        }

        /// <summary>
        /// Same pattern as CellInProject: false and an empty message unless the unmanaged callback
        /// answers.
        /// </summary>
        public bool UtilityInProject(long utilityID, string utilityName, out string errMsg)
        {
            bool bRet = false;
            errMsg = string.Empty;
            if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
            {
                bRet = ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.UtilityInProject(utilityID, utilityName, out errMsg);
            }

            return bRet;
        }

        public void UtilityAdded(long utilityID)
        {
            if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
            {
                ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.UtilityAdded(utilityID);
            }
        }

        public void UtilityDeleted(long utilityID)
        {
            if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
            {
                ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.UtilityDeleted(utilityID);
            }
        }

        public void UtilityModified(long utilityID)
        {
            if (ABPDUnmanagedAccessManager.IsUnmanagedRuntimeEnvironment)
            {
                ABPDUnmanagedAccessManager.ABPDUnmanagedCallBack.UtilityModified(utilityID);
            }
        }

        /// <summary>
        /// Checks the project database, not the material database, for use of the utility.
        /// </summary>
        public bool IsUtilityUsedInEmissionControlDevice(long utilityID)
        {
            mdmData.SetDataBasePath(Project.Locations.FullPathProject);
            mdmData.Open();

            bool bUsed = mdmData.IsInEmissionControlDevice(utilityID);

            mdmData.Close();

            return bUsed;
        }

        public bool IsUtilityUsedInStepDatabase(long utilityID)
        {
            // A project without a step database path reports the utility as unused and opens
            // nothing.
            if (string.IsNullOrEmpty(Project.Locations.FullPathStepDatabase))
            {
                return false;
            }

            mdmData.SetDataBasePath(Project.Locations.FullPathStepDatabase);
            mdmData.Open();

            bool bUsed = mdmData.IsUtilityUsedInStepDatabase(utilityID);

            mdmData.Close();

            return bUsed;
        }

        /// <summary>
        /// Returns a cached name-to-ID list for the filter, building and caching it on first use.
        /// The lists returned are the cached objects, and UpdateDBData patches them in place. An
        /// unrecognised filter gives an empty list.
        /// </summary>
        public SortedDictionary<string, string> GetMaterialList(string filter)
        {
            if (dynamicList.ContainsKey(filter))
            {
                return dynamicList[filter];
            }
            else
            {
                if (filter.ToLower().Contains("cell"))
                {
                    dynamicList.Remove(filter);
                }

                SortedDictionary<string, string> NameIDDictionary = null;
                // phaseID is the property ID whose value the phase filters read; the "utility"
                // case changes it to 469 and only checks that the property exists.
                long phaseID = 30;
                string phase = string.Empty;
                bool findInList = true;
                bool bFindAgrregatePhase = false;

                List<string> lsExpectPhase = new List<string>();
                List<int> lsExpectMatType = new List<int>();

                // These six filters keep or drop materials by the lower-cased text of property
                // phaseID.
                if (filter.ToLower() == "purecomponentwogas" || filter.ToLower() == "gaspurecomponent" ||
                    filter.ToLower() == "liquidpurecomponent" || filter.ToLower() == "liquidmixture" ||
                    filter.ToLower() == "materialgasonly" || filter.ToLower() == "materialwogassolid")
                {
                    bFindAgrregatePhase = true;
                }

                switch( filter.ToLower() )
                {
                    // findInList false turns the phase list into an exclusion, so this filter
                    // keeps pure components whose phase text is not "gas".
                    case "purecomponentwogas":
                        {
                            lsExpectPhase.Add("gas");
                            lsExpectMatType.Add((int)MaterialTypes.Pure);
                            findInList = false;
                        }
                        break;
                    case "gaspurecomponent":
                        {
                            lsExpectPhase.Add("gas");
                            lsExpectMatType.Add((int)MaterialTypes.Pure);
                            findInList = true;
                        }
                        break;
                    case "liquidpurecomponent":
                        {
                            lsExpectPhase.Add("liquid1");
                            lsExpectMatType.Add((int)MaterialTypes.Pure);
                            findInList = true;
                        }
                        break;
                    case "liquidmixture":
                        {
                            lsExpectPhase.Add("liquid1");

                            /* mixture */
                            lsExpectMatType.Add((int)MaterialTypes.Mixture);
                            findInList = true;
                        }
                        break;
                    case "materialgasonly":
                        {
                            lsExpectPhase.Add("gas");

                            /* pure component */
                            lsExpectMatType.Add((int)MaterialTypes.Pure);
                            /* mixture */
                            lsExpectMatType.Add((int)MaterialTypes.Mixture);
                            findInList = true;
                            break;
                        }
                    case "materialwogassolid":
                        {
                            lsExpectPhase.Add("gas");
                            lsExpectPhase.Add("solid");

                            /* pure component */
                            lsExpectMatType.Add((int)MaterialTypes.Pure);
                            /* mixture */
                            lsExpectMatType.Add((int)MaterialTypes.Mixture);
                            findInList = false;
                        }
                        break;
                    case "purecomponent":
                        {
                            lsExpectMatType.Add((int)MaterialTypes.Pure);
                            
                        }
                        break;
                    case "mixture":
                        {
                            lsExpectMatType.Add((int)MaterialTypes.Mixture);
                        }
                        break;
                    case "purecomponent,mixture":
                    case "purecomponent,mixture,cell":
                        {
                            lsExpectMatType.Add((int)MaterialTypes.Pure);
                            lsExpectMatType.Add((int)MaterialTypes.Mixture);
                        }
                        break;
                    // Utility materials that have property 469 at all; the value is not read.
                    case "utility":
                        {
                            phaseID = 469;

                            /* utility */
                            lsExpectMatType.Add((int)MaterialTypes.Utility);
                            NameIDDictionary = GetMaterailList(lsExpectMatType, phaseID);
                        }
                        break;
                }

                if (bFindAgrregatePhase)
                {
                    NameIDDictionary = GetMaterialList(phaseID, lsExpectMatType, lsExpectPhase, findInList);
                }
                else if (NameIDDictionary == null)
                {
                    // Plain type filters keep every material of the listed types, Deleted ones
                    // included.
                    NameIDDictionary = GetMaterailList(lsExpectMatType);
                }

                // Filters containing "cell", such as "purecomponent,mixture,cell", also get the
                // project's cells from the data manager.
                if (filter.ToLower().Contains("cell"))
                {
                    AddCellToDynamicList(NameIDDictionary);
                }
                // Dictionary.Add throws if the filter key is already cached, so callers that
                // rebuild a list remove the key first, as BuildDynamicList does.
                dynamicList.Add(filter, NameIDDictionary);
                return dynamicList[filter];
            }
        }

        /// <summary>
        /// Adds the name and ID of each cell ID from GetCellList that is also in the material set.
        /// Add throws if a cell name is already in the dictionary.
        /// </summary>
        private void AddCellToDynamicList(SortedDictionary<string, string> nameIDDictionary)
        {
            List<int> cellIDList = mdmData.GetCellList(m_prjOwner.Locations);
            if (cellIDList.Count > 0 && nameIDDictionary == null)
                nameIDDictionary = new SortedDictionary<string, string>(SortHelper.StringComparer);

            foreach (int iCellID in cellIDList)
            {
                long lCellID = iCellID;
                if (m_sdMaterialSet.ContainsKey(lCellID))
                {
                    MaterialBase mb = m_sdMaterialSet[lCellID];
                    nameIDDictionary.Add(mb.Name, mb.MaterialID.ToString());
                }
            }
        }

        /// <summary>
        /// Keeps materials of the expected types that have property phaseID, comparing its
        /// lower-cased value with expectPhaseList. bFindInList true keeps matches; false keeps
        /// non-matches. Materials without the property are always left out.
        /// </summary>
        private SortedDictionary<string, string> GetMaterialList(long phaseID, List<int> expectTypeIDList, List<string> expectPhaseList, bool bFindInList)
        {
            string strPropValue = string.Empty;
            SortedDictionary<string, string> nameIDDictionary = new SortedDictionary<string, string>(SortHelper.StringComparer);
            // The seeded empty key and value come first in sort order, so the result is never
            // empty.
            nameIDDictionary.Add(string.Empty, string.Empty);
            foreach (KeyValuePair<long, MaterialBase> kpair in this.m_sdMaterialSet)
            {
                MaterialBase mb = kpair.Value;
                if (!expectTypeIDList.Contains(mb.MaterialTypeID))
                {
                    continue;
                }

                if (!GetMaterailPropertyString(mb, phaseID, out strPropValue))
                {
                    continue;
                }

                bool bFindedInCurrentList = expectPhaseList.Contains(strPropValue.ToLower());

                // When two materials share a name, the first in ascending ID order is kept.
                if (bFindInList && bFindedInCurrentList && !nameIDDictionary.ContainsKey(mb.Name))
                {
                    nameIDDictionary.Add(mb.Name, mb.MaterialID.ToString());
                }

                if (!bFindInList && !bFindedInCurrentList && !nameIDDictionary.ContainsKey(mb.Name))
                {
                    nameIDDictionary.Add(mb.Name, mb.MaterialID.ToString());
                }
            }

            return nameIDDictionary;
        }

        /// <summary>
        /// Keeps materials of the listed types that carry the given property, with the same empty
        /// first entry and first-ID-wins rule for names.
        /// </summary>
        private SortedDictionary<string, string> GetMaterailList(List<int> materialTypeIDList, long propertyID)
        {
            SortedDictionary<string, string> NameIDDictionary = new SortedDictionary<string, string>(SortHelper.StringComparer);
            NameIDDictionary.Add(string.Empty, string.Empty);

            foreach (KeyValuePair<long, MaterialBase> kpair in this.m_sdMaterialSet)
            {
                MaterialBase mb = kpair.Value;
                if (materialTypeIDList.Contains(mb.MaterialTypeID) && mb.Properties.ContainsKey(propertyID)
                    && !NameIDDictionary.ContainsKey(mb.Name))
                {
                    NameIDDictionary.Add(mb.Name, mb.MaterialID.ToString());
                }
            }
            return NameIDDictionary;
        }

        /// <summary>
        /// No empty first entry here, unlike the two phase/property builders.
        /// </summary>
        private SortedDictionary<string, string> GetMaterailList(List<int> expectTypeIDList)
        {
            string strPropValue = string.Empty;
            SortedDictionary<string, string> nameIDDictionary = new SortedDictionary<string, string>(SortHelper.StringComparer);

            foreach (KeyValuePair<long, MaterialBase> kpair in this.m_sdMaterialSet)
            {
                MaterialBase mb = kpair.Value;
                if (!expectTypeIDList.Contains(mb.MaterialTypeID) || nameIDDictionary.ContainsKey(mb.Name))
                {
                    continue;
                }

                nameIDDictionary.Add(mb.Name, mb.MaterialID.ToString());
            }

            return nameIDDictionary;
        }

        /// <summary>
        /// Returns false with an empty string when the material lacks the property.
        /// </summary>
        private bool GetMaterailPropertyString(MaterialBase material, long propertyID, out string propertyValue)
        {
            bool bHasProperty = false;
            propertyValue = string.Empty;
            if (material.Properties.ContainsKey(propertyID))
            {
                propertyValue = material.Properties[propertyID].Value;
                bHasProperty = true;
            }

            return bHasProperty;
        }

        /// <summary>
        /// Removes each deleted name from every cached list. Names not present are ignored by
        /// Remove.
        /// </summary>
        private void DeleteMaterialFromDynamicList(List<string> materialList)
        {
            foreach (KeyValuePair<string, SortedDictionary<string, string>> kpairDynamicTable in dynamicList)
            {
                SortedDictionary<string, string> lst = kpairDynamicTable.Value;
                foreach (string materialName in materialList)
                {
                    lst.Remove(materialName);
                }
            }
        }

        /// <summary>
        /// Adds a new name to a cached list only if a fresh build of that list's filter contains
        /// it, so a new material appears only under filters it passes.
        /// </summary>
        private void AddMaterialToDynamicList(List<KeyValuePair<string, string>> addPairList)
        {
            // ToList takes a snapshot because BuildDynamicList removes and re-inserts entries of
            // dynamicList, which would break a live enumeration.
            foreach (KeyValuePair<string, SortedDictionary<string, string>> kpairDynamicTable in dynamicList.ToList())
            {
                SortedDictionary<string, string> lst = kpairDynamicTable.Value;
                SortedDictionary<string, string> fresh = BuildDynamicList(kpairDynamicTable.Key);
                foreach (KeyValuePair<string, string> kp in addPairList)
                {
                    if (!lst.ContainsKey(kp.Key) && fresh.ContainsKey(kp.Key))
                    {
                        lst.Add(kp.Key, kp.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Handles renames: an entry with the same ID under another name is removed, then the
        /// current name is updated or added. Example: material 42 renamed from "A" to "B" loses "A"
        /// and gains "B" when the fresh list contains "B".
        /// </summary>
        private void UpdateMaterialInDynamicList(List<KeyValuePair<string, string>> updatedPairList)
        {
            foreach (KeyValuePair<string, SortedDictionary<string, string>> kpairDynamicTable in dynamicList.ToList())
            {
                SortedDictionary<string, string> lst = kpairDynamicTable.Value;
                SortedDictionary<string, string> fresh = BuildDynamicList(kpairDynamicTable.Key);
                foreach (KeyValuePair<string, string> kp in updatedPairList)
                {
                    // ToList copies the matching names before removal, since a SortedDictionary
                    // cannot change while it is enumerated.
                    foreach (string oldName in lst.Where(p => p.Value == kp.Value && p.Key != kp.Key).Select(p => p.Key).ToList())
                    {
                        lst.Remove(oldName);
                    }

                    if (lst.ContainsKey(kp.Key))
                    {
                        lst[kp.Key] = kp.Value;
                    }
                    else if (fresh.ContainsKey(kp.Key))
                    {
                        lst.Add(kp.Key, kp.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Computes a fresh list for a cached filter without losing the cached one. The filter must
        /// already be a key of dynamicList or the indexer throws.
        /// </summary>
        private SortedDictionary<string, string> BuildDynamicList(string filter)
        {
            SortedDictionary<string, string> cached = dynamicList[filter];
            // Removing the key first makes GetMaterialList rebuild instead of returning the cache,
            // and the rebuild re-adds the key.
            dynamicList.Remove(filter);
            SortedDictionary<string, string> fresh = GetMaterialList(filter) ?? new SortedDictionary<string, string>(SortHelper.StringComparer);
            // Puts the cached dictionary back over the fresh one that GetMaterialList stored, so
            // callers keep their reference.
            dynamicList[filter] = cached;
            return fresh;
        }

        /// <summary>
        /// Non-deleted materials of one type, sorted by MaterialNameComparer.
        /// </summary>
        public List< MaterialBase> GetMaterialList(int materialTypeID)
        {
            List<MaterialBase> results = new List<MaterialBase>();
            foreach (var item in this.m_sdMaterialSet.Values)
            {
                if (item.MaterialTypeID == materialTypeID && item.MaterialStatus != PersistenceStatus.Deleted)
                {
                    results.Add(item);
                }
            }
            results.Sort(MaterialNameComparer.GetSingleton());

            return results;
        }

        #endregion

        #region import
        /// <summary>
        /// Raised at the end of ImportMaterial, after the database import and status reset.
        /// </summary>
        public event MaterialImportedHandler MaterialImported;

        /// <summary>
        /// After replacements put new objects in the set, re-points each mixture's and cell's
        /// components and each utility's Pseudocomponent to the objects now stored under the same
        /// IDs.
        /// </summary>
        private void RefreshMaterial()
        {
            foreach (var materia in m_sdMaterialSet.Values)
            {
                Mixture m = materia as Mixture;
                if (m != null)
                {
                    UpdateMaterialComposition(m.Composition);
                }

                Cell c = materia as Cell;
                if (c != null)
                {
                    UpdateMaterialComposition(((Cell)materia).Composition);
                }

                Types.Utility u = materia as Types.Utility;
                if (u != null && u.Pseudocomponent != null)
                {
                    long componentID = u.Pseudocomponent.MaterialID;

                    // The pseudocomponent is cleared first, so a utility whose component ID is no
                    // longer in the set ends with null.
                    u.Pseudocomponent = null;

                    if (this.m_sdMaterialSet.ContainsKey(componentID))
                    {
                        u.Pseudocomponent = this.m_sdMaterialSet[componentID];
                    }
                }
            }
        }

        /// <summary>
        /// For each custom type carried by an imported material, reuses an equal local type if one
        /// exists. Otherwise it registers a deep copy, moving it to a new ID when the old one is
        /// taken. Newly registered types are collected for the database import.
        /// </summary>
        private void UpdateCustomPropertyType(MaterialImport importItem, List<TypeCustomMaterialProperty> addCustomTypeList)
        {
            var deepCopyTool = DeepCopyTool.GetCopyToolSingleton();
            foreach (var customType in importItem.ImportPropertyTypeList)
            {
                //if find the same custom type except the name
                var sameType = FindSameCustomTypeExceptNameAndID(customType);
                if (sameType == null)
                {
                    //If not find the same custom type
                    //DeepCopy a same custom type. and add to the custom type dictionary
                    TypeCustomMaterialProperty newCustomType = deepCopyTool.GetObject(customType) as TypeCustomMaterialProperty;


                    // The copy keeps the source ID unless that ID is already used by a local
                    // custom type.
                    if (m_sdCustomTypeMaterialProperty.ContainsKey(newCustomType.PropertyID))
                    {
                        long newPropId = -1;
                        if (this.GetUniqueID(IDType.CustomMaterialPropertyID, out newPropId))
                        {
                            newCustomType.PropertyID = newPropId;

                            importItem.SourceMaterial.UpdatePropertyType(customType.PropertyID, newCustomType);
                            AddCustomMaterialPropertyType(newCustomType);

                            addCustomTypeList.Add(newCustomType);
                        }
                        else
                        {
                            // When no free ID can be drawn, the material's property is given a
                            // null type.
                            importItem.SourceMaterial.UpdatePropertyType(customType.PropertyID, null);
                        }
                    }
                    else
                    {
                        AddCustomMaterialPropertyType(newCustomType);

                        addCustomTypeList.Add(newCustomType);
                    }
                }
                else
                {
                    //If find the same custom type
                    //update the material property's property type to this type
                    importItem.SourceMaterial.UpdatePropertyType(customType.PropertyID, sameType);
                }
            }
        }

        /// <summary>
        /// Returns null unless the item, its material, its source data bank and the bank's server
        /// name are all present. The timestamp is looked up in the data bank by the source ID.
        /// </summary>
        private MaterialServerInfoData CreateServerInfoData(MaterialImport importItem, long oldID, long newID)
        {
            if (importItem == null || importItem.SourceDataBank == null || importItem.SourceMaterial == null || string.IsNullOrEmpty(importItem.SourceDataBank.ServerName))
            {
                return null;
            }

            var info = new MaterialServerInfoData();
            info.ServerName = importItem.SourceDataBank.ServerName;
            info.ServerDataBankName = importItem.SourceDataBank.BankName;
            info.ServerMaterialName = importItem.OldName;
            info.ServerMaterialID = oldID;
            info.LocalMaterialID = newID;
            info.TimeStamp = importItem.SourceDataBank.GetTimestamp(oldID);

            return info;
        }

        /// <summary>
        /// Re-points each component to the material stored under its ID, as a PureComponent.
        /// Components whose ID has left the set are collected and removed in a second pass, because
        /// the list cannot change during the foreach.
        /// </summary>
        private void UpdateMaterialComposition(List<Component> compositionList)
        {
            List<Component> removeComponentList = new List<Component>();
            //Component.Material can not be updated by SetProperty, we have to update the component's reference manually.
            foreach (var component in compositionList)
            {
                // The cast assumes every component holds a MaterialBase.
                long id = ((MaterialBase)component.Material).MaterialID;
                if (this.m_sdMaterialSet.ContainsKey(id))
                {
                    component.Material = this.m_sdMaterialSet[id] as PureComponent;
                }
                else
                {
                    //remove some components in the composition, if some pure component have been removed.
                    removeComponentList.Add(component);
                }
            }

            foreach (Component component in removeComponentList)
            {
                compositionList.Remove(component);
            }
        }

        /// <summary>
        /// Returns the first local custom type that TypeCustomMaterialProperty.IsSameExceptID
        /// treats as equal, or null.
        /// </summary>
        private TypeCustomMaterialProperty FindSameCustomTypeExceptNameAndID(TypeCustomMaterialProperty fromType)
        {
            TypeCustomMaterialProperty sameType = null;
            foreach (var type in m_sdCustomTypeMaterialProperty.Values)
            {
                if (TypeCustomMaterialProperty.IsSameExceptID(fromType, type))
                {
                    sameType = type;
                    break;
                }
            }

            return sameType;
        }

        /// <summary>
        /// Registers one custom type in the custom map, the merged type map and the dropdown map,
        /// all under its PropertyID; a null type is ignored.
        /// </summary>
        private void AddCustomMaterialPropertyType(TypeCustomMaterialProperty newType)
        {
            if (newType == null)
            {
                return;
            }

            m_sdCustomTypeMaterialProperty[newType.PropertyID] = newType;
            this.m_sdTypeMaterialProperty[newType.PropertyID] = newType;

            /* customized material properties int dropdown UI*/
            this.m_sdCustomMaterialPropertyDropdown[newType.PropertyID] = newType.DropDownList;
        }
        #endregion

        /// <summary>
        /// Collects materials of the given type and loads their properties in one database session
        /// through LoadAllProperties; an empty result opens nothing.
        /// </summary>
        private void FillMaterialPropertiesByTypeID(int materialTypeID)
        {
            List<MaterialBase> mbl = new List<MaterialBase>();
            foreach (MaterialBase mb in m_sdMaterialSet.Values)
            {
                if (mb.MaterialTypeID == materialTypeID)
                {
                    mbl.Add(mb);

                }
            }

            this.LoadAllProperties(mbl.ToArray());
        }

    }

}
