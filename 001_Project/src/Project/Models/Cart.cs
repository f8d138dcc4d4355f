/*
 * Cart line holding status, product id, quantity, amount, price and date as public fields; only Id
 * is a property.
 */
using System;

using System.Web;


namespace Project.Models
{
    public class Cart
    {
        public int Id { get; set; }
        public int status;
        public string description_of_product;
        public int pro_id;
        public string image_path_session;
        public int quantity;
        public int amount;
        public int price;
        public DateTime date;

    }
}
