/*
 * Cuts the text from the "number": key up to the "day": key out of a JSON string, printing both
 * the input and the result to the console.
 */
using System;

namespace wFirmaClient.Api
{
    internal static class Extensions
    {
        public static string RemoveNumber(this string input)
        {
            Console.WriteLine(input);
            var index1 = input.IndexOf("\"number\":");
            var index2 = input.IndexOf("\"day\":");
            Console.WriteLine(input.Remove(index1, index2 - index1));
            return input.Remove(index1, index2 - index1);
        }
    }
}
