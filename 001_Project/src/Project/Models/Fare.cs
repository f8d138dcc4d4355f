/*
 * Fare entity naming a departure and an arrival with two prices, Luxury_Fare and Business_Fare,
 * plus the routes that use it. Every field except Routes is Required, so validation rejects a null
 * or empty value.
 */
namespace Project.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;


    public class Fare
    {
        public Fare()
        {
            this.Routes = new HashSet<Route>();
        }
        [Required(ErrorMessage = "This Field can't be left Empty")]
        public string Id { get; set; }

        [Required(ErrorMessage = "This Field can't be left Empty")]
        public string Departure_Name { get; set; }
        [Required(ErrorMessage = "This Field can't be left Empty")]
        public string Arrival_Name { get; set; }
        /// <summary>
        /// The fares are nullable so that Required can reject a missing price instead of accepting
        /// a default of zero.
        /// </summary>
        [Required(ErrorMessage = "This Field can't be left Empty")]
        public Nullable<int> Luxury_Fare { get; set; }
        [Required(ErrorMessage = "This Field can't be left Empty")]
        public Nullable<int> Business_Fare { get; set; }

        public virtual ICollection<Route> Routes { get; set; }
    }
}
