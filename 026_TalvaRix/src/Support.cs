/*
 * Turns card-reader status codes into message boxes and packs a semicolon-separated list of door
 * numbers into a hexadecimal bit mask. The two static methods share no state and can be called in
 * any order.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace TalvaRix
{
    class Support
    {

         /// <summary>
         /// Shows one modal message box for a numeric code, with the title "error " followed by the
         /// code. Codes that no case matches, such as 26 to 29 or 0, get the generic unknown-error
         /// text from the default branch.
         /// </summary>
         public static void Error(int number)
        {
            switch (number)
            {
                case 1:

                    MessageBox.Show("Błąd sumy kontrolnej", "error " + number.ToString());
                    break;
                case 2:

                    // Codes 2 and 3 show the same text, and codes 4, 30 and 32 also share one
                    // text.
                    MessageBox.Show("Brak karty w czytniku", "error " + number.ToString());
                    break;
                case 4:
                    MessageBox.Show("Błąd połączenia z czytnikiem", "error " + number.ToString());
                    break;
                case 3:
                    MessageBox.Show("Brak karty w czytniku", "error " + number.ToString());
                break;
                case 5:

                    MessageBox.Show("Card exit error", "error " + number.ToString());
                    break;
                case 6:

                    MessageBox.Show("Wrong Area", "error " + number.ToString());
                    break;
                case 7:

                    MessageBox.Show("Wrong page", "error " + number.ToString());
                    break;
                case 8:

                    MessageBox.Show("Zły adres", "error " + number.ToString());
                    break;
                case 9:

                    MessageBox.Show("Błąd długości strumienia danych", "error " + number.ToString());
                    break;
                case 10:

                    MessageBox.Show("Błąd danych", "error " + number.ToString());
                    break;
                case 11:

                    MessageBox.Show("Złe hasło", "error " + number.ToString());
                    break;
                case 12:

                    MessageBox.Show("Błąd usuwania kodu", "error " + number.ToString());
                    break;
                case 13:

                    MessageBox.Show("Erasing pasword, zeroize scaler", "error " + number.ToString());
                    break;
                case 14:

                    MessageBox.Show("Karta uszkodzona", "error " + number.ToString());
                    break;
                case 15:

                    MessageBox.Show("Zły format polecenia", "error " + number.ToString());
                    break;
                case 16:

                    MessageBox.Show("Zły typ karty", "error " + number.ToString());
                    break;
                case 17:

                    MessageBox.Show("Niewystarczająca ilość pamięci", "error " + number.ToString());
                    break;
                case 18:

                    MessageBox.Show("Zły typ karty zapisany na karcie", "error " + number.ToString());
                    break;
                case 19:

                    MessageBox.Show("Zła data wydania karty", "error " + number.ToString());
                    break;
                case 20:

                    MessageBox.Show("Wrong time period", "error " + number.ToString());
                    break;
                case 21:

                    MessageBox.Show("Wrong terminating date", "error " + number.ToString());
                    break;
                case 22:

                    MessageBox.Show("Zły numer seryjny karty", "error " + number.ToString());
                    break;
                case 23:

                    MessageBox.Show("Zły numer budynku", "error " + number.ToString());
                    break;
                case 24:

                    MessageBox.Show("Zły numer piętra", "error " + number.ToString());
                    break;
                case 25:

                    MessageBox.Show("Zły numer pokoju", "error " + number.ToString());
                    break;
                case 30:

                    MessageBox.Show("Błąd połączenia z czytnikiem", "error " + number.ToString());
                    break;
                case 31:

                    MessageBox.Show("Nierozpoznany typ karty", "error " + number.ToString());
                    break;
                case 32:

                    MessageBox.Show("Błąd połączenia z czytnikiem", "error " + number.ToString());
                    break;
                case 33:

                    MessageBox.Show("Błąd przetwarzania pliku", "error " + number.ToString());
                    break;
                case 34:

                    MessageBox.Show("Nieautoryzowany czytnik", "error " + number.ToString());
                    break;
                case 35:

                    MessageBox.Show("System wygasł", "error " + number.ToString());
                    break;
                case 36:

                    MessageBox.Show("Zły numer rejestracyjny", "error " + number.ToString());
                    break;
                // Negative numbers and any code above 36 land here as well.
                default:
                    MessageBox.Show("Wystąpił nieznany błąd", "error " + number.ToString());
                    break;
            }
        }

        /// <summary>
        /// Returns an eight-digit uppercase hex mask with bit (n-1) set for each door number n in
        /// the input. For example, "1;3;8" sets bits 0, 2 and 7, giving 0x85 and the result
        /// "00000085".
        /// </summary>
        public static StringBuilder PublicDoor(string str)
        {
            // Collects only the parsed door numbers that are non-zero.
            List<int> PublicList = new List<int>();
            // An empty input string splits into a single empty entry, so the mask comes out as
            // "00000000".
            string[] door = str.Split(';');


            foreach (string PD in door)
            {
                int tmp = 0;
                // A piece that fails to parse leaves tmp at 0. It is then dropped along with a
                // literal 0, so text such as "a" or ";;" adds no bit.
                int.TryParse(PD, out tmp);

                if (tmp != 0)
                {
                    PublicList.Add(tmp);
                }

            }

            int flag = 0;

            // OR makes duplicates harmless: "2;2" sets bit 1 once.
            foreach (int i in PublicList)
            {
                // C# masks an int shift count to its low five bits, so only 1 to 32 map to
                // distinct bits. For example, 33 sets the same bit as 1.
                flag = flag | (1 << (i-1));

            }

            // Convert.ToString(int, 16) writes the two's-complement form, so door 32 (bit 31, a
            // negative int) still yields eight digits, "80000000". PadLeft widens shorter results,
            // for example "85", to eight characters.
            return new StringBuilder(System.Convert.ToString(flag,16).PadLeft(8, '0').ToUpper());

        }
    }
}
