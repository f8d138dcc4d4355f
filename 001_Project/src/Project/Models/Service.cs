/*
 * Service row tied to a hotel through Hotel_ID, with one text field per service.
 */
namespace Project.Models
{
    public class Service
    {
        public int Id { get; set; }
        public int Hotel_ID { get; set; }
        public string Stay { get; set; }
        public string Laundary { get; set; }
        public string Transport { get; set; }
        public string Agent { get; set; }
    }
}
