/*
 * Empty class that declares no members and does not implement IOrderRepository.
 */
using System.Web;

namespace Project.Models
{
    public class OrderRepository
    {
    }
}
