/*
 * Account row keyed by userName. The validate methods match its userName and pwd, the teacher
 * controller checks that type equals "teacher", and a Student or Teacher row can extend it.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.Collections.Generic;
    
    public class users1
    {
        public users1()
        {
            this.enrolledStudents = new HashSet<enrolledStudent>();
        }
    
        [Key]
        public string userName { get; set; }
        public string pwd { get; set; }
        public string type { get; set; }
        public string name { get; set; }
    
        public virtual ICollection<enrolledStudent> enrolledStudents { get; set; }
        public virtual student student { get; set; }
        public virtual Teacher Teacher { get; set; }
    }
}
