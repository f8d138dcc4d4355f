/*
 * Backs the administrator actions with Entity Framework queries on EVROTRAEntities8. It checks
 * credentials, lists users and courses, and creates users and courses only when their key name is
 * free. It also links a course to a student or to a teacher. Reads and inserts share the cx field,
 * while both grant methods open a fresh context per call. Each write returns 1 on success and 0
 * when the name is taken or a lookup found nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace project.Models
{
    public class AdminRepository : IAdmin
    {
        EVROTRAEntities8 cx = new EVROTRAEntities8();

        /// <summary>
        /// Returns 1 when any users1 row matches both name and password, else 0.
        /// </summary>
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

        public List<users1> returnAllUsers()
        {
            return cx.users1.ToList();
        }

        public List<course> returnAllCourses()
        {
            return cx.courses.ToList();
        }
        public int addNewUser(users1 u)
        {
            var p = cx.users1.Where(x => x.userName.Equals(u.userName));
            string s = null;
            // The loop only tests whether a row with this userName exists: s stays null when none
            // does.
            foreach (var x in p)
            {
                s = s + x.userName + " " + x.name;
            }
            if (s == null)
            {
                // The stored password is replaced by a fixed value, whatever the caller set.
                u.pwd = "786";
                cx.users1.Add(u);
                cx.SaveChanges();
                return 1;
            }
            else return 0;
        }
        public int addNewCourse1(course c)
        {
            
                // Same existence test as addNewUser, keyed on courseName.
                var p = cx.courses.Where(x => x.courseName.Equals(c.courseName));
                string s = null;
                foreach (var x in p)
                {
                    s = s + x.courseName;
                }
                if (s == null)
                {


                    cx.courses.Add(c);
                    cx.SaveChanges();
                    return 1;
                }
                else return 0;
            }

        public int grantCourseToStudent(string s, string c)
        {
            EVROTRAEntities8 cx1 = new EVROTRAEntities8();
            // Both lookups use primary keys, so SingleOrDefault yields one entity or null.
            var a = cx1.students.SingleOrDefault(x => x.studentId.Equals(s));
            var b = cx1.courses.SingleOrDefault(x => x.courseName.Equals(c));
            if (a != null && b != null)
            {
                // Updating both sides of the many-to-many navigation leaves Entity Framework to
                // store one link row.
                a.courses.Add(b);
                b.students.Add(a);
                cx1.SaveChanges();
                return 1;
            }
            return 0;

        }
        public int grantCourseToTeacher(string s, string c)
        {
            EVROTRAEntities8 cx1 = new EVROTRAEntities8();
            var a = cx1.Teachers.SingleOrDefault(x => x.usrName.Equals(s));
            var b = cx1.courses.SingleOrDefault(x => x.courseName.Equals(c));
            if (a != null && b != null)
            {
                // Builds the TeacherCourse join row from the found names; semester, part of its
                // key, is not set here.
                TeacherCourse te = new TeacherCourse();
                te.courseName = b.courseName;
                te.teacherName = a.usrName;
                a.TeacherCourses.Add(te);
                b.TeacherCourses.Add(te);
                cx1.SaveChanges();
                return 1;
            }
            return 0;

        }




    }
}
