/*
 * Wheeler entity with a password and an optional CNIC matching a Customer's key.
 */
using System;
using System.Web;

namespace Project.Models
{
    using System.ComponentModel.DataAnnotations;
    public class Wheeler
    {
        /// <summary>
        /// Key is needed because WID does not follow the Id or WheelerId naming convention.
        /// </summary>
        [Key]
        public long WID { get; set; }
        public string Password { get; set; }
        public Nullable<long> CNIC { get; set; }
        public virtual Customer Customer { get; set; }
    }
}
