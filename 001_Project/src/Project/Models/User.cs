/*
 * A user account with name, login and profile fields, owning its likes, answers, comments, student
 * and instructor records; LmsUserMetaData repeats the core fields with required-value rules and
 * messages.
 */
namespace project.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Web;
    using System.Web.Mvc;

    public partial class User
    {
        /// <summary>
        /// All six sets start empty, so a new user can take related records without null checks.
        /// </summary>
        public User()
        {
            this.AnsLikes = new HashSet<AnsLike>();
            this.Answers = new HashSet<Answer>();
            this.Comments = new HashSet<Comment>();
            this.Instructors = new HashSet<Instructor>();
            this.Likes = new HashSet<Like>();
            this.Students = new HashSet<Student>();
        }
    
        public int Id { get; set; }
        public string FirstN { get; set; }
        public string LastN { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Gender { get; set; }
        public string UserType { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Name, Category, Profile, username and type are separate from FirstN, LastN and UserType;
        /// nothing here keeps them in step.
        /// </summary>
        public string Name { get; set; }
        public string Category { get; set; }
        public string Profile { get; set; }
        public string username { get; set; }
        public string type { get; set; }
    
        public virtual ICollection<AnsLike> AnsLikes { get; set; }
        public virtual ICollection<Answer> Answers { get; set; }
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual ICollection<Instructor> Instructors { get; set; }
        public virtual ICollection<Like> Likes { get; set; }
        public virtual ICollection<Student> Students { get; set; }
    }
    /// <summary>
    /// Carries a subset of User's properties with validation attributes, and lacks the likes sets
    /// and the extra name fields.
    /// </summary>
    public class LmsUserMetaData
    {
        /// <summary>
        /// Starts the four sets empty, as User does.
        /// </summary>
        public LmsUserMetaData()
        {
            this.Answers = new HashSet<Answer>();
            this.Comments = new HashSet<Comment>();
            this.Instructors = new HashSet<Instructor>();
            this.Students = new HashSet<Student>();
        }
        public int Id { get; set; }

        /// <summary>
        /// Each Required field rejects a missing, empty or blank value and reports the given
        /// message.
        /// </summary>
        [Required(ErrorMessage = "Please enter First Name")]

        public string FirstN { get; set; }
        [Required(ErrorMessage = "Please enter Last Name")]
        public string LastN { get; set; }
        /// <summary>
        /// Required is what rejects a blank here; DataType only marks the kind of value for display
        /// and editing.
        /// </summary>
        [Required(ErrorMessage = "Please enter Valid Email")]
        [DataType(DataType.EmailAddress)]
        public string Email { get; set; }
        [Required(ErrorMessage = "Please enter Password")]
        public string Password { get; set; }
        [Required(ErrorMessage = "Please enter your gender")]
        public string Gender { get; set; }
        [Required(ErrorMessage = "Please enter Usertype")]
        public string UserType { get; set; }
        /// <summary>
        /// Image is a string, so this rule only checks that some value was set.
        /// </summary>
        [Required(ErrorMessage="Please upload Profile Pic")]
        public string Image { get; set; }

   
        public virtual ICollection<Answer> Answers { get; set; }
        public virtual ICollection<Comment> Comments { get; set; }
        public virtual ICollection<Instructor> Instructors { get; set; }
        public virtual ICollection<Student> Students { get; set; }
    }
}
