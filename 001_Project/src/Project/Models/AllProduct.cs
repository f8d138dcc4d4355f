/*
 * Product row whose Pid and Price may be null and whose Image is text.
 */
namespace Project.Models
{
    using System;

    public class AllProduct
    {
        public int Id { get; set; }
        public Nullable<int> Pid { get; set; }
        public string Name { get; set; }
        public Nullable<int> Price { get; set; }
        public string Image { get; set; }
    }
}
