namespace project.Models
{
    using System.Collections.Generic;
    
    public partial class Menu
    {
        public Menu()
        {
            this.SubMenus = new HashSet<SubMenu>();
        }
    
        public int MId { get; set; }
        public string MTitle { get; set; }
    
        public virtual ICollection<SubMenu> SubMenus { get; set; }
    }
}
