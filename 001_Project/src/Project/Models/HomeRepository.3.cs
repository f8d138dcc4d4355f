/*
 * Adds customers and searches products by name, with each call using its own context.
 */
namespace PROJECT.Models
{
    using System.Collections.Generic;
    using System.Linq;

    public class HomeRepository : IHomeRepository
    {
        public void Add(customer c)
        {
            using (var db = new myDatabaseEntities())
            {
                db.customers.Add(c);
                db.SaveChanges();
            }
        }

        public List<product> Search(string s)
        {
            using (var db = new myDatabaseEntities())
            {
                // Contains becomes a substring match in the query, and ToList loads the rows
                // before the context is disposed.
                return db.products.Where(p => p.name.Contains(s)).ToList();
            }
        }
    }
}
