namespace LorbeBex.DAL
{
    /// <summary>
    /// Theme table entity. No call of the data layer reads it, so it stays out of the model.
    /// </summary>
    public class tbl_FN_Theme
    {
    }
}
