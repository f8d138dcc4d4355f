/*
 * Holds one Customer alongside a List of customers in a single object.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public class Customer_CustomerList
    {
        public Customer customer { get; set; }

        public List<Customer> customerList { get; set; }
    }
}
