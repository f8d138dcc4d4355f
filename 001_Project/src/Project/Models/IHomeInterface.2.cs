/*
 * Declares a contract for handling a newly registered user.
 */
using System.Web;

namespace Project.Models
{
    interface IHomeInterface
    {
        void Registered(User u);
    }
}
