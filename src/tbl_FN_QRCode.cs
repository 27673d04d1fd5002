namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Table QR code table entity.
    /// </summary>
    public class tbl_FN_QRCode
    {
        public int Id { get; set; }
        public int TableNo { get; set; }
        public string Size { get; set; }
        public System.DateTime CreatedDate { get; set; }
    }
}
