/*
 * Adds validation rules to User through a metadata class and saves accounts. SaveAccount stamps a
 * new user with a default category and profile image before inserting it, while save inserts a
 * lower-case user through a different context. Each method opens and disposes its own context per
 * call.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;

    [MetadataType(typeof(RecipeUserMetadata))]
    public partial class User
    {

    }

    /// <summary>
    /// Its attributes apply to the User properties of the same names and are checked during MVC
    /// model binding.
    /// </summary>
    public class RecipeUserMetadata
    {
        [Required]
        [StringLength(50, MinimumLength = 3, ErrorMessage = "Name must be between 3 and 50 characters!")]
        public string Name { get; set; }

        [Required]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }

        [Required]
        [StringLength(50, MinimumLength = 3, ErrorMessage = "Password must be between 4 and 8 characters!")]
        public string Password { get; set; }
        public int Id { get; set; }
        public string Category { get; set; }
        public string Profile { get; set; }



    }

    public class UserRepository : IUserRepository
    {
        public void SaveAccount(User u)
        {
            using (Database1Entities de = new Database1Entities())
            {
                // Overwrites any Category or Profile the caller set.
                u.Category = "user";
                u.Profile = "default.jpg";
                de.Users.Add(u);
                de.SaveChanges();
            }
        }

        /// <summary>
        /// A blog author, kept in the blog's database.
        /// </summary>
        public void save(user u)
        {
            // This context is separate from SaveAccount's, so the two saves never share a
            // transaction.
            using (Database1Entities3 db = new Database1Entities3())
            {
                db.users.Add(u);
                db.SaveChanges();
            }
        }
    }

    public interface IUserRepository
    {
        void SaveAccount(User u);
        void save(user u);
    }
}
