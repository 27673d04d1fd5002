namespace LorbeBex.DAL.Models
{
    /// <summary>
    /// Flattened home screen row: the outlet and its address repeat on every category row.
    /// </summary>
    public class DAL_HomeScreenDetailsResp
    {
        public long CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string ShortName { get; set; }
        public string ImageURL { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int AddressId { get; set; }
        public string Address { get; set; }
        public int LocalityId { get; set; }
        public string Locality { get; set; }
        public string LandMark { get; set; }
        public int CityId { get; set; }
        public string City { get; set; }
        public int StateId { get; set; }
        public string State { get; set; }
        public int PincodeId { get; set; }
        public string Pincode { get; set; }
        public string AddressType { get; set; }
        public int BranchId { get; set; }
        public string BranchName { get; set; }
        public string BranchAddress { get; set; }
        public string BranchContact { get; set; }
        public string BranchEmail { get; set; }
        public string Website { get; set; }
        /// <summary>
        /// Whether the outlet is open at the time of the call.
        /// </summary>
        public bool IsOpen { get; set; }
    }
}
