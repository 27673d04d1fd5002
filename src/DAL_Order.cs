/*
 * Request and response for pricing an order. The request names products and add-on items by id
 * with quantities and carries no prices. The response returns the product total, charges, GST with
 * its SGST and CGST parts, and the order total as separate decimals.
 */
using System.Collections.Generic;

namespace LorbeBex.DAL
{
    public class DAL_OrderPriceResp
    {
        public decimal TotalProductPrice { get; set; }
        public decimal TotalCharge { get; set; }
        public decimal TotalGST { get; set; }
        public decimal TotalOrderPrice { get; set; }
        public decimal SGST { get; set; }
        public decimal CGST { get; set; }
    }

    public class DAL_OrderPriceReq
    {
        public int UserId { get; set; }
        public int OrderTypeId { get; set; }
        public List<DAL_OPProduct> Products { get; set; }
    }

    public class DAL_OPProduct
    {
        public int ProductId { get; set; }
        public int Quantity { get;set; }
        public List<DAL_OPAddons> Addons { get; set; }
    }

    public class DAL_OPAddons
    {
        public int AddOnItemId { get; set; }
    }
}
