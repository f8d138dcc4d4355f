/*
 * Defines the Entity Framework context that both repositories create. It opens the connection
 * named Database1Entities4 in configuration and exposes one DbSet for each stored type.
 */
namespace Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class Database1Entities4 : DbContext
    {
        public Database1Entities4()
            : base("name=Database1Entities4")
        {
        }
    
        /// <summary>
        /// Leaves the model builder untouched and adds no mapping configuration of its own.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public DbSet<Admin> Admins { get; set; }
        public DbSet<applicantInfo> applicantInfoes { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<employerInfo> employerInfoes { get; set; }
        public DbSet<JobApplicant> JobApplicants { get; set; }
        public DbSet<JobInfo> JobInfoes { get; set; }
        public DbSet<Coment> Coments { get; set; }
        public DbSet<Notification> Notifications { get; set; }
    }
}
