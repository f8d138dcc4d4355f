/*
 * Holds one product row: key, title, description, image and an optional price that may be null.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;
namespace Project.Models
{
    public class Item
    {
        public int Id { get; set; }

        public string Title { get; set; }
        public string Description { get; set; }

        public string Image { get; set; }

        public Nullable<int> Price { get; set; }


    }
}
