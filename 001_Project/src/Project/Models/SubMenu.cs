/*
 * Submenu entity keyed by SmId, with an empty Recipes set from the constructor. Its nullable mId
 * links it to a Menu and is the value MenuController.SMenu filters on.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations;
    using System;
    using System.Collections.Generic;
    
    public partial class SubMenu
    {
        public SubMenu()
        {
            this.Recipes = new HashSet<Recipe>();
        }
    
        [Key]
        public int SmId { get; set; }
        public string SmTitle { get; set; }
        public Nullable<int> mId { get; set; }
    
        public virtual Menu Menu { get; set; }
        public virtual ICollection<Recipe> Recipes { get; set; }
    }
}
