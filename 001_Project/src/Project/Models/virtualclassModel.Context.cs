/*
 * Entity Framework context over the virtualclassEntities2 connection string, exposing one DbSet
 * per table; DBFunctions creates a fresh instance in each of its methods.
 */
namespace Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class virtualclassEntities2 : DbContext
    {
        public virtualclassEntities2()
            : base("name=virtualclassEntities2")
        {
        }
    
        /// <summary>
        /// Adds no configuration, so the model follows Entity Framework's defaults for this
        /// connection.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public virtual DbSet<admin> admins { get; set; }
        public virtual DbSet<book> books { get; set; }
        public virtual DbSet<comment> comments { get; set; }
        public virtual DbSet<post> posts { get; set; }
        public virtual DbSet<Table> Tables { get; set; }
        public virtual DbSet<user> users { get; set; }
        public virtual DbSet<video> videos { get; set; }
    }
}
