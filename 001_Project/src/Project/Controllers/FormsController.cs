/*
 * Handles sign-in, sign-up and password recovery for customers stored through WheelsEntities.
 * Sign-in checks a numeric wheeler ID and password against the Wheelers set and records the result
 * in session keys. Sign-up saves a Customer, then getMembership creates a matching Wheeler and
 * emails its ID. Password recovery takes two requests: ForgotPassword stores the wheeler ID in
 * session, and SendPassword reads it back, checks the typed email and mails the password.
 */
using Project.Models;
using System;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class FormsController : Controller
    {
        /// <summary>
        /// Every action in this controller uses this one context; SignUp and getMembership each
        /// call SaveChanges on it.
        /// </summary>
        private WheelsEntities db = new WheelsEntities();
        /// <summary>
        /// Static, so it holds the name from the latest successful sign-in across the whole
        /// application rather than per session.
        /// </summary>
        private static string username;
        public ActionResult SignIn()
        {
            return View();
        }
        [HttpPost]
        public ActionResult SignIn(int id = 0)
        {
            long wid;
            string password = Request["password"];
            // A non-numeric ID such as "12a" fails TryParse and falls through to the invalid
            // message without touching the database.
            if (long.TryParse(Request["wid"], out wid))
            {
                Wheeler w = db.Wheelers.Find(wid);
                if (w != null)
                {
                    // string.Equals is case-sensitive, so "Abc" does not match a stored "abc".
                    if (password.Equals(w.Password))
                    {
                        Session["signedin"] = "true";
                        Session["Wheelername"] = username = w.Customer.Name;
                        // Stores the raw request text rather than the parsed number, so "0042" is
                        // kept as typed even though wheeler 42 was found.
                        Session["WheelerID"] = Request["wid"];
                        // Returns to the URL saved in session if there is one, otherwise to the
                        // home page.
                        return Redirect(Session["url"] != null ? Session["url"].ToString() : Url.Action("Index", "Home"));
                    }
                }
            }
            // Reached for a bad ID format, an unknown ID or a wrong password alike, all with the
            // same message.
            Session["invalid"] = "Invalid WheelerID or Password!";
            return View();
        }
        public ActionResult LogOut()
        {
            // Clears only the display name, then sends the user back to the referring page.
            Session["Wheelername"] = null;
            return Redirect(Request.UrlReferrer.ToString());
        }
        public ActionResult SignUp()
        {
            return View();
        }
        [HttpPost]
        public ActionResult SignUp(Customer customer) //SIGNS UP A COSTUMER
        {
            if (ModelState.IsValid)
            {
                string passwrd = Request["password"];
                // New customers start with zero travel times.
                customer.Travel_Times = 0;
                db.Customers.Add(customer);
                // The customer is committed before the membership is created, so a later mail
                // failure leaves the saved rows in place.
                db.SaveChanges();
                getMembership(customer, passwrd);
                return RedirectToAction("Index", "Home");
            }
            return View(customer); //if theres a problem returns to the same page
        }
        private void getMembership(Customer c, string password) //sends user their ID
        {
            Wheeler w = new Wheeler(); //together with customer form this action makes every new customer a member automatically
            w.Password = password;
            w.CNIC = c.CNIC;
            db.Wheelers.Add(w);

            // Saving before the message is built lets the email include w.WID and reach the
            // customer's address through w.Customer.
            db.SaveChanges();
            string destination = w.Customer.Email;
            string msg = "<p style='font-size:20px'>Thank you for Subscribing! <br/> Your Wheeler ID is <p style='font-size:22px;color:blue'>" + w.WID;
            try
            {
                MailAddress fromAddress = new MailAddress("noreply@coachdesk.example", "COACH BOOKING DESK");
                MailAddress toAddress = new MailAddress(destination);
                string fromPassword = WebConfigurationManager.AppSettings["SmtpPassword"];
                string body = msg;

                // Host and port come from appSettings, defaulting to smtp.gmail.com and 587; a
                // non-numeric SmtpPort makes int.Parse throw, which the catch below absorbs.
                var smtp = new SmtpClient
                {
                    Host = WebConfigurationManager.AppSettings["SmtpHost"] ?? "smtp.gmail.com",
                    Port = int.Parse(WebConfigurationManager.AppSettings["SmtpPort"] ?? "587"),
                    EnableSsl = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(fromAddress.Address, fromPassword)
                };
                var message = new MailMessage(fromAddress, toAddress)
                {
                    IsBodyHtml = true,
                    Subject = "WELCOME " + w.Customer.Name.ToUpper(),
                    Body = body,
                };
                // The timeout is in milliseconds, so 200000 lets Send block the request for up to
                // 200 seconds.
                smtp.Timeout = 200000;
                smtp.Send(message);
            }
            catch (Exception)
            {
                // The failure is only recorded; SignUp still redirects home.
                TempData["Error"] = "Problem";
            }
        }
        public ActionResult ForgotPassword(int wid)
        {
            // Kept in session for the following SendPassword post.
            Session["wid_forgotpassword"] = wid;
            return View();
        }
        [HttpPost]
        public ActionResult SendPassword()  // sends the password to the email address sent that belongs to the user
        {
            string Email = Request["email"];
            Wheeler w = db.Wheelers.Find(Session["wid_forgotpassword"]);
            if (w == null || !Email.Equals(w.Customer.Email))    //validity check
            {
                ViewBag.InvalidEmail = "Please Enter Your Registered Email Address!";
                return View("ForgotPassword");
            }
            string msg = "<p style='font-size:20px'>Here You Go! <br/> Your Password is <p style='font-size:22px;color:red'>" + w.Password;
            try
            {
                MailAddress fromAddress = new MailAddress("noreply@coachdesk.example", "COACH BOOKING DESK");
                MailAddress toAddress = new MailAddress(Email);
                string fromPassword = WebConfigurationManager.AppSettings["SmtpPassword"];
                string body = msg;

                var smtp = new SmtpClient
                {
                    Host = WebConfigurationManager.AppSettings["SmtpHost"] ?? "smtp.gmail.com",
                    Port = int.Parse(WebConfigurationManager.AppSettings["SmtpPort"] ?? "587"),
                    EnableSsl = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network,
                    UseDefaultCredentials = false,
                    Credentials = new NetworkCredential(fromAddress.Address, fromPassword)
                };
                var message = new MailMessage(fromAddress, toAddress)
                {
                    IsBodyHtml = true,
                    Subject = "FORGOT PASSWORD",
                    Body = body,
                };
                smtp.Timeout = 200000;
                smtp.Send(message);
            }
            catch (Exception)
            {
                TempData["Error"] = "Problem";
            }
            // Redirects to sign-in whether or not the mail was sent.
            return RedirectToAction("SignIn");
        }
    }
}
