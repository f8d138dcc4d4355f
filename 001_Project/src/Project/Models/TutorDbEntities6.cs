/*
 * Entity Framework context that exposes the contact, Subject and Tutor tables. The "name=" form
 * makes it read the connection string named TutorDbEntities6 from the application configuration.
 */
namespace Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class TutorDbEntities6 : DbContext
    {
        public TutorDbEntities6()
            : base("name=TutorDbEntities6")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public virtual DbSet<contact> contact { get; set; }
        public virtual DbSet<Subject> Subject { get; set; }
        public virtual DbSet<Tutor> Tutor { get; set; }
    }
}
