/*
 * Holds validation attributes for Mobile through its MetadataType link; only the property names
 * and their attributes are used, not the values.
 */
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    public class MobileMetadata
    {
        
        [Required]
        public string Name { get; set; }
        [Required]
        public string Brand { get; set; }
        [Required]
        public string OS { get; set; }
        [Required]
        public string Processor { get; set; }
        [Required]
        public string Color { get; set; }
        [Required]
        public string Image { get; set; }
        [Required]
        public string RAM { get; set; }
        [Required]
        public string InternalMemory { get; set; }
        /// <summary>
        /// On int and double properties Required only rejects a missing value, since these types
        /// cannot hold null.
        /// </summary>
        [Required]
        public int Camera { get; set; }
        [Required]
        public int Price { get; set; }
        [Required]
        public double ScreenSize { get; set; }
    }
}
