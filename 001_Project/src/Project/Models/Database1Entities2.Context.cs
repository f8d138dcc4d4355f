/*
 * Entity Framework context that connects through the configuration connection string named
 * Database1Entities2 and exposes the Mobiles, Users and UserMobiles tables as sets.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Database1Entities2 : DbContext
    {
        public Database1Entities2()
            : base("name=Database1Entities2")
        {
        }
    
        /// <summary>
        /// The override is empty, so only Entity Framework's default conventions shape the model.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public DbSet<Mobile> Mobiles { get; set; }
        public DbSet<User> Users { get; set; }
        public DbSet<UserMobile> UserMobiles { get; set; }
    }
}
