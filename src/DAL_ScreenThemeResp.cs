/*
 * Flat row that joins a theme's id, name, priority and IsForDalneroSpecial and IsForBestSellers
 * flags with one product's display fields, image size and veg and customizable flags, so each
 * instance pairs one product with one theme.
 */
namespace LorbeBex.DAL
{
    public class DAL_ScreenThemeResp
    {
        public long ThemeId { get; set; }
        public string ThemeName { get; set; }
        public bool IsForDalneroSpecial { get; set; }
        public bool IsForBestSellers { get; set; }
        public int Priority { get; set; }

        public long ProductId { get; set; }
        public string ProductName { get; set; }
        public string DisplayName { get; set; }
        public string DisplayDesc { get; set; }
        public decimal Price { get; set; }
        public string ProductImage { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool IsCustomizable { get; set; }
        public bool IsVeg { get; set; }
    }
}
