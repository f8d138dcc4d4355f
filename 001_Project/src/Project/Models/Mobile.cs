/*
 * Entity for one phone in the Mobiles table, holding its specifications and the UserMobile rows
 * that mark it as a user's favourite.
 */
using System.Collections.Generic;

namespace Project.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
    /// <summary>
    /// MetadataType applies the validation attributes declared on MobileMetadata to the same-named
    /// properties here.
    /// </summary>
    [MetadataType(typeof(MobileMetadata))]
    public class Mobile
    {
        public Mobile()
        {
            // Starting with an empty set means a new Mobile's collection is not null before Entity
            // Framework fills it.
            this.UserMobiles = new HashSet<UserMobile>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public string Brand { get; set; }
        public string OS { get; set; }
        public string Processor { get; set; }
        public string Color { get; set; }
        public string Image { get; set; }
        public string RAM { get; set; }
        public string InternalMemory { get; set; }
        public int Camera { get; set; }
        public int Price { get; set; }
        public double ScreenSize { get; set; }
        /// <summary>
        /// These feature flags are stored as strings, not booleans, so their values are whatever
        /// text the database holds.
        /// </summary>
        public string IsMp3 { get; set; }
        public string isMp4 { get; set; }
        public string IsBluetooth { get; set; }
        public string IsWifi { get; set; }
        public string IsUsbPort { get; set; }
        public string IsDualSim { get; set; }
        public string IsLedflash { get; set; }
        public string IsSdCardSlot { get; set; }
        public string IsRadio { get; set; }
    
        public virtual ICollection<UserMobile> UserMobiles { get; set; }
    }
    
}
