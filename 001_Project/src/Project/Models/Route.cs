/*
 * Route entity carrying string references to the two bus kinds, a stop count, status, a fare
 * reference and its bookings. DepartureTime and ArrivalTime exist only in memory and read back
 * null after loading.
 */
namespace Project.Models
{
    using System.ComponentModel.DataAnnotations.Schema;
    using System;
    using System.Collections.Generic;
    
    public class Route
    {
        public Route()
        {
            this.Bookings = new HashSet<Booking>();
        }
    
        public string Id { get; set; }
        public string LBusID { get; set; }
        public string BBusID { get; set; }
        /// <summary>
        /// SQLite's Entity Framework provider has no time type, so the times are not stored.
        /// </summary>
        [NotMapped]
        public Nullable<System.TimeSpan> DepartureTime { get; set; }
        [NotMapped]
        public Nullable<System.TimeSpan> ArrivalTime { get; set; }
        public Nullable<int> Stops { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Fare is a plain string while Fare1 is the navigation to the Fare entity; a class cannot
        /// have two members with the same name.
        /// </summary>
        public string Fare { get; set; }
    
        public virtual BBu BBu { get; set; }
        public virtual ICollection<Booking> Bookings { get; set; }
        public virtual Fare Fare1 { get; set; }
        public virtual LBu LBu { get; set; }
    }
}
