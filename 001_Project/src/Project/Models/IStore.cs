/*
 * Declares the store contract used by the models layer for admins, users, products, categories,
 * subcategories, brands, contact entries and orders. The interface holds no state or logic. Every
 * behaviour, including how searches match and what lookups return, comes from the class that
 * implements it.
 */
using System.Collections.Generic;
using System.Web;


namespace project.Models
{
    public interface IStore
    {
        void AddAdminindb(User u);
        List<User> GetAllAdmins();
        void Saveproduct(Product p);
        Product getproductforpic(Product p);
        void Deleteproduct(int p);
        /// <summary>
        /// Editproduct looks a product up by id and returns it, while EditproductinDb takes a whole
        /// Product; they are separate calls.
        /// </summary>
        Product Editproduct(int p);
        void EditproductinDb(Product p);
        List<Product> GetAllProducts();
        List<Product> Search(string a);
        /// <summary>
        /// SaveUser returns a bool, unlike the other save methods, so callers can branch on its
        /// result.
        /// </summary>
        bool SaveUser(User u);
        void DeleteUser(int u);
        User EditUser(int u);
        User EditUserinDb(User u);
        List<User> GetAllUsers();
        /// <summary>
        /// UserExist returns a User rather than a bool, so callers must test the returned
        /// reference.
        /// </summary>
        User UserExist(User u);
        void SaveContactform(Contactu u);
        List<Category> GetAllcatagories();
        void Addcategoryindb(Category c);
        void EditcategoryInDb(Category b);
        void DeleteCategory(Category c);
        void DeletesubCategory(Subcategory c);
        void addsubcategoryindb(Subcategory s);
        List<Subcategory> ViewAllsubcategory(Category c);
        void EditsubcategoryInDb(Subcategory b);
        void Addbrandindb(Brand b);
        List<Brand> ViewAllBrand();
        void EditbrandInDb(Brand b);
        void DeleteBrand(Brand b);
        List<Order> ViewOrders();
        List<PurchaseProduct> vieworderdetail(int id);
        void confirmorder(string com, List<PurchaseProduct> lst, User u);
        Subcategory ShowSubCategory(int id);
        List<Product>ShowproductsSubCategory(Subcategory temp);
        Category ShowCategory(int id);
        List<Product> ShowproductsCategory(Category temp);
        Brand ShowBrand(int id);
        List<Product> ShowproductsBrand(Brand temp);
        List<User> Searchuser(string search);
        List<User> Searchadmin(string search);
        List<Category> SearchCategory(string search);
        List<Brand> Searchbrand(string search);
        /// <summary>
        /// Searchsubcat is the only search method that also takes a category id alongside the
        /// search text.
        /// </summary>
        List<Subcategory> Searchsubcat(string search, int cat);
        List<Subcategory> ChoseproductCategory(int id);
    }
}
