/*
 * Catalog and order access injected into UserController. It covers category lists, user and admin
 * lists, item lookup by id, saving users, orders and receipts, and listing the receipts for one
 * order.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IProductsRepository
    {
        List<AllProduct> getRings();
        List<AllProduct> getPendants();
        List<AllProduct> getBracelets();
        List<Register> getUserData();
        void saveUserData(Register s);
        List<Admin> getAdminData();
        List<AllProduct> getDatabyid(int id);
        void saveUserOrder(Order o);
        List<AllProduct> getmatchPidData(Order o);
        void saveUserReciept(Receipt r);
        List<Receipt> getReceiptdata(int orderid);
    }
}
