/*
 * Entity for a subcategory: an id, a name and an optional category key, with navigation properties
 * to its Category and its Products.
 */
namespace project.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    
    public partial class Subcategory
    {
        public Subcategory()
        {
            // Products starts empty, so it is not null on a new Subcategory.
            this.Products = new HashSet<Product>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
        public Nullable<int> categoryId { get; set; }
    
        public virtual Category Category { get; set; }
        public virtual ICollection<Product> Products { get; set; }
    }
}
