/*
 * Ad row: category, seller address and the picture as raw bytes.
 */
namespace Project.Models
{
    public class Ad
    {
        public int Id { get; set; }
        public string Catagory { get; set; }
        public string SellerAddress { get; set; }
        public byte[] Picture { get; set; }
    }
}
