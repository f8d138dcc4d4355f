/*
 * Row shape for a stored user message: its key, sender name and text.
 */
using System;

namespace Project.Models
{
    public class UserMessage
    {
        public int Id { get; set; }
        public String UserName { get; set; }
        public String Message { get; set; }
    }
}
