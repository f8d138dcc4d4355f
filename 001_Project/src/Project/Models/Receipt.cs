/*
 * Receipt row for one order. Oid and the Order navigation property tie it to its order. It also
 * records the buyer's name and address, the product name, rate, quantity and price, and every
 * numeric field is optional.
 */
using System;

using System.Web;


namespace Project.Models
{
    public class Receipt
    {
        public int Id { get; set; }
        public Nullable<int> Oid { get; set; }
        public Nullable<int> Price { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string ProductName { get; set; }
        public Nullable<int> Rate { get; set; }
        public Nullable<int> Quantity { get; set; }

        public virtual Order Order { get; set; }

    }
}
