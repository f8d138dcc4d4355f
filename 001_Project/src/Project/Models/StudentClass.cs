/*
 * Joins one student to one class by Student_Id and Class_Id.
 */
namespace project.Models
{
    public partial class StudentClass
    {
        public int Id { get; set; }
        public int Student_Id { get; set; }
        public int Class_Id { get; set; }
    
        public virtual SClass SClass { get; set; }
        public virtual Student Student { get; set; }
    }
}
