/*
 * Reads and writes shop data through one Entity Framework context owned by each Store instance:
 * users split by a type string, products, categories, subcategories, brands, orders with their
 * order lines, popularity counts and contact messages. Most write methods call SaveChanges
 * themselves. Category, subcategory and brand deletes pass each affected product to
 * deleteproductusingid, which only marks rows for removal, then save once at the end.
 * Deleteproduct instead sets the product's status, and catalogue listings keep only products whose
 * status is "available". confirmorder saves the order first so its lines can reference it, then
 * updates popularity counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace project.Models
{
    public class Store : IStore
    {
        /// <summary>
        /// Created with the Store and shared by every method, so entities loaded by one call stay
        /// tracked by the same context in later calls.
        /// </summary>
        StroreEntities2 se = new StroreEntities2();

        /// <summary>
        /// Overwrites any type the caller set, so every user stored through here is an admin.
        /// </summary>
        public void AddAdminindb(User u)
        {
            u.type = "Admin";
            se.Users.Add(u);
            se.SaveChanges();
        }

        public List<User> GetAllAdmins()
        {
            // Type strings are compared exactly: AddAdminindb stores "Admin" and SaveUser stores
            // "user", and the listings and searches filter on those values.
            var admins = se.Users.Where(x => x.type.Equals("Admin")).Select((x) => x).ToList();

            return admins;
        }

        public System.Collections.Generic.List<Product> GetAllProducts()
        {
            // Products soft-deleted by Deleteproduct carry a different status and so drop out of
            // this list.
            var allProduct = se.Products.Where((x) => x.status.Equals("available")).Select((x) => x).ToList();
            return allProduct;
        }

        public System.Collections.Generic.List<User> GetAllUsers()
        {
            var user = se.Users.Where((x) => x.type.Equals("user")).Select((x) => x).ToList();
            return user;
        }

        /// <summary>
        /// Marks the user's orders, each order's lines and the user for removal, and commits all of
        /// them in the single SaveChanges at the end. If no user has the id, First throws before
        /// that save, so nothing is deleted.
        /// </summary>
        public void DeleteUser(int id)
        {

            // ToList loads the orders before the loop, so the per-order line query runs after this
            // result has been fully read.
            var orderToDelete = se.Orders.Where(x => x.customerID == id).Select(x => x).ToList();
            foreach (Order o in orderToDelete)
            {
                var productToDelete = se.PurchaseProducts.Where(x => x.orderId == o.Id).Select(x => x).ToList();
                foreach (PurchaseProduct p in productToDelete)
                {
                    se.PurchaseProducts.Remove(p);
                }
                se.Orders.Remove(o);
            }
            var u = se.Users.Where(x => x.Id == id).Select(x => x).First();
            se.Users.Remove(u);
            se.SaveChanges();
        }

        /// <summary>
        /// Only loads the user for editing; First throws if the id does not exist.
        /// </summary>
        public User EditUser(int id)
        {

            var result = se.Users.Where(x => x.Id == id).Select(x => x).First();

            return result;
        }


        public void Saveproduct(Product p)
        {
            se.Products.Add(p);
            se.SaveChanges();
        }

        /// <summary>
        /// Finds the stored product that matches the given one by name, category, subcategory and
        /// price, and throws if none does. Only the stored name is trimmed: a stored "Lamp "
        /// matches a given "Lamp", but a given "Lamp " does not.
        /// </summary>
        public Product getproductforpic(Product p)
        {
            var temp = se.Products.Where(x => x.name.Trim().Equals(p.name) && p.categoryId == x.categoryId && x.subcategoryId == p.subcategoryId && p.price == x.price).First();
            return temp;
        }
        public void Deleteproduct(int id)
        {


            // First throws if the id does not exist.
            var productToDelete = se.Products.Where(x => x.Id == id).Select(x => x).First();
            // Soft delete: the row and the order lines that reference it stay in place.
            productToDelete.status = "Not available";
            se.Entry(productToDelete).State = System.Data.Entity.EntityState.Modified;
            se.SaveChanges();
        }

        public Product Editproduct(int id)
        {

            var productReturn = se.Products.Where((x) => x.Id == id).Select((x) => x).First();


            return productReturn;
        }




        /// <summary>
        /// Copies only name, price and description onto the tracked row; category, subcategory,
        /// brand and status keep their stored values.
        /// </summary>
        public void EditproductinDb(Product p)
        {
            var result = se.Products.Where((x) => x.Id == p.Id).Select((x) => x).First();
            result.name = p.name;
            result.price = p.price;
            result.Desciption = p.Desciption;

            se.Entry(result).State = System.Data.Entity.EntityState.Modified;
            se.SaveChanges();
        }

        /// <summary>
        /// Copies username, password, type and email, then returns the updated tracked entity.
        /// </summary>
        public User EditUserinDb(User u)
        {

            var result = se.Users.Where((x) => x.Id == u.Id).Select(x => x).First();
            result.username = u.username;
            result.Password = u.Password;
            result.type = u.type;
            result.Email = u.Email;
            se.Entry(result).State = System.Data.Entity.EntityState.Modified;
            se.SaveChanges();

            return result;

        }

        public List<Category> GetAllcatagories()
        {
            var categories = se.Categories.ToList();

            return categories;


        }

        public void Addcategoryindb(Category c)
        {
            se.Categories.Add(c);
            se.SaveChanges();
        }


        public void EditcategoryInDb(Category b)
        {
            var result = se.Categories.Where(x => x.Id == b.Id).Select(x => x).First();
            result.name = b.name;
            se.Entry(result).State = System.Data.Entity.EntityState.Modified;
            se.SaveChanges();
        }

        /// <summary>
        /// Products are removed first, then subcategories, then the category, and everything is
        /// committed in one save. These products are deleted outright, even those Deleteproduct had
        /// already marked unavailable.
        /// </summary>
        public void DeleteCategory(Category c)
        {


            var r = se.Products.Where(x => x.categoryId == c.Id).Select(x => x);
            foreach (Product x in r)
            {
                deleteproductusingid(x);
            }

            var result = se.Subcategories.Where(x => x.categoryId == c.Id).Select(x => x);
            foreach (Subcategory e in result)
            {
                se.Subcategories.Remove(e);
            }
            var u = se.Categories.Where(x => x.Id == c.Id).Select(x => x).First();
            se.Categories.Remove(u);
            se.SaveChanges();
        }

        public void DeletesubCategory(Subcategory c)
        {


            // Deletes products by subcategory id only; the category id is not checked here.
            var r = se.Products.Where(x => x.subcategoryId == c.Id).Select(x => x);
            foreach (Product x in r)
            {
                deleteproductusingid(x);
            }
            {
                var u = se.Subcategories.Where(x => x.Id == c.Id).Select(x => x).First();
                se.Subcategories.Remove(u);
            }
            se.SaveChanges();
        }

        public void addsubcategoryindb(Subcategory s)
        {
            se.Subcategories.Add(s);
            se.SaveChanges();
        }

        /// <summary>
        /// Returns only the subcategories whose categoryId is the given category's Id.
        /// </summary>
        public List<Subcategory> ViewAllsubcategory(Category c)
        {

            var r = se.Subcategories.Where(x => x.categoryId == c.Id).Select(y => y).ToList();

            return r;
        }

        public void EditsubcategoryInDb(Subcategory b)
        {
            var result = se.Subcategories.Where(x => x.Id == b.Id).Select(x => x).First();
            result.name = b.name;
            se.Entry(result).State = System.Data.Entity.EntityState.Modified;
            se.SaveChanges();
        }

        public void Addbrandindb(Brand b)
        {
            se.Brands.Add(b);
            se.SaveChanges();
        }

        public List<Brand> ViewAllBrand()
        {
            var result = se.Brands.Select((x) => x).ToList();
            return result;
        }

        public void EditbrandInDb(Brand b)
        {
            var result = se.Brands.Where(x => x.Id == b.Id).Select(x => x).First();
            result.name = b.name;
            se.Entry(result).State = System.Data.Entity.EntityState.Modified;
            se.SaveChanges();
        }

        /// <summary>
        /// Removes every product of the brand, together with their order lines and popularity rows,
        /// and then the brand itself, all in one save.
        /// </summary>
        public void DeleteBrand(Brand b)
        {

            var r = se.Products.Where(x => x.brandID == b.Id).Select(x => x).ToList();
            foreach (Product x in r)
            {

                deleteproductusingid(x);
            }
            {
                var result = se.Brands.Where(x => x.Id == b.Id).Select(x => x).ToList().First();
                se.Brands.Remove(result);
                se.SaveChanges();
            }
        }

        /// <summary>
        /// Marks the product, its order lines and its popularity rows for removal without saving;
        /// the calling delete method commits them.
        /// </summary>
        public void deleteproductusingid(Product p)
        {
            var s = se.PurchaseProducts.Where(x => x.productId == p.Id).Select(x => x);
            var t = se.Populars.Where(x => x.pId == p.Id).Select(x => x);
            foreach (PurchaseProduct y in s)
            {
                se.PurchaseProducts.Remove(y);
            }
            foreach (Popular pp in t)
            {
                se.Populars.Remove(pp);
            }
            se.Products.Remove(p);
        }
        public List<Order> ViewOrders()
        {
            var result = se.Orders.Select((x) => x).ToList();
            return result;
        }

        public List<PurchaseProduct> vieworderdetail(int id)
        {

            var result = se.PurchaseProducts.Where((x) => x.orderId == id).Select((x) => x).ToList();
            return result;



        }

        /// <summary>
        /// Totals the lines' subtotals; for example, subtotals of 20 and 15.5 give a total of 35.5.
        /// The date is stored as text in month/day/year form without leading zeros.
        /// </summary>
        public void confirmorder(string com, List<PurchaseProduct> lst, User u)
        {
            double total = 0;
            foreach (PurchaseProduct p in lst)
            {
                total += p.subtotal;
            }
            Order o = new Order();
            o.comments = com;
            o.customerID = u.Id;
            o.total = total;
            o.Date = DateTime.Now.ToString("M/d/yyyy");
            se.Orders.Add(o);
            // Saving here gives the order the Id that each line is linked to in the loop below.
            se.SaveChanges();
            foreach (PurchaseProduct p in lst)
            {
                p.orderId = o.Id;
                se.PurchaseProducts.Add(p);
                se.SaveChanges();

            }

            // Adds each line's quantity to the product's popularity count. When no popularity row
            // exists, First throws and the catch inserts one with that quantity. For example, with
            // 3 already sold, a line of 2 gives 5; with no row yet, a new row starts at 2.
            for (int i = 0; i < lst.Count(); i++)
            {
                try
                {
                    int id = lst.ElementAt(i).productId;
                    Popular p = se.Populars.Where(x => x.pId == id).First();

                    p.soldQuantity += lst.ElementAt(i).quantity;

                    se.Entry(p).State = System.Data.Entity.EntityState.Modified;
                    se.SaveChanges();
                }
                catch (Exception)
                {
                    Popular p = new Popular();
                    p.pId = lst.ElementAt(i).productId;
                    p.soldQuantity = lst.ElementAt(i).quantity;
                    se.Populars.Add(p);
                    se.SaveChanges();

                }
            }
        }

        /// <summary>
        /// Returns true only after a save. It returns false if the username is already taken or if
        /// the email, username or password is null; a new account's type is always set to "user".
        /// </summary>
        public bool SaveUser(User u)
        {
            var x = se.Users.Where(x1 => x1.username.Equals(u.username)).Select(y => y);

            // Count runs as a database query; any existing user with the same username blocks the
            // insert.
            if (x.Count() <= 0)
            {
                if (u.Email != null && u.username != null && u.Password != null)
                {

                    u.type = "user";
                    se.Users.Add(u);
                    se.SaveChanges();
                    return true;

                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first user whose username and password both equal the given ones, or null
        /// when none matches.
        /// </summary>
        public User UserExist(User u)
        {
            User result = null;
            var x = se.Users.Where(x1 => x1.username.Equals(u.username) && x1.Password.Equals(u.Password)).Select(y => y);
            if (x.Count() > 0)
            {
                result = x.First();
                return result;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// If any of the three fields is null, nothing is stored and the caller gets no signal.
        /// </summary>
        public void SaveContactform(Contactu c)
        {
            if (c.name != null && c.Message != null && c.email != null)
            {
                se.Contactus.Add(c);
                se.SaveChanges();

            }

        }

        /// <summary>
        /// ShowSubCategory, ShowCategory and ShowBrand all throw when the id has no row.
        /// </summary>
        public Subcategory ShowSubCategory(int id)
        {
            var b = se.Subcategories.Where(x => x.Id == id).Select(x => x).ToList().First();

            return b;

        }


        public List<Product> ShowproductsSubCategory(Subcategory temp)
        {
            // A product must carry both the subcategory's id and its parent category's id, and be
            // available.
            var b = se.Products.Where(x => x.categoryId == temp.categoryId && x.subcategoryId == temp.Id && x.status.Equals("available")).Select(x => x).ToList();

            return b;
        }

        public Category ShowCategory(int id)
        {
            var b = se.Categories.Where(x => x.Id == id).Select(x => x).ToList().First();

            return b;


        }

        public List<Product> ShowproductsCategory(Category temp)
        {
            var b = se.Products.Where(x => x.categoryId == temp.Id && x.status.Equals("available")).Select(x => x).ToList();

            return b;

        }

        public Brand ShowBrand(int id)
        {
            var b = se.Brands.Where(x => x.Id == id).Select(x => x).ToList().First();

            return b;


        }

        public List<Product> ShowproductsBrand(Brand temp)
        {
            var b = se.Products.Where(x => x.brandID == temp.Id && x.status.Equals("available")).Select(x => x).ToList();

            return b;



        }
        public System.Collections.Generic.List<User> Searchuser(string search)
        {
            // Matches customers whose username or email contains the trimmed search text;
            // Searchadmin does the same for admins.
            var result = se.Users.Where(x => x.type.Equals("user") && (x.username.Contains(search.Trim()) || x.Email.Contains(search.Trim())))
                .Select(x => x).ToList();
            return result;
        }

        public System.Collections.Generic.List<User> Searchadmin(string search)
        {
            var result = se.Users.Where(x => x.type.Equals("Admin") && (x.username.Contains(search.Trim()) || x.Email.Contains(search.Trim())))
                .Select(x => x).ToList();
            return result;
        }

        public System.Collections.Generic.List<Subcategory> ChoseproductCategory(int id)
        {

            var result = se.Subcategories.Where(x => x.categoryId == id).Select(x => x).ToList();

            return result;


        }

        public System.Collections.Generic.List<Category> SearchCategory(string search)
        {
            var result = se.Categories.Where((x) => x.name.Contains(search.Trim())).Select(x => x).ToList();
            return result;
        }

        public System.Collections.Generic.List<Brand> Searchbrand(string search)
        {

            var result = se.Brands.Where((x) => x.name.Contains(search.Trim())).Select(x => x).ToList();
            return result;
        }

        public System.Collections.Generic.List<Subcategory> Searchsubcat(string search, int cat)
        {

            // Subcategory search is limited to the given category id.
            var result = se.Subcategories.Where((x) => x.categoryId == cat && x.name.Contains(search.Trim())).Select(x => x).ToList();
            return result;
        }

        /// <summary>
        /// Runs a single text search over product name, category, subcategory and brand, plus an
        /// exact price match, and only ever returns available products.
        /// </summary>
        public System.Collections.Generic.List<Product> Search(string a)
        {
            double price = 0;

            try
            {
                // Parses with the current culture. Text that is not a number sets price to -1,
                // which lies outside the validated 0 to 1000000 range, so no validated price can
                // match it. For example, "250" matches a price of exactly 250 or any name
                // containing "250", while "lamp" matches on names only.
                price = Double.Parse(a);

            }
            catch (Exception)
            {
                price = -1;
            }
            var r = se.Products.Where((x) => x.status.Equals("available") &&
            (x.name.Contains(a.Trim()) || x.Category.name.Contains(a.Trim()) || x.Subcategory.name.Contains(a.Trim())
            || x.price == price || x.Brand.name.Contains(a.Trim()))).Select(x => x).ToList();
            return r;

        }
    }
}
