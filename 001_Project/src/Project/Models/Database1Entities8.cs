/*
 * Entity Framework context over the admin, product, order, receipt and registration tables, using
 * the connection string named Database1Entities8.
 */
namespace Project.Models
{
    using System.Data.Entity;

    public class Database1Entities8 : DbContext
    {
        public Database1Entities8()
            : base("name=Database1Entities8")
        {
        }

        public DbSet<Admin> Admins { get; set; }
        public DbSet<AllProduct> AllProducts { get; set; }
        public DbSet<Order> Orders { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<Receipt> Receipts { get; set; }
        public DbSet<Register> Registers { get; set; }
    }
}
