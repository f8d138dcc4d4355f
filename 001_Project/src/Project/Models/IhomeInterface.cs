/*
 * Counter actions for the three home pages, implemented by IhomController.
 */
using System.Web;

namespace Project.Models
{
    interface IhomeInterface
    { 
        void index();

        void aboutus();

        void contactus();
    }
}
