/*
 * Performs the application's data access through the virtualclassEntities2 Entity Framework
 * context. Most methods open their own context in a using block, do one insert, delete or lookup,
 * and save, so no state is kept between calls; retrievePosts and GEetCommintsById create a context
 * without a using block. Lookups by name load the whole table and compare in memory, while the
 * login checks and comment retrieval query the database directly.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class DBFunctions : IDBFunctions
    {
        /// <summary>
        /// Adds an admin row and commits at once; exceptions from SaveChanges reach the caller.
        /// </summary>
        public void save(admin a)
        {
            using (var db = new virtualclassEntities2())
            {
                db.admins.Add(a);
                db.SaveChanges();
            }
        }

        public void deleteBook(string dBook)
        {
            using (var db = new virtualclassEntities2())
            {
                var book=new book();
                try
                {
                  book = db.books.First(a => a.name== dBook);

                }
                catch
                {

                }
                db.books.Remove(book);
                db.SaveChanges();
            }
        }

        public void deleteVideo(string dVideo)
        {
            using (var db = new virtualclassEntities2())
            {
                var video = new video();

                try
                {
                    video = db.videos.First(a => a.video_name == dVideo);
                }
                catch
                {
 
                }

                db.videos.Remove(video);
                db.SaveChanges();

            }
        }

        public void saveBookURL(book b)
        {
            using (var db = new virtualclassEntities2())
            {
                db.books.Add(b);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Loads every book, then keeps those whose name equals str exactly; the comparison is
        /// ordinal and case-sensitive, so "Algebra" does not match "algebra". Returns an empty list
        /// when nothing matches.
        /// </summary>
        public List<book> search(string str)
        {
            List<book> bks = new List<book>();
            using (var db = new virtualclassEntities2())
            {
                var b1 = db.books.ToList();
                foreach (var f in b1)
                {
                   if(f.name==str){
                      var b = f;
                       bks.Add( b);
                   }
                }

            }
           

            return bks;

        }

        public bool Register(user u)
        {
            using (var db = new virtualclassEntities2())
            {
                db.users.Add(u);
                db.SaveChanges();
                // Returns true whenever SaveChanges completes; a failed save throws instead of
                // returning false.
                return true;
            }
        }
        public bool validateLogin(user u)
        {
            using (var db = new virtualclassEntities2())
            {

                // First throws when no user has both the given username and password, and the bare
                // catch turns that, or any other error, into false.
                try
                {
                    var row = db.users.First(a => a.username == u.username && a.password == u.password);
                    return true;
                }
                catch
                {
                    return false;
                }

            }
        }

        public bool validateAdminLogin(admin u)
        {
            using (var db = new virtualclassEntities2())
            {

                // Same check as validateLogin, against the admins table.
                try
                {
                    var row = db.admins.First(z =>z.username==u.username && z.password==u.password);
                    return true;
                }
                catch
                {
                    return false;
                }

            }

        }

        public void saveVideo(video v)
        {
            using (var db = new virtualclassEntities2())
            {
                db.videos.Add(v);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Same in-memory exact match as search, over video_name.
        /// </summary>
        public List<video> searchVideos(string v)
        {
            List<video> vides = new List<video>();
            using (var db = new virtualclassEntities2())
            {
                var v1 = db.videos.ToList();
                foreach (var f in v1)
                {
                    if (f.video_name == v)
                    {
                        var vv = f;
                        vides.Add(vv);
                    }
                }

            }


            return vides;
            

        }

        public void savePost(post p)
        {
            using (var db = new virtualclassEntities2())
            {

                // Errors from Add or SaveChanges are caught here, so the method returns normally
                // whether or not the post was stored.
                try
                {
                    db.posts.Add(p);

                    db.SaveChanges();
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// Returns the Id of the first user whose username equals uname, or 0 when none does.
        /// </summary>
        public int userid(string uname)
        {
            using (var db = new virtualclassEntities2())
            {
                var v1 = db.users.ToList();
                foreach (var f in v1)
                {
                    if (f.username == uname)
                    {
                       return f.Id;
                    }
                }
                return 0;
            }
        }

        public List<post> retrievePosts()
        {

            var db = new virtualclassEntities2();
            // Posts come back newest first by post_time; ToList runs the query before the method
            // returns.
            var distances = from q in db.posts

                                   orderby q.post_time descending
                                   select q;

            return distances.ToList();
        }

        public void saveComment(comment c)
        {
            using (var db = new virtualclassEntities2())
            {
                db.comments.Add(c);
                db.SaveChanges();

            }
        }

        public List<comment> GEetCommintsById(int id)
        {
            var db = new virtualclassEntities2();
            try
            {
                // Rows whose post_fk is null never equal id, so they are left out; a post with no
                // comments gives an empty list, while a failing query gives null.
                var comms = from m in db.comments
                            where m.post_fk == id
                            select m;

                List<comment> comm = comms.ToList();

                return comm;

            }
            catch
            {
               
                return null;
            }
        }
    }
    
}
