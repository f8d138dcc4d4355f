using System;
using System.Collections.Generic;
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
namespace Project.Models
{
    public interface orderInterface
    {
        /// <summary>
        /// The implementation saves immediately, with no separate commit step.
        /// </summary>
        void saveOrder(Order o);
      List<Order>  getOrder(String name);//gets us order taking into acount a parameter like admin or user...
    }
}
