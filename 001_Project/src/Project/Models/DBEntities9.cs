/*
 * Entity Framework context opened from the DBEntities9 connection string; it exposes the computer
 * records, users and page counters that the model services query.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Web;

namespace Project.Models
{
    public class DBEntities9 : DbContext
    {
        public DBEntities9()
            : base("name=DBEntities9")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }



        public DbSet<Datum> Data { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<page> pages { get; set; }
        
    }
}
