/*
 * Records one material to bring in from a bank: the source material, its bank, the name it had,
 * and the custom property types it uses. The constructors leave ImportInformation null, so the
 * caller sets it afterwards.
 */
using System.Collections.Generic;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public class MaterialImport
    {
        /// <summary>
        /// OldName defaults to the source material's own name; the three-argument form lets a
        /// caller keep a different name.
        /// </summary>
        public MaterialImport(MaterialBase sourceMaterial, MaterialDataBank sourceBank) :
            this(sourceMaterial, sourceBank, sourceMaterial.Name)
        {
        }

        public MaterialImport(MaterialBase sourceMaterial, MaterialDataBank sourceBank, string originalMaterialName)
        {
            SourceMaterial = sourceMaterial;
            SourceDataBank = sourceBank;
            OldName = originalMaterialName;
            ImportPropertyTypeList = new List<TypeCustomMaterialProperty>();
            // Only properties typed as TypeCustomMaterialProperty are listed, and the list is
            // filled once here.
            foreach (MaterialProperty mProp in sourceMaterial.Properties.Values)
            {
                TypeCustomMaterialProperty cmProp = mProp.PropertyType as TypeCustomMaterialProperty;
                if (cmProp != null)
                {
                    ImportPropertyTypeList.Add(cmProp);
                }
            }
        }

        public MaterialBase SourceMaterial { get; private set; }
        public MaterialDataBank SourceDataBank { get; private set; }
        public List<TypeCustomMaterialProperty> ImportPropertyTypeList { get; private set; }
        public string OldName { get; private set; }
        public MaterialServerInfoData ImportInformation { get; set; }
    }
}
