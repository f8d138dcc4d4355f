/*
 * Stores and lists orders, opening a fresh database context for each call. Saving adds and commits
 * one order. Listing returns every order with a positive OId when the name is exactly "Admin", and
 * otherwise only orders whose CustomerName equals the given name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
namespace Project.Models
{
    public class orderClass : orderInterface
    {
        public void saveOrder(Order o)
        {
            Database1Entities3 db = new Database1Entities3();
            db.Orders.Add(o);
            db.SaveChanges();
        }
        public List<Order> getOrder(String s)
        {
            Database1Entities3 db = new Database1Entities3();
            if (s.Equals("Admin"))
            {
                return (from x in db.Orders where x.OId > 0 select x).ToList();    //shows orders in Admin view

            }
            else
            {
                return (from x in db.Orders where x.CustomerName.Equals(s) select x).ToList(); //when client will see Activity page (only client's orders)
            }
        }
    }
}
