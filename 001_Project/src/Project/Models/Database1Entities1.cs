/*
 * Entity Framework context that opens its database through the "Database1Entities1"
 * connection-string entry and exposes the ad and user tables as sets; the empty OnModelCreating
 * leaves mapping to conventions.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace project.Models
{
    public class Database1Entities1 : System.Data.Entity.DbContext
    {
        public Database1Entities1()
            : base("name=Database1Entities1")
        {
        }
    
        protected override void OnModelCreating(System.Data.Entity.DbModelBuilder modelBuilder)
        {
        }
    
        public System.Data.Entity.DbSet<ad> ads { get; set; }
        public System.Data.Entity.DbSet<user> users { get; set; }
    }

}
