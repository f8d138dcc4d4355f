/*
 * Computer service: lists and loads records, inserts and edits them, and keeps per-page counters.
 * Each counter method finds the page row by its exact name, adds one visit and 25 revenue, and
 * saves at once. For example, a row with visits 10 and revenue 250 becomes 11 and 275. A missing
 * row makes First throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Project.Models
{
    public class IComputerController : IComputerInterface
    {
        DBEntities9 c = new DBEntities9();
        //adding visits and revenue
        public void dell()
        {

            page p = c.pages.First(y => y.pages.Equals("Dell"));
            p.visits = p.visits + 1;
            p.revenue = p.revenue + 25;
            c.SaveChanges();
        }
        public void hp()
        {

            page p = c.pages.First(y => y.pages.Equals("HP"));
            p.visits = p.visits + 1;
            p.revenue = p.revenue + 25;
            c.SaveChanges();
        }
        public void dinfo()
        {

            page p = c.pages.First(y => y.pages.Equals("DInfo"));
            p.visits = p.visits + 1;
            p.revenue = p.revenue + 25;
            c.SaveChanges();
        }
        public void hinfo()
        {

            page p = c.pages.First(y => y.pages.Equals("HInfo"));
            p.visits = p.visits + 1;
            p.revenue = p.revenue + 25;
            c.SaveChanges();
        }

        public List<Datum> get(string t)
        {

            // Category must equal t exactly, so "dell" does not match "Dell".
            List<Datum> d = (c.Data.Where(x => x.Category.Equals(t))).ToList();
            return d;
        }
        //adding computer 
        public void insert(Datum d)
        {
            c.Data.Add(d);
            c.SaveChanges();
        }
        //edit computers
        public void edit(Datum d)
        {
            // Copies six fields onto the tracked record; Id and Image_path keep their stored
            // values.
            Datum u = c.Data.First(y => y.Id.Equals(d.Id));
            u.Model = d.Model;
            u.Price = d.Price;
            u.Ram = d.Ram;
            u.HD = d.HD;
            u.Status = d.Status;
            u.Category = d.Category;
            c.SaveChanges();

        }
        //pressing  info 
        public Datum getinfo(int Id)
        {
            Datum d = c.Data.First(y => y.Id.Equals(Id));
            return (d);

        }

    }
}
