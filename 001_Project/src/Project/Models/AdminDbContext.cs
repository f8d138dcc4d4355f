/*
 * Reads and writes Mobile records through the Entity Framework context Database1Entities2. Each
 * method opens its own context in a using block and disposes it before returning. Queries call
 * ToList inside the block, so they run while the connection is still open. Returned Mobile objects
 * outlive the context that loaded them, so updates and deletes look the entity up again in a fresh
 * context.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace Project.Models
{
    public class AdminDbContext
    {
        public List<Mobile> getMobileListByName(string name)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Contains becomes a substring match in the generated SQL, so "Gal" matches any
                // name containing it.
                return db.Mobiles.Where(s => s.Name.Contains(name)).ToList();
            }  
        }

        public List<Mobile> getMobileListByBrand(string brand)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Brand and OS lookups use exact equality, unlike the substring match used for
                // names.
                return db.Mobiles.Where(s => s.Brand == brand).ToList();
            }
        }
        public List<Mobile> getMobileListByPrice(int minPrice, int maxPrice)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Both bounds are inclusive: with 100 and 200, phones priced exactly 100 or 200
                // are returned.
                return db.Mobiles.Where(s => s.Price >= minPrice && s.Price <= maxPrice).ToList();
            }
        }
        public List<Mobile> getMobileListByOS(string os)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                return db.Mobiles.Where(s => s.OS == os).ToList();
            }
        }
        public List<Mobile> getMobileListByCamera(int camera)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                return db.Mobiles.Where(s => s.Camera == camera).ToList();
            }
        }
        public List<Mobile> getMobileListByScreen(float minScr, float maxScr)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // The screen range is inclusive in the same way as the price range.
                return db.Mobiles.Where(s => s.ScreenSize >= minScr && s.ScreenSize <= maxScr).ToList();
            }
        }

        public List<Mobile> getAllMobiles()
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                return db.Mobiles.ToList();
            }
        }

        public Mobile getMobileById(int id)
        {
            Mobile r;
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Find checks the context's tracked entities before querying the database, and
                // returns null when no row has that key.
                r = db.Mobiles.Find(id);
            }
            return r;
        }


        public void addMobile(Mobile mobile)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {

                // Add marks the object as new, and SaveChanges issues the INSERT in that same
                // call.
                db.Mobiles.Add(mobile);
                db.SaveChanges();
            }
        }

        public void updateMobile(Mobile mobile)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Loading through Find makes the row tracked, so the assignments below are
                // detected as changes. Properties not copied here, other than the key, keep their
                // stored values.
                Mobile r = db.Mobiles.Find(mobile.Id);
                r.Name = mobile.Name;
                r.Brand = mobile.Brand;
                r.Camera = mobile.Camera;
                r.Color = mobile.Color;
                r.Image = mobile.Image;
                r.InternalMemory = mobile.InternalMemory;
                r.ScreenSize = mobile.ScreenSize;
                r.RAM = mobile.RAM;
                r.Processor = mobile.Processor;
                r.Price = mobile.Price;
                r.OS = mobile.OS;
                // my new coloum
                r.IsMp3 = mobile.IsMp3;
                r.isMp4 = mobile.isMp4;
                r.IsRadio = mobile.IsRadio;
                r.IsSdCardSlot = mobile.IsSdCardSlot;
                r.IsUsbPort = mobile.IsUsbPort;
                r.IsWifi = mobile.IsWifi;
                r.IsLedflash = mobile.IsLedflash;
                r.IsDualSim = mobile.IsDualSim;
                r.IsBluetooth = mobile.IsBluetooth;
                // A single SaveChanges writes every changed column in one UPDATE.
                db.SaveChanges();   

            }       
        }

        public void deleteMobile(int id)
        {
            using (Database1Entities2 db = new Database1Entities2())
            {
                // Remove works only on an entity tracked by this context, which is why the row is
                // fetched first with Find.
                Mobile r = db.Mobiles.Find(id);
                db.Mobiles.Remove(r);
                db.SaveChanges();
            }
        }
    }
}
