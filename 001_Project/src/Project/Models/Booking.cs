/*
 * Booking tied to one route through RouteID and holding the customers on it; seat and travel date
 * may be null, and Customers starts as an empty HashSet.
 */
namespace Project.Models
{
    using System;
    using System.Collections.Generic;
    
    public class Booking
    {
        public Booking()
        {
            this.Customers = new HashSet<Customer>();
        }
    
        public int Id { get; set; }
        public string RouteID { get; set; }
        public Nullable<int> Seat_Number { get; set; }
        public Nullable<System.DateTime> Travel_Date { get; set; }
        public string Status { get; set; }
    
        public virtual Route Route { get; set; }
        public virtual ICollection<Customer> Customers { get; set; }
    }
}
