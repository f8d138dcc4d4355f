/*
 * Writes admin edits to the database through its own context, either adding a product or changing
 * an existing product's description and image.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class adminPanelRepo : IAdminPanel
    {
        Database1Entities1 db = new Database1Entities1();

        public void AddElement(productData p)
        {
            // The new Id is the current row count plus one, so 12 products give Id 13.
            int c = db.Products.Count();
            c = c + 1;
            Product p1 = new Product
            {
                Id = c,
                Name = p.name,
                cName = p.category,
                Description = p.description,
                Image = p.image
            };

            db.Products.Add(p1);
            db.SaveChanges();
        }

        public void UpdateElement(productData p)
        {
            // First throws if no product has this name.
            Product p1 = db.Products.Where(f => f.Name == p.name).First();
            p1.Description = p.description;
            // A null image leaves the stored image unchanged.
            if (p.image != null)
            {
                p1.Image = p.image;
            }
            db.SaveChanges();
        }
    }
}
