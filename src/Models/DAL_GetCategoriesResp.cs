namespace LorbeBex.DAL.Models
{
    /// <summary>
    /// Category of an outlet, with its image size and its place in the list.
    /// </summary>
    public class DAL_GetCategoriesResp
    {
        public long Id { get; set; }
        public string CategoryName { get; set; }
        public string ShortName { get; set; }
        public string ImageURL { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public int Priority { get; set; }
    }
}
