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

    }
}
