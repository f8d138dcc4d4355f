/*
 * Pandent record with id, name, path and an optional integer price.
 */
using System;

using System.Web;

namespace Project.Models
{
    public class Pandent
    {
        public int PId { get; set; }
        public string Name { get; set; }
        public Nullable<int> Price { get; set; }
        public string Path { get; set; }
    }
}
