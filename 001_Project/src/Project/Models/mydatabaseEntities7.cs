/*
 * Entity Framework context exposing Booking, Customar, Transport and User sets over one database.
 */
namespace project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class mydatabaseEntities7 : DbContext
    {
        /// <summary>
        /// The name= prefix requires a matching connection string in configuration.
        /// </summary>
        public mydatabaseEntities7()
            : base("name=mydatabaseEntities7")
        {
        }
    
        /// <summary>
        /// No extra mappings are added, so conventions and [Key] attributes decide the schema.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public DbSet<Booking> Bookings { get; set; }
        public DbSet<Customar> Customars { get; set; }
        public DbSet<Transport> Transports { get; set; }
        public DbSet<User> Users { get; set; }
    }
}
