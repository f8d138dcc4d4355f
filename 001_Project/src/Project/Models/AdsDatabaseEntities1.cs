/*
 * Entity Framework context bound to the AdsDatabaseEntities1 connection string, exposing the ad,
 * message and user tables that the model classes query and save through.
 */
namespace Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class AdsDatabaseEntities1 : DbContext
    {
        public AdsDatabaseEntities1()
            : base("name=AdsDatabaseEntities1")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }

        public DbSet<Ad> Ads { get; set; }
        public DbSet<UserMessage> UserMessages { get; set; }
        public DbSet<User> Users { get; set; }
    }
}
