/*
 * Order operations: image lookup, saving orders and receipts, and fetching items by id.
 */
using System.Web;

namespace Project.Models
{
    interface IOrderRepository
    {
         string getImage(int id);
         void save(Order o);
         AllProduct getOrder(int id);
         void saveReciept(Receipt r);
         Receipt getReciept(int id);
    }
}
