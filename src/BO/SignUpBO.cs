/*
 * Carries one customer's sign-up values from SignUpForm to MasterDAL.DALInsertSignUp as a single
 * object.
 */
namespace ElectroNotify.BO
{
    /// <summary>
    /// The values that MasterDAL.DALInsertSignUp passes to procedure Singup_CustomerMast, typed as
    /// ClVariable holds them.
    /// </summary>
    public class SignUpBO
    {
        /// <summary>
        /// SignUpForm always sets MerchId to an empty string.
        /// </summary>
        public string MerchId { get; set; }
        public string ReffCode { get; set; }
        public string SID { get; set; }
        public string CustName { get; set; }
        public string CustCity { get; set; }
        public int CountryCode { get; set; }
        public string CountryShortCode { get; set; }
        public string WhatsAppNo { get; set; }
        public string Email { get; set; }
        public string LaptopPlaceName { get; set; }
        public int MinBattery { get; set; }
        public int MaxBattery { get; set; }
        /// <summary>
        /// Each of the three chk fields holds 1 when its alert box on SignUpForm is ticked, and 0
        /// otherwise.
        /// </summary>
        public int chkEletricity { get; set; }
        public int chkBattery { get; set; }
        public int chkInternet { get; set; }
    }
}
