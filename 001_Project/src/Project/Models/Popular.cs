/*
 * Entity recording a sold quantity for the product it references.
 */
using System.Web;

namespace project.Models
{
    public class Popular
    {
        public int Id { get; set; }
        public int pId { get; set; }
        public int soldQuantity { get; set; }
        public virtual Product Product { get; set; }
    }
}
