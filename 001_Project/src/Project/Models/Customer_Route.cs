/*
 * Bundles one Customer and one Route together in a single object.
 */
using System.Web;

namespace Project.Models
{
    public class Customer_Route
    {
        public Customer customer { get; set; }

        public Route route { get; set; }
    }
}
