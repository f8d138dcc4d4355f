namespace project.Models
{
    public class enrolledStudent
    {
        public string courseName { get; set; }
        public string userName { get; set; }
        public double mid { get; set; }
        public double final { get; set; }
        public double sessional { get; set; }
        public string tName { get; set; }
    
        public virtual course course { get; set; }
        public virtual users1 users1 { get; set; }
        public virtual Teacher Teacher { get; set; }
    }
}
