/*
 * Product lookups by category name, for the home page, by numeric Id or by name.
 */
using System.Web;

namespace Project.Models
{
    public interface IProduct
    {
        Product[] getData(string id);
        Product[] getDataForHomePage();
        Product getProductInformation(int id);
        Product getProductInfo(string id);
    }
}
