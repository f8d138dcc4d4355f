/*
 * Adds users, students and instructors through one data context per instance, saving each one at
 * once.
 */
using System.Web;

namespace project.Models
{
    public class DataResource:Interface
    {
        private DatabaseEntities3 context = new DatabaseEntities3();

        public void addUser(User u)
        {
            context.Users.Add(u);
            // Saving per call means an earlier add stays stored if a later one fails.
            context.SaveChanges();
        }

        public void addStudent(Student s)
        {
            context.Students.Add(s);
            context.SaveChanges();
        }

        public void addInstructor(Instructor i)
        {
            context.Instructors.Add(i);
            context.SaveChanges();
        }
    }
}
