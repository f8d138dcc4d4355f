/*
 * Category entity linked to its products and subcategories. Both collections start as empty sets,
 * so neither is null on a new instance.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public class Category
    {
        public Category()
        {
            this.Products = new HashSet<Product>();
            this.Subcategories = new HashSet<Subcategory>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<Product> Products { get; set; }
        public virtual ICollection<Subcategory> Subcategories { get; set; }
    }
}
