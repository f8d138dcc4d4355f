using System;
using System.Web;

namespace Project.Models
{
    public class Wheeler
    {
        public long WID { get; set; }
        public string Password { get; set; }
        public Nullable<long> CNIC { get; set; }
        public virtual Customer Customer { get; set; }
    }
}
