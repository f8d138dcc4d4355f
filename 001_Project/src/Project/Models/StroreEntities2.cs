/*
 * Entity Framework context over the shop tables, with one DbSet for each entity. The "name=" form
 * makes the base constructor read the connection string named StroreEntities2 from configuration
 * and throw if it is absent. OnModelCreating adds nothing, so mapping follows Entity Framework
 * conventions.
 */
namespace project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class StroreEntities2 : DbContext
    {
        public StroreEntities2()
            : base("name=StroreEntities2")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public DbSet<Brand> Brands { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<Contactu> Contactus { get; set; }
        public DbSet<Order> Orders { get; set; }
        public DbSet<Popular> Populars { get; set; }
        public DbSet<Product> Products { get; set; }
        public DbSet<PurchaseProduct> PurchaseProducts { get; set; }
        public DbSet<Subcategory> Subcategories { get; set; }
        public DbSet<User> Users { get; set; }
    }
}
