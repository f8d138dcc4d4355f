using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Project.Models;

namespace Project.Controllers
{  
    /// <summary>
    /// Product pages and the sign-in, sign-up, order and receipt steps share state through session
    /// keys, so the order of actions across requests matters.
    /// </summary>
    public class CategoryController : Controller
    {
        private IProductsRepository repo;
        private Database1Entities8 db_obj = new Database1Entities8();
        /// <summary>
        /// Static, but the value lives in the current request's session, so it is per user and
        /// needs an active HttpContext with session state.
        /// </summary>
        private static bool userLoggedIn
        {
            get
            {
                object value = System.Web.HttpContext.Current.Session["userLoggedIn"];
                // A missing or non-bool session value reads as not logged in.
                return value is bool && (bool)value;
            }
            set { System.Web.HttpContext.Current.Session["userLoggedIn"] = value; }
        }
        private static int orderRequested //it tells which product order is requested by user.
        {
            get { return ReadSessionInt("orderRequested"); }
            set { System.Web.HttpContext.Current.Session["orderRequested"] = value; }
        }
        private static int orderid //it is used to store the orderID in Model:Receipt from model:Order.
        {
            get { return ReadSessionInt("orderid"); }
            set { System.Web.HttpContext.Current.Session["orderid"] = value; }
        }

        /// <summary>
        /// A missing key or a non-int value reads as 0, and for orderRequested 0 means no order is
        /// pending.
        /// </summary>
        private static int ReadSessionInt(string key)
        {
            object value = System.Web.HttpContext.Current.Session[key];
            return value is int ? (int)value : 0;
        }
        public CategoryController(IProductsRepository cat)
        {
            repo = cat; 
        }

        public ActionResult Rings()
        {
            String viewname = null;
            // ViewBag.name tells the view which action to link to: "Order" when logged in,
            // "SignIn" otherwise.
            if (userLoggedIn == true) //check if the user is already logged-in or not.
            {
                viewname = "Order";
                ViewBag.name = viewname;
            }
            else if (userLoggedIn != true)
            {
                viewname = "SignIn"; //assign the viewname as SignIn incase the user is not logged in already.
                ViewBag.name = viewname;
            }

            List<AllProduct> m = repo.getRings();
            return View(m);
        }

        public ActionResult Bracelets()
        {
            String viewname = null;
            if (userLoggedIn == true)
            {
                viewname = "Order";
                ViewBag.name = viewname;
            }
            else if (userLoggedIn != true)
            {
                viewname = "SignIn";
                ViewBag.name = viewname;
            }

            List<AllProduct> m = repo.getBracelets();
            return View(m);
        }

        public ActionResult Pendants()
        {
            String viewname = null;
            if(userLoggedIn == true)
            {
                viewname = "Order";
                ViewBag.name = viewname;
            }
            else if(userLoggedIn != true)
            {
                viewname = "SignIn";
                ViewBag.name = viewname;
            }

            List<AllProduct> m = repo.getPendants();
            return View(m);
        }

        public ActionResult SignIn()//this method is created to get the value of orderRequested.
        {
            try
            {
                // A missing ref gives 0. A non-numeric or out-of-range ref throws and is reset to
                // 0, so opening this page without a ref clears any pending order.
                orderRequested = Convert.ToInt32(Request.QueryString["ref"]);
            }
            catch(Exception)
            {
                orderRequested = 0;
            }

            return View();
        }
        
        public ActionResult SignUp()
        {
            return View();
        }

        [HttpPost]
        public ActionResult SignUp(Register r)
        {

            String states = Request["states"];

            if (r.Password == null)
            {
                ModelState.AddModelError("Password", "Please provide a valid Password");
            }
            if (r.FirstName == null)
            {
                ModelState.AddModelError("firstName", "Please provide a valid First Name");
            }
            if (r.LastName == null)
            {
                ModelState.AddModelError("lastName", "Please provide a valid Last Name");
            }
            if (r.Email == null)
            {
                ModelState.AddModelError("email", "Please provide a valid email");
            }
            if (r.Email != null) // to check if the email is already in use.
            {
                // Each matching row adds the same error again, but one match is enough to make
                // ModelState invalid.
                List<Register> reg = repo.getUserData();
                foreach (Register reg1 in reg)
                {
                    if (reg1.Email == r.Email)
                    {
                        ModelState.AddModelError("email", "Email is already in use!");
                    }
                }
            }

            if (ModelState.IsValid == true)
            {
                // After a valid sign-up the user is logged in at once and sent on to the pending
                // order, if there is one.
                userLoggedIn = true;
                repo.saveUserData(r);
                if (orderRequested == 0)
                {
                    return RedirectToAction("Index", "Home");
                }
                else if (orderRequested != 0)
                {
                    return RedirectToAction("Order", "Category"); /*If the user has to be redirected to Order view, then orderRequested should be greater than 0 */
                }
            }
            return View();
        }
        [HttpPost]
        public ActionResult SignIn(Register reg)
        {
            // flag is 1 when a field is missing or a customer matched, so the wrong-credentials
            // message only shows when both fields were given and nothing matched.
            int flag = 0;
            if (reg.Email == null)
            {
                flag = 1;
                ModelState.AddModelError("email", "Please provide a valid Email");
            }
            if (reg.Password == null)
            {
                flag = 1;
                ModelState.AddModelError("Password", "Please provide a valid Password");
            }
            if (reg.Email != null && reg.Password != null)
            {
                List<Register> register = repo.getUserData(); //get the data in the customer table

                List<Admin> admin = repo.getAdminData();//get the data in the admin table.

                // Customers are checked before admins, so a customer login with the same email and
                // password wins over the admin one.
                foreach (Register reg1 in register) //validate the user login
                {
                    if (reg1.Email == reg.Email && reg1.Password == reg.Password)
                    {
                        flag = 1;
                        userLoggedIn = true; //update user logged in to true. 
                        if (orderRequested == 0)
                        {
                            return RedirectToAction("Index", "Home");//if no product order is requested, take the user to the home page.
                        }
                        else if (orderRequested != 0)//if user is requesting for a product order.
                        {
                            return RedirectToAction("Order", "Category");
                        }
                    }
                }
                foreach (Admin ad1 in admin) //validate the admin login.
                {
                    if (ad1.UserName == reg.Email && ad1.Password == reg.Password)
                    {
                        // Admin login redirects without setting userLoggedIn.
                        return RedirectToAction("Menu", "Admin");
                    }
                }


            }
            if (flag != 1)
            {
                String msg = "Either Email or Password is wrong!..";
                ViewBag.label = msg;
            }
            return View();

        }

        public ActionResult Order()
        {
            List<SelectListItem> quantity = new List<SelectListItem>(); //Store the values of quantity in a list
            quantity.Add(new SelectListItem { Text = "1", Value = "1" });
            quantity.Add(new SelectListItem { Text = "2", Value = "2" });
            quantity.Add(new SelectListItem { Text = "3", Value = "3" });
            quantity.Add(new SelectListItem { Text = "4", Value = "4" });
            quantity.Add(new SelectListItem { Text = "5", Value = "5" });
            quantity.Add(new SelectListItem { Text = "6", Value = "6" });
            quantity.Add(new SelectListItem { Text = "7", Value = "7" });
            quantity.Add(new SelectListItem { Text = "8", Value = "8" });
            quantity.Add(new SelectListItem { Text = "9", Value = "9" });
            quantity.Add(new SelectListItem { Text = "10", Value = "10" });
            ViewBag.qty = quantity; //use viewbag to pass the quantity values to the view(<select>).

            int pid = 0;
            // A product id already held in the session wins over the query string. Storing pid
            // back lets a later sign-in return here and lets Receipt find the product.
            if (orderRequested != 0) //if the user is requesting for product order
            {
                pid = orderRequested; //store the value of orderRequested to pid.
            }
            else if (orderRequested == 0)
            {
                pid = Convert.ToInt32(Request.QueryString["ref"]);
                orderRequested = pid;
            }

            ViewBag.mreference = pid;

            var img = "";
            List<AllProduct> order_item = repo.getDatabyid(pid);
            // If several rows come back, the last row's image is used. With no rows the image
            // stays empty.
            foreach (AllProduct product in order_item)
            {
                img = product.Image;
            }
            ViewBag.Image = img;

            return View();
        }
        [HttpPost]

        public ActionResult Order(Order o)
        {
            List<SelectListItem> quantity1 = new List<SelectListItem>(); //Store the values of quantity in a list
            quantity1.Add(new SelectListItem { Text = "1", Value = "1" });
            quantity1.Add(new SelectListItem { Text = "2", Value = "2" });
            quantity1.Add(new SelectListItem { Text = "3", Value = "3" });
            quantity1.Add(new SelectListItem { Text = "4", Value = "4" });
            quantity1.Add(new SelectListItem { Text = "5", Value = "5" });
            quantity1.Add(new SelectListItem { Text = "6", Value = "6" });
            quantity1.Add(new SelectListItem { Text = "7", Value = "7" });
            quantity1.Add(new SelectListItem { Text = "8", Value = "8" });
            quantity1.Add(new SelectListItem { Text = "9", Value = "9" });
            quantity1.Add(new SelectListItem { Text = "10", Value = "10" });
            ViewBag.qty = quantity1; //use viewbag to pass the quantity values to the view(<select>).

            // On post, the product id comes from the form field the view echoes back, not from the
            // session.
            int a = Convert.ToInt32(Request["mreference"]);//get pid value from form.
            ViewBag.mreference = a;

            var img = "";
            List<AllProduct> order_item = repo.getDatabyid(a);
            foreach (AllProduct product in order_item)
            {
                img = product.Image;
            }
            ViewBag.Image = img;
            //Validation entered by the user
            if (o.Description == null)
            {
                ModelState.AddModelError("name", "Please provide a valid Description");
            }
            if (o.Address == null)
            {
                ModelState.AddModelError("address", "Please provide a valid address");
            }
            //ENd of validation
            int qty = Convert.ToInt32(Request["qty"]);//get qty value from form.

            if (ModelState.IsValid == true)
            {
                o.Pid = a; //Assign values valid product id to property
                o.Quantity = qty;
                repo.saveUserOrder(o);

                Receipt r = new Receipt();
                // This is read after saveUserOrder, so it takes whatever id the save leaves on o.
                r.Oid = o.OId;
                r.Name = o.Description;
                r.Address = o.Address;
                r.Quantity = o.Quantity;

                repo.getmatchPidData(o);
                String rate = null;

                // The rate and name come from the product list loaded above. With no match, rate
                // stays null and converts to 0, so the price is 0.
                foreach (AllProduct product1 in order_item)
                {
                    r.ProductName = product1.Name;
                    r.Rate = product1.Price;
                    rate = Convert.ToString(product1.Price);
                }

                int a1 = Convert.ToInt32(o.Quantity);
                // Price is rate times quantity: for example, rate 250 and quantity 3 give 750.
                r.Price = Convert.ToInt32(Convert.ToInt32(rate) * a1);
                repo.saveUserReciept(r);
                // Kept in the session because the redirect loses o, and Receipt loads its data by
                // this id.
                orderid = o.OId; //updat the value of order id into orderid.
                return RedirectToAction("Receipt", "Category");
            }
            return View();
        }
        public ActionResult Receipt() //This method is created to display the receipt in the view.
        {
            int pid = 0;
            if (orderRequested != 0) //if the user is requesting for product order
            {
                pid = orderRequested;//get orderRequested value into local variable 'pid'.
                // Cleared once read, so a later sign-in goes home instead of back to this order.
                orderRequested = 0;
            }
            var img = "";
            List<AllProduct> order_item = repo.getDatabyid(pid);
            foreach (AllProduct product in order_item)
            {
                img = product.Image;
            }
            ViewBag.Image = img;
            List<Receipt> receipt = repo.getReceiptdata(orderid);//get the data in receipt table
            // The ViewBag values come from the last receipt row. With no rows they stay unset.
            foreach (Receipt receipt1 in receipt)
            {
                ViewBag.Name = receipt1.Name;
                ViewBag.Address = receipt1.Address;
                ViewBag.Product = receipt1.ProductName;
                ViewBag.Rate = receipt1.Rate;
                ViewBag.Quantity = receipt1.Quantity;
                ViewBag.Price = receipt1.Price;
            }

            return View();
        }

        public ActionResult SignOut() //this method is created to Sign-Out the Customer.
        {
            // Signing out also drops any pending product, so the next sign-in goes to the home
            // page.
            userLoggedIn = false;
            orderRequested = 0;
            return RedirectToAction("Index", "Home");


        }


        public JsonResult CheckUserName() //check whether the email entered by the user is already in database or not
        {

            String currentEmail = Request["email"];
            List<Register> register = repo.getUserData();
            foreach (Register reg in register)
            {
                if (reg.Email == currentEmail)
                {
                    // true means the email is already registered. AllowGet is needed because this
                    // JSON is served to GET requests.
                    return Json(true, JsonRequestBehavior.AllowGet);

                }
            }
            return Json(false, JsonRequestBehavior.AllowGet);
        }

        public ActionResult Products()
        {
            return View();
        }


    }
}
