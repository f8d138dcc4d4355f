/*
 * Stores and reads tutor profiles, their subject flags and contact messages through one Entity
 * Framework context. Registration and update turn each subject input into "yes" or "no". Search
 * then picks the Subject rows whose chosen column equals "yes" and returns the Tutor rows with the
 * same Id, so a tutor and its Subject row are expected to share one Id. Sign-in scans every tutor
 * for a matching name and password and keeps the matching Id in the instance, where Fsession reads
 * it back, so both calls must go to the same Ctutorpage object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    /// <summary>
    /// Implements Itutorpage over the one context held in db. Entities that one call loads stay
    /// tracked for later calls on the same instance, and Find can return them from that cache
    /// without a new query.
    /// </summary>
    public class Ctutorpage : Itutorpage
    {
        /// <summary>
        /// Created with the instance and not reassigned, so its change tracker lives as long as the
        /// Ctutorpage object. A SaveChanges in any method also writes any other pending changes on
        /// this context.
        /// </summary>
        TutorDbEntities6 db = new TutorDbEntities6();
        /// <summary>
        /// Id of the last tutor that passed Fsignin on this instance. It is 0 until then, and a
        /// later failed sign-in leaves it unchanged.
        /// </summary>
        private int SessionId;
      

        /// <summary>
        /// Looks up a tutor by primary key. Find returns null when no row has that Id, and that
        /// null is passed straight to the caller.
        /// </summary>
        public Tutor Ftutorpage(int id)
        {
            var tutorpage = db.Tutor.Find(id);
            return tutorpage;

        }
        /// <summary>
        /// Inserts the message at once with its own SaveChanges call.
        /// </summary>
        public void Fcontact(contact obj)
        {
            db.contact.Add(obj);
            db.SaveChanges();
        }

        /// <summary>
        /// Removes the Tutor and the Subject that share the given Id, then saves both deletions in
        /// one SaveChanges call.
        /// </summary>
        public void Fdelete(int id)
        {
            // If either Find returns null, the matching Remove receives null and throws, so
            // SaveChanges is never reached and nothing is deleted.
            var delteTutor = db.Tutor.Find(id);
            var deleteSub = db.Subject.Find(id);
            db.Tutor.Remove(delteTutor);
            db.Subject.Remove(deleteSub);
            db.SaveChanges();

        }
        /// <summary>
        /// Saves a new tutor together with a fresh Subject row built from the subject fields of s.
        /// </summary>
        public void Fregister(Tutor obj, Subject s)
        {
            // A new Subject is filled in rather than saving s, so the Id and raw field values of s
            // are not stored; only "yes" or "no" reach the table.
            Subject subj = new Subject();
            // Each subject field is read as a flag: any non-empty string becomes "yes", and null
            // or "" becomes "no". For example, s.math = "x" and s.english = null store math "yes"
            // and english "no". The same rule repeats for all eighteen fields.
            if (!String.IsNullOrEmpty(s.math))
            {
                subj.math = "yes";
            }
            else
            {
                subj.math = "no";
            }
            if (!String.IsNullOrEmpty(s.english))
            {
                subj.english = "yes";
            }
            else
            {
                subj.english = "no";
            }
            if (!String.IsNullOrEmpty(s.science))
            {
                subj.science = "yes";
            }
            else
            {
                subj.science = "no";
            }
            if (!String.IsNullOrEmpty(s.physics))
            {
                subj.physics = "yes";
            }
            else
            {
                subj.physics = "no";
            }
            if (!String.IsNullOrEmpty(s.chemistry))
            {
                subj.chemistry = "yes";
            }
            else
            {
                subj.chemistry = "no";
            }
            if (!String.IsNullOrEmpty(s.biology))
            {
                subj.biology = "yes";
            }
            else
            {
                subj.biology = "no";
            }
            if (!String.IsNullOrEmpty(s.computer))
            {
                subj.computer = "yes";
            }
            else
            {
                subj.computer = "no";
            }
            if (!String.IsNullOrEmpty(s.accounting))
            {
                subj.accounting = "yes";
            }
            else
            {
                subj.accounting = "no";
            }
            if (!String.IsNullOrEmpty(s.history))
            {
                subj.history = "yes";
            }
            else
            {
                subj.history = "no";
            }
            if (!String.IsNullOrEmpty(s.android))
            {
                subj.android = "yes";
            }
            else
            {
                subj.android = "no";
            }
            if (!String.IsNullOrEmpty(s.cplus))
            {
                subj.cplus = "yes";
            }
            else
            {
                subj.cplus = "no";
            }
            if (!String.IsNullOrEmpty(s.java))
            {
                subj.java = "yes";
            }
            else
            {
                subj.java = "no";
            }
            if (!String.IsNullOrEmpty(s.python))
            {
                subj.python = "yes";
            }
            else
            {
                subj.python = "no";
            }
            if (!String.IsNullOrEmpty(s.mysql))
            {
                subj.mysql = "yes";
            }
            else
            {
                subj.mysql = "no";
            }
            if (!String.IsNullOrEmpty(s.csharp))
            {
                subj.csharp = "yes";
            }
            else
            {
                subj.csharp = "no";
            }
            if (!String.IsNullOrEmpty(s.oop))
            {
                subj.oop = "yes";
            }
            else
            {
                subj.oop = "no";
            }
            if (!String.IsNullOrEmpty(s.dsa))
            {
                subj.dsa = "yes";
            }
            else
            {
                subj.dsa = "no";
            }
            if (!String.IsNullOrEmpty(s.networking))
            {
                subj.networking = "yes";
            }
            else
            {
                subj.networking = "no";
            }
            // Both rows are queued before a single SaveChanges, so one call writes them. Fdelete,
            // Fconfirmupdate and Fsearch later find the Subject by the tutor's Id.
            db.Subject.Add(subj);
            db.Tutor.Add(obj);
            db.SaveChanges();
        }
        /// <summary>
        /// Returns true when some tutor's name equals s1 and password equals s2, and records that
        /// tutor's Id for Fsession.
        /// </summary>
        public bool Fsignin(string s1, string s2)
        {
            // ToList pulls every Tutor row into memory, so the comparisons below run in C#, where
            // string == is exact and case-sensitive: "Ann" does not match "ann".
            List<Tutor> Details = db.Tutor.ToList();
            foreach (var Tuser in Details)
            {
                if (Tuser.name == s1 && Tuser.password == s2)
                {
                    // The first match wins; if two tutors share a name and password, the one
                    // earlier in the list is recorded.
                    SessionId = Tuser.Id;
                    return true;
                }
            }
            // No match leaves SessionId at its previous value.
            return false;
        }

        /// <summary>
        /// Returns the Id stored by the most recent successful Fsignin on this same instance, or 0
        /// if there has been none.
        /// </summary>
        public int Fsession()
        {
            return SessionId;
        }
        /// <summary>
        /// Same lookup as Ftutorpage: returns the tracked entity, or null when the Id is absent.
        /// </summary>
        public Tutor Fupdate(int id)
        {
            var tupdate = db.Tutor.Find(id);
            return tupdate;
        }

        /// <summary>
        /// Overwrites the tutor with the given Id from t, recomputes that Id's subject flags from
        /// s, then saves.
        /// </summary>
        public void Fconfirmupdate(Tutor t, Subject s, int id)
        {
            // Both rows are found by the same Id. If either is missing, Find returns null and the
            // first assignment to it throws NullReferenceException before SaveChanges runs.
            var tupdate = db.Tutor.Find(id);
            var subupdate = db.Subject.Find(id);
            // Every profile field except Id is copied, so a null in t clears the stored value. For
            // example, a null imagename in t sets the saved imagename to null.
            tupdate.name = t.name;
            tupdate.sname = t.sname;
            tupdate.skype = t.skype;
            tupdate.email = t.email;
            tupdate.address = t.address;
            tupdate.phone = t.phone;
            tupdate.password = t.password;
            tupdate.details = t.details;
            tupdate.about = t.about;
            tupdate.experiance = t.experiance;
            tupdate.approach = t.approach;
            tupdate.imagename = t.imagename;
            // Uses the same rule as Fregister: non-empty input means "yes" and null or "" means
            // "no", so a field left null in s turns a stored "yes" into "no".
            if (!String.IsNullOrEmpty(s.math))
            {
                subupdate.math = "yes";
            }
            else
            {
                subupdate.math = "no";
            }
            if (!String.IsNullOrEmpty(s.english))
            {
                subupdate.english = "yes";
            }
            else
            {
                subupdate.english = "no";
            }
            if (!String.IsNullOrEmpty(s.science))
            {
                subupdate.science = "yes";
            }
            else
            {
                subupdate.science = "no";
            }
            if (!String.IsNullOrEmpty(s.physics))
            {
                subupdate.physics = "yes";
            }
            else
            {
                subupdate.physics = "no";
            }
            if (!String.IsNullOrEmpty(s.chemistry))
            {
                subupdate.chemistry = "yes";
            }
            else
            {
                subupdate.chemistry = "no";
            }
            if (!String.IsNullOrEmpty(s.biology))
            {
                subupdate.biology = "yes";
            }
            else
            {
                subupdate.biology = "no";
            }
            if (!String.IsNullOrEmpty(s.computer))
            {
                subupdate.computer = "yes";
            }
            else
            {
                subupdate.computer = "no";
            }
            if (!String.IsNullOrEmpty(s.accounting))
            {
                subupdate.accounting = "yes";
            }
            else
            {
                subupdate.accounting = "no";
            }
            if (!String.IsNullOrEmpty(s.history))
            {
                subupdate.history = "yes";
            }
            else
            {
                subupdate.history = "no";
            }
            if (!String.IsNullOrEmpty(s.android))
            {
                subupdate.android = "yes";
            }
            else
            {
                subupdate.android = "no";
            }
            if (!String.IsNullOrEmpty(s.cplus))
            {
                subupdate.cplus = "yes";
            }
            else
            {
                subupdate.cplus = "no";
            }
            if (!String.IsNullOrEmpty(s.java))
            {
                subupdate.java = "yes";
            }
            else
            {
                subupdate.java = "no";
            }
            if (!String.IsNullOrEmpty(s.python))
            {
                subupdate.python = "yes";
            }
            else
            {
                subupdate.python = "no";
            }
            if (!String.IsNullOrEmpty(s.mysql))
            {
                subupdate.mysql = "yes";
            }
            else
            {
                subupdate.mysql = "no";
            }
            if (!String.IsNullOrEmpty(s.csharp))
            {
                subupdate.csharp = "yes";
            }
            else
            {
                subupdate.csharp = "no";
            }
            if (!String.IsNullOrEmpty(s.oop))
            {
                subupdate.oop = "yes";
            }
            else
            {
                subupdate.oop = "no";
            }
            if (!String.IsNullOrEmpty(s.dsa))
            {
                subupdate.dsa = "yes";
            }
            else
            {
                subupdate.dsa = "no";
            }
            if (!String.IsNullOrEmpty(s.networking))
            {
                subupdate.networking = "yes";
            }
            else
            {
                subupdate.networking = "no";
            }
            // Both entities came from Find on this context and are tracked, so SaveChanges writes
            // the changed properties without an explicit update call.
            db.SaveChanges();

        }

        /// <summary>
        /// Returns true if any tutor already has exactly this name. The comparison is ordinal and
        /// case-sensitive because it runs on loaded objects.
        /// </summary>
        public bool CheckUserName(string name)
        {
            // The foreach enumerates this query, streaming Tutor rows and stopping at the first
            // match.
            var AllTutor = from y in db.Tutor
                           select y;
            foreach (var item in AllTutor)
            {
                if (item.name == name)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Maps a search term to one subject column, collects the Ids of Subject rows where that
        /// column is "yes", and returns the Tutor rows with those Ids.
        /// </summary>
        public List<Tutor> Fsearch(string name)
        {
            // Stays empty when the term matches none of the branches below, so an unknown or
            // differently cased term such as "Math" returns an empty list.
            List<int> ls = new List<int>();
            // Terms must match exactly, and each branch filters a different column in the
            // database.
            if (name == "math")
            {
                var row = from s in db.Subject where s.math == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "english")
            {
                var row = from s in db.Subject where s.english == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "science")
            {
                var row = from s in db.Subject where s.science == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "physics")
            {
                var row = from s in db.Subject where s.physics == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "chemistry")
            {
                var row = from s in db.Subject where s.chemistry == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "biology")
            {
                var row = from s in db.Subject where s.biology == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "computer")
            {
                var row = from s in db.Subject where s.computer == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "accounting")
            {
                var row = from s in db.Subject where s.accounting == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "history")
            {
                var row = from s in db.Subject where s.history == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "android")
            {
                var row = from s in db.Subject where s.android == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "c++")
            {
                // The search term "c++" maps to the cplus column.
                var row = from s in db.Subject where s.cplus == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "java")
            {
                var row = from s in db.Subject where s.java == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "python")
            {
                var row = from s in db.Subject where s.python == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "mysql")
            {
                var row = from s in db.Subject where s.mysql == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "csharp")
            {
                var row = from s in db.Subject where s.csharp == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "oop")
            {
                var row = from s in db.Subject where s.oop == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "dsa")
            {
                var row = from s in db.Subject where s.dsa == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            else if (name == "networking")
            {
                var row = from s in db.Subject where s.networking == "yes" select s;
                foreach (var ob in row)
                {
                    ls.Add(ob.Id);
                }
            }
            // All tutors are loaded once and matched in memory against the collected Ids.
            var allTutor = db.Tutor.ToList();
            List<Tutor> getTutor = new List<Tutor>();
            // The result follows the order of ls, not of the Tutor table. For example, if Subject
            // rows 3 and 1 come back with math "yes" in that order, ls is [3, 1] and the list
            // holds tutor 3 then tutor 1. An Id with no Tutor row adds nothing.
            foreach (var ob in ls)
            {
                foreach (var temp in allTutor)
                {
                    // Id is the key by convention, so each collected Id adds at most one tutor.
                    if (temp.Id == ob)
                    {
                        getTutor.Add(temp);
                    }
                }
            }
            // Empty when no Subject row has the chosen column set to "yes".
            return getTutor;
        }
    }
}
