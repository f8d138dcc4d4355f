/*
 * Marks for one user in one course, keyed by courseName then userName, holding mid, final and
 * sessional as doubles. tName is the value the teacher grade queries filter on.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;
    public class enrolledStudent
    {
        [Key, Column(Order = 0)]
        public string courseName { get; set; }
        [Key, Column(Order = 1)]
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
