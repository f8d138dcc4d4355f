using System.Collections.Generic;
using BelneLia.APED;
using BelneLia.APED.Controls;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public class APEDMaterialDataBank : MaterialDataBank
    {
        public IDatabank DataBank { get; private set; }

        public APEDMaterialDataBank(string name, IDatabank dbank)
        {
            BankName = name;
            DataBank = dbank;
        }

        public override SortedDictionary<long, MaterialBase> LoadAllMaterials()
        {
            // Because internally it uses singleton technology. We can use any random string as the 
            // key to get singleton material manager.
            APEDMaterialDataManager materialDataManager = APEDMaterialDataManager.GetAPEDMaterialManaterSingleton("");
            return materialDataManager.LoadMaterials(this);
        }

        public override bool LoadAllProperties(SortedDictionary<long, TypeMaterialProperty> sdType,
                                               params MaterialBase[] sourceMaterialArray)
        {
            // random string as the first argument.
            APEDMaterialDataManager materialDataManager = APEDMaterialDataManager.GetAPEDMaterialManaterSingleton("");
            return materialDataManager.LoadAllProperties(sdType, sourceMaterialArray);
        }

        public override void OnSearch(SortedDictionary<long, MaterialBase> ExistedMats)
        {
            // Because internally it uses singleton technology. We can use any random string as the 
            // key to get singleton material manager.
            APEDMaterialDataManager materialDataManager = APEDMaterialDataManager.GetAPEDMaterialManaterSingleton("");
            // Both flags are set before the dialog opens so it starts in advanced-search,
            // data-manager mode.
            ApedGlobal.bAdvancedSearch = true;
            ApedGlobal.bDataManager = true;
            materialDataManager.LaunchSelectCompoundsDlg();
        }

        public override void UnInitialize()
        {
            // The second argument is passed as false here, unlike the load calls, which rely on
            // the default.
            APEDMaterialDataManager.GetAPEDMaterialManaterSingleton("", false).Unitialize();
        }
    }
}
