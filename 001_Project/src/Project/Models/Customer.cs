/*
 * Customer entity keyed by CNIC, with contact and login fields, an optional single Booking and a
 * set of Wheeler records. Name, Gender, Contact_Number and Email carry Required, so model
 * validation rejects them when null or empty with the same message.
 */
namespace Project.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;


    public class Customer
    {
        public Customer()
        {
            this.Wheelers = new HashSet<Wheeler>();
        }

        /// <summary>
        /// DatabaseGeneratedOption.None means the database never creates CNIC, so every new
        /// Customer must be given its own value before saving, and two customers with one CNIC
        /// clash on the key.
        /// </summary>
        [Required(ErrorMessage = "This Field can't be left Empty")]

        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long CNIC { get; set; }
        [Required(ErrorMessage = "This Field can't be left Empty")]
        public string Name { get; set; }
        [Required(ErrorMessage = "This Field can't be left Empty")]
        public string Gender { get; set; }
        /// <summary>
        /// Contact_Number is nullable, which lets Required actually reject a missing number; a
        /// plain long would always hold a value.
        /// </summary>
        [Required(ErrorMessage = "This Field can't be left Empty")]
        public Nullable<long> Contact_Number { get; set; }
        [Required(ErrorMessage = "This Field can't be left Empty")]
        [DataType(DataType.EmailAddress, ErrorMessage = "Invalid Email Address")]
        public string Email { get; set; }
        public Nullable<int> Travel_Times { get; set; }
        public Nullable<int> Booking_Number { get; set; }
        public string Email_ID { get; set; }
        public string First_Name { get; set; }
        public string Password { get; set; }

        public virtual Booking Booking { get; set; }
        public virtual ICollection<Wheeler> Wheelers { get; set; }
    }
}
