/*
 * Declares the persistence calls for saving a customer or a product.
 */
using System.Data.Entity;

namespace Project.Models
{
    public interface IHomeRepository
    {
        void save(Customer c);
        void itemsave(Product p);
        
    }
}
