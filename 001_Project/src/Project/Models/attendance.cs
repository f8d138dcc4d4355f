/*
 * One attendance tally per student and course, keyed by studentId then courseId. markAttendance
 * increments the presents and absents counters on it. The teacher repository's queries match
 * tName.
 */
namespace project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System.ComponentModel.DataAnnotations;
    public class attendance
    {
        [Key, Column(Order = 0)]
        public string studentId { get; set; }
        [Key, Column(Order = 1)]
        public string courseId { get; set; }
        public int presents { get; set; }
        public int absents { get; set; }
        public string tName { get; set; }
    
        public virtual student student { get; set; }
        public virtual course course { get; set; }
        public virtual Teacher Teacher { get; set; }
    }
}
