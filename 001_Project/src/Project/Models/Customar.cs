/*
 * Row type for the Customars set, keyed by integer cus_Id, with two string columns.
 */
namespace project.Models 
{
    using System.ComponentModel.DataAnnotations;
    public class Customar
    {
        [Key]
        public int cus_Id { get; set; }
        public string t_Name { get; set; }
        public string cus_Name { get; set; }
    }
}
