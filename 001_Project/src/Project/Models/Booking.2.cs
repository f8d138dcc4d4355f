/*
 * Booking row mapped by the Entity Framework context; every field except the integer key is a
 * string.
 */
namespace project.Models 
{
    using System.ComponentModel.DataAnnotations;
    public class Booking
    {
        /// <summary>
        /// [Key] makes B_Id the primary key, since its name does not match the Id convention.
        /// </summary>
        [Key]
        public int B_Id { get; set; }
        public string cus_Name { get; set; }
        public string Days { get; set; }
        public string nooftrans { get; set; }
        public string c_Booking { get; set; }
    }
}
