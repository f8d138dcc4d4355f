/*
 * Reads phones from the database by name, brand, price, operating system, camera or screen size,
 * and adds or removes a user's favourite phones as UserMobile rows. Each method opens its own
 * Database1Entities2 context and disposes it before returning, so calls share no state and can run
 * in any order. Each query is turned into a list inside the using block, because a deferred query
 * run after the context is disposed would fail.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Project.Models
{
    public class ClientDbContext : IClient
    {

        public List<Mobile> getMobileListByName(string name)
        {
            using (var db = new Database1Entities2())
            {
                // Contains matches any part of the name, so "Gal" returns every phone whose name
                // holds that text.
                return db.Mobiles.Where(s=>s.Name.Contains(name)).ToList();
             }
        }

        public List<Mobile> getMobileListByBrand(string brand)
        {
            
            using (var db = new Database1Entities2())
            {
                return db.Mobiles.Where(s => s.Brand == brand).ToList();
            }
        }

        public List<Mobile> getMobileListByPrice(int minPrice, int maxPrice)
        {
            using (var db = new Database1Entities2())
            {
                // Both bounds are inclusive: 100 and 300 return phones priced from 100 to 300, and
                // a minimum above the maximum gives an empty list.
                return db.Mobiles.Where(s => s.Price >= minPrice && s.Price <= maxPrice).ToList();
            }
        }

        public List<Mobile> getMobileListByOS(string os)
        {
            using (var db = new Database1Entities2())
            {
                return db.Mobiles.Where(s => s.OS == os).ToList();
            }
        }

        public List<Mobile> getMobileListByCamera(int camera)
        {
            using (var db = new Database1Entities2())
            {
                return db.Mobiles.Where(s => s.Camera == camera).ToList();
            }
        }

        public List<Mobile> getMobileListByScreen(float minScr, float maxScr)
        {
            
                using (var db = new Database1Entities2())
                {
                    // The float bounds are widened to double to compare with ScreenSize; with 5.0
                    // and 6.5, a phone with a 5.5 screen is returned.
                    return db.Mobiles.Where(s => s.ScreenSize >= minScr && s.ScreenSize <= maxScr).ToList();
                }
        }

        public List<Mobile> getAllMobiles()
        {
            using (var db = new Database1Entities2())
            {
                return db.Mobiles.ToList();
            }

        }

        public void AddFavourite(int userId , int mobileId)
        {
            using (var db = new Database1Entities2())
            {
                // Nothing checks for an existing pair, so adding the same favourite twice stores
                // two rows.
                UserMobile usermobile = new UserMobile();
                usermobile.UserId = userId;
                usermobile.MobileId = mobileId;
                db.UserMobiles.Add(usermobile);
                db.SaveChanges();


            }
        }

        public void DeleteFavourite(int userId, int mobileId)
        {

            using (var db = new Database1Entities2())
            {
                var UserMobiles = db.UserMobiles.Where(s => s.MobileId == mobileId && s.UserId == userId);
                // Only the first matching row is removed per call; with no match the method
                // returns without saving.
                var userMobile = UserMobiles.FirstOrDefault();
                if (userMobile == null)
                {
                    return;
                }
                db.UserMobiles.Remove(userMobile);
                db.SaveChanges();
            }
        }

        public List<Mobile> getFavouriteMobiles(int userId)
        {
            using (var db = new Database1Entities2())
            {
                var userMobiles = db.UserMobiles.Where(s => s.UserId == userId);
                List<Mobile> mobiles = new List<Mobile>();
                Mobile mobile;
                // ToList reads all of the user's links first, so the Find calls below are not
                // issued while that query is still being read.
                foreach (UserMobile up in userMobiles.ToList())
                {
                    // Find returns null when no Mobile has that id, and that null is added to the
                    // list as is.
                    mobile = db.Mobiles.Find(up.MobileId);
                    mobiles.Add(mobile);

                }

                return mobiles;
            }

        }

        public List<int> getAllFavouriteMobileIds(int userId)
        {
            using (var db = new Database1Entities2())
            {
                var userMobiles = db.UserMobiles.Where(s => s.UserId == userId);
                List<int> ids = new List<int>();
               
                foreach (UserMobile up in userMobiles.ToList())
                {
                    ids.Add(up.MobileId);

                }

                return ids;
            }
        }
    }
}
