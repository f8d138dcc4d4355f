/*
 * Contract for adding a product and updating an existing one from form data.
 */
using System.Web;

namespace Project.Models
{
    public interface IAdminPanel
    {
        void AddElement(productData p);
        void UpdateElement(productData p);
    }
}
