/*
 * Entity Framework context exposing the item and User tables, connected through the configuration
 * entry named MyDb; Save opens a new one per call.
 */
namespace Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class MyDb : DbContext
    {

        public MyDb()
            : base("name=MyDb")
        {
        }
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }

        public DbSet<item> items { get; set; }
        public DbSet<User> Users { get; set; }
    }

}
