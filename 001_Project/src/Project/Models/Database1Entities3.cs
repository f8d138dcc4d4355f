using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Web;

namespace project.Models
{
    public class Database1Entities3 : DbContext
    {
        /// <summary>
        /// This uses the connection string named Database1Entities3 from configuration.
        /// </summary>
        public Database1Entities3() : base("name=Database1Entities3") 
        { 
        
        }

    protected override void OnModelCreating(DbModelBuilder modelBuilder)
    {
        // The class Q&A's User (reached through Comment) would share the name of the blog's users.
        modelBuilder.Ignore<User>();
    }
    public DbSet<Comment> Comments { get; set; }
    public DbSet<File> Files { get; set; }
    public DbSet<Post> Posts { get; set; }
    /// <summary>
    /// This lowercase user type is the mapped one. The ignored User is a separate class.
    /// </summary>
    public DbSet<user> users { get; set; }
    }
        
}
