/*
 * Entity Framework context over the admins, categories, customers, orders and products tables,
 * using the connection string named myDatabaseEntities. HomeRepository opens one per call.
 */
namespace PROJECT.Models
{
    using System.Data.Entity;

    public class myDatabaseEntities : DbContext
    {
        public myDatabaseEntities()
            : base("name=myDatabaseEntities")
        {
        }

        public DbSet<admin> admins { get; set; }
        public DbSet<category> categories { get; set; }
        public DbSet<customer> customers { get; set; }
        public DbSet<order> orders { get; set; }
        public DbSet<product> products { get; set; }
    }
}
