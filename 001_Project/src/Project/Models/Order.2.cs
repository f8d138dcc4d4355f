/*
 * Order row with navigation properties to a Register, a Product and its Receipts. Quantity, CId
 * and Pid may be null, but Amount may not; Date is stored as text.
 */
using System;
using System.Collections.Generic;

namespace Project.Models
{
    using System.ComponentModel.DataAnnotations;
    public class Order
    {
        public Order()
        {
            // Starting with an empty set lets callers add receipts to a new Order without a null
            // check.
            this.Receipts = new HashSet<Receipt>();
        }
    
        [Key]
        public int OId { get; set; }
        public string Description { get; set; }
        public Nullable<int> Quantity { get; set; }
        public Nullable<int> CId { get; set; }
        public string Address { get; set; }
        public Nullable<int> Pid { get; set; }
        public int Amount { get; set; }
        public string CustomerName { get; set; }
        public string Date { get; set; }
        public string PurchaseProducts { get; set; }
    
        public virtual Register Register { get; set; }
        public virtual ICollection<Receipt> Receipts { get; set; }
        public virtual Product Product { get; set; }
    }
}
