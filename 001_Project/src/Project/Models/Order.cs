/*
 * Order entity tying a User to its purchased lines, with PurchaseProducts starting as an empty
 * set. Date is held as a string, so no date type checks apply to it.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public class Order
    {
        public Order()
        {
            this.PurchaseProducts = new HashSet<PurchaseProduct>();
        }
    
        public int Id { get; set; }
        public int customerID { get; set; }
        public string Date { get; set; }
        public double total { get; set; }
        public string comments { get; set; }
    
        public virtual User User { get; set; }
        public virtual ICollection<PurchaseProduct> PurchaseProducts { get; set; }
    }
}
