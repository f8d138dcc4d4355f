/*
 * Customer operations: sign-up, listing registered users and admins, clearing a customer's orders,
 * and saving or editing Customer and Hotel rows.
 */
using System.Collections.Generic;
using System.Web;


namespace Project.Models
{
    public interface ICustomerRepository
    {
        void signup_func(Register c);
        List<Register> customerlist();
        List<Admin> adminlist();
        void emptycart(int id);
        List<Register> getUserData();
        void save(Customer c);
        void save(Hotel h);
        void edit(Customer c);
        void edit(Hotel h);

    }
}
