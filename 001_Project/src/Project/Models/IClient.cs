/*
 * Contract for phone searches and per-user favourites, implemented by ClientDbContext, where every
 * method opens its own database context.
 */
using System.Collections.Generic;

namespace Project.Models
{
    public interface IClient
    {
        List<Mobile> getMobileListByName(string name);
        List<Mobile> getMobileListByBrand(string brand);
        /// <summary>
        /// Both price bounds are inclusive in ClientDbContext.
        /// </summary>
        List<Mobile> getMobileListByPrice(int minPrice , int maxPrice);
        List<Mobile> getMobileListByOS(string os);
        List<Mobile> getMobileListByCamera(int camera);
        List<Mobile> getMobileListByScreen(float minScr, float maxScr);
        List<Mobile> getAllMobiles();
        /// <summary>
        /// A favourite is a UserMobile row pairing a user id with a mobile id.
        /// </summary>
        void AddFavourite(int userId, int mobileId);
        void DeleteFavourite(int userId, int mobileId);
        List<Mobile> getFavouriteMobiles(int userId);
        List<int> getAllFavouriteMobileIds(int userId);
    }
}
