/*
 * Row assigning a course to a teacher, keyed by courseName, teacherName and semester in that
 * column order, with type as an extra column.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;
    public class TeacherCourse
    {
        [Key, Column(Order = 0)]
        public string courseName { get; set; }
        [Key, Column(Order = 1)]
        public string teacherName { get; set; }
        [Key, Column(Order = 2)]
        public string semester { get; set; }
        public string type { get; set; }
        public virtual course course { get; set; }
        public virtual Teacher Teacher { get; set; }
    }
}
