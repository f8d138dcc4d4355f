/*
 * Lists the product queries HomeController needs; HomeRepository implements them with equality
 * filters and a name substring search.
 */
using System.Collections.Generic;

namespace project.Models
{
    public interface IHome
    {
        Product getDetail(int id);

        Product getQuantity(int id); 

        List<Product> getAllProducts();

        List<Product> getAllProductsByType(string type);

        List<Product> getAllLatestProducts();

        List<Product> SearchProducts(string name);
        int SearchProductsCount(string name);

        List<Product> getAllProductsByManufacturer(string name);
    }
}
