/*
 * Recipe entity; SubMenuId may be null, and MenuController.Recipe finds a submenu's first recipe
 * by matching this value.
 */
namespace project.Models
{
    using System;
    
    public partial class Recipe
    {
        public int Id { get; set; }
        public string RTitle { get; set; }
        public string Image { get; set; }
        public string Ingredients { get; set; }
        public string Description { get; set; }
        public Nullable<int> SubMenuId { get; set; }
    
        public virtual SubMenu SubMenu { get; set; }
    }
}
