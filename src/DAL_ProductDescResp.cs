/*
 * Describes one product for display: its names, description, a single price, an images string,
 * unit, discount flag, and a double rating with its int count.
 */
namespace LorbeBex.DAL
{
    public class DAL_ProductDescResp
    {
        public long CustomerId { get; set; }
        public long Id { get; set; }
        public string ProductName { get; set; }
        public string DisplayName { get; set; }
        public string DisplayDesc { get; set; }
        public decimal Price { get; set; }
        public string ProductImages { get; set; }
        public string UOM { get; set; }
        public bool IsDiscountApplied { get; set; }
        public double ProductRating { get; set; }
        public int RatingCount { get; set; }
    }
}
