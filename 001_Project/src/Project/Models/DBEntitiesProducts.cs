/*
 * Implements the product store over the Entity Framework context, where every method opens a new
 * context and works on the Items set. Add, update and delete each call SaveChanges at once. Update
 * and delete locate the product by its title. Search picks its filter from an exact mode string
 * and otherwise falls back to all items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using System.Data.Entity;

namespace Project.Models
{
    public class DBEntitiesProducts : ProductInterface 
    {
        public void AddProduct(Item p)
        {
            Database1Entities3 db = new Database1Entities3();
            db.Items.Add(p);
            db.SaveChanges();//adding item to the database
        }
        public void UpdateProduct(Item p)
        {
            Database1Entities3 db = new Database1Entities3(); //update in the datbase
            Item itm = db.Items.Find(p.Title);
            itm.Title = p.Title;
            itm.Price = p.Price;
            itm.Description = p.Description;
            itm.Image = p.Image;
            db.SaveChanges();

        }

        public void DeleteProduct(string p)
        {
            Database1Entities3 db = new Database1Entities3();//delete object from data base
            // First throws if no item has this title, and when several match, only the first one
            // returned is removed.
            var itm = (from x in db.Items where x.Title.Equals(p) select x).First();
            db.Items.Remove(itm);
            db.SaveChanges();
        }
        public List<Item> SearchProduct(string mod, string search)  //search by names and by catagories as well (product page from menu header)
        {
            Database1Entities3 db = new Database1Entities3();
            if (mod.Equals("Product Name"))
            {
                return (from p in db.Items where p.Title.Equals(search) select p).ToList();
            }
            else if (mod.Equals("Catagory"))
            {
                return (from p in db.Items where p.Description.Equals(search) select p).ToList();
            }
            // Any other mode, such as the "first" passed by the products page, lands here and
            // returns every item whose Id is zero or more.
            return (from x in db.Items where x.Id >= 0 select x).ToList();
        }
    }
}
