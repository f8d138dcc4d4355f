/*
 * Admin operations: list admins and catalog items, find products by name, and add, delete or
 * reprice catalog items.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IAdminRepository
    {
        List<Admin> getUserData();
        void saveproduct(AllProduct s);
        List<Product> getProductData(string na);
        void deleteproduct(int id);
        void Updateproduct(AllProduct c);
        List<AllProduct> getAllProductData();
    }
}
