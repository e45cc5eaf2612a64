/*
 * Builds a transaction start request. The transaction type becomes a two-character code, followed
 * by five amount fields, a currency field and three fixed trailing fields. Each amount is written
 * by ToNoCommaString as a zero-padded twelve-digit string in hundredths. Amounts two to five are
 * left empty unless they are positive.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IxvaTo.PlugIn;

namespace LANRANIX.requests
{
    public class EcrStart : MessageFrame
    {
        public EcrStart(TransactionType type, decimal amount, decimal amount2, decimal amount3, decimal amount4, decimal amount5, string CurrencyCode)
        {
            message_id = "2811011";
            // A type with no case here adds no code, so the amount and every later field sit one
            // position earlier in the list.
            switch (type)
            {
                case TransactionType.Sale:
                    parameters.Add("00");
                    break;
                case TransactionType.Reversal:
                    parameters.Add("09");
                    break;
                case TransactionType.Preauthorization:
                    parameters.Add("12");
                    break;
                case TransactionType.Replanish:
                    parameters.Add("1S");
                    break;
                case TransactionType.Redeem:
                    parameters.Add("1T");
                    break;
                case TransactionType.SomeOperation:
                    parameters.Add("20");
                    break;
                case TransactionType.CutOff:
                    parameters.Add("06");
                    break;
                case TransactionType.CheckBalance:
                    parameters.Add("1U");
                    break;
                case TransactionType.GetUID:
                    parameters.Add("1V");
                    break;
            }
            
            // The first amount is always written, even when it is zero; 0 becomes twelve zeros.
            parameters.Add(ToNoCommaString(amount, 12));

            if (amount2 > 0)
                parameters.Add(ToNoCommaString(amount2, 12));
            else
                parameters.Add("");

            if (amount3 > 0)
                parameters.Add(ToNoCommaString(amount3, 12));
            else
                parameters.Add("");

            if (amount4 > 0)
                parameters.Add(ToNoCommaString(amount4, 12));
            else
                parameters.Add("");

            if (amount5 > 0)
                parameters.Add(ToNoCommaString(amount5, 12));
            else
                parameters.Add("");

            // The currency is sent only as a three-character code that does not contain PLN;
            // otherwise the field is empty.
            if (!CurrencyCode.Contains("PLN") && CurrencyCode.Length == 3)
                parameters.Add(CurrencyCode);
            else
                parameters.Add("");

            /** transaction banking code */
            parameters.Add("");

            /** field reserved */
            parameters.Add("");

            /** active fields */
            parameters.Add("0");
        }

        private string ToNoCommaString(decimal value, int length)
        {
            // Example: 1234.5 formats as 1234.50, is stripped to 123450 and padded to
            // 000000123450. Removing both comma and dot gives the same digits whichever decimal
            // separator the current culture uses.
            string result = value.ToString("F2").Replace(",", "").Replace(".", "").Replace(" ", "");
            result = result.PadLeft(length, '0');
            return result;
        }
    }
}
