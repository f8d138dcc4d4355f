/*
 * Post row with an Id and an optional time.
 */
namespace Project.Models
{
    using System;

    public class post
    {
        public int Id { get; set; }
        public Nullable<DateTime> post_time { get; set; }
    }
}
