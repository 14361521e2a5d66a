using System;
using System.Globalization;

namespace DG.Utils.UI.EFT
{
    /// <summary>One payment line of a UK bulk payment file (comma separated, one payment per line).</summary>
    public class UKEFTRecord
    {
        public string RecordType { get; set; }
        public string CustomerPaymentReference { get; set; }
        public string DebitSortCode { get; set; }
        public string DebitAccountNumber { get; set; }
        public decimal PaymentAmount { get; set; }
        public DateTime DatePaymentToArrive { get; set; }
        public string TargetSortCode { get; set; }
        public string TargetAccountNumber { get; set; }
        public string BeneficiaryName { get; set; }
        public string BeneficiaryReference { get; set; }

        /// <summary>
        /// RecordType, payment reference (18), debit sort code (6), debit account (8), amount
        /// (0.00), arrival date (ddMMyyyy), target sort code (6), target account (8), beneficiary
        /// name (18), beneficiary reference (18). Commas are taken out of the text fields.
        /// </summary>
        public string GetStandardDomesticPaymentRecord()
        {
            return string.Join(",", new[] {
                Text(RecordType, 2),
                Text(CustomerPaymentReference, 18),
                Digits(DebitSortCode, 6),
                Digits(DebitAccountNumber, 8),
                PaymentAmount.ToString("0.00", CultureInfo.InvariantCulture),
                DatePaymentToArrive.ToString("ddMMyyyy", CultureInfo.InvariantCulture),
                Digits(TargetSortCode, 6),
                Digits(TargetAccountNumber, 8),
                Text(BeneficiaryName, 18),
                Text(BeneficiaryReference, 18) });
        }

        private static string Text(string s, int iMax)
        {
            s = (s ?? "").Replace(",", " ").Trim();
            return s.Length > iMax ? s.Substring(0, iMax) : s;
        }

        private static string Digits(string s, int iLength)
        {
            s = (s ?? "").Replace("-", "").Replace(" ", "");
            return s.Length > iLength ? s.Substring(s.Length - iLength) : s.PadLeft(iLength, '0');
        }
    }
}
