/*
 * A class taught by one instructor, the hub that announcements, questions, requests, resources and
 * StudentClass rows each point to through their class id.
 */
namespace project.Models
{
    using System.Collections.Generic;
    
    public partial class SClass
    {
        public SClass()
        {
            // All five sets start empty, so a new class can take related items without null
            // checks.
            this.Announcements = new HashSet<Announcement>();
            this.Questions = new HashSet<Question>();
            this.Requests = new HashSet<Request>();
            this.Resources = new HashSet<Resource>();
            this.StudentClasses = new HashSet<StudentClass>();
        }
    
        public int Id { get; set; }
        public string NameOfClass { get; set; }
        /// <summary>
        /// Must match an Instructor.Id, whose SClasses set holds this class.
        /// </summary>
        public int Instructor_Id { get; set; }
    
        public virtual ICollection<Announcement> Announcements { get; set; }
        public virtual Instructor Instructor { get; set; }
        public virtual ICollection<Question> Questions { get; set; }
        public virtual ICollection<Request> Requests { get; set; }
        public virtual ICollection<Resource> Resources { get; set; }
        public virtual ICollection<StudentClass> StudentClasses { get; set; }
    }
}
