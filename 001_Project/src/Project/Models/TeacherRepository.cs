/*
 * Declares the teacher repository contract and its Entity Framework implementation, where each
 * method creates its own EVROTRAEntities8 context. Most queries load a whole table with ToList and
 * filter it in memory with FindAll. markAttendance is the only writer. It adds a present to each
 * listed student's row for one teacher and course, and an absent to every other row of that
 * teacher and course.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace project.Models
{
    public interface ITeacherRepository
    {
        int validate(string n, string pwd);
        List<TeacherCourse> returnCourses(string n);
        List<attendance> getAttendanceView(string n, string c);
        int markAttendance(string list, string tName, string cName);
        List<enrolledStudent> getStudentsGrades(string n, string c);


    }
    public class TeacherRepository : ITeacherRepository
    {
        public int validate(string n, string pwd)
        {
            EVROTRAEntities8 cx = new EVROTRAEntities8();
            try
            {
                // Returns 1 when any users1 row matches both name and password, otherwise 0.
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
            finally { if (cx != null) ((IDisposable)cx).Dispose(); }

        }

        public List<TeacherCourse> returnCourses(string n)
        {
            EVROTRAEntities8 cx = new EVROTRAEntities8();
            try
            {
                // Filtering happens after the full load, and the list is built inside try so it
                // stays usable once the context is disposed.
                List<TeacherCourse> l = cx.TeacherCourses.ToList();
                List<TeacherCourse> l1 = l.FindAll(x => x.teacherName.Equals(n));
                return l1;
            }
            finally { if (cx != null) ((IDisposable)cx).Dispose(); }

        }
        public List<attendance> getAttendanceView(string n, string c)
        {
            EVROTRAEntities8 cx = new EVROTRAEntities8();

            List<attendance> l = cx.attendances.ToList();
            // Keeps rows whose tName equals n and whose courseId equals c.
            List<attendance> l1 = l.FindAll(x => x.tName.Equals(n) && x.courseId.Equals(c));
            return l1;
        }

        public int markAttendance(string list, string tName, string cName)
        {
            EVROTRAEntities8 cx = new EVROTRAEntities8();
            try
            {
                // For example "s1,s3" becomes ["s1","s3"], and a repeated id counts twice. Null or
                // "" gives an empty array, so every row of that teacher and course is then counted
                // absent.
                string[] roll = (list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                for (var i = 0; i < roll.Count(); i++)
                {
                    // Each pass reloads the table and finds the row for this student, teacher and
                    // course; ids with no row are skipped, and a found row is saved at once.
                    var p = cx.attendances.ToList();
                    attendance at = p.Find(x => x.studentId.Equals(roll[i]) && x.tName.Equals(tName) && x.courseId.Equals(cName));
                    if (at == null) continue;
                    at.presents = at.presents + 1;
                    cx.Entry(at).State = System.Data.Entity.EntityState.Modified;
                    cx.SaveChanges();
                }
                // Rows of this teacher and course whose studentId is not in the list gain one
                // absent, so with rows s1, s2 and s3 and input "s1,s3" only s2 gains one. The
                // later SaveChanges stores them together.
                foreach (attendance absent in cx.attendances.ToList().FindAll(x => !roll.Contains(x.studentId) && x.tName.Equals(tName) && x.courseId.Equals(cName)))
                {
                    absent.absents = absent.absents + 1;
                }
                cx.SaveChanges();
                // Returns 1 whenever it finishes; an exception from SaveChanges propagates after
                // the context is disposed.
                return 1;
            }
            finally { if (cx != null) ((IDisposable)cx).Dispose(); }
        }


        public List<enrolledStudent> getStudentsGrades(string n, string c)
        {
            EVROTRAEntities8 cx = new EVROTRAEntities8();
            List<enrolledStudent> l = cx.enrolledStudents.ToList();
            // Keeps enrollment rows whose tName equals n and whose courseName equals c.
            List<enrolledStudent> l1 = l.FindAll(x => x.tName.Equals(n) && x.courseName.Equals(c));
            return l1;
        }



    }
}
