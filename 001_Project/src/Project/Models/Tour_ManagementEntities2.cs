/*
 * Entity Framework context bound to the "Tour_ManagementEntities2" connection string, exposing
 * bookings, customers, hotels and services. Validation on save is switched off in the constructor.
 * OnModelCreating adds no mapping configuration.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.ComponentModel.DataAnnotations.Schema;

namespace Project.Models
{
    public class Tour_ManagementEntities2 : DbContext
    {
        public Tour_ManagementEntities2()
            : base("name=Tour_ManagementEntities2")
        {
            // The older registration pages save hotels without the fields that Hotel now requires.
            Configuration.ValidateOnSaveEnabled = false;
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }

        public DbSet<Booking> Bookings { get; set; }
        public DbSet<Customer> Customers { get; set; }
        public DbSet<Hotel> Hotels { get; set; }
        public DbSet<Service> Services { get; set; }
    }
}
