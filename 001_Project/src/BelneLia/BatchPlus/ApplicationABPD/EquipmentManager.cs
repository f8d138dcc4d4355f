/*
 * Keeps one in-memory cache per project of its areas, buildings, factories, project plants,
 * plants, equipment and equipment classes. The cache is filled from the project's equipment
 * database through the shared EquipmentDataManager singleton. GetEquipmentManager builds or reuses
 * the cache for a project's Locations. The constructor merges built-in class data, held once in
 * static tables, with the project's custom data. Edits are staged by setting a PersistenceStatus
 * on cached objects through the Add, Edit and Remove calls, then written by the matching Submit
 * call or undone by Revert. The ...IfChanged methods compare the cache with the database and
 * rebuild it when counts, IDs or names differ.
 */
namespace BelneLia.BatchPlus.ApplicationABPD
{
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using BelneLia.BatchPlus.ApplicationABPD.Operations;
    using BelneLia.BatchPlus.ErrorReporter;
    using BelneLia.BatchPlus.Operations.Configuration;
    using BelneLia.BatchPlus.Types;

    /// <summary>
    /// Instances come only from GetEquipmentManager, because the constructor is private. Every
    /// method that touches the database takes its path from m_prj, which is set once in the
    /// constructor.
    /// </summary>
    public class EquipmentManager
    {
        /// <summary>
        /// Setting this has no effect until the next GetEquipmentManager call for this project.
        /// That call reloads the class and plant data and then clears the flag.
        /// </summary>
        private bool bReloadEquipmentData = false;
        /// <summary>
        /// The project this cache belongs to. Its Locations.FullPathEquipment is the path each
        /// database call points the shared data manager at.
        /// </summary>
        private Project m_prj;

        /// <summary>
        /// Starts as false for every manager the constructor builds.
        /// </summary>
        public bool ForImport { get; set; }

        public Project Project
        {
            get { return this.m_prj; }
        }

        /// <summary>
        /// Keyed by plant ID, the same keys as Plants. Removing a plant on submit or revert takes
        /// it out of both dictionaries.
        /// </summary>
        public SortedDictionary<long, ProjectPlant> ProjectPlants => this.m_sdProjectPlants;

        /// <summary>
        /// Holds one Plant per project plant, built by Plant.GetPlant during construction or during
        /// a full plant reload.
        /// </summary>
        public SortedDictionary<long, Plant> Plants => this.m_sdPlants;

        /// <summary>
        /// A flat map of every plant's equipment by equipment ID, rebuilt from the plants. When two
        /// plants hold the same ID, the plant with the higher plant ID wins, because plants are
        /// visited in ascending key order.
        /// </summary>
        public SortedDictionary<long, Equipment> Equipment => this.m_sdEquipment;

        public bool ReloadEquipmentData
        {
            get => bReloadEquipmentData;

            set => bReloadEquipmentData = value;
        }

        /// <summary>
        /// This is static, so it returns the built-in property table shared by every project's
        /// manager, not this project's merged TypeEquipmentProperties.
        /// </summary>
        public static SortedDictionary<long, TypeEquipmentProperty> BPTypeEquipmentProperty => m_sdBPTypeEquipmentProperty;

        /// <summary>
        /// Holds built-in classes plus the project's custom classes, merged in the constructor and
        /// again in ReloadEquipmentClass.
        /// </summary>
        public SortedDictionary<long, TypeEquipment> TypeEquipments => m_sdTypeEquipment;

        public SortedDictionary<long, TypeEquipmentProperty> TypeEquipmentProperties => m_sdTypeEquipmentProperty;

        /// <summary>
        /// The setter swaps in a whole dictionary. ReloadEquipmentClass later clears and refills
        /// whatever dictionary is held here at that time.
        /// </summary>
        public SortedDictionary<long, List<string>> PropertyChoices
        {
            get => this.m_sdPropertyChoices;

            set => this.m_sdPropertyChoices = value;
        }

        /// <summary>
        /// Does a linear search over the merged classes in ascending ID order and returns the first
        /// one IsSameExcptNameID matches. Returns null when the argument is null or when nothing
        /// matches.
        /// </summary>
        public TypeEquipment FindLocalEquipmentClass(TypeEquipment equipmentClass)
        {
            if (equipmentClass == null)
            {
                return null;
            }

            TypeEquipment localEquipmentClass = null;
            foreach (TypeEquipment EquipmentClassInList in m_sdTypeEquipment.Values)
            {
                if (EquipmentClassInList.IsSameExcptNameID(equipmentClass))
                {
                    localEquipmentClass = EquipmentClassInList;
                    break;
                }
            }
            return localEquipmentClass;
        }

        /// <summary>
        /// Delegates to the static check on EquipmentDataManager, so no per-project data of this
        /// manager is consulted.
        /// </summary>
        public bool IsActualCommonProperty(long propId)
        {
            return EquipmentDataManager.IsActualCommonProperty(propId);
        }

        public SortedDictionary<long, Area> Areas => this.m_sdAreas;

        public SortedDictionary<long, Building> Buildings => this.m_sdBuildings;

        public SortedDictionary<long, Factory> Factories => this.m_sdFactories;

        /// <summary>
        /// Asks each plant in ascending plant-ID order and stops at the first one that reports the
        /// ID in use. With no plants loaded the answer is false. IsBuildingInUsed and
        /// IsFactoryInUsed work the same way.
        /// </summary>
        public bool IsAreaInUsed(long id)
        {
            foreach (KeyValuePair<long, Plant> kvp in m_sdPlants)
            {
                if (kvp.Value.IsAreaInUsed(id))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsBuildingInUsed(long id)
        {
            foreach (KeyValuePair<long, Plant> kvp in m_sdPlants)
            {
                if (kvp.Value.IsBuildingInUsed(id))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsFactoryInUsed(long id)
        {
            foreach (KeyValuePair<long, Plant> kvp in m_sdPlants)
            {
                if (kvp.Value.IsFactoryInUsed(id))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// These instance dictionaries hold this project's merged view. The constructor replaces
        /// several of these empty starting dictionaries with ones returned by the data manager.
        /// </summary>
        private SortedDictionary<long, ProjectPlant> m_sdProjectPlants = new SortedDictionary<long, ProjectPlant>();
        private SortedDictionary<long, Plant> m_sdPlants = new SortedDictionary<long, Plant>();
        private SortedDictionary<long, Equipment> m_sdEquipment = new SortedDictionary<long, Equipment>();

        private SortedDictionary<long, TypeEquipment> m_sdTypeEquipment =
            new SortedDictionary<long, TypeEquipment>();

        private SortedDictionary<long, TypeEquipmentProperty> m_sdTypeEquipmentProperty =
            new SortedDictionary<long, TypeEquipmentProperty>();

        /// <summary>
        /// Dropdown categories for equipment classes: the built-in entries from the static table
        /// followed by the project's custom ones. This table is passed to LoadCustomTypeEquipment.
        /// </summary>
        private SortedDictionary<long, List<string>> m_sdTypeEquipmentCategories =
            new SortedDictionary<long, List<string>>();

        private SortedDictionary<long, List<string>> m_sdPropertyChoices = new SortedDictionary<long, List<string>>();

        /// <summary>
        /// Holds one manager per project location set. Two Project objects whose Locations compare
        /// equal share the same cached manager.
        /// </summary>
        private static SortedDictionary<ABPDProjectNamesLocations, EquipmentManager> s_EquipmentManagers =
            new SortedDictionary<ABPDProjectNamesLocations, EquipmentManager>();

        private SortedDictionary<long, Area> m_sdAreas = new SortedDictionary<long, Area>();
        private SortedDictionary<long, Building> m_sdBuildings = new SortedDictionary<long, Building>();
        private SortedDictionary<long, Factory> m_sdFactories = new SortedDictionary<long, Factory>();

        /// <summary>
        /// The static built-in tables are shared by every manager. The instance dictionaries copy
        /// their entries, so a built-in TypeEquipment or List&lt;string&gt; value is the same
        /// object in every project, not a copy.
        /// </summary>
        private static SortedDictionary<long, TypeEquipment> m_sdBPTypeEquipment =
            new SortedDictionary<long, TypeEquipment>();

        private static SortedDictionary<long, TypeEquipmentProperty> m_sdBPTypeEquipmentProperty =
            new SortedDictionary<long, TypeEquipmentProperty>();

        private static SortedDictionary<long, List<string>> m_sdBPTypeEquipmentCategories =
            new SortedDictionary<long, List<string>>();

        private static SortedDictionary<long, List<string>> m_sdBPPropertyChoices =
            new SortedDictionary<long, List<string>>();


        /// <summary>
        /// The load order matters. Choices are needed to build properties, and properties and
        /// categories are needed to build classes. All of these exist before plants are built with
        /// this manager. An OleDbException thrown here propagates to GetEquipmentManager, which
        /// reports it.
        /// </summary>
        private EquipmentManager(Project prj)
        {
            m_prj = prj;
            ForImport = false;

            // The data manager is a shared singleton, so its DBPath is set to this project's
            // database before any load. Every method here that uses the database sets it again
            // first, since another project's manager may have pointed it elsewhere.
            EquipmentDataManager edm = EquipmentDataManager.GetEquipmentDataManagerSingleton();

            // After this line, areas, buildings and factories are loaded straight from the project
            // database, with no built-in part.
            edm.DBPath = prj.Locations.FullPathEquipment;

            // Loading and Verify Locations table
            m_sdAreas = edm.LoadAreas();
            m_sdBuildings = edm.LoadBuildings();
            m_sdFactories = edm.LoadFactories();

            // Loading and Verify TypeEquipment

            // Loading property choice
            if (m_sdBPPropertyChoices.Count == 0)
            {
                // Loaded only while the static table is empty, so the first manager constructed
                // fills it for all later ones. If the database yields no built-in choices, the
                // load is repeated on each construction.
                m_sdBPPropertyChoices = edm.LoadBPPropertyChoices();
            }

            // Rebuilt from scratch: built-in choices first, then custom ones. SortedDictionary.Add
            // throws ArgumentException when a custom key equals a built-in key, and that aborts
            // construction.
            m_sdPropertyChoices.Clear();
            foreach (KeyValuePair<long, List<string>> kvp in m_sdBPPropertyChoices)
            {
                m_sdPropertyChoices.Add(kvp.Key, kvp.Value);
            }

            SortedDictionary<long, List<string>> dictCustomPropertyChoices =
                edm.LoadCustomPropertyChoices();
            foreach (KeyValuePair<long, List<string>> kvp in dictCustomPropertyChoices)
            {
                m_sdPropertyChoices.Add(kvp.Key, kvp.Value);
            }


            // Loading equipment class properties
            if (m_sdBPTypeEquipmentProperty.Count == 0)
            {
                // Built-in properties are built against the built-in choices only.
                m_sdBPTypeEquipmentProperty = edm.LoadBPTypeEquipmentProperty(m_sdBPPropertyChoices);
            }

            m_sdTypeEquipmentProperty.Clear();
            foreach (KeyValuePair<long, TypeEquipmentProperty> kvp in m_sdBPTypeEquipmentProperty)
            {
                m_sdTypeEquipmentProperty.Add(kvp.Key, kvp.Value);
            }

            // Custom properties are resolved against the merged choice table built above, so they
            // can use both built-in and custom choice lists.
            SortedDictionary<long, TypeEquipmentProperty> dictTypeCustomEquipmentProperty =
                edm.LoadCustomTypeEquipmentProperty(m_sdPropertyChoices);
            foreach (KeyValuePair<long, TypeEquipmentProperty> kvp in dictTypeCustomEquipmentProperty)
            {
                m_sdTypeEquipmentProperty.Add(kvp.Key, kvp.Value);
            }

            // Loadding equipment class dropdown and value
            if (m_sdBPTypeEquipmentCategories.Count == 0)
            {
                // Follows the same load-once rule as the other static tables: the load runs only
                // while the static category table is empty.
                m_sdBPTypeEquipmentCategories = edm.LoadBPTypeEquipmentDropDown();
            }

            m_sdTypeEquipmentCategories.Clear();
            foreach (KeyValuePair<long, List<string>> kvp in m_sdBPTypeEquipmentCategories)
            {
                m_sdTypeEquipmentCategories.Add(kvp.Key, kvp.Value);
            }

            SortedDictionary<long, List<string>> dictTypeEquipmentCategories =
                edm.LoadCustomTypeEquipmentDropDown();
            foreach (KeyValuePair<long, List<string>> kvp in dictTypeEquipmentCategories)
            {
                m_sdTypeEquipmentCategories.Add(kvp.Key, kvp.Value);
            }


            // Loading equipment class
            if (m_sdBPTypeEquipment.Count == 0)
            {
                // Built-in classes are built from the built-in properties and categories only.
                m_sdBPTypeEquipment = edm.LoadBPTypeEquipment(
                    m_sdBPTypeEquipmentProperty,
                    m_sdBPTypeEquipmentCategories);
            }

            m_sdTypeEquipment.Clear();
            foreach (KeyValuePair<long, TypeEquipment> kvp in m_sdBPTypeEquipment)
            {
                m_sdTypeEquipment.Add(kvp.Key, kvp.Value);
            }

            // Custom classes get the merged property and category tables, so they may refer to
            // built-in entries as well as custom ones.
            SortedDictionary<long, TypeEquipment> dictCustomTypeEqupment = edm.LoadCustomTypeEquipment(
                m_sdTypeEquipmentProperty,
                m_sdTypeEquipmentCategories);
            foreach (KeyValuePair<long, TypeEquipment> kvp in dictCustomTypeEqupment)
            {
                m_sdTypeEquipment.Add(kvp.Key, kvp.Value);
            }

            // Loading and Verify Equipment
            m_sdProjectPlants = edm.LoadProjectPlant();
            // Plants are created only after all class tables are filled, since Plant.GetPlant
            // receives this manager. Each Plant is stored under its project plant ID.
            foreach (KeyValuePair<long, ProjectPlant> kvp in m_sdProjectPlants)
            {
                Plant plant = Plant.GetPlant(this, kvp.Value);
                m_sdPlants.Add(kvp.Key, plant);
            }

            // Flattens every plant's equipment into one map. The indexer overwrites instead of
            // throwing, so a duplicate equipment ID keeps the later plant's object. For example,
            // ID 40 in plants 2 and 5 ends up as plant 5's equipment.
            foreach (KeyValuePair<long, Plant> plantKVP in m_sdPlants)
            {
                foreach (KeyValuePair<long, Equipment> eqKVP in plantKVP.Value.Equipments)
                {
                    m_sdEquipment[eqKVP.Key] = eqKVP.Value;
                }
            }
        }


        /// <summary>
        /// Returns the cached manager for prj.Locations, or builds and caches a new one. If an
        /// OleDbException occurs while building, it is reported at Fatal level, nothing is cached
        /// and null is returned, so the next call tries again.
        /// </summary>
        public static EquipmentManager GetEquipmentManager(Project prj)
        {
            EquipmentManager em_existing = null;
            if (s_EquipmentManagers.ContainsKey(prj.Locations))
            {
                em_existing = s_EquipmentManagers[prj.Locations];
                // A pending reload refreshes the class tables first, then forces a full plant
                // rebuild. The flag is cleared only after both steps finish, so an exception in
                // either step leaves it set for the next lookup.
                if (em_existing.bReloadEquipmentData)
                {
                    em_existing.ReloadEquipmentClass();
                    em_existing.ReloadAllPlantIfChanged(true);
                    em_existing.bReloadEquipmentData = false;
                }

                return em_existing;
            }

            try
            {
                em_existing = new EquipmentManager(prj);
                // The manager is cached only after the constructor returns, so a failed
                // construction never enters the cache.
                s_EquipmentManagers.Add(prj.Locations, em_existing);
            }
            catch (OleDbException e)
            {
                ErrorReporter.ReportError("EquipmentManager", ErrorLevel.Fatal, e.Message, false, true, true);
            }

            return em_existing;
        }

        #region Project Plant

        /// <summary>
        ///     Get Max Project Plant ID
        /// </summary>
        /// <returns>return max project plant id.</returns>
        public long GetMaxProjectPlantID()
        {
            // Takes the larger of the database maximum and the highest key in Plants. For example,
            // a database maximum of 7 with plant keys 3 and 12 gives 12. Only keys of Plants are
            // compared here, not those of ProjectPlants.
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            long maxPlantID = edMgr.GetMaxProjectPlantID();

            foreach (KeyValuePair<long, Plant> kvp in m_sdPlants)
            {
                maxPlantID = Math.Max(kvp.Key, maxPlantID);
            }

            return maxPlantID;
        }

        /// <summary>
        ///     Add the new plant to project
        /// </summary>
        /// <param name="pp">The input plant</param>
        /// <returns>True for success, or False for fail</returns>
        public bool AddProjectPlant(ProjectPlant pp)
        {
            // Stores by PlantID with the indexer, so a plant already cached under that ID is
            // replaced. Nothing is written to the database until SubmitProjectPlant, and Plants is
            // not changed here.
            pp.Status = PersistenceStatus.DMSTATUS_NEW;
            m_sdProjectPlants[pp.PlantID] = pp;
            return true;
        }

        /// <summary>
        ///     Mark the plant as status of REMOVE.
        /// </summary>
        /// <param name="pp">The input plant.</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveProjectPlant(ProjectPlant pp)
        {
            // Only flags the cached plant that has pp's ID, which need not be pp itself. The plant
            // stays in both dictionaries until SubmitProjectPlant deletes it or RevertProjectPlant
            // clears the flag. An unknown ID returns false.
            if (false == m_sdProjectPlants.ContainsKey(pp.PlantID))
            {
                return false;
            }

            m_sdProjectPlants[pp.PlantID].Status = PersistenceStatus.DMSTATUS_REMOVE;
            return true;
        }

        /// <summary>
        ///     Mark the plant as status of EDIT.
        /// </summary>
        /// <param name="pp">The input plant.</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditProjectPlant(ProjectPlant pp)
        {
            // Flags the cached plant with pp's ID as edited, leaving pp itself unchanged. Returns
            // false when that ID is not cached.
            if (false == m_sdProjectPlants.ContainsKey(pp.PlantID))
            {
                return false;
            }

            m_sdProjectPlants[pp.PlantID].Status = PersistenceStatus.DMSTATUS_EDIT;
            return true;
        }

        /// <summary>
        ///     Apply all changes of project plant
        /// </summary>
        /// <returns>True for success, or False for fail</returns>
        public bool SubmitProjectPlant()
        {
            // Sorts the cached plants into new, removed and edited by status; a plant with any
            // other status is left out of the database calls. New and edited plants are stamped
            // with this project's ID before they are written.
            List<ProjectPlant> newList = new List<ProjectPlant>();
            List<ProjectPlant> removeList = new List<ProjectPlant>();
            List<long> removeKeyList = new List<long>();
            List<ProjectPlant> editList = new List<ProjectPlant>();
            foreach (var kvp in m_sdProjectPlants)
            {
                if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                {
                    kvp.Value.ProjectID = m_prj.ProjectID;
                    newList.Add(kvp.Value);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                {
                    removeList.Add(kvp.Value);
                    removeKeyList.Add(kvp.Key);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                {
                    kvp.Value.ProjectID = m_prj.ProjectID;
                    editList.Add(kvp.Value);
                }
            }

            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            // The database calls run in the order insert, update, delete, and each runs only when
            // its list is non-empty.
            if (newList.Count > 0)
            {
                edMgr.InsertProjectPlants(newList);
            }

            if (editList.Count > 0)
            {
                edMgr.UpdateProjectPlants(editList);
            }

            if (removeList.Count > 0)
            {
                edMgr.DeleteProjectPlants(removeList);
            }

            // Removed plants leave ProjectPlants and Plants only after the delete call returns.
            // The flat Equipment map is not touched here.
            foreach (long kvp in removeKeyList)
            {
                m_sdProjectPlants.Remove(kvp);
                m_sdPlants.Remove(kvp);
            }

            // Every remaining plant, including any whose status matched no branch, is reset to
            // REFER, so an immediate second submit writes nothing. Whenever the method reaches its
            // end, it returns true.
            foreach (var kvp in m_sdProjectPlants)
            {
                kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
            }

            return true;
        }

        /// <summary>
        ///     Undo all change of project plant
        /// </summary>
        public void RevertProjectPlant()
        {
            // NEW plants are dropped from both dictionaries and REMOVE flags return to REFER. EDIT
            // plants are collected and passed to the data manager's ReloadProjectPlant.
            var newListId = new List<long>();
            var editList = new List<ProjectPlant>();
            foreach (var kvp in m_sdProjectPlants)
            {
                if (kvp.Value.Status != PersistenceStatus.DMSTATUS_REFER)
                {
                    if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                    {
                        // we have to remove this new plant from list
                        newListId.Add(kvp.Key);
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                    {
                        kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                    {
                        editList.Add(kvp.Value);
                    }
                }
            }

            // Keys are collected during the loop and removed afterwards, because changing a
            // SortedDictionary while enumerating it throws InvalidOperationException.
            foreach (long kvp in newListId)
            {
                m_sdProjectPlants.Remove(kvp);
                m_sdPlants.Remove(kvp);
            }

            EquipmentDataManager edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;
            edMgr.ReloadProjectPlant(editList);
        }

        /// <summary>
        ///     Reload all plants if forced or if the stored plants differ
        /// </summary>
        /// <returns>True if the plants were reloaded</returns>
        public bool ReloadAllPlantIfChanged(bool isForceReload)
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            bool blReload = false;

            if (isForceReload)
            {
                blReload = isForceReload;
            }
            else
            {
                // Without the force flag, the cache is compared with the database. A count
                // mismatch, a database ID missing from the cache, or a name difference triggers a
                // rebuild. For example, a cache of {1:"A", 2:"B"} against a database of {1:"A",
                // 3:"B"} has equal counts, but ID 3 is missing, so the plants are rebuilt.
                var dbPlantNames = edMgr.LoadProjectPlant();

                // plant count mismatch
                if (dbPlantNames.Count != m_sdProjectPlants.Count)
                {
                    blReload = true;
                }

                // same plant count, but different name and ID
                if (!blReload)
                {
                    foreach (var kvp in dbPlantNames)
                    {
                        ProjectPlant pp = null;
                        if (!m_sdProjectPlants.TryGetValue(kvp.Key, out pp))
                        {
                            blReload = true;
                            break;
                        }

                        // String.CompareTo is culture-sensitive and case-sensitive, so a rename
                        // that only changes letter case still counts as a difference. A null
                        // cached name would throw here.
                        if (pp.PlantName.CompareTo(kvp.Value.PlantName) != 0)
                        {
                            blReload = true;
                            break;
                        }
                    }
                }
            }


            // A rebuild discards all staged plant statuses and the flat equipment map, and calls
            // Plant.ClearPlant before Plant.GetPlant builds each plant again. The plant list is
            // loaded from the database a second time rather than reusing the list read for the
            // comparison.
            if (blReload)
            {
                m_sdPlants.Clear();
                m_sdEquipment.Clear();
                Plant.ClearPlant();
                // The old ProjectPlants dictionary is emptied before it is replaced, so a caller
                // still holding the dictionary returned earlier by ProjectPlants sees it empty,
                // not the new data.
                m_sdProjectPlants.Clear();
                m_sdProjectPlants = edMgr.LoadProjectPlant();
                foreach (KeyValuePair<long, ProjectPlant> kvp in m_sdProjectPlants)
                {
                    Plant plant = Plant.GetPlant(this, kvp.Value);
                    m_sdPlants.Add(kvp.Key, plant);
                }

                foreach (KeyValuePair<long, Plant> plantKVP in m_sdPlants)
                {
                    foreach (KeyValuePair<long, Equipment> eqKVP in plantKVP.Value.Equipments)
                    {
                        m_sdEquipment[eqKVP.Key] = eqKVP.Value;
                    }
                }
            }

            return blReload;
        }

        #endregion Project Plant

        #region User Defined Equipment Class

        /// <summary>
        ///     add the new custom type equipment to m_sdTypeEquipment.
        /// </summary>
        /// <param name="te">The new custom type equipment to add</param>
        /// <returns>True for success, or False for fail</returns>
        public bool AddCustomTypeEquipment(TypeEquipment te)
        {
            // A null argument returns false. If the ID is already taken by any class, built-in or
            // custom, te itself gets a new ID from UniqueID.GetUniqueHashID, so the caller's
            // object changes. For example, adding a class with ID 5 while ID 5 exists stores it
            // under a fresh ID.
            if (te == null)
            {
                return false;
            }

            if (m_sdTypeEquipment.ContainsKey(te.EquipmentClassID))
            {
                te.EquipmentClassID = UniqueID.GetUniqueHashID();
            }

            te.Status = PersistenceStatus.DMSTATUS_NEW;
            m_sdTypeEquipment[te.EquipmentClassID] = te;
            return true;
        }

        /// <summary>
        ///     remove the type custom type equipment to m_sdTypeEquipment.
        /// </summary>
        /// <param name="te">The type custom type equipment to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveCustomTypeEquipment(TypeEquipment te)
        {
            // Passes through to the ID overload, so only te.EquipmentClassID matters, and te must
            // not be null.
            return RemoveCustomTypeEquipment(te.EquipmentClassID);
        }

        /// <summary>
        ///     remove operation of type custom type equipment to m_sdTypeEquipment.
        /// </summary>
        /// <param name="typeID">The ID of the type custom type equipment to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveCustomTypeEquipment(long typeID)
        {
            // Marks any class with this ID, including a built-in one. SubmitCustomTypeEquipment
            // deletes only TypeCustomEquipment entries, and its final loop resets every class to
            // REFER.
            if (m_sdTypeEquipment.ContainsKey(typeID) == false)
            {
                return false;
            }

            m_sdTypeEquipment[typeID].Status = PersistenceStatus.DMSTATUS_REMOVE;
            return true;
        }

        /// <summary>
        ///     edit the operation of custom type equipment
        /// </summary>
        /// <param name="typeID">The ID of the type custom type equipment to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditCustomTypeEquipment(long typeID)
        {
            if (!m_sdTypeEquipment.ContainsKey(typeID))
            {
                return false;
            }

            m_sdTypeEquipment[typeID].Status = PersistenceStatus.DMSTATUS_EDIT;
            return true;
        }

        /// <summary>
        ///     edit operation of type custom type equipment to m_sdTypeEquipment.
        /// </summary>
        /// <param name="te">The type custom type equipment to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditCustomTypeEquipment(TypeEquipment te)
        {
            return EditCustomTypeEquipment(te.EquipmentClassID);
        }

        /// <summary>
        ///     apply all type equipment change opreations.
        /// </summary>
        /// <returns>True for success, or False for fail</returns>
        public bool SubmitCustomTypeEquipment()
        {
            var newList = new List<TypeEquipment>();
            var removeList = new List<TypeEquipment>();
            var removeKeyList = new List<long>();
            var editList = new List<TypeEquipment>();
            // Built-in classes are skipped while sorting by status, so only TypeCustomEquipment
            // objects reach the database calls.
            foreach (var kvp in m_sdTypeEquipment)
            {
                if (!(kvp.Value is TypeCustomEquipment))
                {
                    continue;
                }

                if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                {
                    newList.Add(kvp.Value);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                {
                    removeList.Add(kvp.Value);
                    removeKeyList.Add(kvp.Key);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                {
                    editList.Add(kvp.Value);
                }
            }

            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            // After an insert or update, any custom property of those classes whose key is not yet
            // in TypeEquipmentProperties is added to it, so the merged property table covers them.
            if (newList.Count > 0)
            {
                edMgr.InsertCustomTypeEquipments(newList);
                UpdateCustomEuipmentPropertyType(newList);
            }

            if (editList.Count > 0)
            {
                edMgr.UpdateCustomTypeEquipments(editList);
                UpdateCustomEuipmentPropertyType(editList);
            }

            // Deleting a class also removes its TypeCustomEquipmentProperty entries from the
            // merged property table, using the key each has in the class's Properties.
            if (removeList.Count > 0)
            {
                edMgr.DeleteCustomTypeEquipments(removeList);
                foreach (var te in removeList)
                {
                    foreach (var kvp in te.Properties)
                    {
                        if ((kvp.Value is TypeCustomEquipmentProperty)
                            && m_sdTypeEquipmentProperty.ContainsKey(kvp.Key))
                        {
                            m_sdTypeEquipmentProperty.Remove(kvp.Key);
                        }
                    }
                }
            }

            foreach (var kvp in removeKeyList)
            {
                m_sdTypeEquipment.Remove(kvp);
            }

            // All classes are reset to REFER, built-in ones too. Built-in objects come from the
            // shared static table, so this also clears their flags as seen by other projects'
            // managers.
            foreach (var kvp in m_sdTypeEquipment)
            {
                kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
            }

            return true;
        }

        /// <summary>
        ///     Undo all changes of type equipment
        /// </summary>
        /// <returns>True for success, or False for fail</returns>
        public bool RevertCustomTypeEquipment()
        {
            var newListId = new List<long>();
            var editList = new List<TypeEquipment>();
            foreach (var kvp in m_sdTypeEquipment)
            {
                // Built-in classes are reset to REFER outright. Among custom classes, NEW ones are
                // removed, REMOVE flags are cleared, and EDIT ones go to ReloadCustomTypeEquipment
                // along with the merged choice, category and property tables.
                if (!(kvp.Value is TypeCustomEquipment))
                {
                    kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
                    continue;
                }

                if (kvp.Value.Status != PersistenceStatus.DMSTATUS_REFER)
                {
                    if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                    {
                        // we have to remove this new type equipment from list
                        newListId.Add(kvp.Key);
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                    {
                        kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                    {
                        editList.Add(kvp.Value);
                    }
                }
            }

            foreach (var kvp in newListId)
            {
                m_sdTypeEquipment.Remove(kvp);
            }

            EquipmentDataManager edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            edMgr.ReloadCustomTypeEquipment(
                editList,
                m_sdPropertyChoices,
                m_sdTypeEquipmentCategories,
                m_sdTypeEquipmentProperty);

            return true;
        }

        #endregion User Defined Equipment Class

        #region Area

        /// <summary>
        ///     add the new  area to m_sdAreas.
        /// </summary>
        /// <param name="e">The new area to add</param>
        /// <returns>True for success, or False for fail</returns>
        public bool AddArea(Area e)
        {
            // Stores by ID with the indexer, so an area already cached under that ID is replaced;
            // nothing reaches the database until SubmitArea. Buildings and factories below follow
            // the same Add, Remove, Edit, Submit and Revert scheme.
            e.Status = PersistenceStatus.DMSTATUS_NEW;
            m_sdAreas[e.ID] = e;
            return true;
        }

        /// <summary>
        ///     remove the area to m_sdAreas.
        /// </summary>
        /// <param name="e">The area to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveArea(Area e)
        {
            return this.RemoveArea(e.ID);
        }

        /// <summary>
        ///     remove operation of Area to m_sdAreas.
        /// </summary>
        /// <param name="areaID">The ID of the Area to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveArea(long areaID)
        {
            // Only flags the cached area, which stays visible in Areas with REMOVE status until
            // SubmitArea. An unknown ID returns false.
            if (m_sdAreas.ContainsKey(areaID) == false)
            {
                return false;
            }

            m_sdAreas[areaID].Status = PersistenceStatus.DMSTATUS_REMOVE;
            return true;
        }

        /// <summary>
        ///     edit the operation of Area
        /// </summary>
        /// <param name="areaID">The ID of the Area to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditArea(long areaID)
        {
            if (!m_sdAreas.ContainsKey(areaID))
            {
                return false;
            }

            m_sdAreas[areaID].Status = PersistenceStatus.DMSTATUS_EDIT;
            return true;
        }

        /// <summary>
        ///     edit operation of Area to m_sdAreas.
        /// </summary>
        /// <param name="e">The Area to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditArea(Area e)
        {
            return this.EditArea(e.ID);
        }

        /// <summary>
        ///     apply all area change opreations.
        /// </summary>
        /// <returns>True for success, or False for fail</returns>
        public bool SubmitArea()
        {
            // Uses the same staging scheme as project plants. Entries are sorted by status, then
            // inserted, updated and deleted in that order. Removed keys are dropped from memory
            // afterwards and the rest are reset to REFER; the result is true whenever the end is
            // reached.
            var newList = new List<Area>();
            var removeList = new List<Area>();
            var removeKeyList = new List<long>();
            var editList = new List<Area>();
            foreach (var kvp in m_sdAreas)
            {
                if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                {
                    newList.Add(kvp.Value);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                {
                    removeList.Add(kvp.Value);
                    removeKeyList.Add(kvp.Key);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                {
                    editList.Add(kvp.Value);
                }
            }

            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            if (newList.Count > 0)
            {
                edMgr.InsertAreas(newList);
            }

            if (editList.Count > 0)
            {
                edMgr.UpdateAreas(editList);
            }

            if (removeList.Count > 0)
            {
                edMgr.DeleteAreas(removeList);
            }

            foreach (var kvp in removeKeyList)
            {
                m_sdAreas.Remove(kvp);
            }

            foreach (var kvp in m_sdAreas)
            {
                kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
            }

            return true;
        }

        /// <summary>
        ///     Undo all changes of areas
        /// </summary>
        public void RevertArea()
        {
            // NEW areas are dropped, REMOVE flags are cleared, and EDIT areas are passed to
            // ReloadArea. Keys are collected first, so the map is not changed during enumeration.
            var newListId = new List<long>();
            var editList = new List<Area>();
            foreach (var kvp in m_sdAreas)
            {
                if (kvp.Value.Status != PersistenceStatus.DMSTATUS_REFER)
                {
                    if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                    {
                        // we have to remove this new area from list
                        newListId.Add(kvp.Key);
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                    {
                        kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                    {
                        editList.Add(kvp.Value);
                    }
                }
            }

            foreach (var kvp in newListId)
            {
                m_sdAreas.Remove(kvp);
            }

            EquipmentDataManager edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;
            edMgr.ReloadArea(editList);
        }

        /// <summary>
        ///     Reload all Areas if the stored Areas differ
        /// </summary>
        /// <returns>True if the Areas were reloaded</returns>
        public bool ReloadAreaIfChanged()
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            // There is no force flag here: the database areas are always loaded and compared,
            // first by count and then by ID and name. For example, 3 cached areas against 4 in the
            // database trigger a reload without any names being checked.
            bool blReload = false;

            // area count mismatch
            var dbArea = edMgr.LoadAreas();

            if (dbArea.Count != m_sdAreas.Count)
            {
                blReload = true;
            }

            // same area count, but different name and ID
            if (!blReload)
            {
                foreach (var kvp in dbArea)
                {
                    Area ar = null;
                    if (!m_sdAreas.TryGetValue(kvp.Key, out ar))
                    {
                        blReload = true;
                        break;
                    }

                    // The name comparison is culture-sensitive and case-sensitive. Other area
                    // fields are not compared, so a change to them alone does not trigger a
                    // reload.
                    if (ar.Name.CompareTo(kvp.Value.Name) != 0)
                    {
                        blReload = true;
                        break;
                    }
                }
            }

            if (blReload)
            {
                // The freshly loaded dictionary becomes the cache, and any staged area statuses
                // are lost. The old dictionary is emptied first, so references obtained earlier
                // through Areas become empty.
                m_sdAreas.Clear();
                m_sdAreas = dbArea;
            }

            return blReload;
        }

        #endregion Area

        #region Building

        /// <summary>
        ///     add the new building to m_sdBuildings.
        /// </summary>
        /// <param name="e">The new building to add</param>
        /// <returns>True for success, or False for fail</returns>
        public bool AddBuilding(Building e)
        {
            // Same as AddArea: replaces any building with the same ID and defers the write to
            // SubmitBuilding.
            e.Status = PersistenceStatus.DMSTATUS_NEW;
            m_sdBuildings[e.ID] = e;
            return true;
        }

        /// <summary>
        ///     remove the building to m_sdBuildings.
        /// </summary>
        /// <param name="e">The building to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveBuilding(Building e)
        {
            return this.RemoveBuilding(e.ID);
        }

        /// <summary>
        ///     remove operation of building to m_sdBuildings.
        /// </summary>
        /// <param name="buildingID">The ID of the building to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveBuilding(long buildingID)
        {
            if (m_sdBuildings.ContainsKey(buildingID) == false)
            {
                return false;
            }

            m_sdBuildings[buildingID].Status = PersistenceStatus.DMSTATUS_REMOVE;
            return true;
        }

        /// <summary>
        ///     edit the operation of building
        /// </summary>
        /// <param name="buildingID">The ID of the building to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditBuilding(long buildingID)
        {
            if (!m_sdBuildings.ContainsKey(buildingID))
            {
                return false;
            }

            m_sdBuildings[buildingID].Status = PersistenceStatus.DMSTATUS_EDIT;
            return true;
        }

        /// <summary>
        ///     edit operation of building to m_sdBuildings.
        /// </summary>
        /// <param name="e">The building to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditBuilding(Building e)
        {
            return this.EditBuilding(e.ID);
        }

        /// <summary>
        ///     apply all building change opreations.
        /// </summary>
        /// <returns>True for success, or False for fail</returns>
        public bool SubmitBuilding()
        {
            // Uses the same status sorting and insert, update, delete order as SubmitArea, then
            // drops removed keys and resets the rest to REFER.
            var newList = new List<Building>();
            var removeList = new List<Building>();
            var removeKeyList = new List<long>();
            var editList = new List<Building>();
            foreach (var kvp in m_sdBuildings)
            {
                if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                {
                    newList.Add(kvp.Value);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                {
                    removeList.Add(kvp.Value);
                    removeKeyList.Add(kvp.Key);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                {
                    editList.Add(kvp.Value);
                }
            }

            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            if (newList.Count > 0)
            {
                edMgr.InsertBuildings(newList);
            }

            if (editList.Count > 0)
            {
                edMgr.UpdateBuildings(editList);
            }

            if (removeList.Count > 0)
            {
                edMgr.DeleteBuildings(removeList);
            }

            foreach (var kvp in removeKeyList)
            {
                m_sdBuildings.Remove(kvp);
            }

            foreach (var kvp in m_sdBuildings)
            {
                kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
            }

            return true;
        }

        /// <summary>
        ///     Undo all changes of buildings
        /// </summary>
        public void RevertBuilding()
        {
            // Mirrors RevertArea: NEW buildings are removed after the loop, REMOVE flags are
            // cleared, and edited buildings go to ReloadBuilding.
            var newListId = new List<long>();
            var editList = new List<Building>();
            foreach (var kvp in m_sdBuildings)
            {
                if (kvp.Value.Status != PersistenceStatus.DMSTATUS_REFER)
                {
                    if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                    {
                        // we have to remove this new building from list
                        newListId.Add(kvp.Key);
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                    {
                        kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                    {
                        editList.Add(kvp.Value);
                    }
                }
            }

            foreach (var kvp in newListId)
            {
                m_sdBuildings.Remove(kvp);
            }

            EquipmentDataManager edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;
            edMgr.ReloadBuilding(editList);
        }

        /// <summary>
        ///     Reload all Buildings if the stored Buildings differ
        /// </summary>
        /// <returns>True if the Buildings were reloaded</returns>
        public bool ReloadBuildingIfChanged()
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            // Uses the same count, ID and name check as ReloadAreaIfChanged, with Building.Name
            // compared in a culture-sensitive, case-sensitive way.
            bool blReload = false;

            // building count mismatch
            var dbBuilding = edMgr.LoadBuildings();

            if (dbBuilding.Count != m_sdBuildings.Count)
            {
                blReload = true;
            }

            // same building count, but different name and ID
            if (!blReload)
            {
                foreach (var kvp in dbBuilding)
                {
                    Building blg = null;
                    if (!m_sdBuildings.TryGetValue(kvp.Key, out blg))
                    {
                        blReload = true;
                        break;
                    }

                    if (blg.Name.CompareTo(kvp.Value.Name) != 0)
                    {
                        blReload = true;
                        break;
                    }
                }
            }

            if (blReload)
            {
                // The old dictionary is cleared before it is replaced, so earlier Buildings
                // references become empty and staged building statuses are lost.
                m_sdBuildings.Clear();
                m_sdBuildings = dbBuilding;
            }

            return blReload;
        }

        #endregion Building

        #region Factory

        /// <summary>
        ///     add the new Factory to m_sdFactories.
        /// </summary>
        /// <param name="e">The new Factory to add</param>
        /// <returns>True for success, or False for fail</returns>
        public bool AddFactory(Factory e)
        {
            // Same as AddArea: replaces any factory with the same ID, and nothing is written until
            // SubmitFactory.
            e.Status = PersistenceStatus.DMSTATUS_NEW;
            m_sdFactories[e.ID] = e;
            return true;
        }

        /// <summary>
        ///     remove the Factory to m_sdFactories.
        /// </summary>
        /// <param name="e">The Factory to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveFactory(Factory e)
        {
            return this.RemoveFactory(e.ID);
        }

        /// <summary>
        ///     remove operation of Factory to m_sdFactories.
        /// </summary>
        /// <param name="factoryID">The ID of the Factory to remove</param>
        /// <returns>True for success, or False for fail</returns>
        public bool RemoveFactory(long factoryID)
        {
            if (m_sdFactories.ContainsKey(factoryID) == false)
            {
                return false;
            }

            m_sdFactories[factoryID].Status = PersistenceStatus.DMSTATUS_REMOVE;
            return true;
        }

        /// <summary>
        ///     edit the operation of Factory
        /// </summary>
        /// <param name="factoryID">The ID of the Factory to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditFactory(long factoryID)
        {
            if (!m_sdFactories.ContainsKey(factoryID))
            {
                return false;
            }

            m_sdFactories[factoryID].Status = PersistenceStatus.DMSTATUS_EDIT;
            return true;
        }

        /// <summary>
        ///     edit operation of Factory to m_sdFactories.
        /// </summary>
        /// <param name="e">The Factory to edit</param>
        /// <returns>True for success, or False for fail</returns>
        public bool EditFactory(Factory e)
        {
            return this.EditFactory(e.ID);
        }

        /// <summary>
        ///     apply all Factory change opreations.
        /// </summary>
        /// <returns>True for success, or False for fail</returns>
        public bool SubmitFactory()
        {
            // Uses the same status sorting and insert, update, delete order as SubmitArea, then
            // drops removed keys and resets the rest to REFER.
            var newList = new List<Factory>();
            var removeList = new List<Factory>();
            var removeKeyList = new List<long>();
            var editList = new List<Factory>();
            foreach (var kvp in m_sdFactories)
            {
                if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                {
                    newList.Add(kvp.Value);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                {
                    removeList.Add(kvp.Value);
                    removeKeyList.Add(kvp.Key);
                }
                else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                {
                    editList.Add(kvp.Value);
                }
            }

            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            if (newList.Count > 0)
            {
                edMgr.InsertFactories(newList);
            }

            if (editList.Count > 0)
            {
                edMgr.UpdateFactories(editList);
            }

            if (removeList.Count > 0)
            {
                edMgr.DeleteFactories(removeList);
            }

            foreach (var kvp in removeKeyList)
            {
                m_sdFactories.Remove(kvp);
            }

            foreach (var kvp in m_sdFactories)
            {
                kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
            }

            return true;
        }

        /// <summary>
        ///     Undo all changes of factories
        /// </summary>
        public void RevertFactory()
        {
            // Mirrors RevertArea: NEW factories are removed after the loop, REMOVE flags are
            // cleared, and edited factories go to ReloadFactory.
            var newListId = new List<long>();
            var editList = new List<Factory>();
            foreach (var kvp in m_sdFactories)
            {
                if (kvp.Value.Status != PersistenceStatus.DMSTATUS_REFER)
                {
                    if (kvp.Value.Status == PersistenceStatus.DMSTATUS_NEW)
                    {
                        // we have to remove this new factory from list
                        newListId.Add(kvp.Key);
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_REMOVE)
                    {
                        kvp.Value.Status = PersistenceStatus.DMSTATUS_REFER;
                    }
                    else if (kvp.Value.Status == PersistenceStatus.DMSTATUS_EDIT)
                    {
                        editList.Add(kvp.Value);
                    }
                }
            }

            foreach (var kvp in newListId)
            {
                m_sdFactories.Remove(kvp);
            }

            EquipmentDataManager edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;
            edMgr.ReloadFactory(editList);
        }

        /// <summary>
        ///     Reload all Factories if the stored Factories differ
        /// </summary>
        /// <returns>True if the Factories were reloaded</returns>
        public bool ReloadFactoryIfChanged()
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            // Uses the same count, ID and name check as ReloadAreaIfChanged, applied to the
            // factories loaded from the database.
            bool blReload = false;

            // Factory count mismatch
            var dbFactory = edMgr.LoadFactories();

            if (dbFactory.Count != m_sdFactories.Count)
            {
                blReload = true;
            }

            // same Factory count, but different name and ID
            if (!blReload)
            {
                foreach (var kvp in dbFactory)
                {
                    Factory fac = null;
                    if (!m_sdFactories.TryGetValue(kvp.Key, out fac))
                    {
                        blReload = true;
                        break;
                    }

                    if (fac.Name.CompareTo(kvp.Value.Name) != 0)
                    {
                        blReload = true;
                        break;
                    }
                }
            }

            if (blReload)
            {
                // The old dictionary is cleared before it is replaced, so earlier Factories
                // references become empty and staged factory statuses are lost.
                m_sdFactories.Clear();
                m_sdFactories = dbFactory;
            }

            return blReload;
        }

        #endregion Factory

        #region Query API

        /// <summary>
        /// Returns true as soon as any plant reports the name; what counts as a duplicate is
        /// decided by Plant.IsNameDuplicated.
        /// </summary>
        public bool IsNameDuplicated(string eqName)
        {
            foreach (KeyValuePair<long, Plant> kvp in m_sdPlants)
            {
                if (kvp.Value.IsNameDuplicated(eqName))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Searches each plant's own Equipments map rather than the flat Equipment map, stopping at
        /// the first plant that holds the ID.
        /// </summary>
        public bool IsEquipmentIDExisted(long eqID)
        {
            foreach (KeyValuePair<long, Plant> kvp in m_sdPlants)
            {
                if (kvp.Value.Equipments.ContainsKey(eqID))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool GEquipmentModifiedInProject(long equipment_id, long facility_id)
        {
            return true;
        }


        public static bool RenameEquipmentInProject(long equipmentID, string equipmentName)
        {
            return true;
        }

        /// <summary>
        ///     Check whether the equipment is defined
        ///
        ///     Prerequisite :
        ///         Input arguments != null
        /// </summary>
        /// <param name="te">Input Equipment Class</param>
        /// <returns>
        ///     true :  equipmentType is defined in some equipments
        ///     false : equipmentType is not defined in some equipments
        /// </returns>
        public bool IsEquipmentDefindInEquipClass(TypeEquipment te)
        {
            // Answered from the database by class ID, not from the cached plants.
            EquipmentDataManager edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;

            return edMgr.IsEquipmentDefindInEquipClass(te.EquipmentClassID);
        }

        /// <summary>
        /// Also answered from the database at this project's equipment path, not from the cache.
        /// </summary>
        public bool IsEquipmentPropertyInUsed(long propID)
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;
            return edMgr.IsEquipmentPropertyInUsed(propID);
        }

        public List<EqMaterialOfConstruction> GetMaterialOfConstruction()
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = m_prj.Locations.FullPathEquipment;
            return edMgr.GetMaterialOfConstruction();
        }

        public bool IsEquipmentPropertyInClassInUse(
            TypeEquipment equipmentType,
            TypeEquipmentProperty tep,
            out Equipment eq)
        {
            // eq is cleared first, so a null tep returns false with eq null. Otherwise eq is set
            // by the plant checks, and the first plant that reports use ends the search with true.
            eq = null;
            if (tep == null)
            {
                return false;
            }

            foreach (KeyValuePair<long, Plant> kvp in m_sdPlants)
            {
                if (kvp.Value.IsEquipmentPropertyInClassInUse(equipmentType, tep, out eq))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes from the database first, then removes each ID from the flat Equipment map. IDs
        /// not in the map are ignored by SortedDictionary.Remove.
        /// </summary>
        public void RemoveEquipments(List<Equipment> deleteList)
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = Project.Locations.FullPathEquipment;

            edMgr.DeleteEquipments(deleteList);

            foreach (Equipment eq in deleteList)
            {
                Equipment.Remove(eq.EquipmentID);
            }
        }

        /// <summary>
        /// Inserts into the database, then stores each item in the flat map by EquipmentID,
        /// replacing any entry with the same ID.
        /// </summary>
        public void AddEquipments(List<Equipment> addList)
        {
            var edMgr = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edMgr.DBPath = Project.Locations.FullPathEquipment;

            edMgr.InsertEquipments(addList);

            foreach (Equipment eq in addList)
            {
                Equipment[eq.EquipmentID] = eq;
            }
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Rebuilds the merged choice, property, category and class tables in the same order as the
        /// constructor. It uses the static built-in tables as they are and loads only the custom
        /// parts again.
        /// </summary>
        private void ReloadEquipmentClass()
        {
            EquipmentDataManager edm = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            edm.DBPath = m_prj.Locations.FullPathEquipment;

            // Built-in and custom keys must not collide. Add throws on a duplicate key, which
            // would leave these tables partly filled.
            m_sdPropertyChoices.Clear();
            foreach (KeyValuePair<long, List<string>> kvp in m_sdBPPropertyChoices)
            {
                m_sdPropertyChoices.Add(kvp.Key, kvp.Value);
            }

            SortedDictionary<long, List<string>> dictCustomPropertyChoices =
                edm.LoadCustomPropertyChoices();
            foreach (KeyValuePair<long, List<string>> kvp in dictCustomPropertyChoices)
            {
                m_sdPropertyChoices.Add(kvp.Key, kvp.Value);
            }

            m_sdTypeEquipmentProperty.Clear();
            foreach (KeyValuePair<long, TypeEquipmentProperty> kvp in m_sdBPTypeEquipmentProperty)
            {
                m_sdTypeEquipmentProperty.Add(kvp.Key, kvp.Value);
            }

            SortedDictionary<long, TypeEquipmentProperty> dictTypeCustomEquipmentProperty =
                edm.LoadCustomTypeEquipmentProperty(m_sdPropertyChoices);
            foreach (KeyValuePair<long, TypeEquipmentProperty> kvp in dictTypeCustomEquipmentProperty)
            {
                m_sdTypeEquipmentProperty.Add(kvp.Key, kvp.Value);
            }

            m_sdTypeEquipmentCategories.Clear();
            foreach (KeyValuePair<long, List<string>> kvp in m_sdBPTypeEquipmentCategories)
            {
                m_sdTypeEquipmentCategories.Add(kvp.Key, kvp.Value);
            }

            SortedDictionary<long, List<string>> dictTypeEquipmentCategories =
                edm.LoadCustomTypeEquipmentDropDown();
            foreach (KeyValuePair<long, List<string>> kvp in dictTypeEquipmentCategories)
            {
                m_sdTypeEquipmentCategories.Add(kvp.Key, kvp.Value);
            }

            m_sdTypeEquipment.Clear();
            foreach (KeyValuePair<long, TypeEquipment> kvp in m_sdBPTypeEquipment)
            {
                m_sdTypeEquipment.Add(kvp.Key, kvp.Value);
            }

            SortedDictionary<long, TypeEquipment> dictCustomTypeEqupment = edm.LoadCustomTypeEquipment(
                m_sdTypeEquipmentProperty,
                m_sdTypeEquipmentCategories);
            foreach (KeyValuePair<long, TypeEquipment> kvp in dictCustomTypeEqupment)
            {
                m_sdTypeEquipment.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Points each equipment's EquipmentClass at the current class object for its
        /// EquipmentClassID. Equipment whose ID is not in TypeEquipments keeps its old reference.
        /// Both the flat map and every plant's map are walked, so objects found only through a
        /// plant are updated as well.
        /// </summary>
        private void UpdateEquipmentClassReference()
        {
            foreach (Equipment eq in m_sdEquipment.Values)
            {
                long classID = eq.EquipmentClassID;
                if (m_sdTypeEquipment.ContainsKey(classID))
                {
                    eq.EquipmentClass = m_sdTypeEquipment[classID];
                }
            }

            foreach (Plant p in m_sdPlants.Values)
            {
                foreach (Equipment eq in p.Equipments.Values)
                {
                    long classID = eq.EquipmentClassID;
                    if (m_sdTypeEquipment.ContainsKey(classID))
                    {
                        eq.EquipmentClass = m_sdTypeEquipment[classID];
                    }
                }
            }
        }

        /// <summary>
        /// Adds only TypeCustomEquipmentProperty entries whose key is not yet in the merged
        /// property table. An existing key keeps its current object, so a property with a key
        /// already present is not replaced. A null list does nothing.
        /// </summary>
        private void UpdateCustomEuipmentPropertyType(
            List<TypeEquipment> equipmentTypeList)
        {
            if (equipmentTypeList == null)
            {
                return;
            }

            foreach (TypeEquipment te in equipmentTypeList)
            {
                foreach (var kvp in te.Properties)
                {
                    if ((kvp.Value is TypeCustomEquipmentProperty)
                        && !m_sdTypeEquipmentProperty.ContainsKey(kvp.Key))
                    {
                        m_sdTypeEquipmentProperty.Add(kvp.Key, kvp.Value);
                    }
                }
            }
        }

        #endregion Utilities
    }
}
