/*
 * Entity for the Tables set, holding comment text and an optional post key.
 */
using System;
using System.Web;

namespace Project.Models
{
    public class Table
    {
        public int Id { get; set; }
        public string comment_text { get; set; }
        public Nullable<int> post_fk { get; set; }

    }
}
