/*
 * Holds a search hit with the same fields as DAL_ProductResp in another order; as a separate type,
 * it must be copied field by field to convert between the two.
 */
namespace LorbeBex.DAL
{
    public class DAL_SearchProductResp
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
        public bool IsDiscountApplied { get; set; }
        public bool IsVeg { get; set; }
        public bool IsCustomizable { get; set; }

    }
}
