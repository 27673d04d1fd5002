/*
 * Describes one product with separate display and actual prices, a discount flag, and one image
 * with int width and height, plus veg and customizable flags.
 */
namespace LorbeBex.DAL
{
    public class DAL_ProductResp
    {
        public long ProductId { get; set; }
        public string ProductName { get; set; }
        public string DisplayName { get; set; }
        public string DisplayDesc { get; set; }
        public decimal DisplayPrice { get; set; }
        public decimal ActualPrice { get; set; }
        public string ProductImage { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool IsVeg { get; set; }
        public bool IsDiscountApplied { get; set; }
        public bool IsCustomizable { get; set; }
    }
}
