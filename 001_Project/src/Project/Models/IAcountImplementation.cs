/*
 * Account operations over the ads database: saving ads and users, checking credentials, loading a
 * seller's ads or a user by email, and reading an ad's picture. All but the picture read share one
 * context field created with the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    internal interface IAcountInterface
    {
        void SaveAds(Ad obj);

        void Registered(User obj);

        bool VerifyLogin(string s1, string s2);

        List<Ad> ProfileLoaded(string e);

        User ReturnName(string e);

        byte[] GetImage(int Id);
    }
}


namespace Project.Models
{
    public class IAcountImplementation : IAcountInterface
    {
        AdsDatabaseEntities1 db = new AdsDatabaseEntities1();
        public void SaveAds(Ad obj)
        {
            db.Ads.Add(obj);
            db.SaveChanges();

        }

        public void Registered(User obj)
        {
            db.Users.Add(obj);
            db.SaveChanges();
        }

        public bool VerifyLogin(string s1, string s2)
        {
            // Email and password are both matched inside the query, so any row returned already
            // fits both; the loop returns true on the first row and false when there are none.
            var attemptinguser = (db.Users.Where(y => y.Email.Equals(s1) && y.Password.Equals(s2)));


            foreach (var m in attemptinguser)
            {
                if (m.Email == s1)
                {
                    return true;

                }
                else
                    return true;
            }
            return false;
        }

        public List<Ad> ProfileLoaded(string e)
        {
            List<Ad> ad = (db.Ads.Where(x => x.SellerAddress.Equals(e)).ToList());

            return ad;
        }

        public User ReturnName(string e)
        {
            // First throws when no user has this email.
            User user = (db.Users.Where(y => y.Email.Equals(e)).First());
            return user;
        }

        public byte[] GetImage(int Id)
        {
            AdsDatabaseEntities1 repo = new AdsDatabaseEntities1();
            // Uses its own new context rather than the shared field; First below throws when no ad
            // has this Id.
            var act = repo.Ads.Where(temp => temp.Id == Id).Select(temp => temp.Picture);
            byte[] displayImg = act.First().ToArray();
            return displayImg;
        }
    }


}
