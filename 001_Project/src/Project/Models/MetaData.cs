/*
 * Declares validation rules as DataAnnotations attributes on properties for user, contact,
 * category, brand, product, popularity, subcategory and order data. The rules are required fields,
 * string length bounds and numeric ranges that a validator reads from these attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace project.Models
{
    public class UserMetaData
    {

        [Required]
        public string name;
        [Required]
        public string email { get; set; }

        [Required]
        public string Message { get; set; }
    }

    public class CategoryMetaData
    {
        [Required]
        [StringLength(22, MinimumLength = 1)]
        public string name { get; set; }
    }
    public class BrandMetaData
    {
        [Required]
        [StringLength(22, MinimumLength = 1, ErrorMessage = "Length of name should be between 1 and 30 characters")]
        public string name { get; set; }
    }
    public class ProductMetaData
    {
        [Required]
        [StringLength(30, MinimumLength = 3, ErrorMessage = "Length of name should be between 3 and 30 characters")]
        public string name { get; set; }


        /// <summary>
        /// Range bounds are inclusive, so 0 and 1000000 both pass and any negative price fails.
        /// </summary>
        [Range(0, 1000000, ErrorMessage = "Please Enter Valid Amount")]
        public double price { get; set; }

    }
    public class UserMetadata
    {
        [Required]
        [StringLength(30, MinimumLength = 3, ErrorMessage = "Length of name should be between 3 and 30 characters")]
        public string username { get; set; }
        [Required]
        [StringLength(30, MinimumLength = 3, ErrorMessage = "Length of name should be between 3 and 30 characters")]
        public string password { get; set; }

        [Required]
        [DataType(DataType.EmailAddress)]
        public string email { get; set; }

    }
    public class PopularMetaData
    {
        /// <summary>
        /// Same inclusive 0 to 1000000 range as the price rule, applied to this numeric id.
        /// </summary>
        [Range(0, 1000000, ErrorMessage = "Please Enter Valid Amount")]
        public double produtId { get; set; }
    }
    public class SubcategoryMetaData
    {
        [Required]
        [StringLength(30, MinimumLength = 3, ErrorMessage = "Length of name should be between 3 and 30 characters")]
        public string name { get; set; }
    }
    public class OrderMetaData
    {
        [Required]
        public string comments { get; set; }
        /// <summary>
        /// An order total must lie between 0 and 1000000 inclusive.
        /// </summary>
        [Range(0, 1000000, ErrorMessage = "Please Enter Valid Amount")]
        public double total { get; set; }
    }

}
