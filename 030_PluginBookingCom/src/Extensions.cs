/*
 * Removes the cc_cvc, cc_expiration_date, cc_name, cc_number and cc_type elements, tags and
 * contents, from a string.
 */
using System;
using System.Text.RegularExpressions;

namespace PluginBookingCom
{
    static class Extensions
    {
        internal static string ClearPrivateData(this string input)
        {
            // The lazy .*? ends each match at the first closing tag; without Singleline, values
            // that span line breaks are left in place.
            input = Regex.Replace(input, "<cc_cvc>(.*?)</cc_cvc>", "");
            input = Regex.Replace(input, "<cc_expiration_date>(.*?)</cc_expiration_date>", "" );
            input = Regex.Replace(input, "<cc_name>(.*?)</cc_name>", "" );
            input = Regex.Replace(input, "<cc_number>(.*?)</cc_number>", "" );
            input = Regex.Replace(input, "<cc_type>(.*?)</cc_type>", "" );
            return input;
        }
    }
}
