/*
 * Runs a small shop's pages. The cart is a semicolon-joined string of product names in session key
 * "abc": addToCart appends to it, and chekout splits it, looks up each name through the injected
 * product interface, then resets it. placeOrder builds an Order from posted fields and saves it
 * through the order interface. seeAdminOrder shows orders only when the "admin" session key is
 * set, and UserLogin sets that key.
 */
using Project.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class AcountController : Controller
    {
        ProductInterface prod;
        orderInterface oi;
        
        Database1Entities3 db = new Database1Entities3();

        public AcountController(ProductInterface p,orderInterface o)  //constructor
        {
            oi = o;
            prod = p;
        }
      
        public ViewResult chekout()
        {
          List<Item> li = new List<Item>();

          String s = (Session["abc"] ?? "").ToString();
          String[] arrayProduct = s.Split(';');
          // Starts at 1 because the first segment is never a product name: it is empty on a fresh
          // session, or "abc" after a checkout. For example, "abc;TV;Radio" looks up TV and Radio.
          for (int i = 1; i < arrayProduct.Length;)
          {
              List<Item> x1 = prod.SearchProduct("Product Name" ,arrayProduct[i]);
            
              foreach (Item x2 in x1)
              {
                  li.Add(x2);
              }
              i++;
          }
          // Resetting to "abc" instead of clearing keeps a leading segment for the loop to skip,
          // so the next addToCart gives "abc;name".
          Session["abc"] = "abc";
          return View(li);
        }
        public ActionResult seeAdminOrder()
        {
            if (Session["admin"] == null)
            {
                return RedirectToAction("login", "Login");
            }

            List<Order> s= oi.getOrder("Admin");

            return View(s);
        }
        [HttpPost]
        public ActionResult placeOrder()
        {
           Order o = new Order();
            // Each field goes through ToString, so a missing field throws before saving.
            // Int32.Parse also throws on a non-integer total.
            o.Amount=Int32.Parse(Request["total"].ToString());
            o.CustomerName = Request["uname"].ToString();
            o.Date = Request["d1"].ToString();
            o.PurchaseProducts = Request["prods"].ToString();
            o.Address = Request["add"].ToString();

            oi.saveOrder(o);

           

            return RedirectToAction("Index1");
        }
        public ActionResult addToCart()
        {
          
           // A null session value concatenates as empty, so the first add gives ";name".
           Session["abc"] = Session["abc"] + ";" + Request["pname"];
            return RedirectToAction("product1");
        }
        public ActionResult product1()
        {
     
            List<Item> lst = prod.SearchProduct("first","");  
      
            return View(lst);
        }
        public ActionResult contact1()
        {
            return View();
        }

        public ActionResult aboutus1()
        {
            return View();
        }


        public ActionResult Index1()
        {
            return View();
        }

        public ActionResult Error()
        {
            return View();

        }
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult UserLogin() //catches login from user
        {

            string em = Request["e"];
            string ps = Request["p"];



            string adminPassword = WebConfigurationManager.AppSettings["ElectronicsAdminPassword"];
            // Checking for null keeps a missing app setting from ever granting admin access.
            if (em == "admin" && adminPassword != null && ps == adminPassword)
            {
                Session["admin"] = em;
                return Redirect("Index"); 
            }

            else
            {

                int count = 0;
                var abc = from x in db.Users
                          where em == x.Email
                          && ps == x.Password
                          select x;
                foreach (var x in abc)
                {
                    count++;//to check how many objects in the data entitie which contains the email or password that Entered from the user(the count must equal to 1)

                }

                // Both zero and several matching rows lead to the Error page, and an ordinary
                // login sets no session key.
                if (count == 1)
                {

                    return Redirect("Index1"); //redirects to index1 the user activity page
                }
                else
                {
                    return Redirect("Error");
                }
            }

        }

    }


}
