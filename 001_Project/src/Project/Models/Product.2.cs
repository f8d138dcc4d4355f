/*
 * Product row with an integer price, description, image, category and cName, plus navigation
 * collections for its AllProduct items and its Orders.
 */
using System.Collections.Generic;

namespace Project.Models
{
    public class Product
    {
        public Product()
        {
            // Both collections start empty, so items and orders can be added to a new product
            // without null checks.
            this.AllProducts = new HashSet<AllProduct>();
            this.Orders = new HashSet<Order>();
        }
    
        public int Id { get; set; }
        public string Name { get; set; }
        public int Price { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string Category { get; set; }
        public string cName { get; set; }
    
        public virtual ICollection<AllProduct> AllProducts { get; set; }
        public virtual ICollection<Order> Orders { get; set; }
    }
}
