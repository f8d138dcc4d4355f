/*
 * Customer-side data access. The Register and Admin queries and the sign-up insert run against
 * Database1Entities8, mostly in a new context created for each call. emptycart deletes every Order
 * for one customer id and saves once. The Customer and Hotel save and edit overloads use a
 * separate Tour_Management_SystemEntities3 context, which is opened and disposed within each call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class CustomerRepository:ICustomerRepository
    {

        /// <summary>
        /// Only getUserData uses this field; the other Database1Entities8 methods create their own
        /// local context.
        /// </summary>
        Database1Entities8 db = new Database1Entities8();
       

          public void signup_func(Register r)
        {
            Database1Entities8 db = new Database1Entities8();
            var regis = db.Registers;
            regis.Add(r);
            db.SaveChanges();
        }

         public List<Register> customerlist()
        {
            Database1Entities8 db = new Database1Entities8();
            var reglist = db.Registers;
            List<Register> list = reglist.ToList();
            return list;
        }

         public List<Register> getUserData()
         {
             var UserData = db.Registers;

             var result = (from x in UserData select x).ToList();
             return result;
         }


         public List<Admin> adminlist()
         {
             Database1Entities8 db = new Database1Entities8();
             var adminlist = db.Admins;
             List<Admin> list = adminlist.ToList();
             return list;
         }

         public void emptycart(int id)
         {
             Database1Entities8 db = new Database1Entities8();
             var storedorders = db.Orders;
             // Each matched Order is marked for removal, and the single SaveChanges below writes
             // all the deletes together. An id with no orders leaves the table unchanged.
             var queryresult = from j in storedorders where j.CId == id select j;
             foreach (Order o in queryresult)
             {
                 db.Orders.Remove(o);
             }
             db.SaveChanges();  
         }
    

        /// <summary>
        /// The tour site's customers and hotels, kept in its own database.
        /// </summary>
        public void save(Customer c)
        {
            using (var tm = new Tour_Management_SystemEntities3())
            {
                tm.Customers.Add(c);
                tm.SaveChanges();
            }
        }

        public void save(Hotel h)
        {
            using (var tm = new Tour_Management_SystemEntities3())
            {
                tm.Hotels.Add(h);
                tm.SaveChanges();
            }
        }

        public void edit(Customer c)
        {
            using (var tm = new Tour_Management_SystemEntities3())
            {
                // Marking the entity Modified makes SaveChanges write every mapped column from c.
                // So c must carry its key and every value to keep, because unset fields overwrite
                // the stored ones.
                tm.Entry(c).State = System.Data.Entity.EntityState.Modified;
                tm.SaveChanges();
            }
        }

        public void edit(Hotel h)
        {
            using (var tm = new Tour_Management_SystemEntities3())
            {
                tm.Entry(h).State = System.Data.Entity.EntityState.Modified;
                tm.SaveChanges();
            }
        }
    }
}
