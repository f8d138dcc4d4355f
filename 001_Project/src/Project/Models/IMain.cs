/*
 * Contract for registration and login checks, implemented by MainDbContext with a configured admin
 * account.
 */
namespace Project.Models
{
    public interface IMain
    {
         bool isUserUnique(User user);
        void addUser(User user);
        bool isAdminAccount(User user);
        bool isUserFound (User user);

        int getUserId(User user);
        bool isUserNameExist(string userName);
    }
}
