/*
 * Entity row for a submitted post, added and saved directly by the save action.
 */
using System.Web;

namespace project.Models
{
    public class Post
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Txt { get; set; }
        public string Url { get; set; }
    }
}
