/*
 * Data holders for reading orders back: a list wrapper, a per-order summary and a detailed single
 * order, each with product lines that nest their add-ons. Lists are null until assigned, and
 * OrderedDate, a non-nullable DateTime, reads as DateTime.MinValue if never set.
 */
using System;
using System.Collections.Generic;

namespace LorbeBex.DAL
{
    public class DAL_GetOrderRespInfo
    {
        public List<Order> Orders { get; set; }
    }

    /// <summary>
    /// Summary form that carries the table number, which the detailed DAL_GetOrderResp lacks.
    /// </summary>
    public class Order
    {
        public long OrderId { get; set; }
        public int TableNo { get; set; }
        public string CustomerName { get; set; }
        public string PayReferenceNo { get; set; }
        public string OrderStatus { get; set; }
        public DateTime OrderedDate { get; set; }
        public decimal OrderPrice { get; set; }
        public List<GetOrderProduct> OrderProducts { get; set; }
    }

    /// <summary>
    /// Detailed form that adds the phone number, the tip and a list of named charges, reusing
    /// DAL_Charge.
    /// </summary>
    public class DAL_GetOrderResp
    {
        public string CustomerName { get; set; }
        public string PhoneNo { get; set; }
        public long OrderId { get; set; }
        public string PayReferenceNo { get; set; }
        public string OrderStatus { get; set; }
    
        public decimal TipAmount { get; set; }
        public DateTime OrderedDate { get; set; }
        public decimal OrderPrice { get; set; }

        public List<GetOrderProduct> OrderProducts { get; set; }
        public List<DAL_Charge> Charges { get; set; }
    }
    public class GetProductAddOn
    {
        /// <summary>
        /// Holds an int for the add-on item, with the item's name kept separately in AddOnItemName.
        /// </summary>
        public int AddOnItem { get; set; }
        public string AddOnItemName { get; set; }
        public decimal Price { get; set; }
        public bool IsVeg { get; set; }

    }

    /// <summary>
    /// Ordered product line with the add-ons chosen for it.
    /// </summary>
    public class GetOrderProduct
    {
        public long ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal ProductPrice { get; set; }
        public int Quantity { get; set; }
        public bool IsVeg { get; set; }
        public List<GetProductAddOn> GetProductAddOns { get; set; }
    }
}
