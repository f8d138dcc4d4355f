/*
 * Defines the hotel entity for Entity Framework. Its account and contact fields are checked by
 * data-annotation validation, and virtual collections hold its related bookings and services.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    [MetadataType(typeof(Hotel))]
    public class Hotel
    {
        /// <summary>
        /// Both collections start as empty HashSets, so callers can add bookings or services to a
        /// new hotel without null checks.
        /// </summary>
        public Hotel()
        {
            this.Bookings = new HashSet<Booking>();
            this.Services = new HashSet<Service>();
        }

        public int Id { get; set; }
        [Required(ErrorMessage = "Hotel Name is required")]
        public string Hotel_Name { get; set; }
        [EmailAddress]
        [Required(ErrorMessage = "Email ID is required")]
        public string Email_ID { get; set; }
        [Required(ErrorMessage = "Passqord id required")]
        public string Password { get; set; }
        /// <summary>
        /// Validation fails unless this value equals Password.
        /// </summary>
        [Compare("Password")]
        [Required(ErrorMessage = "Confirmation of passqord is required")]
        public string Confirm_Password { get; set; }
        [Phone]
        [Required(ErrorMessage = "Phone number is required")]
        public string Phone_Number { get; set; }
         [Required]
        public string Address { get; set; }
        public int Customer_ID { get; set; }

        /// <summary>
        /// These collections are virtual so Entity Framework can lazy-load them through proxies.
        /// </summary>
        public virtual ICollection<Booking> Bookings { get; set; }
        public virtual ICollection<Service> Services { get; set; }
    }

}
