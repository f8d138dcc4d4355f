/*
 * Contract that decides whether submitted login details match a stored user.
 */
using System.Web;

namespace Project.Models
{
    public interface ISignIn
    {
        bool validateData(loginClass c);
    }
}
