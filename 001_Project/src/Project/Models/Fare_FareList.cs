/*
 * Holds one Fare together with a List of fares in one object.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public class Fare_FareList
    {
        public Fare fare { get; set; }
        public List<Fare> fares { get; set; }
    }
}
