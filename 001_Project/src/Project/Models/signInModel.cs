/*
 * Checks credentials by loading every user and comparing each one in turn.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Project.Models
{
    public class signInModel : ISignIn
    {
        Database1Entities1 d = new Database1Entities1();
        loginClass c = new loginClass();

        public bool validateData(loginClass c)
        {
            User[] users = d.Users.Select(x => x).ToArray();
            string[] temp1;
            foreach (User user in users)
            {
                // The email is compared with the part of the stored name before the first space,
                // and the password with its trailing spaces removed; the first match returns true.
                temp1 = user.name.Split(' ');
                if (c.Email == temp1[0] && c.password == user.Password.TrimEnd(' '))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
