/*
 * Entity Framework context over the class Q&A's tables, using the connection string named
 * DatabaseEntities3. Validation on save is off for every instance, so SaveChanges writes entities
 * without checking their data annotations. Callers such as AccountRepository.AddUser must
 * therefore check their input first.
 */
namespace project.Models
{
    using System.Data.Entity;

    public class DatabaseEntities3 : DbContext
    {
        public DatabaseEntities3()
            : base("name=DatabaseEntities3")
        {
            // User carries the recipe site's validation (it shares the class); the class Q&A checks its own input.
            Configuration.ValidateOnSaveEnabled = false;
        }

        public DbSet<Announcement> Announcements { get; set; }
        public DbSet<AnsLike> AnsLikes { get; set; }
        public DbSet<Answer> Answers { get; set; }
        public DbSet<Comment> Comments { get; set; }
        public DbSet<Instructor> Instructors { get; set; }
        public DbSet<Like> Likes { get; set; }
        public DbSet<Question> Questions { get; set; }
        public DbSet<Request> Requests { get; set; }
        public DbSet<Resource> Resources { get; set; }
        public DbSet<SClass> SClasses { get; set; }
        public DbSet<StudentClass> StudentClasses { get; set; }
        public DbSet<Student> Students { get; set; }
        public DbSet<User> Users { get; set; }
    }
}
