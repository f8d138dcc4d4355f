/*
 * Entity for a video row; DBFunctions looks videos up by video_name.
 */
using System.Web;

namespace Project.Models
{
    public class video
    {

        public int Id { get; set; }
        public string video_url { get; set; }
        public string video_name { get; set; }


    }
}
