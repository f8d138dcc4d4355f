/*
 * Supplies the validation and label rules that Category picks up through its MetadataType
 * attribute, matched by property name.
 */
using System.ComponentModel.DataAnnotations;
using System.Web;
namespace Project.Models
{
    public class categoryy
    {
        public int Id { get; set; }
        [Display(Name = "Category")]
        [DataType(DataType.Text)]
        [Required(ErrorMessage = "This is required.")]
        public string category1 { get; set; }
    }
}
