/*
 * Admin form fields that are copied into a Product when one is added or updated.
 */
using System.Web;

namespace Project.Models
{
    public class productData
    {
        public string name { set; get; }
        public string category { set; get; }
        public string description { set; get; }
        public string image { set; get; }
    }
}
