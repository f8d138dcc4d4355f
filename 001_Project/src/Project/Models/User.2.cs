using System.Collections.Generic;

namespace Project.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(UserMetadata))]
    public class User
    {
        public User()
        {
            this.UserMobiles = new HashSet<UserMobile>();
        }
    
        public int Id { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    
        public virtual ICollection<UserMobile> UserMobiles { get; set; }
    }
    
}
