/*
 * Product queries against the database, each run at once into an array or a single entity.
 */
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class productRepo : IProduct
    {

        Database1Entities1 db = new Database1Entities1();

        public Product[] getData(string id)
        {
            Product[] hehe = db.Products.Where(x => x.cName == id).Select(x => x).ToArray();
            return hehe;
        }

        public Product[] getDataForHomePage()
        {
            // The home page shows the products whose Ids are 1 through 9, so at most nine rows.
            Product[] hehe = db.Products.Where(x => x.Id >= 1 && x.Id <= 9).ToArray();
            return hehe;
        }

        public Product getProductInformation(int id)
        {
            // First throws when no product matches, rather than returning null.
            return db.Products.Where(x => x.Id == id).First();
        }

        public Product getProductInfo(string id)
        {
            Product hehe = db.Products.Where(x => x.Name == id).First();
            return hehe;
        }
    }
}
