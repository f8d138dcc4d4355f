/*
 * Sets out what every material source must supply: its whole material list keyed by material ID,
 * and properties filled in for chosen materials from a table of property types. All other members
 * are optional hooks whose defaults do nothing or report no data.
 */
using System;
using System.Collections.Generic;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public abstract class MaterialDataBank
    {
        public string BankName { get; protected set; }

        public virtual string ServerName
        {
            get { return null; }
        }

        public abstract SortedDictionary<long, MaterialBase> LoadAllMaterials();

        public abstract bool LoadAllProperties(SortedDictionary<long, TypeMaterialProperty> sdType,
                                               params MaterialBase[] sourceMaterialArray);

        public virtual void OnSearch(SortedDictionary<long, MaterialBase> ExistedMats)
        {
        }

        /// <summary>
        /// The default ignores every criterion and returns an empty, non-null dictionary, so
        /// callers can enumerate the result without a null check.
        /// </summary>
        public virtual Dictionary<long, MaterialBase> ExecuteSearch(string strMatName, double dMolWLow, double dMolWHig,
                                                                    double dBoilTempLow, double dBoilTempHig,
                                                                    string strCASNum, string strCompCode)
        {
            Dictionary<long, MaterialBase> results = new Dictionary<long, MaterialBase>();
            return results;
        }

        public virtual DateTime? GetTimestamp(long materialID)
        {
            return null;
        }

        public virtual void Initialize()
        {
        }

        public virtual void UnInitialize()
        {
        }
    }
}
