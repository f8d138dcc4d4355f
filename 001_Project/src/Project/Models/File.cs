/*
 * Entity row for an uploaded file, holding its relative stored path and free-text detail.
 */
using System.Web;

namespace project.Models
{
    public class File
    {
        public int id { get; set; }
        public string FilePath { get; set; }
        public string FileDetail { get; set; }
    }
}
