/*
 * Contracts for the two injected services: one for admin accounts, the item list and the page
 * table, and one for computer records plus the visit counters of the four public pages.
 */
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public interface IAdminInterface
    {
        bool insert( User d);
        void del(int id);
        Datum getInfo(int id);
        User signin(User d);
        List<Datum> getallitem();
        List<page> table();
    }

    public interface IComputerInterface
    {
       List<Datum> get(string t);
        void edit(Datum d);
        void insert(Datum d);
        Datum getinfo(int Id);
        void dell();
        void hp();
        void dinfo(); 
        void hinfo();
        
    }
    }
