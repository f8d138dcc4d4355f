/*
 * Names five upper levels, declared in order from upper_25 to upper_95.
 */
using System.Web;

namespace Project.Models
{
    public enum SearchItem
    {
        upper_25,
        upper_50,
        upper_75,
        upper_90,
        upper_95
    } 
}
