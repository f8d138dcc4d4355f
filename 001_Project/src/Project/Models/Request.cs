/*
 * Links a student, by Std_Id, to a class, by C_Id, with an Accept value.
 */
namespace project.Models
{
    public partial class Request
    {
        public int Id { get; set; }
        public int C_Id { get; set; }
        public int Std_Id { get; set; }
        public int Accept { get; set; }
    
        public virtual SClass SClass { get; set; }
        public virtual Student Student { get; set; }
    }
}
