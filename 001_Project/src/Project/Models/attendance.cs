namespace project.Models
{
    public class attendance
    {
        public string studentId { get; set; }
        public string courseId { get; set; }
        public int presents { get; set; }
        public int absents { get; set; }
        public string tName { get; set; }
    
        public virtual student student { get; set; }
        public virtual course course { get; set; }
        public virtual Teacher Teacher { get; set; }
    }
}
