/*
 * Course entity keyed by courseName, with credit hours, season and an integer isLab field all
 * marked Required. The constructor gives a newly built course empty navigation sets. Its students
 * collection and student.courses form the many-to-many link that grantCourseToStudent fills.
 */
namespace project.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    public class course
    {
        public course()
        {
            this.attendances = new HashSet<attendance>();
            this.enrolledStudents = new HashSet<enrolledStudent>();
            this.TeacherCourses = new HashSet<TeacherCourse>();
            this.students = new HashSet<student>();
        }
    
        [Required]
        [Key]
        public string courseName { get; set; }
        [Required]
        public int creditHr { get; set; }
        [Required]
        public string season { get; set; }
        [Required]
        public int isLab { get; set; }
    
        public virtual ICollection<attendance> attendances { get; set; }
        public virtual ICollection<enrolledStudent> enrolledStudents { get; set; }
        public virtual ICollection<TeacherCourse> TeacherCourses { get; set; }
        public virtual ICollection<student> students { get; set; }
    }
}
