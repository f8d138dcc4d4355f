/*
 * Student-side lookups: a credential check, a user's enrollment rows, and grades and attendance
 * for one course.
 */
using System.Collections.Generic;
using System.Web;

namespace project.Models
{
    public interface IStudentRepository
    {
        int validate(string n, string pwd);
        List<enrolledStudent> returnHome(string n);
        List<enrolledStudent> getGradeBook(string n, string c);
        List<attendance> getAttendance(string n, string c);

        
    }
}
