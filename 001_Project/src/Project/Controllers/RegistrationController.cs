/*
 * Serves the registration pages and stores customers, hotels, services and uploaded files.
 * Customers are saved through the repository passed to the constructor. Hotels and services are
 * built from named request values and written through the controller's own entity context, then
 * the browser is sent to the Services page. Uploads are written to ~/Files unless their extension
 * is on a block list.
 */
using Project.Models;
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Project.Controllers
{
    public class RegistrationController : Controller
    {
        private ICustomerRepository cr;
        /// <summary>
        /// One context per controller instance; Add_Hotel and Add_Services each add one row and
        /// commit it with a single SaveChanges.
        /// </summary>
        Tour_ManagementEntities2 tm = new Tour_ManagementEntities2();

        public RegistrationController(ICustomerRepository c)
        {
            cr = c;
        }
        // GET: Registration
        public ActionResult Index()
        {
            return View();
        }

       

        public ActionResult Register()
        {
            return View();
        }

        public ActionResult HRegister()
        {
            return View();
        }

        public ActionResult Services()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Add(Customer c)
        {
            // The repository decides how the bound customer is stored; the action only redirects
            // afterwards.
            cr.save(c);
            return RedirectToAction("Register");
        }

        public ActionResult Add_Hotel()
        {
            Hotel h = new Hotel();
            string HNAME = Request["hname"];
            string PH = Request["ph"];
            // int.Parse throws if "csid" is absent or not numeric, so no hotel is added in that
            // case.
            int CSID = int.Parse(Request["csid"]);
            string PASS = Request["pass1"];
            string ADD = Request["add"];
            h.Hotel_Name = HNAME;
            h.Phone_Number= PH;
            h.Address = ADD;
            h.Password = PASS;
            h.Customer_ID = CSID;
            tm.Hotels.Add(h);
            tm.SaveChanges();
            return RedirectToAction("Services");
        }

        public ActionResult Add_Services()
        {
            Service s = new Service();
            // A missing or non-numeric "hid" throws here, before the service is added to the
            // context.
            int HID = int.Parse(Request["hid"]);
            string STAY = Request["stay"];
            string LAUND = Request["l"];
            string TRANS = Request["t"];
            string AGT = Request["agt"];
            s.Agent = AGT;
            s.Hotel_ID = HID;
            s.Laundary = LAUND;
            s.Stay = STAY;
            s.Transport = TRANS;
            tm.Services.Add(s);
            tm.SaveChanges();
            return RedirectToAction("Services");
        }

        public ActionResult Save(HttpPostedFileBase file)
        {
            // Verify that the user selected a file
            if (file != null && file.ContentLength > 0)
            {
                // extract only the filename
                var fileName = Path.GetFileName(file.FileName);
                // server-executable or configuration files are not stored
                string[] blocked = { ".aspx", ".ascx", ".ashx", ".asmx", ".asax", ".asp", ".axd", ".cshtml", ".vbhtml", ".config", ".svc", ".soap", ".rem", ".cer", ".shtml", ".stm", ".dll", ".exe" };
                // Trailing dots and spaces are trimmed first, so "page.aspx. " yields ".aspx", and
                // lowercasing makes ".ASPX" match as well.
                if (Array.IndexOf(blocked, Path.GetExtension(fileName.TrimEnd('.', ' ')).ToLowerInvariant()) >= 0)
                {
                    return View("Register");
                }
                // store the file inside ~/Files folder
                var path = Path.Combine(Server.MapPath("~/Files"), fileName);
                file.SaveAs(path);
            }
            // A null or empty upload skips saving and still shows the Register view.
            return View("Register");
        }
    }
}
