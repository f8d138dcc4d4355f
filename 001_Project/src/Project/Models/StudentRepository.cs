/*
 * Answers student queries against EVROTRAEntities8. validate and returnHome use the shared cx
 * field. getGradeBook and getAttendance declare a local context that shadows cx and dispose it in
 * finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace project.Models
{
    public class StudentRepository : IStudentRepository
    {
        EVROTRAEntities8 cx = new EVROTRAEntities8();

        public int validate(string n, string pwd)
        {
            var p = cx.users1.Where(x => x.userName.Equals(n) && x.pwd.Equals(pwd));
            if (p.Count() > 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }
        public List<enrolledStudent> getGradeBook(string n, string c)
        {
            EVROTRAEntities8 cx = new EVROTRAEntities8();
            try
            {
                var p = cx.enrolledStudents.Where(x => x.userName.Equals(n) && x.courseName.Equals(c));
                // ToList runs the query before the finally block disposes the context, so the
                // caller gets loaded rows.
                return p.ToList();
            }
            finally { if (cx != null) ((IDisposable)cx).Dispose(); }

        }
        public List<enrolledStudent> returnHome(string n)
        {
            // Reads every enrollment row and then filters by userName in memory.
            List<enrolledStudent> l = cx.enrolledStudents.ToList();
            List<enrolledStudent> l1 = l.FindAll(x => x.userName.Equals(n));
            return l1;
        }

        public List<attendance> getAttendance(string n, string c)
        {
            
            EVROTRAEntities8 cx = new EVROTRAEntities8();
            try
            {
                // studentId and courseId form the whole key, so at most one row comes back.
                var p = cx.attendances.Where(x => x.studentId.Equals(n) && x.courseId.Equals(c));
                return p.ToList();
            }
            finally
            {
                if (cx != null) ((IDisposable)cx).Dispose();
            }
        }
    }
}
