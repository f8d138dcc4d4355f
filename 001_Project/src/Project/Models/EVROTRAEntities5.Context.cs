/*
 * Entity Framework context bound to the connection string named EVROTRAEntities5, with one DbSet
 * for each entity type. OnModelCreating adds nothing, so the mapping comes from conventions and
 * the attributes on the entities.
 */
namespace project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class EVROTRAEntities5 : DbContext
    {
        /// <summary>
        /// The name= form makes Entity Framework look up that entry in configuration instead of
        /// treating the text as a database name.
        /// </summary>
        public EVROTRAEntities5()
            : base("name=EVROTRAEntities5")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    
        public DbSet<attendance> attendances { get; set; }
        public DbSet<course> courses { get; set; }
        public DbSet<enrolledStudent> enrolledStudents { get; set; }
        public DbSet<student> students { get; set; }
        public DbSet<Table> Tables { get; set; }
        public DbSet<Teacher> Teachers { get; set; }
        public DbSet<TeacherCourse> TeacherCourses { get; set; }
        public DbSet<users1> users1 { get; set; }
    }
}
