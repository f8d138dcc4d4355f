/*
 * Entity with a string Id and the routes that reference it; Routes starts as an empty HashSet,
 * never null.
 */
namespace Project.Models
{
    using System.Collections.Generic;
    
    public class BBu
    {
        public BBu()
        {
            this.Routes = new HashSet<Route>();
        }
    
        public string Id { get; set; }
    
        public virtual ICollection<Route> Routes { get; set; }
    }
}
