/*
 * Supplies equipment from two kinds of source behind one abstract base: a user data bank reached
 * through an IDataBank interface, and a catalog database read through the shared
 * EquipmentDataManager. Each source first yields all its equipment with a minimal set of
 * properties, then completes the full property set for chosen IDs on request, remembering
 * completed IDs so none is loaded twice. The user bank loads its list lazily and resolves pool and
 * association links only against that list, so LoadAllEquipments must run before
 * LoadAllProperties; the catalog bank loads its list in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.OleDb;

using BelneLia.BatchPlus.ApplicationABPD;
using BelneLia.BatchPlus.ErrorReporter;
using BelneLia.BatchPlus.Interfaces;
using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// LoadAllEquipments returns the whole list keyed by equipment ID; LoadAllProperties completes
    /// the listed IDs, taking property definitions from sdType.
    /// </summary>
    public abstract class EquipmentDataBank
    {
        public string Name { get; protected set; }

        /// <summary>
        /// The base returns false; of the two banks here only CatalogEquipmentDataBank overrides
        /// it, returning true.
        /// </summary>
        public virtual bool NeedRename()
        {
            return false;
        }

        public abstract SortedDictionary<long, Equipment> LoadAllEquipments();
        public abstract Equipment[] LoadAllProperties(SortedDictionary<long, TypeEquipmentProperty> sdType, params long[] equipmentIDArray);

        public virtual void Initialize() { }
        public virtual void UnInitialize() { }
    }

    public class UserEquipmentDataBank : EquipmentDataBank
    {
        private const int absolute_priority = 1;
        private const int Equipment_Priority = 65;
        private const int user_component_id = 421;
        private const int equipment_class_id = 422;
        private const int name_of_component = 427;
        private const int modified_date_time = 443;
        private const int inclusion_components = 444;
        private const int association_collection = 445;
        private const int abs_assoc_col = 446;
        private const int custom_properties = 447;

        public UserEquipmentDataBank(string name, IDataBank dbInterface)
        {
            Name = name;
            m_DataBankInterface = dbInterface;

            bLoadedAllEquipments = false;
        }

        public override SortedDictionary<long, Equipment> LoadAllEquipments()
        {
            // The flag is set even when the load fails, because LoadAllEquipmentsFromUserComponent
            // reports its own errors; later calls return the same, possibly empty, dictionary
            // until UnInitialize resets the flag.
            if (!bLoadedAllEquipments)
            {
                LoadAllEquipmentsFromUserComponent();
                bLoadedAllEquipments = true;
            }
            return equipmentDictionary;
        }

        public override Equipment[] LoadAllProperties(SortedDictionary<long, TypeEquipmentProperty> sdType, params long[] equipmentIDArray)
        {
            // Null or empty input returns null, while a run that completes nothing returns an
            // empty array.
            if (equipmentIDArray == null || equipmentIDArray.Length == 0)
                return null;

            List<Equipment> loadedEquipment = new List<Equipment>();
            try
            {
                m_DataBankInterface.SelectProperties(null);
                m_DataBankInterface.SetFilter(null, null);

                foreach (long id in equipmentIDArray)
                {
                    Equipment equipment = null;
                    // IDs missing from the list built by LoadAllEquipments are skipped, and the
                    // Contains check keeps a repeated ID from being returned twice: {4, 4, 9} with
                    // 9 unknown returns one equipment.
                    if (equipmentDictionary.TryGetValue(id, out equipment)
                        && (equipment != null)
                        && (!loadedEquipment.Contains(equipment)))
                    {
                        LoadAllProperties(equipment, sdType);
                        loadedEquipment.Add(equipment);
                    }
                }
            }
            catch (Exception err)
            {
                ErrorReporter.ErrorReporter.ReportError(ResourceKey.GetString("ImportError"),
                ErrorLevel.Critical, err.ToString(), true, false, false);
            }
            return loadedEquipment.ToArray();
        }
        public override void UnInitialize()
        {
            // With the flag reset, the next LoadAllEquipments reads the data bank again instead of
            // returning the cleared dictionary.
            bLoadedAllEquipments = false;
            equipmentDictionary.Clear();
            equipmentWithAllProperties.Clear();

            base.UnInitialize();
        }

        #region ----internal methods ----
        private void LoadAllEquipmentsFromUserComponent()
        {
            try
            {
                equipmentDictionary.Clear();

                //Minimum properties to load
                int[] propertiesID = new int[] { name_of_component, user_component_id, equipment_class_id, 
                    modified_date_time, absolute_priority, Equipment_Priority };

                m_DataBankInterface.SelectProperties(propertiesID);
                IComponent[] allUserComponent = m_DataBankInterface.GetComponents();
                if (allUserComponent == null || allUserComponent.Length == 0)
                    return;

                foreach (IComponent component in allUserComponent)
                {
                    Equipment equipment = ConvertToEquipment(component);
                    if (equipment != null)
                    {
                        // The indexer lets a later component with the same ID overwrite an earlier
                        // one instead of throwing.
                        equipmentDictionary[equipment.EquipmentID] = equipment;
                    }
                }
            }
            catch (Exception err)
            {
                ErrorReporter.ErrorReporter.ReportError(ResourceKey.GetString("ImportError"),
                    ErrorLevel.Critical, err.ToString(), true, false, false);
            }
        }

        /// <summary>
        /// Builds a lightweight Equipment: ID, name, class and modification time are required and
        /// any missing one yields null, leaving the component out of the list; the two priorities
        /// are optional and added only when EquipmentManager.BPTypeEquipmentProperty knows their
        /// IDs.
        /// </summary>
        private Equipment ConvertToEquipment(IComponent component)
        {
            try
            {
                IProperty property = null;

                property = component.MoveTo(user_component_id);
                if (property == null)
                    return null;
                long id = Convert.ToInt32(property.PropertyValue);

                property = component.MoveTo(name_of_component);
                if (property == null)
                    return null;
                string name = Convert.ToString(property.PropertyValue);

                property = component.MoveTo(equipment_class_id);
                if (property == null)
                    return null;
                long eqClassID = Convert.ToInt32(property.PropertyValue);

                property = component.MoveTo(modified_date_time);
                if (property == null)
                    return null;
                DateTime lastModifiedTime = Convert.ToDateTime(property.PropertyValue);

                Equipment equipment = new Equipment(id, eqClassID);

                equipment.EquipmentID = id;
                equipment.EquipmentName = name;

                property = component.MoveTo(absolute_priority);
                AddPropertyDefinedInBP(equipment, property);

                property = component.MoveTo(Equipment_Priority);
                AddPropertyDefinedInBP(equipment, property);

                equipment.Properties[modified_date_time].Value = lastModifiedTime.ToString();
                return equipment;
            }
            catch (Exception err)
            {
                ErrorReporter.ErrorReporter.ReportError("UserEquipmentDataManger", ErrorLevel.Warning, err.Message, false, false, true);
            }
            return null;
        }

        /// <summary>
        /// Completes one equipment, then recursively every equipment in its pool and associations.
        /// GetPropertyFromComponent records the ID before the recursion, which ends cycles: if A
        /// lists B and B lists A, loading A records A, recurses into B, records B, and the call
        /// back to A returns at the first check.
        /// </summary>
        private void LoadAllProperties(Equipment equipment, SortedDictionary<long, TypeEquipmentProperty> sdType)
        {
            if (equipment == null || equipmentWithAllProperties.Contains(equipment.EquipmentID))
                return;

            IComponent component = m_DataBankInterface.MoveTo(user_component_id, Convert.ToInt32(equipment.EquipmentID));
            // Nothing is recorded when the data bank has no component for the ID, so a later call
            // tries again.
            if (component == null)
                return;

            GetPropertyFromComponent(equipment, component, sdType);

            List<Equipment>[] associteAndPoolList = new List<Equipment>[] { equipment.EquipmentInPool, equipment.AssociatedEquipment };
            foreach (List<Equipment> assocList in associteAndPoolList)
            {
                if (assocList != null && assocList.Count > 0)
                {
                    foreach (Equipment assocEquipment in assocList)
                    {
                        LoadAllProperties(assocEquipment, sdType);
                    }
                }
            }
        }

        private void FillEquipmentPool(Equipment equipment, IProperty property)
        {
            if (equipment == null || property == null || property.PropertyID != inclusion_components)
                return;

            // The pool is rebuilt from scratch each time, so it reflects only the latest value.
            equipment.EquipmentInPool.Clear();
            if (property == null || property.PropertyValue == null)
                return;

            // The value must be an int array, otherwise the cast throws up to LoadAllProperties,
            // which reports it. IDs absent from equipmentDictionary are dropped: {2, 5} with only
            // 2 loaded gives a pool of one.
            int[] ids = (int[])property.PropertyValue;
            foreach (int id in ids)
            {
                long intid = id;
                if (equipmentDictionary.ContainsKey(intid))
                {
                    equipment.EquipmentInPool.Add(equipmentDictionary[intid]);
                }
            }
        }

        private void FillAssociateEquipment(Equipment equipment, IProperty property)
        {
            if (equipment == null || property == null || property.PropertyID != association_collection)
                return;

            equipment.AssociatedEquipment.Clear();
            if (property == null || property.PropertyValue == null)
                return;

            int[] ids = (int[])(property.PropertyValue);
            foreach (int id in ids)
            {
                if (equipmentDictionary.ContainsKey(id))
                {
                    equipment.AssociatedEquipment.Add(equipmentDictionary[id]);
                }
            }
        }
        /// <summary>
        /// Uses the definition registered in EquipmentManager.BPTypeEquipmentProperty and copies
        /// unit and value as strings; an unregistered ID or a null property from a failed MoveTo
        /// leaves the equipment unchanged, and an existing entry with the same ID is overwritten.
        /// </summary>
        private void AddPropertyDefinedInBP(Equipment equipment, IProperty componentProperty)
        {
            if (equipment == null || componentProperty == null
                || !EquipmentManager.BPTypeEquipmentProperty.ContainsKey(componentProperty.PropertyID))
                return;

            EquipmentProperty ep = new EquipmentProperty();
            ep.Property = EquipmentManager.BPTypeEquipmentProperty[componentProperty.PropertyID];

            if (!string.IsNullOrEmpty(componentProperty.PropertyUOM))
                ep.UOM = componentProperty.PropertyUOM.ToString();

            if (componentProperty.PropertyValue != null)
                ep.Value = componentProperty.PropertyValue.ToString();

            equipment.Properties[componentProperty.PropertyID] = ep;
        }

        /// <summary>
        /// Routes each property by ID: custom_properties is skipped, pool and association lists are
        /// rebuilt, common properties only update an existing value, IDs accepted by IsBPProperty
        /// must also be in sdType, and everything else is matched to sdType by name.
        /// </summary>
        private bool GetPropertyFromComponent(Equipment equipment, IComponent component, SortedDictionary<long, TypeEquipmentProperty> sdType)
        {
            if (equipment == null || component == null)
                return false;

            if (equipmentWithAllProperties.Contains(equipment.EquipmentID))
                return true;

            IProperty[] properties = component.GetProperties();
            long BPID = 0;
            foreach (IProperty property in properties)
            {
                if (property == null || property.PropertyID == custom_properties)
                    continue;

                if (property.PropertyID == inclusion_components)
                {
                    FillEquipmentPool(equipment, property);
                }
                else if (property.PropertyID == association_collection
                    || property.PropertyID == abs_assoc_col)
                {
                    FillAssociateEquipment(equipment, property);
                }
                else if (EquipmentDataManager.IsActualCommonProperty(property.PropertyID))
                {
                    if (property.PropertyValue != null)
                        equipment.Properties[property.PropertyID].Value = property.PropertyValue.ToString();
                }
                else if (EquipmentDataManager.IsBPProperty(property.PropertyID))
                {
                    // An ID accepted by IsBPProperty is still skipped, with a critical report,
                    // when the caller's sdType lacks it; the remaining properties carry on.
                    if (!sdType.ContainsKey(property.PropertyID))
                    {
                        //"Custom property \"{0}\" is not found in equipment \"{1}\"."
                        object[] showObject = new object[] { property.PropertyName, equipment.EquipmentName };
                        string msg = ResourceKey.GetFormattedString("CustomEquipmentPropertyNotFound", showObject);
                        ErrorReporter.ErrorReporter.ReportError("CustomDatabank", ErrorLevel.Critical, msg, true, false, false);
                        continue;
                    }
                    AddPropertyDefinedInBP(equipment, property);
                }
                else
                {
                    BPID = 0;
                    bool bFound = false;
                    // The first sdType entry, in ascending ID order, whose PropertyName equals the
                    // component's wins. Example: a property named Volume matching the entry with
                    // ID 120 is stored under the component's own PropertyID, with sdType[120] as
                    // its definition.
                    foreach (TypeEquipmentProperty tep in sdType.Values)
                    {
                        if (tep.PropertyName == property.PropertyName)
                        {
                            BPID = tep.PropertyID;
                            bFound = true;
                            break;
                        }
                    }

                    EquipmentProperty epClient = new EquipmentProperty();
                    if (!bFound)
                    {
                        object[] showObject = new object[] { property.PropertyName, equipment.EquipmentName };
                        string msg = ResourceKey.GetFormattedString("CustomEquipmentPropertyNotFound", showObject);
                        ErrorReporter.ErrorReporter.ReportError("CustomDatabank", ErrorLevel.Critical, msg, true, false, false);
                        continue;
                    }

                    epClient.Property = sdType[BPID];

                    if (!string.IsNullOrEmpty(property.PropertyUOM))
                        epClient.UOM = property.PropertyUOM.ToString();

                    if (property.PropertyValue != null)
                        epClient.Value = property.PropertyValue.ToString();
                    equipment.Properties[property.PropertyID] = epClient;
                }
            }

            // Server info and RetrieveProperty run once every property is in place, and the ID is
            // recorded last, after the pool and association lists are filled.
            GetEquipmentServerInfo(equipment, component);
            equipment.RetrieveProperty();

            equipmentWithAllProperties.Add(equipment.EquipmentID);
            return true;
        }

        /// <summary>
        /// The name and timestamp are read again from the component, the server name is the fixed
        /// text Customer and the data bank name is this bank's Name. If MoveTo returns null, the
        /// dereference throws, the failure is reported as critical and false is returned.
        /// </summary>
        private bool GetEquipmentServerInfo(Equipment equipment, IComponent component)
        {
            if (equipment == null || component == null)
                return false;

            bool res = false;
            try
            {
                IProperty property = component.MoveTo(name_of_component);
                string serverEquipmentName = Convert.ToString(property.PropertyValue);
                DateTime modifiedTime = Convert.ToDateTime(component.MoveTo(modified_date_time).PropertyValue);

                EquipmentServerInfo eqInfo = new EquipmentServerInfo();
                eqInfo.ServerEquipmentName = serverEquipmentName;
                eqInfo.EquipmentTimestamp = modifiedTime;
                eqInfo.ServerName = "Customer";
                eqInfo.ServerDataBankName = Name;
                eqInfo.ServerEquipmentID = equipment.EquipmentID;

                equipment.EquipmentServerInfo = eqInfo;
                res = true;
            }
            catch (Exception err)
            {
                string imporError = ResourceKey.GetString("ImportError");
                string msg = "Fail to get the equipment info on server. Equipment ID: " + equipment.EquipmentID + "\n" + err.ToString();
                ErrorReporter.ErrorReporter.ReportError(imporError, ErrorLevel.Critical, msg, true, false, true);
                res = false;
            }
            return res;
        }

        #endregion

        #region ---- internal member ----
        private IDataBank m_DataBankInterface;
        private bool bLoadedAllEquipments;
        /// <summary>
        /// Holds the minimal equipment from LoadAllEquipmentsFromUserComponent and is the only
        /// place pool and association IDs are resolved.
        /// </summary>
        private SortedDictionary<long, Equipment> equipmentDictionary = new SortedDictionary<long, Equipment>();
        /// <summary>
        /// IDs whose full property set is loaded; checked before any component is reread and
        /// cleared by UnInitialize.
        /// </summary>
        private List<long> equipmentWithAllProperties = new List<long>();


        #endregion
    }

    public class CatalogEquipmentDataBank : EquipmentDataBank
    {
        /// <summary>
        /// Loads the whole catalog at construction, then attaches the TypeEquipment from eqm to
        /// each equipment whose class ID it knows; equipment with an unknown class keeps its
        /// EquipmentClass unchanged.
        /// </summary>
        public CatalogEquipmentDataBank(string dbFullPathName, EquipmentManager eqm)
        {
            Name = "Batch Plus Equipment Catalog";
            m_dbName = dbFullPathName;

            EquipmentDataManager eqDataManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            eqDataManager.DBPathCatalog = m_dbName;

            equipmentDictionary = eqDataManager.LoadCatalogAllEquipments();

            foreach (Equipment eq in equipmentDictionary.Values)
            {
                TypeEquipment ty = null;
                if (eqm.TypeEquipments.TryGetValue(eq.EquipmentClassID, out ty)
                    && (ty != null))
                {
                    eq.EquipmentClass = ty;
                }
            }
        }
        public override SortedDictionary<long, Equipment> LoadAllEquipments()
        {
            return equipmentDictionary;
        }
        public override bool NeedRename() { return true; }

        public override Equipment[] LoadAllProperties(SortedDictionary<long, TypeEquipmentProperty> sdType, params long[] equipmentIDArray)
        {
            if (equipmentIDArray == null || equipmentIDArray.Length == 0)
                return null;

            List<Equipment> realLoadedEquipments = new List<Equipment>();
            SortedDictionary<long, Equipment> neverLoaded = new SortedDictionary<long, Equipment>();
            foreach (long id in equipmentIDArray)
            {
                Equipment eq = null;
                if (equipmentDictionary.TryGetValue(id, out eq)
                     && (eq != null))
                {
                    // An ID is marked before the load below runs, and only unmarked IDs go to
                    // LoadCatalogEquipmentProperty, so each is loaded at most once. Repeats are
                    // kept in the result: {5, 5, 7} with 5 already done loads only 7 and returns
                    // three entries.
                    if (!equipmentWithAllPropertiesList.Contains(id))
                    {
                        //Load Equipment contain  id 
                        neverLoaded[id] = eq;
                        equipmentWithAllPropertiesList.Add(id);
                    }
                    realLoadedEquipments.Add(eq);
                }
            }

            //Load All Properties
            EquipmentDataManager eqDateManager = EquipmentDataManager.GetEquipmentDataManagerSingleton();
            // Set again because the EquipmentDataManager singleton is shared and may point at
            // another catalog since the constructor ran.
            eqDateManager.DBPathCatalog = m_dbName;
            eqDateManager.LoadCatalogEquipmentProperty(neverLoaded, sdType);

            return realLoadedEquipments.ToArray();
        }

        #region ---- internal member ----

        string m_dbName;
        SortedDictionary<long, Equipment> equipmentDictionary = new SortedDictionary<long, Equipment>();
        List<long> equipmentWithAllPropertiesList = new List<long>();
        #endregion
    }
}
