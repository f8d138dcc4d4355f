/*
 * Holds one Wheeler together with a List of customers in one object.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public class Wheeler_CustomerList
    {
        public Wheeler wheeler { get; set; }

        public List<Customer> customerList { get; set; }
    }
}
