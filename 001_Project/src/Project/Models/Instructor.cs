/*
 * Instructor tied to a user, owning the classes that point back to it by Instructor_Id.
 */
namespace project.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class Instructor
    {
        public Instructor()
        {
            this.SClasses = new HashSet<SClass>();
        }
    
        public int Id { get; set; }
        /// <summary>
        /// Nullable, unlike Student.User_Id, so an instructor may have no user.
        /// </summary>
        public Nullable<int> User_Id { get; set; }
    
        public virtual User User { get; set; }
        public virtual ICollection<SClass> SClasses { get; set; }
    }
}
