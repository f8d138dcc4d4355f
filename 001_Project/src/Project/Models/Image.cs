/*
 * Holds an image record with only an integer key and a name, and no validation rules.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.ComponentModel.DataAnnotations;

namespace Project.Models
{
    public class Image
    {
        public int Id { get; set; }
        public String Name { get; set; }
    }
}
