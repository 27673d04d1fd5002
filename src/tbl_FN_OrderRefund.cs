namespace LorbeBex.DAL
{
    /// <summary>
    /// OrderRefund table entity. No call of the data layer reads it, so it stays out of the model.
    /// </summary>
    public class tbl_FN_OrderRefund
    {
    }
}
