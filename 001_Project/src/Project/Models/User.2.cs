/*
 * Entity for one account in the Users table, with its favourites as UserMobile rows and validation
 * taken from UserMetadata.
 */
using System.Collections.Generic;

namespace Project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(UserMetadata))]
    public class User
    {
        public User()
        {
            // Starts empty so a new User's favourites collection is not null.
            this.UserMobiles = new HashSet<UserMobile>();
        }
    
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        public string Passward { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// NotMapped keeps name out of the table; reading or setting it reads or sets UserName.
        /// </summary>
        [NotMapped]
        public string name { get { return UserName; } set { UserName = value; } }
    
        public virtual ICollection<UserMobile> UserMobiles { get; set; }
    }
    
}
