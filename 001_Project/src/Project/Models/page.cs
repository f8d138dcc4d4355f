/*
 * Row per page, keyed by the page name, with nullable visit and revenue counts.
 */
namespace Project.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class page
    {
        [Key]
        public string pages { get; set; }
        public Nullable<int> visits { get; set; }
        public Nullable<int> revenue { get; set; }
    }
}
