/*
 * Caches one Plant per pair of project locations and plant ID, and each Plant holds its equipment
 * as loaded from the equipment database through the shared EquipmentDataManager singleton. Edits
 * are staged rather than written at once. Adds and removals set Status on items in m_sdEquipment,
 * while imports and replacements wait in two queues. SubmitEquipment applies the queues in memory,
 * pushes deletes, inserts, updates and replacements to storage, then resets every status;
 * RevertChange throws the staged work away and reloads. A lazily built map of lowercased filter
 * names to display-string/ID lists is kept in step on submit. Each data-manager call first sets
 * DBPath, because the manager is shared by all plants.
 */
using System;
using System.Collections.Generic;

using BelneLia.BatchPlus.Operations;
using BelneLia.BatchPlus.Types;
using BelneLia.BatchPlus.Utility;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// Plant
    /// </summary>
    public class Plant
    {
        /// <summary>
        /// Sort key for the plant cache: keys order by project locations first and by plant ID
        /// second, so two plants of the same project sort by ID.
        /// </summary>
        private class PlantKey : IComparable
        {
            BelneLia.BatchPlus.Operations.Configuration.ABPDProjectNamesLocations m_prjLocations = null;
            long m_plantID;

            public PlantKey(BelneLia.BatchPlus.Operations.Configuration.ABPDProjectNamesLocations prjLocations, long plantID) 
            {
                m_prjLocations = prjLocations;
                m_plantID = plantID;
            }

            #region IComparable 成员

            /// <summary>
            /// Throws ArgumentException when obj is null or not a PlantKey. Example: equal
            /// locations with IDs 3 and 7 make the first test fail, so the second returns
            /// 3.CompareTo(7), a negative value; different locations return the locations
            /// comparison whatever the IDs.
            /// </summary>
            public int CompareTo(object obj)
            {
                PlantKey comparedTo = obj as PlantKey;
                if (comparedTo == null)
                    throw new ArgumentException();
                if (m_prjLocations.CompareTo(comparedTo.m_prjLocations).Equals(0)
                 && m_plantID == comparedTo.m_plantID)
                    return 0;
                if (m_prjLocations.CompareTo(comparedTo.m_prjLocations).Equals(0))
                    return m_plantID.CompareTo(comparedTo.m_plantID);
                return m_prjLocations.CompareTo(comparedTo.m_prjLocations);
            }

            #endregion
        }

        /// <summary>
        /// Static cache shared by every caller; entries live until ClearPlant empties it.
        /// </summary>
        static private SortedDictionary<PlantKey, Plant> s_Plants = new SortedDictionary<PlantKey, Plant>();

        /// <summary>
        /// Upper bound on the number of draws CreateNewID makes before giving up on finding an
        /// unused ID.
        /// </summary>
        private const int MAX_COUNT = 1000;

        /// <summary>
        /// Construction, which loads the plant's equipment from the database, happens only on the
        /// first request for a key. Later calls with the same locations and plant ID return that
        /// instance, still bound to the EquipmentManager it was created with.
        /// </summary>
        static public Plant GetPlant(EquipmentManager eqm, ProjectPlant pp)
        {
            Plant plant = null;
            PlantKey plKey = new PlantKey(eqm.Project.Locations, pp.PlantID);

            if (s_Plants.ContainsKey(plKey)) 
                plant = s_Plants[plKey];
            else
            {
                plant = new Plant(eqm, pp);
                s_Plants.Add(plKey, plant);
            }
            return plant;
        }

        /// <summary>
        /// Draws IDs from UniqueID.GetUniqueEquipmentID until one is absent from the Equipments
        /// keys of every cached plant, or until MAX_COUNT draws are made. Items still waiting in
        /// the import or replace queues are not in those keys. Every path returns true, and id
        /// holds the last ID drawn.
        /// </summary>
        static public bool CreateNewID(out long id)
        {
            id = -1;
            int count = 0;
            //stop when out of id range
            bool isDuplicated = false;
            // Example: the first draw is already a key in some plant, so isDuplicated is true and
            // count becomes 1, and the loop draws again. It stops at the first free ID or when
            // count reaches 1000.
            do
            {
                isDuplicated = false;
                id = UniqueID.GetUniqueEquipmentID();
                foreach(Plant pp in s_Plants.Values)
                {
                    // The break ends the scan at the first plant holding the ID; the other plants
                    // need not be checked.
                    isDuplicated |=  pp.Equipments.ContainsKey(id);
                    if(isDuplicated)
                        break;
                }
                count++;
            }
            while(count < MAX_COUNT && isDuplicated);

            return true;
        }

        /// <summary>
        /// Same scan as inside CreateNewID, for an ID the caller already has: true when any cached
        /// plant's Equipments contains it.
        /// </summary>
        static public bool IsDuplicated(long id)
        {
            bool isDuplicated = false;
            foreach (Plant pp in s_Plants.Values)
            {
                if (pp.Equipments.ContainsKey(id))
                {
                    isDuplicated = true;
                    break;
                }
            }
            return isDuplicated;
        }

        /// <summary>
        /// Drops every cached plant. The next GetPlant reloads from the database, and staged edits
        /// held by the dropped instances are no longer reachable through the cache.
        /// </summary>
        static public void ClearPlant()
        {
            s_Plants.Clear();
        }

        /// <summary>
        /// Plant
        /// </summary>
        private Plant(EquipmentManager eqm, ProjectPlant pp)
        {
            // Loads every equipment of this plant. Import projects use
            // LoadAllEquipmentsNecessaryData; others use LoadAllEquipments together with the
            // manager's type properties.
            m_eqmManager = eqm;
            m_prjPlant = pp;
            EquipmentDataManager bankManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            // DBPath is set before loading because the singleton may last have pointed at another
            // project's database.
            bankManager.DBPath = m_eqmManager.Project.Locations.FullPathEquipment;
            if (m_eqmManager.Project.IsForImport)
                m_sdEquipment = bankManager.LoadAllEquipmentsNecessaryData(m_prjPlant.PlantID);
            else
                m_sdEquipment = bankManager.LoadAllEquipments(m_prjPlant.PlantID,m_eqmManager.TypeEquipmentProperties);
            // Links each loaded item to its class object by EquipmentClassID. Items whose class ID
            // is not found, or maps to null, keep whatever EquipmentClass they were loaded with.
            foreach (Equipment eq in m_sdEquipment.Values)
            {
                TypeEquipment typeEq = null;
                if ((m_eqmManager.TypeEquipments.TryGetValue(eq.EquipmentClassID,out typeEq))&&(typeEq!=null))
                {
                    eq.EquipmentClass = typeEq;
                }
            }
        }

        private ProjectPlant m_prjPlant = null;
        private EquipmentManager m_eqmManager = null;
        /// <summary>
        /// Keyed by EquipmentID; holds loaded items plus those added through AddEquipment or
        /// imported on submit. Status marks pending insert, delete or update. The constructor
        /// replaces this initial instance with the loaded dictionary.
        /// </summary>
        private SortedDictionary<long, Equipment> m_sdEquipment = new SortedDictionary<long, Equipment>();
        /// <summary>
        /// Pending replacements, each pairing a source equipment from another bank with the local
        /// equipment it will take over.
        /// </summary>
        private List<EquipmentReplace> equipmentReplaceList = new List<EquipmentReplace>();
        /// <summary>
        /// Pending imports; their equipment does not enter m_sdEquipment until SubmitEquipment.
        /// </summary>
        private List<EquipmentImport> equipmentImportList = new List<EquipmentImport>();
        /// <summary>
        /// IDs whose properties FillAllProperties has already filled, so later calls skip them.
        /// </summary>
        private List<long> loadedEquipmentList = new List<long>();
        /// <summary>
        /// Returns the live dictionary, not a copy, so callers' changes act on this plant directly.
        /// </summary>
        public SortedDictionary<long, Equipment> Equipments
        {
            get { return m_sdEquipment; }
        }
        public ProjectPlant ProjectPlant
        {
            get { return m_prjPlant; }
        }

        /// <summary>
        /// Maps a lowercased filter name to a list of display string to equipment ID text, both
        /// keyed with SortHelper.StringComparer. An empty map means it has not been built yet (see
        /// GetEquipmentList).
        /// </summary>
        SortedDictionary<string, SortedDictionary<string, string>> m_filteredList = new SortedDictionary<string, SortedDictionary<string, string>>(SortHelper.StringComparer);
        /// <summary>
        /// Rebuilds every bucket from all items in m_sdEquipment, whatever their Status.
        /// </summary>
        private void ConstructFilteredList()
        {
            m_filteredList.Clear();
            foreach (KeyValuePair<long, Equipment> keyPair in m_sdEquipment)
            {
                PutIntoFilteredList(keyPair.Value);
            }
        }

        /// <summary>
        /// A null or empty list is a no-op.
        /// </summary>
        private void PutIntoFilteredList(List<Equipment> equipmentList)
        {
            if (equipmentList == null || equipmentList.Count == 0)
                return;
            foreach(Equipment eq in equipmentList)
                PutIntoFilteredList(eq);
        }

        /// <summary>
        /// One item can land in several buckets: measure, misc, and one per category of its type.
        /// IsMeasureEquipment's test is IsMiscEquipment's plus a ProcessType check, so every
        /// measure item is also a misc item. When the type maps to null, the return skips only the
        /// category buckets; the measure and misc checks have already run.
        /// </summary>
        private void PutIntoFilteredList(Equipment eq)
        {
            if (IsMeasureEquipment(eq))
            {
                PutIntoFilteredList(s_Filter_Measuer, eq);
            }
            if (IsMiscEquipment(eq))
            {
                PutIntoFilteredList(s_Filter_Misc, eq);
            }
            TypeEquipment type = null;
            if (m_eqmManager.TypeEquipments.TryGetValue(eq.EquipmentClassID,out type))
            {
                if (type == null)
                    return;
                foreach (string filter in type.EquipmentCategories)
                {
                    PutIntoFilteredList(filter, eq);
                }
            }
        }

        /// <summary>
        /// Bucket names, already lowercase, so they match keys after PutIntoFilteredList lowercases
        /// the filter.
        /// </summary>
        private static string s_Filter_Measuer = "measureequipment";
        private static string s_Filter_Misc = "miscequipment";
        /// <summary>
        /// Matches by the string form of each ID against bucket values, as the buckets store IDs as
        /// text. Keys are gathered first and removed afterwards, because removing from a
        /// SortedDictionary while enumerating it throws InvalidOperationException.
        /// </summary>
        private void RemoveFromFilteredList(List<long> eqIDList)
        {
            List<string> eqIDListString = new List<string>();
            foreach (long eqid in eqIDList)
                eqIDListString.Add(eqid.ToString());
            foreach (KeyValuePair<string, SortedDictionary<string, string>> keyPair in m_filteredList)
            {
                List<string> keyList = new List<string>();
                foreach (KeyValuePair<string, string> pairKey in keyPair.Value)
                {
                    if (eqIDListString.Contains(pairKey.Value))
                        keyList.Add(pairKey.Key);
                }
                foreach (string key in keyList)
                {
                    keyPair.Value.Remove(key);
                }
            }
        }

        /// <summary>
        /// Lowercasing makes "InventoryLocationList" and "inventorylocationlist" share one bucket;
        /// a missing bucket is created on demand.
        /// </summary>
        private void PutIntoFilteredList(string filter, Equipment eq)
        {
            filter = filter.ToLower();
            if (!(m_filteredList.ContainsKey(filter)))
            {
                m_filteredList.Add(filter, new SortedDictionary<string, string>(SortHelper.StringComparer));
            }
            SortedDictionary<string, string> lst = m_filteredList[filter];

            string eqNumber = "";
            string eqUOM = "";
            string bannerifeq = "";
            string alias = "";
            EquipmentProperty eProp = null;
            // The property keyed 1 supplies both eqNumber and eqUOM; keys 65 and 88 feed alias and
            // bannerifeq. A missing or null property leaves its field empty.
            if (eq.Properties.TryGetValue(1L, out eProp))
            {
                if (eProp != null)
                {
                    eqNumber = eProp.Value;
                    eqUOM = eProp.UOM;
                }
            }

            eProp = null;
            if (eq.Properties.TryGetValue(65L, out eProp))
            {
                if (eProp != null)
                    alias = eProp.Value;
            }

            eProp = null;
            if (eq.Properties.TryGetValue(88L, out eProp))
            {
                if (eProp != null)
                    bannerifeq = eProp.Value;
            }
            // Example: name "T1", property 1 with value "5" and UOM "m3", no property 88, property
            // 65 "A" gives "T1;5;m3;;A". The field order is name, number, UOM, bannerifeq, alias.
            string displayname =  eq.EquipmentName + ";" + eqNumber + ";" + eqUOM + ";" + bannerifeq + ";" + alias;
            // Two items with the same display string share one key; the later one overwrites the
            // stored ID.
            if (!lst.ContainsKey(displayname))
                lst.Add(displayname, eq.EquipmentID.ToString());
            else
                lst[displayname] = eq.EquipmentID.ToString();
        }

        /// <summary>
        /// True only when the class ID is found with a non-null type whose ProcessType is not
        /// Equipment and whose categories include neither "InventoryLocationList" nor
        /// "VaporInventoryList". An unknown class gives false.
        /// </summary>
        private bool IsMeasureEquipment(Equipment eq)
        {
            TypeEquipment type = null;
            if (m_eqmManager.TypeEquipments.TryGetValue(eq.EquipmentClassID, out type))
            {
                if (type == null)
                    return false;
                if (
                       (type.ProcessType != TypeEquipmentProcess.Equipment) &&
                       (!type.EquipmentCategories.Contains("InventoryLocationList"))
                     && (!type.EquipmentCategories.Contains("VaporInventoryList"))
                   )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same category test as IsMeasureEquipment without the ProcessType condition.
        /// </summary>
        private bool IsMiscEquipment(Equipment eq)
        {
            TypeEquipment type = null;
            if (m_eqmManager.TypeEquipments.TryGetValue(eq.EquipmentClassID, out type))
            {
                if (type == null)
                    return false;
                if (
                       (!type.EquipmentCategories.Contains("InventoryLocationList"))
                     && (!type.EquipmentCategories.Contains("VaporInventoryList")) 
                   )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Three cases. If the bucket exists, it is returned. If other buckets exist, an empty
        /// bucket is stored and returned, and later PutIntoFilteredList calls fill that same
        /// object. If the map is empty it is built first; a filter still absent then gets a new
        /// empty dictionary that is not stored. A null filter throws NullReferenceException from
        /// ToLower.
        /// </summary>
        public SortedDictionary<string, string> GetEquipmentList(string filter)
        {
            filter = filter.ToLower();
            if (m_filteredList.ContainsKey(filter))
                return m_filteredList[filter];
            else if (m_filteredList.Count != 0)
            {
                m_filteredList.Add(filter, new SortedDictionary<string, string>(SortHelper.StringComparer));
                return m_filteredList[filter];
            }
            else
            {
                ConstructFilteredList();
                if (m_filteredList.ContainsKey(filter))
                    return m_filteredList[filter];
            }
            return new SortedDictionary<string,string>(SortHelper.StringComparer);
        }

        /// <summary>
        /// Unlike ImportEquipment, the item goes straight into m_sdEquipment, marked ToInsert. If a
        /// different object already holds its ID, it is given a new ID from CreateNewID. Adding the
        /// same object again only marks it ToInsert again. Returns false only for null; filter
        /// buckets are not updated until submit.
        /// </summary>
        public bool AddEquipment(Equipment equipment)
        {
            if (equipment == null)
                return false;
            //PersistenceStatus property
            equipment.PlantID = m_prjPlant.PlantID;
            equipment.Status = PersistenceStatus.ToInsert;
            if (m_sdEquipment.ContainsKey(equipment.EquipmentID) && !ReferenceEquals(m_sdEquipment[equipment.EquipmentID], equipment))
            {
                long newEqID = -1;
                CreateNewID(out newEqID);
                equipment.EquipmentID = newEqID;
            }
            m_sdEquipment[equipment.EquipmentID] = equipment;            
            return true;
        }

        /// <summary>
        /// Marks every item in the dictionary ToDelete, including ones added by AddEquipment, and
        /// empties both queues. Replaced local items stay ToDelete.
        /// </summary>
        public bool RemoveAllEquipment()
        {
            foreach (KeyValuePair<long,Equipment> keyPair in Equipments)
            {
                keyPair.Value.Status = PersistenceStatus.ToDelete;
            }
            equipmentImportList.Clear();
            equipmentReplaceList.Clear();
            return true;
        }

        /// <summary>
        /// Short-circuit order: a queued import with the same name is dropped first; otherwise a
        /// queued replacement; otherwise the local item with the same ID is marked ToDelete. Only
        /// the first step that succeeds takes effect. Queue matches compare names
        /// case-insensitively.
        /// </summary>
        public bool RemoveEquipment(Equipment equipment)
        {
            if (equipment == null)
                return false;
            return RemoveFromAddList(equipment)
                || RemoveFromReplaceList(equipment)
                || RemoveMaterialFromLocalProject(equipment);
        }

        /// <summary>
        /// False for an ID not in the dictionary.
        /// </summary>
        public bool RemoveEquipment(long equipmentID)
        {
            if (!(m_sdEquipment.ContainsKey(equipmentID)))
                return false;
            return RemoveEquipment(m_sdEquipment[equipmentID]);
        }

        /// <summary>
        /// Queues the source with no check for an existing name; the plant ID is set now, and the
        /// item joins the dictionary only on submit. oldName is passed to the EquipmentImport
        /// constructor.
        /// </summary>
        public void ImportEquipment(Equipment sourceEquipment, EquipmentDataBank sourceBank, string oldName)
        {
            if (sourceEquipment == null || sourceBank == null)
                return;
            sourceEquipment.PlantID = m_prjPlant.PlantID;

            EquipmentImport eqImport = new EquipmentImport(sourceEquipment, sourceBank,oldName);
            equipmentImportList.Add(eqImport);
        }

        public void ImportEquipment(Equipment sourceEquipment, EquipmentDataBank sourceBank)
        {
            if (sourceEquipment == null || sourceBank == null)
                return;
            sourceEquipment.PlantID = m_prjPlant.PlantID;

            EquipmentImport eqImport = new EquipmentImport(sourceEquipment, sourceBank);
            equipmentImportList.Add(eqImport);
        }

        /// <summary>
        /// If the source's name is already queued as an import, that import is replaced by a fresh
        /// one from sourceBank and localEquipment is ignored. If a replacement with that source
        /// name is queued, its original local target is kept and only the source changes. Otherwise
        /// a new replacement targets localEquipment, which is marked ToDelete. Indexing
        /// m_sdEquipment throws KeyNotFoundException when the target's ID is absent.
        /// </summary>
        public void ReplaceEquipment(Equipment sourceEquipment, EquipmentDataBank sourceBank, Equipment localEquipment)
        {
            if (sourceEquipment == null || sourceBank == null || localEquipment == null)
                return;
            sourceEquipment.PlantID = m_prjPlant.PlantID;
            if (RemoveFromAddList(sourceEquipment))
            {
                EquipmentImport eqImport = new EquipmentImport(sourceEquipment, sourceBank);
                equipmentImportList.Add(eqImport);
                return;
            }
            EquipmentReplace eqReplace = FindReplaceItem(sourceEquipment.EquipmentName);
            if (eqReplace != null)
            {
                // Keeps the target first chosen, so repeated replacements of one source still take
                // over the same local item.
                Equipment lastLocalEquipment = eqReplace.LocalEquipment;
                equipmentReplaceList.Remove(eqReplace);
                eqReplace = new EquipmentReplace(sourceEquipment, sourceBank, lastLocalEquipment);
                equipmentReplaceList.Add(eqReplace);
                m_sdEquipment[lastLocalEquipment.EquipmentID].Status = PersistenceStatus.ToDelete;
                return;
            }
            eqReplace = new EquipmentReplace(sourceEquipment, sourceBank, localEquipment);
            equipmentReplaceList.Add(eqReplace);
            m_sdEquipment[localEquipment.EquipmentID].Status = PersistenceStatus.ToDelete;
        }
        
        #region list
        /// <summary>
        /// Staged view: local items not marked ToDelete, then queued import sources, then
        /// replacement sources. Replacement targets are ToDelete, so their sources stand in their
        /// place.
        /// </summary>
        public List<Equipment> GetAllEquipmentList()
        {
            List<Equipment> eqList = new List<Equipment>();
            foreach (Equipment eq in m_sdEquipment.Values)
            {
                if (eq.Status == PersistenceStatus.ToDelete)
                    continue;
                eqList.Add(eq);
            }
            foreach (EquipmentImport eqImport in equipmentImportList)
            {
                eqList.Add(eqImport.SourceEquipment);
            }
            foreach (EquipmentReplace eqReplace in equipmentReplaceList)
            {
                eqList.Add(eqReplace.SourceEquipment);
            }
            return eqList;
        }

        /// <summary>
        /// EquipmentDataBank must be non-null
        /// </summary>
        /// <param name="sourceBank">return null if equipment comes from local project</param>
        public Equipment FindEquipment(string equipmentName,out EquipmentDataBank sourceBank)
        {
            // Searches pending replacements, then pending imports, then local items not marked
            // ToDelete, all by case-insensitive name. sourceBank is set only for a queued match.
            // Assigning an EquipmentReplace to an EquipmentImport variable relies on
            // EquipmentReplace deriving from EquipmentImport.
            sourceBank = null;
            Equipment eq = null;
            //find equipment
            EquipmentImport eqImport = FindReplaceItem(equipmentName);
            if (eqImport == null)
                eqImport = FindImportItem(equipmentName);
            if (eqImport != null)
            {
                sourceBank = eqImport.SourceBank;
                eq = eqImport.SourceEquipment;
            }
            else
                eq = FindLocalEquipment(equipmentName);
            return eq;
        }

        /// <summary>
        /// Same search with the source bank discarded.
        /// </summary>
        public Equipment FindEquipment(string equipmentName)
        {
            EquipmentDataBank sourceBank = null;
            return FindEquipment(equipmentName,out sourceBank);
        }

        /// <summary>
        /// True when any staged or live, not-deleted item has this name, ignoring case.
        /// </summary>
        public bool IsNameDuplicated(string eqName)
        {
            return FindEquipment(eqName)!= null;
        }
        /// <summary>
        /// Unlike FindEquipment, this looks only at m_sdEquipment and uses String.Compare without
        /// ignoreCase, so it is case-sensitive. It includes items marked ToDelete and returns the
        /// first match in ID order; eqID stays -1 when nothing matches.
        /// </summary>
        public bool GetEquipmentID(string eqName,out long eqID)
        {
            eqID = -1;
            bool found = false;
            foreach (KeyValuePair<long,Equipment> keyPair in m_sdEquipment)
            {
                if (String.Compare(keyPair.Value.EquipmentName, eqName) == 0)
                {
                    eqID = keyPair.Key;
                    found = true;
                    break;
                }
            }           
            return found;
        }

        /// <summary>
        /// Returns the first item, in ID order and of any Status, whose class is equipmentType and
        /// that has a non-null property with tep's PropertyID. Queued imports and replacements are
        /// not searched.
        /// </summary>
        public bool IsEquipmentPropertyInClassInUse(TypeEquipment equipmentType, TypeEquipmentProperty tep, out Equipment eq)
        {
            eq = null;

            foreach (KeyValuePair<long, Equipment> keyPair in m_sdEquipment)
            {
                if (keyPair.Value.EquipmentClassID == equipmentType.EquipmentClassID)
                {
                    foreach (KeyValuePair<long, EquipmentProperty> pairKey in keyPair.Value.Properties)
                    {
                        if (pairKey.Value != null && pairKey.Value.Property.PropertyID == tep.PropertyID)
                        {
                            eq = keyPair.Value;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Linear search returning the first entry in queue order whose source name matches,
        /// ignoring case.
        /// </summary>
        private EquipmentReplace FindReplaceItem(string equipmentName)
        {
            EquipmentReplace found = null;
            foreach (EquipmentReplace eqReplace in equipmentReplaceList)
            {
                if (String.Compare(eqReplace.SourceEquipment.EquipmentName, equipmentName, true) == 0)
                {
                    found = eqReplace;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Same search over the import queue.
        /// </summary>
        private EquipmentImport FindImportItem(string equipmentName)
        {
            EquipmentImport found = null;
            foreach (EquipmentImport eqImport in equipmentImportList)
            {
                if (String.Compare(eqImport.SourceEquipment.EquipmentName, equipmentName, true) == 0)
                {
                    found = eqImport;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Case-insensitive search that skips items marked ToDelete; the first match in ID order
        /// wins.
        /// </summary>
        private Equipment FindLocalEquipment(string equipmentName)
        {
            Equipment found = null;
            foreach (Equipment eq in m_sdEquipment.Values)
            {
                if (eq.Status != PersistenceStatus.ToDelete && String.Compare(eq.EquipmentName, equipmentName, true) == 0)
                {
                    found = eq;
                    break;
                }
            }
            return found;
        }
        #endregion

        #region Remove
        /// <summary>
        /// Drops the queued replacement. Its local target stays or becomes ToDelete, so the source
        /// and the local item both disappear. Returns true only if the target is still in the
        /// dictionary. Otherwise the entry is still dropped but false is returned, and
        /// RemoveEquipment goes on to RemoveMaterialFromLocalProject.
        /// </summary>
        private bool RemoveFromReplaceList(Equipment equipment)
        {
            if (equipment == null)
                return false;
            bool removed = false;
            EquipmentReplace eqReplace = FindReplaceItem(equipment.EquipmentName);
            if (eqReplace != null)
            {
                if (m_sdEquipment.ContainsKey(eqReplace.LocalEquipment.EquipmentID))
                {
                    m_sdEquipment[eqReplace.LocalEquipment.EquipmentID].Status = PersistenceStatus.ToDelete;
                    removed = true;
                }
                equipmentReplaceList.Remove(eqReplace);
            }
            return removed;
        }

        /// <summary>
        /// Removes the first queued import whose source has the same name, ignoring case.
        /// </summary>
        private bool RemoveFromAddList(Equipment equipment)
        {
            if (equipment == null)
                return false;
            bool removed = false;
            EquipmentImport eqImport = FindImportItem(equipment.EquipmentName);
            if (eqImport != null)
            {
                equipmentImportList.Remove(eqImport);
                removed = true;
            }
            return removed;
        }

        /// <summary>
        /// Marks by ID only. The callers have already rejected null.
        /// </summary>
        private bool RemoveMaterialFromLocalProject(Equipment equipment)
        {
            bool removed = false;
            if (m_sdEquipment.ContainsKey(equipment.EquipmentID))
            {
                m_sdEquipment[equipment.EquipmentID].Status = PersistenceStatus.ToDelete;
                removed = true;
            }
            return removed;
        }
        #endregion

        #region Change and Submit
        /// <summary>
        /// First step of SubmitEquipment. Each import registers its class as a custom type if the
        /// project lacks it, keeps its ID unless a cached plant already uses it, and enters the
        /// dictionary as ToInsert. Because entries are added as the loop runs, two imports carrying
        /// ID 40 give the second a fresh ID. Replacement sources are not inserted here.
        /// </summary>
        private void ImportEquipmentInMemory()
        {
            long newID = -1;
            foreach (EquipmentImport eqImport in equipmentImportList)
            {
                Equipment sourceEq = eqImport.SourceEquipment;
                if (m_eqmManager.FindLocalEquipmentClass(sourceEq.EquipmentClass) == null)
                    m_eqmManager.AddCustomTypeEquipment(sourceEq.EquipmentClass);
                newID = sourceEq.EquipmentID;
                if (IsDuplicated(newID))
                    CreateNewID(out newID);
                sourceEq.EquipmentID = newID;
                m_sdEquipment[newID] = eqImport.SourceEquipment;
                m_sdEquipment[newID].Status = PersistenceStatus.ToInsert;
                if (eqImport.SourceEquipment.EquipmentServerInfo != null)
                    eqImport.SourceEquipment.EquipmentServerInfo.BPEquipmentID = newID;
            }
            foreach (EquipmentReplace eqReplace in equipmentReplaceList)
            {
                Equipment sourceEq = eqReplace.SourceEquipment;
                if (m_eqmManager.FindLocalEquipmentClass(sourceEq.EquipmentClass) == null)
                    m_eqmManager.AddCustomTypeEquipment(sourceEq.EquipmentClass);
                // The source takes the target's ID so that SubmitEquipment can put it in the
                // target's slot after the storage replace.
                newID = eqReplace.LocalEquipment.EquipmentID;
                sourceEq.EquipmentID = newID;
                // The source also takes the local name. SubmitEquipment's FindReplaceItem then
                // matches the ToDelete target by name and leaves it out of the delete list.
                eqReplace.SourceEquipment.EquipmentName = eqReplace.LocalEquipment.EquipmentName;
                if (eqReplace.SourceEquipment.EquipmentServerInfo != null)
                    eqReplace.SourceEquipment.EquipmentServerInfo.BPEquipmentID = newID;
            }
        }

        public bool SubmitEquipment()
        {
            List<Equipment> lstToInsert = new List<Equipment>();
            List<Equipment> lstToDelete = new List<Equipment>();
            List<long> lstToDeleteID = new List<long>();
            List<Equipment> lstToUpdate = new List<Equipment>();

            // Imports must enter m_sdEquipment before the status sort below so they are collected
            // as ToInsert.
            ImportEquipmentInMemory();
            //we should do this before import
            m_eqmManager.SubmitCustomTypeEquipment();
            //launch in memory list
            foreach (Equipment eq in m_sdEquipment.Values)
            {
                // Items with Status None are left out of every list.
                switch (eq.Status)
                {
                    case PersistenceStatus.ToInsert:
                        lstToInsert.Add(eq);
                        break;
                    case PersistenceStatus.ToDelete:
                        // A ToDelete item whose name matches a pending replacement is a replace
                        // target (names were aligned in ImportEquipmentInMemory). It is left to
                        // ReplaceEquipment and is neither deleted nor removed from memory.
                        if (FindReplaceItem(eq.EquipmentName) == null)
                        {
                            lstToDeleteID.Add(eq.EquipmentID);
                            lstToDelete.Add(eq);
                        }
                        break;
                    case PersistenceStatus.ToUpdate:
                        lstToUpdate.Add(eq);
                        break;
                }
            }
            //Last launch all except replaced equipment
            EquipmentDataManager eqDataManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            // Needed by UpdateEquipments and ReplaceEquipment below; removal and insertion go
            // through m_eqmManager.
            eqDataManager.DBPath = m_eqmManager.Project.Locations.FullPathEquipment;
            if (lstToDelete.Count > 0)
            {
                // Buckets drop the deleted IDs before the storage delete runs.
                RemoveFromFilteredList(lstToDeleteID);
                m_eqmManager.RemoveEquipments(lstToDelete);
            }
            List<Equipment> lstNeedPutIntoFilterList = new List<Equipment>();

            // Inserted and updated items are added to buckets only when the map is already built;
            // an unbuilt map is built later, in full, by GetEquipmentList.
            if (lstToInsert.Count > 0)
            {
                m_eqmManager.AddEquipments(lstToInsert);
                lstNeedPutIntoFilterList.AddRange(lstToInsert);
            }
            if (lstToUpdate.Count > 0)
            {
                eqDataManager.UpdateEquipments(lstToUpdate);
                // Updated items leave their buckets and are re-added, so a changed display string
                // replaces the old key instead of sitting beside it.
                RemoveFromFilteredList(lstToUpdate.ConvertAll(e => e.EquipmentID));
                lstNeedPutIntoFilterList.AddRange(lstToUpdate);
            }
            //add or update equipment
            if (m_filteredList.Count > 0)
                PutIntoFilteredList(lstNeedPutIntoFilterList);

            // Receives the whole replace queue, after deletes, inserts and updates have been sent.
            eqDataManager.ReplaceEquipment(equipmentReplaceList);

            //update memory            
            //delete
            foreach (long id in lstToDeleteID)
                m_sdEquipment.Remove(id);
            //replaced equipment
            foreach (EquipmentReplace eqReplace in equipmentReplaceList)
            {
                // In memory, each source object takes its target's slot; its ID already equals the
                // target's.
                long localID = eqReplace.LocalEquipment.EquipmentID;
                m_sdEquipment[localID] = eqReplace.SourceEquipment;
            }
            //in memory equipment
            foreach (KeyValuePair<long, Equipment> keyPair in m_sdEquipment)
            {
                // Every item, including new sources and fresh inserts, ends with Status None, and
                // both queues are emptied; the method returns true on every path shown.
                keyPair.Value.Status = PersistenceStatus.None;
            }
            equipmentImportList.Clear();
            equipmentReplaceList.Clear();
            return true;
        }

        public void RevertChange()
        {
            // Imports never reached the dictionary before submit, so clearing the queue undoes
            // them. Each replacement target is put back with Status None, undoing its ToDelete.
            equipmentImportList.Clear();
            foreach (EquipmentReplace eqReplace in equipmentReplaceList)
            {
                m_sdEquipment[eqReplace.LocalEquipment.EquipmentID] = eqReplace.LocalEquipment;
                m_sdEquipment[eqReplace.LocalEquipment.EquipmentID].Status = PersistenceStatus.None;
            }
            equipmentReplaceList.Clear();

            List<long> removedItems = new List<long>();
            //change equipment status to none
            List<Equipment> reloadedItems = new List<Equipment>();
            // ToInsert items are removed after the loop, since removing during enumeration throws.
            // ToDelete items are reset and reloaded, and ToUpdate items are reloaded. Restored
            // replacement targets are None, so they are skipped.
            foreach (KeyValuePair<long, Equipment> item in m_sdEquipment)
            {
                if (item.Value.Status == PersistenceStatus.None)
                    continue;
                if (item.Value.Status == PersistenceStatus.ToInsert)
                {
                    removedItems.Add(item.Key);
                }
                else if (item.Value.Status == PersistenceStatus.ToDelete)
                {
                    item.Value.Status = PersistenceStatus.None;
                    reloadedItems.Add(item.Value);
                }
                else if (item.Value.Status == PersistenceStatus.ToUpdate)
                {
                    reloadedItems.Add(item.Value);
                }
            }
            foreach (long item in removedItems)
            {
                m_sdEquipment.Remove(item);
            }
            EquipmentDataManager eqDataManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            eqDataManager.DBPath = m_eqmManager.Project.Locations.FullPathEquipment;
            // ReloadEquipment receives the dictionary and type properties along with the items to
            // reload from storage.
            eqDataManager.ReloadEquipment(m_sdEquipment, m_eqmManager.TypeEquipmentProperties,
                reloadedItems);
        }

        /// <summary>
        /// Loads associated equipment, then pool members, resolved against this plant's Equipments.
        /// It returns false at the first failure, so the pool step is not tried after a failed
        /// association load.
        /// </summary>
        public bool LoadEquipmentData(Equipment equip)
        {
            EquipmentDataManager eqDataManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            eqDataManager.DBPath = m_eqmManager.Project.Locations.FullPathEquipment;
            if (!(eqDataManager.LoadAssociatedEquipment(equip,Equipments)))
                return false;
            if (!(eqDataManager.LoadEquipmentInPool(equip, Equipments)))
                return false;
            return true;
        }

        /// <summary>
        /// load common property and actual property
        /// </summary>
        public bool LoadEquipmentDataForImport(Equipment equip,bool isLoadAssociatedAndPool)
        {
            // Loads common properties, then actual properties, then, if asked, associations and
            // pool members. Each failure returns false at once, and effects of steps already done
            // are not undone.
            EquipmentDataManager eqDataManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            eqDataManager.DBPath = m_eqmManager.Project.Locations.FullPathEquipment;
            if (!(eqDataManager.LoadEquipmentCommonProperty(equip)))
                return false;
            if (!(eqDataManager.LoadActualEquipmentProperty(equip,m_eqmManager.TypeEquipmentProperties)))
                return false;
            if (isLoadAssociatedAndPool)
            {
                if (!(eqDataManager.LoadAssociatedEquipment(equip, Equipments)))
                    return false;
                if (!(eqDataManager.LoadEquipmentInPool(equip, Equipments)))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// done with all db path
        /// </summary>
        public bool FillAllProperties(params long[] equipmentIDArray)
        {
            // False only for a null or empty argument. Unknown IDs and null entries are skipped,
            // and everything else returns true, even when no ID is left to fill.
            if (equipmentIDArray == null || equipmentIDArray.Length == 0)
                return false;
            List<long> equipmentIDList = new List<long>();

            foreach (long eqID in equipmentIDArray)
            {
                Equipment eq = null;
                // Each known ID is expanded to the IDs reachable through its associated and pool
                // lists.
                if ((m_sdEquipment.TryGetValue(eqID, out eq)) && (eq != null))
                    AddReloadIDToList(eq, equipmentIDList);
            }
            // Drops IDs already filled. Example: 5 associates 7 and 7 pools 9, with 7 filled
            // before, so [5, 7, 9] becomes [5, 9].
            equipmentIDList.RemoveAll(loadedEquipmentList.Contains);
            
            EquipmentDataManager eqDataManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            eqDataManager.DBPath = m_eqmManager.Project.Locations.FullPathEquipment;
            eqDataManager.FillAllProperties(m_sdEquipment, m_eqmManager.TypeEquipmentProperties, equipmentIDList.ToArray());
            // Recorded after the call, so these IDs are skipped next time.
            loadedEquipmentList.AddRange(equipmentIDList);
            return true;
        }
        #endregion

        #region Relation
        /// <summary>
        /// Depth-first walk over AssociatedEquipment and EquipmentInPool, adding each ID once. The
        /// Contains check before recursing stops cycles: with A and B associated to each other, A
        /// and B are added, then B's link back to A is already present and the walk ends. Null or
        /// empty sublists are skipped.
        /// </summary>
        private void AddReloadIDToList(Equipment equipment, List<long> toList)
        {
            if (equipment == null || toList == null)
                return;
            if (!toList.Contains(equipment.EquipmentID))
                toList.Add(equipment.EquipmentID);
            List<Equipment>[] eqList = new List<Equipment>[]{equipment.AssociatedEquipment,equipment.EquipmentInPool};
            foreach (List<Equipment> eqSubList in eqList)
            {
                if (eqSubList == null || eqSubList.Count == 0)
                    continue;
                foreach (Equipment eq in eqSubList)
                {
                    if (!(toList.Contains(eq.EquipmentID)))
                        AddReloadIDToList(eq, toList);
                }
            }
        }
        #endregion

        #region Relation of equipment in pool
        /// <summary>
        /// Collects local items not marked ToDelete, queued import sources and replacement sources
        /// whose AssociatedEquipment contains the given equipment, using List.Contains. The out
        /// list is never null; the result is true when it has entries.
        /// </summary>
        public bool IsEquipmentRelated(Equipment equipment,out List<Equipment> relatedEquipmentList)
        {
            relatedEquipmentList = new List<Equipment>();
            if (equipment == null)
                return false;
            foreach (Equipment eq in Equipments.Values)
            {
                if (eq.Status != PersistenceStatus.ToDelete)
                {
                    // Local items being replaced are skipped, since their replacement sources are
                    // checked below instead.
                    bool toReplace = false;
                    //if it is to replace the local equipment, it make no sence
                    foreach (EquipmentReplace eqReplace in equipmentReplaceList)
                    {
                        if (ReferenceEquals(eqReplace.LocalEquipment, eq))
                        {
                            toReplace = true;
                            break;
                        }
                    }
                    if (toReplace)
                        continue;
                    if (eq.AssociatedEquipment.Contains(equipment))
                        relatedEquipmentList.Add(eq);
                }
            }
            // Staged sources are checked too, so a relation that exists only in a pending import
            // still counts.
            foreach (EquipmentImport eqImport in equipmentImportList)
            {
                if (eqImport.SourceEquipment.AssociatedEquipment.Contains(equipment))
                {
                    if(!(relatedEquipmentList.Contains(equipment)))
                        relatedEquipmentList.Add(eqImport.SourceEquipment);
                }
            }
            foreach (EquipmentReplace eqReplace in equipmentReplaceList)
            {
                if (eqReplace.SourceEquipment.AssociatedEquipment.Contains(equipment))
                {
                    if (!(relatedEquipmentList.Contains(equipment)))
                        relatedEquipmentList.Add(eqReplace.SourceEquipment);
                }
            }

            return relatedEquipmentList.Count>0;
        }

        /// <summary>
        /// True at the first live or staged pool equipment whose EquipmentInPool contains the given
        /// equipment. Items marked ToDelete and replacement targets are skipped, as in
        /// IsEquipmentRelated.
        /// </summary>
        public bool IsEquipmentPoolRelated(Equipment equipment)
        {
            if (equipment == null)
                return false;
            foreach (Equipment eq in Equipments.Values)
            {
                if (eq.Status != PersistenceStatus.ToDelete)
                {
                    bool toReplace = false;
                    //if it is to replace the local equipment, it make no sence
                    foreach (EquipmentReplace eqReplace in equipmentReplaceList)
                    {
                        if (ReferenceEquals(eqReplace.LocalEquipment, eq))
                        {
                            toReplace = true;
                            break;
                        }
                    }
                    if (toReplace)
                        continue;
                    if (eq.IsEquipmentPool&&eq.EquipmentInPool.Contains(equipment))
                        return true;
                }
            }
            foreach (EquipmentImport eqImport in equipmentImportList)
            {
                if (eqImport.SourceEquipment.IsEquipmentPool && eqImport.SourceEquipment.EquipmentInPool.Contains(equipment))
                    return true;
            }
            foreach (EquipmentReplace eqReplace in equipmentReplaceList)
            {
                if (eqReplace.SourceEquipment.IsEquipmentPool && eqReplace.SourceEquipment.EquipmentInPool.Contains(equipment))
                    return true;
            }

            return false;
        }
        #endregion

        #region equipment server information
        /// <summary>
        /// Forwards to the data manager after pointing it at this project's equipment database; the
        /// result and serverInfo come from that call.
        /// </summary>
        public bool LoadEquipmentServerInfo(long eqID,out EquipmentServerInfo serverInfo)
        {
            EquipmentDataManager eqDataManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            eqDataManager.DBPath = m_eqmManager.Project.Locations.FullPathEquipment;

            return eqDataManager.LoadEquipmentServerInfo(eqID,out serverInfo);
        }
        #endregion

        #region for measure equipment definition

        /// <summary>
        /// Check if the area is used by a specific measurement equipment
        /// </summary>
        /// <param name="id">The id of the area to be checked</param>
        /// <returns>true if the area is used by a specific measurement equipment, false otherwise</returns>
        public bool IsAreaInUsed(long id)
        {
            // Reads property 424 on every loaded item. An item without that property, or with an
            // empty value, is skipped.
            foreach (var ep in m_sdEquipment)
            {
                EquipmentProperty prop = null;
                if (!ep.Value.Properties.TryGetValue(424L, out prop) || prop == null)
                    continue;
                // The value is turned into a number by Convert.ToInt64, so "12" matches id 12,
                // while text that is not numeric throws FormatException.
                object val = prop.Value;
                if (null != val && val.ToString().Length > 0 && Convert.ToInt64(val) == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the building is used by a specific measurement equipment
        /// </summary>
        /// <param name="id">The id of the building to be checked</param>
        /// <returns>true if the building is used by a specific measurement equipment, false otherwise</returns>
        public bool IsBuildingInUsed(long id)
        {
            // Scans every loaded item of any Status for the property keyed 426. Unlike
            // IsAreaInUsed there is no empty-text check, and Convert.ToInt64 throws
            // FormatException for an empty or non-numeric value.
            foreach (var ep in m_sdEquipment)
            {
                EquipmentProperty prop = null;
                if (!ep.Value.Properties.TryGetValue(426L, out prop) || prop == null)
                    continue;
                object val = prop.Value;
                if (null != val && Convert.ToInt64(val) == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if the factory is used by a specific measurement equipment
        /// </summary>
        /// <param name="id">The id of the factory to be checked</param>
        /// <returns>true if the factory is used by a specific measurement equipment, false otherwise</returns>
        public bool IsFactoryInUsed(long id)
        {
            // Same scan as IsBuildingInUsed, reading the property keyed 425; the first matching
            // item returns true.
            foreach (var ep in m_sdEquipment)
            {
                EquipmentProperty prop = null;
                if (!ep.Value.Properties.TryGetValue(425L, out prop) || prop == null)
                    continue;
                object val = prop.Value;
                if (null != val && Convert.ToInt64(val) == id)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
