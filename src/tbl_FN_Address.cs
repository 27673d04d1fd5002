/*
 * Maps one address row, whose CityId and StateId point at the city and state rows that the two
 * navigation properties stand for.
 */
namespace LorbeBex.DAL
{
    using System;
    
    /// <summary>
    /// Address table entity, with its city and state.
    /// </summary>
    public class tbl_FN_Address
    {
        public int Id { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Landmark { get; set; }
        public int CityId { get; set; }
        public int StateId { get; set; }
        public string PostalCode { get; set; }
        /// <summary>
        /// Nullable, so a row may leave open whether it is the default address.
        /// </summary>
        public Nullable<bool> IsDefault { get; set; }
    
        public virtual tbl_FN_City tbl_FN_City { get; set; }
        public virtual tbl_FN_State tbl_FN_State { get; set; }
    }
}
