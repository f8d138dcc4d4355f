/*
 * Reads products through an Entity Framework context created with the repository and kept for its
 * lifetime. Each IHome query returns either a fully loaded list or a single entity. Filters are
 * applied in the query before ToList runs. getDetail and getQuantity do the same primary-key
 * lookup.
 */
namespace project.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Web;

    public class HomeRepository : IHome
    {
        Database1Entities db = new Database1Entities();

        public Product getDetail(int id)
        {
            // Find looks up by primary key and gives null when no row matches.
            return db.Products.Find(id);
        }

        public Product getQuantity(int id)
        {
            return db.Products.Find(id);
        }

        public List<Product> getAllProducts()
        {
            return db.Products.ToList();
        }

        public List<Product> getAllProductsByType(string type)
        {
            return db.Products.Where(m => m.Type == type).ToList();
        }

        public List<Product> getAllLatestProducts()
        {
            return db.Products.Where(m => m.status == "Latest").ToList();
        }

        public List<Product> SearchProducts(string name)
        {
            return db.Products.Where(m => m.name.Contains(name)).ToList();
        }
        public int SearchProductsCount(string name)
        {
            // The matches are loaded into memory before counting, so the count equals
            // SearchProducts(name).Count for the same data.
            return db.Products.Where(m => m.name.Contains(name)).ToList().Count();
        }

        public List<Product> getAllProductsByManufacturer(string name)
        {
            return db.Products.Where(m => m.Manufacturer == name).ToList();
        }
    }
}
