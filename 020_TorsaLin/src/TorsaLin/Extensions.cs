/*
 * Static conversion and date helpers for values taken from DataTable cells and UI controls. The
 * object-to-number, object-to-bool and object-to-date methods work on row.ToString() and replace a
 * failed parse with a fallback (0, false, null or the current time) instead of throwing. The date
 * helpers compute month bounds and weekday bitmasks. FillComboBoxUsers binds a ComboBox to the
 * Users table through the supplied database object, and T looks up localized strings through
 * LocRm.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CKWSQL;
using System.IO;
using System.Collections.Generic;
using System.Resources;
using System.Linq;

namespace TorsaLin
{
    public static class Extensions
    {
        // stuff for localization resources
        private static readonly ResourceManager LocRm = new ResourceManager("TorsaLin.Extensions", typeof(Extensions).Assembly); 
        
        /// <summary>
        /// null, DBNull (whose text is empty) and any text that DateTime.Parse rejects under the
        /// current culture all yield null.
        /// </summary>
        public static DateTime? ToDateTime(this object row)
        {
            try
            {
                if (row == null)
                {
                    return (DateTime?)null;
                }
                else
                {
                    return DateTime.Parse(row.ToString());
                }
            }
            catch (Exception)
            {
                return (DateTime?)null;
            }
        }

        /// <summary>
        /// Same parsing as ToDateTime, but every failure returns the current local time instead of
        /// null.
        /// </summary>
        public static DateTime ToDateTimeOrNow(this object row)
        {
            try
            {
                if (row == null)
                {
                    return DateTime.Now;
                }
                else
                {
                    return DateTime.Parse(row.ToString());
                }
            }
            catch (Exception)
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Both ends are inclusive, using midnight of the 1st and 23:59:59 of the last day from the
        /// helpers below. A time after 23:59:59 on the final day therefore counts as outside the
        /// month.
        /// </summary>
        public static bool DateBelongsToMonth(this DateTime month, DateTime date)
        {
            if (month.GetFirstDateOfMonth() <= date && month.GetLastDateOfMonth() >= date)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Integer text is taken as is; otherwise decimal text is truncated toward zero, so "12.7"
        /// gives 12 and "-3.9" gives -3. Anything else, including the empty text of DBNull, gives
        /// 0.
        /// </summary>
        public static int ToInt(this object row)
        {
            if (row == null)
            {
                return 0;
            }
            int i = 0;
            decimal j = 0;
            if (!(Int32.TryParse(row.ToString(), out i)))
            {
                if (Decimal.TryParse(row.ToString(), out j))
                {
                    return (int)j;
                }
                return 0;
            }
            else
            {
                return i;
            }
        }

        /// <summary>
        /// Parsed as in ToInt, then values above 127 are capped, so "300" gives 127; smaller
        /// values, negatives included, pass through unchanged.
        /// </summary>
        public static int ToTinyInt(this object row)
        {
            if (row == null)
            {
                return 0;
            }
            int i = 0;
            decimal j = 0;
            if (!(Int32.TryParse(row.ToString(), out i)))
            {
                if (Decimal.TryParse(row.ToString(), out j))
                {
                    i = (int)j;
                }
                else
                {
                    return 0;
                }
            }

            if (i > 127)
            {
                return 127;
            }

            return i;
        }

        /// <summary>
        /// Unlike ToInt, only whole-number text succeeds: "1.5", DBNull and null all give null.
        /// </summary>
        public static int? ToNullableInt(this object row)
        {
            try
            {
                if (row is DBNull)
                {
                    return null;
                }
                if (row == null)
                {
                    return null;
                }
                return int.Parse(row.ToString());
            }
            catch { return null; }
        }

        public static float ToFloat(this object row)
        {
            try
            {
                return float.Parse(row.ToString());
            }
            catch (Exception) { return 0; }
        }

        public static double ToDouble(this object row)
        {
            try
            {
                return double.Parse(row.ToString());
            }
            catch (Exception) { return 0; }
        }

        public static Decimal ToDecimal(this object row)
        {
            try
            {
                return Decimal.Parse(row.ToString());
            }
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Builds a new List whose elements come from each item's own Clone(), so how deep the copy
        /// goes depends on T.
        /// </summary>
        public static IList<T> Clone<T>(this IList<T> listToClone) where T : ICloneable
        {
            return listToClone.Select(item => (T)item.Clone()).ToList();
        }

        /// <summary>
        /// "1" and "0" are checked first, then "true" or "false" in any letter case. Other text
        /// goes to bool.Parse, and any failure, including a null row, gives false.
        /// </summary>
        public static bool ToBool(this object row)
        {
            try
            {
                if (row.ToString() == "1")
                {
                    return true;
                }
                if (row.ToString() == "0")
                {
                    return false;
                }
                if (row.ToString().ToLower() == "true")
                {
                    return true;
                }
                if (row.ToString().ToLower() == "false")
                {
                    return false;
                }
                return bool.Parse(row.ToString());
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The value goes into result. The return value is true for "1" or "true" and false for "0"
        /// or "false"; otherwise it is whatever bool.TryParse reports. A false return can therefore
        /// mean either a recognised "0" or unparseable input.
        /// </summary>
        public static bool TryParseToBool(this object row, out bool result)
        {
            try
            {
                if (row.ToString() == "1")
                {
                    result = true;
                    return true;
                }
                if (row.ToString() == "0")
                {
                    result = false;
                    return false;
                }
                if (row.ToString().ToLower() == "true")
                {
                    result = true;
                    return true;
                }
                if (row.ToString().ToLower() == "false")
                {
                    result = false;
                    return false;
                }
                result = false;
                return bool.TryParse(row.ToString(), out result);
            }
            catch (Exception)
            {
                result = false;
                return false;
            }
        }
                
        /// <summary>
        /// Steps back Day-1 days and drops the time, so the 10th at 14:30 becomes the 1st at 00:00.
        /// </summary>
        public static DateTime GetFirstDateOfMonth(this DateTime date)
        {
            return date.AddDays(-date.Day + 1).Date;
        }

        public static DateTime GetLastDateOfMonth(this DateTime date)
        {            
            // Starting from the 10th at 14:30, it goes back to the 1st at 14:30 and forward one
            // month. Dropping the time gives midnight on the next month's 1st, and subtracting one
            // second gives 23:59:59 on this month's last day.
            return date.AddDays(-date.Day + 1).AddMonths(1).Date.AddSeconds(-1);
        }

        /// <summary>
        /// Returns false only when date falls in the current hour of today; any other hour, past or
        /// future, gives true.
        /// </summary>
        public static bool NotNow(this DateTime date)
        {
            if (date.Date == DateTime.Now.Date)
            {
                if (date.Hour == DateTime.Now.Hour)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 1 - poniedzialek
        /// 2 - wtorek
        /// 4 - sroda
        /// 8 - czwartek
        /// 16 - piatek
        /// 32 - sobota
        /// 64 - niedziela
        /// </summary>
        public static int GetRatePlanDateBit(this DateTime date)
        {
            // Exactly one bit is set per date, so callers can OR several dates together or test a
            // date against a weekday mask.
            int result = 0;
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday: result |= 1;
                    break;
                case DayOfWeek.Tuesday: result |= 2;
                    break;
                case DayOfWeek.Wednesday: result |= 4;
                    break;
                case DayOfWeek.Thursday: result |= 8;
                    break;
                case DayOfWeek.Friday: result |= 16;
                    break;
                case DayOfWeek.Saturday: result |= 32;
                    break;
                case DayOfWeek.Sunday: result |= 64;
                    break;
                default: break;
            }
            return result;
        }

        public static DataTable DeepCopy(this DataTable table)
        {
            // Clone copies only the schema, and rows are then re-added from their values. The
            // copy's rows are therefore in Added state, and rows marked Deleted in the source are
            // left out.
            DataTable dt = table.Clone();
            foreach (DataRow r in table.Rows)
            {
                if (r.RowState != DataRowState.Deleted)
                {
                    dt.Rows.Add(r.ItemArray);
                }
            }
            return dt;
        }

        /// <summary>
        /// Converts a mask from the Monday=1 layout of GetRatePlanDateBit to one where bit n stands
        /// for DayOfWeek n (Sunday=1, Monday=2 … Saturday=64). Each bit shifts left one place and
        /// Sunday's 64 wraps to 1, so 3 (Monday+Tuesday) gives 6 and 65 (Monday+Sunday) gives 3.
        /// Bits above 64 are dropped.
        /// </summary>
        public static int ToDateBitmap44(this int data)
        {
            int d1 = 0;
            if ((data & 1) == 1)
            {
                d1 |= 2;
            }
            if ((data & 2) == 2)
            {
                d1 |= 4;
            }
            if ((data & 4) == 4)
            {
                d1 |= 8;
            }
            if ((data & 8) == 8)
            {
                d1 |= 16;
            }
            if ((data & 16) == 16)
            {
                d1 |= 32;
            }
            if ((data & 32) == 32)
            {
                d1 |= 64;
            }
            if ((data & 64) == 64)
            {
                d1 |= 1;
            }
            return d1;
        }

        public static byte[] ToByteArray(this Stream input)
        {
            // Reads only from the current position to the end. The stream must report Length, and
            // Convert.ToInt32 throws if more than int.MaxValue bytes remain.
            int length = Convert.ToInt32(input.Length - input.Position);
            byte[] buffer = new byte[length];
            int offset = 0;
            int read;
            // Read may return fewer bytes than requested, so the loop repeats until the buffer is
            // full or Read returns 0.
            while (offset < length && (read = input.Read(buffer, offset, length - offset)) > 0)
            {
                offset += read;
            }
            // If the stream ended early, the buffer is shrunk to the number of bytes actually
            // read.
            if (offset < length)
            {
                Array.Resize(ref buffer, offset);
            }
            return buffer;
        }

        public static void FillComboBoxUsers(ComboBox cbForma, bool pierwszyPusty, CAbstractDataBase context)
        {
            // The query sorts by Name. The "All" row added below is appended after the sorted
            // rows, so it appears last; the bound combo still shows it because it follows changes
            // to the table.
            var dtUsers = context.ExecuteDataTable("Select UserID, Name From [Users] ORDER BY [Name]");
            cbForma.DataSource = dtUsers;

            if (pierwszyPusty)
            {
                dtUsers.Rows.Add(new object[] { 0, T("All") });
            }

            cbForma.DisplayMember = "Name";
            cbForma.ValueMember = "UserID";

            if (pierwszyPusty)
            {
                // Selects the "All" row by its ID of 0; without that row, the first user is
                // selected when any exist.
                cbForma.SelectedValue = 0;
            }
            else
            {
                if (cbForma.Items.Count > 0)
                {
                    cbForma.SelectedIndex = 0; //Automatyczne ustawienie na pierwszej pozycji
                }
            }
        }

        /// <summary>
        /// ResourceManager.GetString returns null when the key is missing.
        /// </summary>
        public static string T(string nazwa)
        {
            return LocRm.GetString(nazwa);
        }
    }
}
