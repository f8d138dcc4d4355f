/*
 * Reads user-defined components from an IDataBank store and turns them into PureComponent, Mixture
 * and Cell objects. LoadAllMaterials narrows the store to header and composition properties and
 * builds one material per component. It then links each mixture and cell entry to a loaded pure
 * component, dropping entries and materials that cannot be linked. LoadAllProperties then reads
 * the full property set for chosen materials, loading composition members before their parent.
 * Timestamps collected while building materials stay available to GetTimestamp until UnInitialize
 * clears them and releases the store.
 */
using System;
using System.Collections.Generic;
using BelneLia.BatchPlus.ErrorReporter;
using BelneLia.BatchPlus.Interfaces;
using BelneLia.BatchPlus.Operations.Configuration;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public class UserMaterialDataBank : MaterialDataBank
    {
        private const string CUSTOM_SERVER_NAME = "Customer";

        /// <summary>
        /// Property IDs read from each stored component; ID, name, type and timestamp must all be
        /// present for a component to become a material.
        /// </summary>
        private const int COMPONENT_ID = 900;
        private const int COMPONENT_NAME_ID = 901;
        private const int COMPONENT_TYPE_ID = 902;
        private const int TIMESTAMP_ID = 921;
        private const int COMPOSITION_ID = 922;

        /// <summary>
        /// Values of the COMPONENT_TYPE_ID property; any other value makes GetMaterialFromComponent
        /// skip the component.
        /// </summary>
        private const int PURE_COMPONENT_TYPE_ID = 1;
        private const int MIXTURE_TYPE_ID = 2;
        private const int CELL_TYPE_ID = 3;

        public IDataBank DataBank { get; private set; }

        /// <summary>
        /// Filled by GetMaterialFromComponent for each material it builds, keyed by material ID;
        /// read by GetTimestamp and emptied by UnInitialize.
        /// </summary>
        private Dictionary<long, DateTime> timeStampDictionary = new Dictionary<long, DateTime>();

        public UserMaterialDataBank(string name, IDataBank dbInterface)
        {
            BankName = name;
            DataBank = dbInterface;
        }

        /// <summary>
        /// Unlike the base class, which returns null, this bank reports a fixed server name.
        /// </summary>
        public override string ServerName
        {
            get { return CUSTOM_SERVER_NAME; }
        }

        public override SortedDictionary<long, MaterialBase> LoadAllMaterials()
        {
            SortedDictionary<long, MaterialBase> materials = new SortedDictionary<long, MaterialBase>();

            #region initilize interested Properties
            // Restrict the store to the four header properties and the composition so listing
            // components does not pull every property.
            int[] iPropsFilter = { COMPONENT_NAME_ID, COMPONENT_ID, COMPONENT_TYPE_ID, TIMESTAMP_ID, COMPOSITION_ID };
            DataBank.SelectProperties(iPropsFilter);
            #endregion

            IComponent[] userMats = DataBank.GetComponents();


            #region Get Pure, Mixtures and Cell objects.
            if (userMats != null && userMats.Length != 0)
            {
                foreach (IComponent userMaterial in userMats)
                {
                    MaterialBase materialBase = GetMaterialFromComponent(userMaterial);
                    // Components that cannot be parsed come back null. When two components share
                    // an ID the first is kept, but the timestamp map holds the later one's
                    // timestamp, since it is written while building.
                    if (materialBase != null && !materials.ContainsKey(materialBase.MaterialID))
                    {
                        materials.Add(materialBase.MaterialID, materialBase);
                    }
                }
            }
            #endregion

            #region reference component and cell to pure material

            // Removals are gathered in these lists and applied after each loop, because removing
            // from a collection while enumerating it throws InvalidOperationException;
            // deleteComponentList1 is reused and cleared for each material.
            List<long> deleteList = new List<long>();
            List<Component> deleteComponentList = null;
            List<Component> deleteComponentList1 = new List<Component>();
            foreach (MaterialBase materialBase in materials.Values)
            {
                deleteComponentList = null;
                deleteComponentList1.Clear();
                switch (materialBase.MaterialTypeID)
                {
                    case MIXTURE_TYPE_ID:
                        deleteComponentList = (materialBase as Mixture).Composition;
                        break;

                    case CELL_TYPE_ID:
                        deleteComponentList = (materialBase as Cell).Composition;
                        break;
                }
                if (deleteComponentList != null)
                {
                    foreach (Component materialComponent in deleteComponentList)
                    {
                        PureComponent pureMaterial = null;
                        // Example: a mixture has entries for IDs 1 and 5, where 1 is a loaded pure
                        // component and 5 is absent or is itself a mixture. Entry 1 gets its
                        // Material set, entry 5 gets null and is removed, and the mixture keeps
                        // one entry.
                        if (materials.ContainsKey(materialComponent.PureComponentID))
                        {
                            pureMaterial = materials[materialComponent.PureComponentID] as PureComponent;
                        }
                        materialComponent.Material = pureMaterial;
                        if (pureMaterial == null)
                        {
                            deleteComponentList1.Add(materialComponent);
                        }
                    }
                    foreach (Component componentToDelete in deleteComponentList1)
                    {
                        deleteComponentList.Remove(componentToDelete);
                    }
                    // A mixture or cell left with no linked entries is dropped, which also removes
                    // mixtures whose stored composition came back empty. This does not cascade,
                    // since entries only ever point to pure components.
                    if (deleteComponentList.Count == 0)
                    {
                        deleteList.Add(materialBase.MaterialID);
                    }
                }
            }

            foreach (long materialID in deleteList)
            {
                materials.Remove(materialID);
            }

            #endregion

            return materials;

        }

        public override bool LoadAllProperties(SortedDictionary<long, TypeMaterialProperty> sdType,
                                               params MaterialBase[] sourceMaterialArray)
        {
            #region initialize parameters and clear filter.
            // Returns false without reading anything when no materials are given or UnInitialize
            // has released the store.
            if (sourceMaterialArray == null || DataBank == null)
            {
                return false;
            }
            // Null selection and filter replace the narrow property selection made by
            // LoadAllMaterials, so the components found by MoveTo below can expose their other
            // properties.
            DataBank.SelectProperties(null);
            DataBank.SetFilter(null, null);
            #endregion

            // Holds IDs already loaded as composition members. Only the private overload adds to
            // it, so a pure component read inside an earlier mixture or cell is skipped when it is
            // also listed on its own.
            List<long> checkedList = new List<long>();

            checkedList.Clear();

            #region for each source material, find properties and add to local material
            // >>It is critical to ensure at least one material object for every component involved by a material.
            foreach (MaterialBase materialBase in sourceMaterialArray)
            {
                if (checkedList.Contains(materialBase.MaterialID))
                {
                    continue;
                }

                // A mixture's or cell's members are loaded first, then the material itself; pure
                // components take neither branch.
                switch (materialBase.MaterialTypeID)
                {
                    case MIXTURE_TYPE_ID:
                        Mixture MixtureMaterial = materialBase as Mixture;
                        LoadAllProperties(sdType, MixtureMaterial.Composition, checkedList);
                        break;

                    case CELL_TYPE_ID:
                        Cell CellMaterial = materialBase as Cell;
                        LoadAllProperties(sdType, CellMaterial.Composition, checkedList);
                        break;
                }
                // The material ID is narrowed to int for the lookup; a null result makes
                // GetPropertyFromComponent do nothing.
                IComponent userComponent = DataBank.MoveTo(COMPONENT_ID,
                                                                 (int)materialBase.MaterialID);
                GetPropertyFromComponent(materialBase, userComponent, sdType);
            }
            #endregion
            return true;
        }

        public override void OnSearch(SortedDictionary<long, MaterialBase> ExistedMats)
        {
        }

        /// <summary>
        /// Returns null for IDs never built by GetMaterialFromComponent, and for every ID after
        /// UnInitialize.
        /// </summary>
        public override DateTime? GetTimestamp(long materialID)
        {
            if (timeStampDictionary.ContainsKey(materialID))
            {
                return timeStampDictionary[materialID];
            }
            return null;
        }

        public override void UnInitialize()
        {
            // From here on LoadAllProperties returns false, because the store reference is gone.
            timeStampDictionary.Clear();
            DataBank = null;
        }

        #region helpers

        /// <summary>
        /// Builds a material carrying ID, name and type from one stored component, or returns null.
        /// A missing header property, an unknown type code, a mixture without a composition
        /// property, or a cell whose composition yields no entries gives null. A value stored under
        /// an unexpected boxed type throws InvalidCastException, which is reported and also gives
        /// null.
        /// </summary>
        private MaterialBase GetMaterialFromComponent(IComponent userComponent)
        {
            try
            {
                IProperty ID = null;
                int nPropID = COMPONENT_ID;
                ID = userComponent.MoveTo(nPropID);
                if (ID == null)
                {
                    return null;
                }
                // The stored ID is unboxed as int and widened to long, so it must be held as a
                // boxed int.
                long id = (int)ID.PropertyValue;

                IProperty Name = null;
                nPropID = COMPONENT_NAME_ID;
                Name = userComponent.MoveTo(nPropID);
                if (Name == null)
                {
                    return null;
                }
                string name = (string)Name.PropertyValue;

                IProperty Type = null;
                nPropID = COMPONENT_TYPE_ID;
                Type = userComponent.MoveTo(nPropID);
                if (Type == null)
                {
                    return null;
                }
                int typeID = (int)Type.PropertyValue;

                IProperty Timestamp = null;
                nPropID = TIMESTAMP_ID;
                Timestamp = userComponent.MoveTo(nPropID);
                if (Timestamp == null)
                {
                    return null;
                }
                DateTime timeStamp = (DateTime)Timestamp.PropertyValue;

                MaterialBase material = null;
                IProperty composition = null;

                switch (typeID)
                {
                    case PURE_COMPONENT_TYPE_ID:
                        material = new PureComponent();
                        break;
                    // A mixture is created even when its composition yields no entries, and
                    // LoadAllMaterials drops it later; a cell, by contrast, needs at least one
                    // entry here.
                    case MIXTURE_TYPE_ID:
                        nPropID = COMPOSITION_ID;
                        composition = userComponent.MoveTo(nPropID);
                        if (composition != null)
                        {
                            Mixture mixture = new Mixture();
                            foreach (Component component in GetComponentList((MaterialMixtureInfo)composition.PropertyValue))
                            {
                                mixture.Composition.Add(component);
                            }
                            material = mixture;
                        }
                        break;
                    case CELL_TYPE_ID:
                        nPropID = COMPOSITION_ID;
                        composition = userComponent.MoveTo(nPropID);
                        if (composition != null)
                        {
                            List<Component> componentList = GetComponentList((MaterialMixtureInfo)composition.PropertyValue);
                            if (componentList != null && componentList.Count > 0)
                            {
                                Cell cell = new Cell();
                                foreach (Component component in componentList)
                                {
                                    cell.Composition.Add(component);
                                }
                                material = cell;
                            }
                        }
                        break;
                    default:
                        return null;
                }
                // Only a built material records its timestamp, overwriting any earlier entry for
                // the same ID.
                if (material != null)
                {
                    material.MaterialID = id;
                    material.Name = name;
                    material.MaterialTypeID = typeID;
                    timeStampDictionary[id] = timeStamp;
                }
                return material;
            }
            catch (Exception e)
            {
                ErrorReporter.ErrorReporter.ReportError("UserMaterialDataManger", ErrorLevel.Medium, e.ToString());

            }
            return null;
        }

        /// <summary>
        /// Turns the parallel arrays of a composition record into Component objects: index i of
        /// nChildComponentIDs pairs with index i of nAmounts, strAmountUOMs and ePhases. Returns
        /// null when there are no child IDs or the store is released.
        /// </summary>
        private List<Component> GetComponentList(MaterialMixtureInfo mixtureInfo)
        {
            if (DataBank == null || mixtureInfo.nChildComponentIDs == null)
            {
                return null;
            }
            List<Component> list = new List<Component>();

            for (int i = 0; i < mixtureInfo.nChildComponentIDs.Length; i++)
            {
                // Each entry has its own try, so one bad entry is reported and left out while the
                // rest are kept. For example, with three child IDs but only two amounts, the third
                // entry fails and the list holds two.
                try
                {
                    int compid = mixtureInfo.nChildComponentIDs[i];
                    // Needed in order to retrieve the upcoming MCOMPONENT_NAME_ID parameter.
                    DataBank.MoveTo(COMPONENT_ID, compid);

                    Component c = new Component(compid);
                    c.Amount = mixtureInfo.nAmounts[i].ToString();
                    c.UOM = mixtureInfo.strAmountUOMs[i];
                    c.Phase = GetPhase(mixtureInfo.ePhases[i]);

                    list.Add(c);
                }
                catch (Exception ex)
                {
                    ErrorReporter.ErrorReporter.ReportError("ImportMaterialError", ErrorLevel.High, ex.ToString());
                }
            }
            return list;
        }

        /// <summary>
        /// Only the gas, first liquid and solid phases get a name; every other phase value maps to
        /// an empty string.
        /// </summary>
        private string GetPhase(ECOMPONENTPHASE compPhase)
        {
            if (compPhase == ECOMPONENTPHASE.BATCHPLUS_COMPONENT_PHASE_GAS)
            { return "Gas"; }
            if (compPhase == ECOMPONENTPHASE.BATCHPLUS_COMPONENT_PHASE_LIQUID1)
            { return "Liquid1"; }
            if (compPhase == ECOMPONENTPHASE.BATCHPLUS_COMPONENT_PHASE_SOLID)
            { return "Solid"; }
            return "";
        }

        /// <summary>
        /// Reads properties for each composition member not yet in loadedList and adds its ID, so a
        /// pure component shared by several mixtures is read once per public LoadAllProperties
        /// call. Each member's Material must be set, as LoadAllMaterials does for the entries it
        /// keeps.
        /// </summary>
        private void LoadAllProperties(SortedDictionary<long, TypeMaterialProperty> sdType, List<Component> compositionList, List<long> loadedList)
        {
            if (compositionList == null || compositionList.Count == 0)
            {
                return;
            }
            foreach (Component component in compositionList)
            {
                if (loadedList.Contains(component.Material.MaterialID))
                {
                    continue;
                }
                loadedList.Add(component.Material.MaterialID);

                IComponent userComponent = DataBank.MoveTo(COMPONENT_ID,
                                            (int)component.Material.MaterialID);
                GetPropertyFromComponent(component.Material, userComponent, sdType);
            }
        }

        /// <summary>
        /// Copies each stored property into material.Properties keyed by property ID, choosing the
        /// case by what MaterialDataManager reports about the ID. IDs of neither kind are reported
        /// to the user with a localized import error and skipped.
        /// </summary>
        private void GetPropertyFromComponent(MaterialBase material, IComponent component, SortedDictionary<long, TypeMaterialProperty> sdType)
        {
            if (component == null)
            {
                return;
            }

            foreach (IProperty prop in component.GetProperties())
            {
                // Actually property
                if (MaterialDataManager.IsActualCommonProperty(prop.PropertyID))
                {
                    // An existing common property keeps its type and UOM and only takes the new
                    // value, and a null stored value leaves the old one in place. A new one is
                    // typed from sdType, which must hold the ID because it is indexed without a
                    // check.
                    if (material.Properties.ContainsKey(prop.PropertyID))
                    {
                        if (prop.PropertyValue != null)
                        {
                            material.Properties[prop.PropertyID].Value = prop.PropertyValue.ToString();
                        }
                    }
                    else
                    {
                        MaterialProperty materialProperty = new MaterialProperty();
                        materialProperty.PropertyType = sdType[prop.PropertyID];
                        materialProperty.UOM = prop.PropertyUOM;
                        if (prop.PropertyValue != null)
                        {
                            materialProperty.Value = prop.PropertyValue.ToString();
                        }

                        material.Properties[prop.PropertyID] = materialProperty;
                    }
                }
                else if (MaterialDataManager.IsActualPropProperty(prop.PropertyID))
                {
                    MaterialProperty materialProperty = new MaterialProperty();
                    // A custom property with no matching type is reported to the user and skipped
                    // rather than added without a type.
                    if (!sdType.ContainsKey(prop.PropertyID))
                    {
                        string strTitle = ResourceKey.GetString("ImportError");
                        object[] Args = { prop.PropertyName, material.Name };
                        string strMsg = ResourceKey.GetFormattedString("CustomMaterialPropertyNotFound", Args);
                        ErrorReporter.ErrorReporter.ReportError(strTitle, ErrorLevel.High, strMsg, true);
                        continue;
                    }
                    materialProperty.PropertyType = sdType[prop.PropertyID];
                    materialProperty.UOM = prop.PropertyUOM;
                    if (prop.PropertyValue != null)
                    {
                        materialProperty.Value = prop.PropertyValue.ToString();
                    }
                    // Assigning through the indexer replaces any earlier entry for this ID,
                    // including its UOM.
                    material.Properties[prop.PropertyID] = materialProperty;
                }
                else
                {
                    string strTitle = ResourceKey.GetString("ImportError");
                    object[] Args = { prop.PropertyName, material.Name };
                    string strMsg = ResourceKey.GetFormattedString("CustomMaterialPropertyNotFound", Args);
                    ErrorReporter.ErrorReporter.ReportError(strTitle, ErrorLevel.High, strMsg, true);
                    continue;
                }
            }

        }
        #endregion

    }
}
