/*
 * Entity Framework DbContext exposing one DbSet per entity. The connection string is looked up
 * under the name WheelsEntities in the application config, and OnModelCreating adds nothing, so
 * the mapping comes only from conventions and attributes.
 */
namespace Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class WheelsEntities : DbContext
    {
        public WheelsEntities()
            : base("name=WheelsEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public DbSet<Admin> Admins { get; set; }
        public DbSet<BBu> BBus { get; set; }
        public DbSet<Booking> Bookings { get; set; }
        public DbSet<Customer> Customers { get; set; }
        public DbSet<Fare> Fares { get; set; }
        public DbSet<LBu> LBus { get; set; }
        public DbSet<Route> Routes { get; set; }
        public DbSet<Wheeler> Wheelers { get; set; }
    }
}
