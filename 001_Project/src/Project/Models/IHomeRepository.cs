namespace PROJECT.Models {
    using System.Collections.Generic;

    /// <summary>
    /// Contract for adding a customer and searching products by a string.
    /// </summary>
    public interface IHomeRepository {

        void Add(customer c);
        List<product> Search(string s);
    }
}
