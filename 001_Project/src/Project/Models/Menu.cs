/*
 * Menu entity keyed by MId; the constructor gives it an empty SubMenus set, so adding to a new
 * menu never meets null.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.Collections.Generic;
    
    public partial class Menu
    {
        public Menu()
        {
            this.SubMenus = new HashSet<SubMenu>();
        }
    
        [Key]
        public int MId { get; set; }
        public string MTitle { get; set; }
    
        public virtual ICollection<SubMenu> SubMenus { get; set; }
    }
}
