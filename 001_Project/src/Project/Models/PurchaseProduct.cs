/*
 * One cart or order line: quantity units of the product named by productId. ItemsController sets
 * subtotal to the unit price times the quantity.
 */
using System.Web;

namespace project.Models
{
    public class PurchaseProduct
    {
        public int Id { get; set; }
        public int productId { get; set; }
        public double subtotal { get; set; }
        public int quantity { get; set; }
        public int orderId { get; set; }
        public virtual Order Order { get; set; }
        public virtual Product Product { get; set; }
    }
}
