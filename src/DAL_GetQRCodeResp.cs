/*
 * Holds a table number, a size string and a creation time.
 */
using System;

namespace LorbeBex.DAL
{
    public class DAL_GetQRCodeResp
    {
        public int TableNo { get; set; }
        public string Size { get; set; }
        public DateTime CreatedDate { get; set; }
    }

}
