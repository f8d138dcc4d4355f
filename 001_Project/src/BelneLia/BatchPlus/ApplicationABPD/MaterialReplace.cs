using BelneLia.BatchPlus.Interfaces;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// An import that also records which existing local material the source replaces.
    /// </summary>
    public class MaterialReplace : MaterialImport
    {
        public MaterialReplace(MaterialBase localMaterial, MaterialBase sourceMaterial, MaterialDataBank sourceBank) :
            base(sourceMaterial, sourceBank, localMaterial.Name)
        {
            LocalMaterial = localMaterial;
        }

        /// <summary>
        /// Source Material might be a cell/mixture/component/... but it must correspond that local material's MaterialTypeID.
        /// </summary>
        public MaterialBase LocalMaterial { get; set; }
    }
}
