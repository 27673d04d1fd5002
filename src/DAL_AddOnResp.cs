/*
 * Carries one add-on item's id, name, price and veg and default flags side by side with its add-on
 * group's name, description, multi-select and product-price flags and priority.
 */
namespace LorbeBex.DAL
{
    public class DAL_AddOnResp
    {
        public int AddOnId { get; set; }
        public string AddOnName { get; set; }
        public string AddOnDescription { get; set; }
        public bool IsMultiSelect { get; set; }
        public bool IsProductPrice { get; set; }
        public int Priority { get; set; }
        public int AddOnItemId { get; set; }
        public string ItemName { get; set; }
        public decimal ItemPrice { get; set; }
        public bool IsVeg { get; set; }
        public bool IsDefault { get; set; }
    }
}
