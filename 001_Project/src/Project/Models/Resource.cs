/*
 * An item of Data under a Category, attached to one class by Class_Id.
 */
namespace project.Models
{
    public partial class Resource
    {
        public int Id { get; set; }
        public string Category { get; set; }
        public string Data { get; set; }
        public int Class_Id { get; set; }
    
        public virtual SClass SClass { get; set; }
    }
}
