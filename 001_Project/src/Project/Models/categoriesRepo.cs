/*
 * Returns every row of the Categories table as an array, read through a context this repository
 * creates.
 */
using System.Data.Entity;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class categoriesRepo : ICategories
    {
        Database1Entities1 db = new Database1Entities1();

        public Category[] getData()
        {
            return db.Categories.Select(x => x).ToArray();
        }
    }
}
