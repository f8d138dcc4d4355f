/*
 * Admin-side data access over one Database1Entities8 context that lives as long as the repository.
 * It lists admins and catalog items, finds products by name, adds new AllProduct rows, deletes one
 * by key, and changes the price of an existing one. Each write calls SaveChanges immediately, so
 * every call is saved on its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class AdminRepository:IAdminRepository
    {
        Database1Entities8 db = new Database1Entities8();

        public List<Admin> getUserData()
        {
            var adminData = db.Admins;
            var result = (from x in adminData select x).ToList();
            return result;
        }
        public void saveproduct(AllProduct s)
        {
            db.AllProducts.Add(s);
            db.SaveChanges();
        }
        public List<Product> getProductData(string na)
        {
            var pData = db.Products;
            var result = (from x in pData where x.Name==na select x).ToList();
            return result;
        }

        public void deleteproduct(int id)
        {
           
            var product = db.AllProducts.Find(id);
            db.AllProducts.Remove(product);
            db.SaveChanges();
        }
        public void Updateproduct(AllProduct c)
        {
            // Find returns the tracked row, and only Price is copied from c. Other changes in c,
            // such as a new Name, are not saved.
            var product = db.AllProducts.Find(c.Id);
            product.Price = c.Price;
            db.Entry(product).State = System.Data.Entity.EntityState.Modified;
            db.SaveChanges();
        }

        public List< AllProduct> getAllProductData()
        {
            var ProductData = db.AllProducts;
            var result = (from x in ProductData select x).ToList();
            return result;
        }
    }
}
