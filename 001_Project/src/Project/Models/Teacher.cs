/*
 * Teacher entity that extends a users1 row one-to-one: usrName is both its primary key and its
 * foreign key to users1. The constructor starts each collection navigation as an empty HashSet.
 * Its TeacherCourses collection is where grantCourseToTeacher adds new course assignments.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    public class Teacher
    {
        public Teacher()
        {
            this.attendances = new HashSet<attendance>();
            this.enrolledStudents = new HashSet<enrolledStudent>();
            this.TeacherCourses = new HashSet<TeacherCourse>();
        }
    
        [Required]
        [Key, ForeignKey("users1")]
        public string usrName { get; set; }
    
        public virtual ICollection<attendance> attendances { get; set; }
        public virtual ICollection<enrolledStudent> enrolledStudents { get; set; }
        public virtual users1 users1 { get; set; }
        public virtual ICollection<TeacherCourse> TeacherCourses { get; set; }
    }
}
