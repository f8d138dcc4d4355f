namespace project.Models
{
    public class TeacherCourse
    {
        public string courseName { get; set; }
        public string teacherName { get; set; }
        public string semester { get; set; }
        public string type { get; set; }
        public virtual course course { get; set; }
        public virtual Teacher Teacher { get; set; }
    }
}
