namespace Project.Models
{
    /// <summary>
    /// The electronics shop's IHomeRepository, over its database (as DBEntitiesProducts is for items).
    /// </summary>
    public class DBEntitiesHome : IHomeRepository
    {
        public void save(Customer c)
        {
            Database1Entities3 db = new Database1Entities3();
            db.Customers.Add(c);
            db.SaveChanges();
        }

        public void itemsave(Product p)
        {
            Database1Entities3 db = new Database1Entities3();
            db.Products.Add(p);
            db.SaveChanges();
        }
    }
}
