/*
 * Product entity that ItemsController reads, filters and places in the cart. brandID, categoryId,
 * subcategoryId and price are nullable, so a product may lack any of them, and the controller's
 * price.Value reads throw for a product with no price. DoSearch compares status with "available"
 * and matches name by substring.
 */
namespace project.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Product
    {
        /// <summary>
        /// Both collections start empty, so they are never null on a new instance.
        /// </summary>
        public Product()
        {
            this.Populars = new HashSet<Popular>();
            this.PurchaseProducts = new HashSet<PurchaseProduct>();
        }
    
        public int Id { get; set; }
        public string name { get; set; }
        public Nullable<int> brandID { get; set; }
        public Nullable<int> categoryId { get; set; }
        public Nullable<double> price { get; set; }
        public Nullable<int> subcategoryId { get; set; }
        public string status { get; set; }
        public string Desciption { get; set; }
        public string Type { get; set; }
        public string Manufacturer { get; set; }
    
        public virtual Brand Brand { get; set; }
        public virtual Category Category { get; set; }
        public virtual ICollection<Popular> Populars { get; set; }
        public virtual Subcategory Subcategory { get; set; }
        public virtual ICollection<PurchaseProduct> PurchaseProducts { get; set; }
    }
}
