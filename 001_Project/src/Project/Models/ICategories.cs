/*
 * Contract for fetching every product category, used by the page controllers.
 */
using System.Web;

namespace Project.Models
{
    public interface ICategories
    {
        Category[] getData();
    }
}
