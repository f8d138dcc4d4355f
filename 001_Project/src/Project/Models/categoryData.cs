/*
 * Pairs a category with a product; enumerating it yields nothing, because GetEnumerator walks an
 * empty array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;

namespace Project.Models
{
    public class categoryData : IEnumerable
    {
        public Category c { set; get; }
        public Product p { set; get; }

        public IEnumerator GetEnumerator()
        {
            return new object[0].GetEnumerator();
        }
    }
}
