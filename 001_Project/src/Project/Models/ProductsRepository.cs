/*
 * Implements IProductsRepository over one Database1Entities8 context that lives as long as the
 * repository. Category lists filter AllProducts by a fixed Pid value. Lookups run a LINQ query and
 * materialise it with ToList. Each save adds one entity and calls SaveChanges immediately. Because
 * the context outlives each call, the entities it returns stay tracked by it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;


namespace Project.Models
{
    public class ProductsRepository:IProductsRepository
    {
        Database1Entities8 db = new Database1Entities8();

        public List<AllProduct> getRings()
        {

            // The category methods differ only in the Pid they match: getRings uses 1, getPendants
            // 2, getBracelets 3 and getEarrings 4.
            var result = (from x in db.AllProducts where x.Pid == 1 select x).ToList();
            return result;
        }

        public List<AllProduct> getBracelets()
        {
            var result = (from x in db.AllProducts where x.Pid == 3 select x).ToList();
            return result;
        }

        public List<AllProduct> getPendants()
        {
            var result = (from x in db.AllProducts where x.Pid == 2 select x).ToList();
            return result;
        }

        /// <summary>
        /// IProductsRepository does not declare getEarrings, so it can be called only through a
        /// ProductsRepository reference.
        /// </summary>
        public List<AllProduct> getEarrings()
        {
            var result = (from x in db.AllProducts where x.Pid == 4 select x).ToList();
            return result;
        }

        

       public List<Register> getUserData()
         {
             var UserData = db.Registers;

             var result = (from x in UserData select x).ToList();
             return result;
         }

       public List<Admin> getAdminData()
       {
           var adminData = db.Admins;
           var result = (from x in adminData select x).ToList();
           return result;
       }

       public void saveUserData(Register s)
       {
           db.Registers.Add(s);
           db.SaveChanges();
       }

       public List<AllProduct> getDatabyid(int id)
       {
           var pData = db.AllProducts;
           // Returns a list rather than a single item; an unknown id gives an empty list.
           var result = (from x in pData where x.Id == id select x).ToList();
           return result;
       }

     
       public void saveUserOrder(Order o)
       {
           db.Orders.Add(o);
           db.SaveChanges();
       }

       public List<AllProduct> getmatchPidData(Order o)
       {
           var pData = db.AllProducts;
           // Returns every AllProduct whose Pid equals the order's Pid, not just the one ordered
           // item.
           var result = (from x in pData where x.Pid == o.Pid select x).ToList();
           return result;
       }

       public void saveUserReciept(Receipt r)
       {

           db.Receipts.Add(r);
           db.SaveChanges();
       }

       public List<Receipt> getReceiptdata(int orderid)
       {
           var RecieptData = db.Receipts;
           // For example, orderid 5 returns every receipt whose Oid is 5, which may be none.
           var result = (from x in RecieptData where x.Oid == orderid select x).ToList();
           return result;
       }
    }
}
