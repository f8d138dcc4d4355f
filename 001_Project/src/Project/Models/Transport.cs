/*
 * Row type for the Transports set, keyed by T_Id; Rent is the only integer field besides the key.
 */
namespace project.Models 
{
    using System.ComponentModel.DataAnnotations;
    using System;
    
    public class Transport
    {
        [Key]
        public int T_Id { get; set; }
        public string t_Name { get; set; }
        public string Type { get; set; }
        public int Rent { get; set; }
        public string Color { get; set; }
    }
}
