/*
 * Bracelet record with id, name, path and a price held as text.
 */
using System.Web;

namespace Project.Models
{
    public class Bracelet
    {
        
        public int BId { get; set; }
        public string Name { get; set; }
        public string Price { get; set; }
        public string Path { get; set; }
    }
}
