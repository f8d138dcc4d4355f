/*
 * Join row linking one User to one favourite Mobile by their ids.
 */
namespace Project.Models
{
    public class UserMobile
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public int MobileId { get; set; }
    
        public virtual Mobile Mobile { get; set; }
        public virtual User User { get; set; }
    }
}
