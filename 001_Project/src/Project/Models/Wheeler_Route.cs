/*
 * Bundles one Wheeler and one Route together in a single object.
 */
using System.Web;

namespace Project.Models
{
    public class Wheeler_Route
    {
        public Wheeler wheeler { get; set; }

        public Route route { get; set; }
    }
}
