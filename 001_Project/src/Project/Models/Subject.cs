/*
 * Holds one tutor's subject flags: an Id plus one string column per subject. Ctutorpage writes
 * only "yes" or "no" here and finds the row by the owning tutor's Id.
 */
namespace Project.Models
{
    public class Subject
    {
        public int Id { get; set; }
        public string math { get; set; }
        public string english { get; set; }
        public string science { get; set; }
        public string physics { get; set; }
        public string chemistry { get; set; }
        public string biology { get; set; }
        public string computer { get; set; }
        public string accounting { get; set; }
        public string history { get; set; }
        public string android { get; set; }
        /// <summary>
        /// Fsearch reaches this column through the search term "c++".
        /// </summary>
        public string cplus { get; set; }
        public string java { get; set; }
        public string python { get; set; }
        public string mysql { get; set; }
        public string csharp { get; set; }
        public string oop { get; set; }
        public string dsa { get; set; }
        public string networking { get; set; }
    }
}
