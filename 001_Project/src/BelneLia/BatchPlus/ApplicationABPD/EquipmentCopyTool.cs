/*
 * Clones an Equipment through the shared DeepCopyTool. When the manager knows the clone's
 * EquipmentClassID, the clone's EquipmentClass is pointed at the manager's entry for that ID.
 */
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    public class EquipmentCopyTool
    {
        private DeepCopyTool copyTool = DeepCopyTool.GetCopyToolSingleton();
        public EquipmentCopyTool(EquipmentManager manager)
        {
            this.Manager = manager;
        }
        public Equipment CloneEquipment(Equipment sourceEquipment)
        {
            // Returns null for null input, and also when the copy is not an Equipment.
            if (sourceEquipment == null) return null;

            Equipment newEquip = copyTool.GetObject(sourceEquipment) as Equipment;
            if (newEquip != null && Manager != null && Manager.TypeEquipments.ContainsKey(newEquip.EquipmentClassID))
            {
                newEquip.EquipmentClass = Manager.TypeEquipments[newEquip.EquipmentClassID];
            }
            return newEquip;
        }
        EquipmentManager Manager
        {
            get;
            set;

        }
    }
}
