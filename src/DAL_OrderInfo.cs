/*
 * Data holders for placing and reporting orders, and for coupon, branch, order-type and charge
 * lookups. Only DAL_OrderedProduct has behavior: its constructor creates an empty add-on list.
 */
using System;
using System.Collections.Generic;

namespace LorbeBex.DAL
{
    /// <summary>
    /// Flat record that mixes order-level values (totals, charges, taxes, tip, table) with one
    /// product's id, quantity, price and add-on, so one instance describes a single product line
    /// plus its order's figures; flag is an int whose values are not set here.
    /// </summary>
    public class DAL_OrderReqInfo
    {
        public int flag { get; set; }
        public long UserId { get; set; }
        public int OutletId { get; set; }
        public long CustomerId { get; set; }
        public long OrderId { get; set; }
        public string OrderDesc { get; set; }
        public long DeliveryAddressId { get; set; }
        public int OrderTypeId { get; set; }
        public long ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal OrderPrice { get; set; }
        public decimal ProductsPrice { get; set; }
        public decimal ProductPrice { get; set; }
        /// <summary>
        /// The add-on appears twice, as the string AddOnItem and the int AddOnItemId; they are
        /// separate fields, and nothing here keeps them in step.
        /// </summary>
        public string AddOnItem { get; set; }
        public string UOM { get; set; }
        public decimal PackageCharge { get; set; }
        public decimal GST { get; set; }
        public decimal DeliveryCharge { get; set; }
        public decimal HandlingFee { get; set; }
        /// <summary>
        /// CGST, SGST and IGST are independent decimals next to GST, and no sum is computed here.
        /// </summary>
        public decimal CGST { get; set; }
        public decimal SGST { get; set; }
        public decimal IGST { get; set; }
        public int TableNo{ get; set; }
        public decimal TipAmount { get; set; }
        public int AddOnItemId{ get; set; }
    }
    public class DAL_OrderedProduct
    {
        public int ProductId { get; set; }
        public int Quantity { get; set; }
        public decimal ProductPrice { get; set; }
        public List<DAL_AddOnItem> ProductAddOns { get; set; }

        /// <summary>
        /// Starts the list empty so callers can add add-ons straight away; assigning null later
        /// would undo that.
        /// </summary>
        public DAL_OrderedProduct()
        {
            ProductAddOns = new List<DAL_AddOnItem>();
        }
    }

    public class DAL_AddOnItem
    {
        public int AddOnItemId { get; set; }
    }

    public class DAL_Charge
    {
        public string ChargeName { get; set; }
        public decimal ChargeValue { get; set; }
    }

    public class DAL_OrderRespInfo
    {
        public long OrderId { get; set; }
        /// <summary>
        /// The date is a string here, unlike the DateTime used in the order read types.
        /// </summary>
        public string OrderedDate { get; set; }
        public decimal OrderAmount { get; set; }
        public string PayReferenceNo { get; set; }
        public long UserId { get; set; }
    }

    public class DAL_GetCouponsRespInfo
    {
        public long UserId { get; set; }
        public long CouponId { get; set; }
        public string CouponCode { get; set; }
        public string CouponType { get; set; }
        public string DiscountType { get; set; }
        /// <summary>
        /// This is a double while MinimumSpend and MaximumDiscount are decimal; C# has no implicit
        /// conversion between the two, so comparing them needs an explicit cast.
        /// </summary>
        public double CouponAmount { get; set; }
        public decimal MinimumSpend { get; set; }
        public decimal MaximumDiscount { get; set; }
        public string Description { get; set; }
        public string PrintText { get; set; }

    }

    public class DAL_GetBranchesResp
    {
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public string ContactNo { get; set; }
        public bool IsDefault { get; set; }
        public string Address { get; set; }
        public string BranchEmail { get; set; }
        public string Website { get; set; }
        public bool IsOpen { get; set; }
    }

    public class DAL_GetOrderTypeResp
    {
        public int TypeId { get; set; }
        public string OrderType { get; set; }
    }

    public class DAL_GetChargesResp
    {
        public string ChargeName { get; set; }
        public decimal ChargeValue { get; set; }
    }

    public class DAL_GetOrderForAdminResp
    {
        public string CustomerName { get; set; }
        public string PhoneNo { get; set; }
        public int OrderId { get; set; }
        public string PayReferenceNo { get; set; }
        public string OrderStatus { get; set; }
        public DateTime OrderedDate { get; set; }
        /// <summary>
        /// Nullable, so an order with no amount reads as null rather than 0.
        /// </summary>
        public Nullable<decimal> OrderAmount { get; set; }
        public int TableNo { get; set; }
    }
}
