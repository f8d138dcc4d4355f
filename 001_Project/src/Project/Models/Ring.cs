/*
 * Ring record with id, name, path and an optional integer price.
 */
using System;

using System.Web;

namespace Project.Models
{
    public class Ring
    {
        public int RId { get; set; }
        public string Name { get; set; }
        public Nullable<int> Price { get; set; }
        public string Path { get; set; }

    }
}
