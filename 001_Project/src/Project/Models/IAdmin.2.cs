/*
 * Admin operations that AdminRepository implements, returning 1 for success and 0 otherwise in
 * that class.
 */
using System.Collections.Generic;
using System.Web;

namespace project.Models
{
    public interface IAdmin
    {
        int validate(string u, string p);
        List<users1> returnAllUsers();

        List<course> returnAllCourses();
        int addNewUser(users1 u);
        int addNewCourse1(course c);
        int grantCourseToStudent(string s, string c);

        int grantCourseToTeacher(string s, string c);

    }
}
