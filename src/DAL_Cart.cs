/*
 * Request and response shapes for creating, reading and updating a cart, nested as cart, then its
 * product items, then each item's add-on items. These classes hold data only. No constructor fills
 * any list, so CartItems and AddOnItems are null until assigned, and code reading them must allow
 * for that.
 */
using System.Collections.Generic;

namespace LorbeBex.DAL
{
    public class DAL_AddCartReq
    {
        public int CustomerId { get; set; }
        public int OrgId { get; set; }
        public decimal TotalAmount { get; set; }
        public bool IsCheckedOut { get; set; }
        public List<DAL_CartItemReq> CartItems { get; set; }
    }

    /// <summary>
    /// Has the same three fields as DAL_UpdateCartResponse, but the two are separate types, so one
    /// cannot be passed where the other is expected.
    /// </summary>
    public class DAL_CartResponse
    {
        public int Status { get; set; }
        public string Message { get; set; }
        public long CartId { get; set; }
    }

    public class DAL_GetCartResp
    {
        public long CartId { get; set; }
        public int CustomerId { get; set; }
        public long OrgId { get; set; }
        public decimal TotalAmount { get; set; }
        public bool IsCheckedOut { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
        public List<GetCartItemResp> CartItems { get; set; }
    }
    public class GetCartAddOnItemResp
    {
        public long CartAddOnItemId { get; set; }
        public string CartAddOnItemName { get; set; }
        public bool IsVeg { get; set; }
        public int AddOnItemId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Nullable, unlike UnitPrice, so an unset total stays null instead of reading as 0.
        /// </summary>
        public decimal? TotalPrice { get; set; }
   }

    /// <summary>
    /// Asks for one cart by id; hashValue travels with it as a plain string, and nothing in this
    /// class checks it.
    /// </summary>
    public class GetCartReq
    {
        public long CartId { get; set; }
        public string hashValue { get; set; }

    }

    public class DAL_UpdateCartReq
    {
        /// <summary>
        /// CartId is an int here while DAL_CartResponse carries it as a long, so an id taken from
        /// that response needs an explicit cast to fit.
        /// </summary>
        public int CartId { get; set; }
        public int CustomerId { get; set; }
        public int OrgId { get; set; }
        public decimal TotalAmount { get; set; }
        public bool IsCheckedOut { get; set; }
        public string hashValue { get; set; }
        public List<DAL_UpdateCartItemReq> CartItems { get; set; }
    }

    public class DAL_UpdateCartResponse
    {
        public int Status { get; set; }
        public string Message { get; set; }
        public long CartId { get; set; }
    }

    /// <summary>
    /// One product of a new cart, with the add-on items chosen for it.
    /// </summary>
    public class DAL_CartItemReq
    {
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public List<DAL_CartAddOnItemReq> AddOnItems { get; set; }
    }

    /// <summary>
    /// One product of an updated cart. Products left out of the request are removed from the cart.
    /// </summary>
    public class DAL_UpdateCartItemReq
    {
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Unlike DAL_CartItemReq, an update item may carry its own total; null means none was
        /// sent.
        /// </summary>
        public decimal? TotalPrice { get; set; }
        public List<DAL_CartAddOnItemReq> AddOnItems { get; set; }
    }

    public class DAL_CartAddOnItemReq
    {
        public int AddOnItemId { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal? TotalPrice { get; set; }
    }

    /// <summary>
    /// Active cart item with its product's name and its active add-ons.
    /// </summary>
    public class GetCartItemResp
    {
        public long CartItemId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public bool IsVeg { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal? TotalPrice { get; set; }
        public List<GetCartAddOnItemResp> AddOnItems { get; set; }
    }
}
