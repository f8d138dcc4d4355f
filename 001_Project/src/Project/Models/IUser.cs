/*
 * Holds the account checks and user creation that AccountsController uses.
 */
using System;
using project.Models;

namespace project.Models
{
    public interface IUser
    {
        bool CheckAccount(String Email, String Password);
        bool CheckAccountEmail(string Email);
        void AddUser(User u);
    }
}
