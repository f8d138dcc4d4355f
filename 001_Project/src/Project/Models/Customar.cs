namespace project.Models 
{
    public class Customar
    {
        public int cus_Id { get; set; }
        /// <summary>
        /// Links a customer to a vehicle by name, not by id.
        /// </summary>
        public string t_Name { get; set; }
        public string cus_Name { get; set; }
    }
}
