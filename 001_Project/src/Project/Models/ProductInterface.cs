using System.Collections.Generic;
using System.Web;
namespace Project.Models
{
    public interface ProductInterface //implemented in DBEntitiesProducts which uses the database source
    {
        void AddProduct(Item p); //add interface
        void UpdateProduct(Item p); //update interface
        void DeleteProduct(string p); //delete product interface
        /// <summary>
        /// cat picks the mode: "Product Name", "Catagory", or anything else for all items.
        /// </summary>
        List<Item> SearchProduct(string cat,string search); //search product interface
    }
}
