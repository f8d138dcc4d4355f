using System;
using BelneLia.BatchPlus.Types;

namespace BelneLia.BatchPlus.ApplicationABPD
{
    /// <summary>
    /// Records one equipment chosen for import, together with the bank it came from.
    /// </summary>
    public class EquipmentImport
    {
        /// <summary>
        /// OldName defaults to the source equipment's current name.
        /// </summary>
        public EquipmentImport(Equipment sourceEquipment, EquipmentDataBank sourceBank)
            : this(sourceEquipment, sourceBank, sourceEquipment.EquipmentName)
        {

        }
        public EquipmentImport(Equipment sourceEquipment, EquipmentDataBank sourceBank, string oldName)
        {
            SourceEquipment = sourceEquipment;
            SourceBank = sourceBank;
            OldName = oldName;
        }

        /// <summary>
        /// Get the Equipment Object which is loaded from database at the first step
        /// </summary>
        public Equipment SourceEquipment { get; private set; }

        /// <summary>
        /// Data bank info which provides value about source equipment
        /// </summary>
        public EquipmentDataBank SourceBank { get; private set; }

        /// <summary>
        /// equipment old name
        /// </summary>
        public string OldName { get; private set; }
    }

    /// <summary>
    /// An import that overwrites an equipment already in the local project.
    /// </summary>
    public class EquipmentReplace : EquipmentImport
    {
        public EquipmentReplace(Equipment sourceEquipment, EquipmentDataBank sourceBank, Equipment localEquipment)
            : base(sourceEquipment, sourceBank)
        {
            LocalEquipment = localEquipment;
        }
          
        /// <summary>
        /// Get the equipment object currently implemented in local project
        /// </summary>
        public Equipment LocalEquipment { get; private set; }
    }
}
