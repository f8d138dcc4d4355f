/*
 * Returns the ads whose Catagory exactly equals the given value, as a list that is empty when none
 * match, using a context created with the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    internal interface IGetAds
    {
        List<Ad> RetrieveAds(string s);
    }
}

namespace Project.Models
{
    public class IGetAdsImplemention : IGetAds
    {
        AdsDatabaseEntities1 cx = new AdsDatabaseEntities1();

        public List<Ad> RetrieveAds(string s)
        {

            List<Ad> ads = (cx.Ads.Where(x => x.Catagory.Equals(s)).ToList());
            return ads;
        }

    }
}
