/*
 * Brand entity. The constructor starts Products as an empty set, so a new Brand never has a null
 * collection.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public class Brand
    {
        public Brand()
        {
            this.Products = new HashSet<Product>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<Product> Products { get; set; }
    }
}
