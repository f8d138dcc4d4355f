/*
 * Contract for adding users, students and instructors, met by DataResource.
 */
using System.Web;

namespace project.Models
{
    interface Interface
    {
        void addUser(User u);
        void addStudent(Student s);
        void addInstructor(Instructor i);
        
    }
}
