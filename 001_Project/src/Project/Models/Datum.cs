/*
 * Computer record mapped to the Data set. Id is the only non-string field, so Price, Ram and HD
 * hold posted text as-is. Category is matched against "Dell" or "HP" to pick the listing, and
 * Image_path holds the upload's web path.
 */
using System.Web;

namespace Project.Models
{
    public class Datum
    {
        private int id;
        private string model;
        private string price;
        private string ram;
        private string hd;
        private string status;
        private string image_path;

        private string category;

        public int Id { get => id; set => id = value; }
        public string Model { get => model; set => model = value; }
        public string Price { get => price; set => price = value; }
        public string Ram { get => ram; set => ram = value; }
        public string HD { get => hd; set => hd = value; }
        public string Status { get => status; set => status = value; }
        public string Image_path { get => image_path; set => image_path = value; }
        public string Category { get => category; set => category = value; }
    }
}
