/*
 * A student tied to one user, holding the questions asked, the requests made and the StudentClass
 * rows that place the student in classes.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public partial class Student
    {
        public Student()
        {
            // Empty sets, so these can be added to at once.
            this.Questions = new HashSet<Question>();
            this.Requests = new HashSet<Request>();
            this.StudentClasses = new HashSet<StudentClass>();
        }
    
        public int Id { get; set; }
        public int User_Id { get; set; }
    
        public virtual ICollection<Question> Questions { get; set; }
        public virtual ICollection<Request> Requests { get; set; }
        public virtual User User { get; set; }
        public virtual ICollection<StudentClass> StudentClasses { get; set; }
    }
}
