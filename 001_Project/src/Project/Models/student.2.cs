/*
 * Student entity that extends a users1 row one-to-one: studentId is both its key and its foreign
 * key to users1. It holds a semester number, attendance rows and a many-to-many list of courses,
 * and the constructor starts both collections empty.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    public class student
    {
        public student()
        {
            this.attendances = new HashSet<attendance>();
            this.courses = new HashSet<course>();
        }
    
        [Required]
        [Key, ForeignKey("users1")]
        public string studentId { get; set; }
        [Required]
        public int semester { get; set; }
    
        public virtual ICollection<attendance> attendances { get; set; }
        public virtual users1 users1 { get; set; }
        public virtual ICollection<course> courses { get; set; }
    }
}
