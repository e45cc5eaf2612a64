// Plain stand-ins for the report engine's layout types that a compiled layout (a class derived
// from Report, such as 005's ReportClass) declares as fields and calls: bands, text, picture,
// table and chart objects, the engine, the expression hook and the standard functions. The text
// presenter lays out no objects, so the layout types hold no members beyond a name.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using FastReport.Data;

namespace FastReport
{
    public partial class Report
    {
        /// <summary>Loads a layout held as a string, as a compiled layout does in its constructor.</summary>
        protected void LoadFromString(string layout)
        {
            Load(XDocument.Parse(layout.TrimStart('\ufeff')));
        }

        /// <summary>Points the compiled layout's fields of report type at this report.</summary>
        protected void InternalInit()
        {
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (field.FieldType.IsInstanceOfType(this))
                    field.SetValue(this, this);
        }

        /// <summary>"Source.Column": the column's value in the data source's current row.</summary>
        public object GetColumnValue(string complexName)
        {
            int dot = complexName.IndexOf('.');
            DataSourceBase source = GetDataSource(complexName.Substring(0, dot));
            return source.Table.Rows[source.CurrentRowNo][complexName.Substring(dot + 1)];
        }

        /// <summary>Compiled layouts answer their expressions here; the text presenter asks none.</summary>
        protected virtual object CalcExpression(string expression, Variant Value)
        {
            return null;
        }
    }

    /// <summary>A value handed to an expression.</summary>
    public struct Variant
    {
        public object Value;
    }

    public class Base { public string Name { get; set; } }
    public class ReportPage : Base { }
    public class BandBase : Base { }
    public class ReportTitleBand : BandBase { }
    public class PageFooterBand : BandBase { }
    public class DataHeaderBand : BandBase { }
    public class DataFooterBand : BandBase { }
    public class DataBand : BandBase { }
    public class TextObject : Base { }
    public class PictureObject : Base { }
}

namespace FastReport.Data
{
    public partial class DataSourceBase
    {
        /// <summary>The row that GetColumnValue reads.</summary>
        public int CurrentRowNo { get; set; }
    }
}

namespace FastReport.Engine
{
    public class ReportEngine { }
}

namespace FastReport.Table
{
    public class TableObject : Base
    {
        // The text presenter lays out no table cells, so there is nothing to aggregate.
        public object Sum(TableCell cell) { throw new NotSupportedException(); }
        public object Min(TableCell cell) { throw new NotSupportedException(); }
        public object Max(TableCell cell) { throw new NotSupportedException(); }
        public object Avg(TableCell cell) { throw new NotSupportedException(); }
        public object Count(TableCell cell) { throw new NotSupportedException(); }
    }
    public class TableRow : Base { }
    public class TableColumn : Base { }
    public class TableCell : TextObject { public TableObject Table { get; set; } }
}

namespace FastReport.MSChart
{
    public class MSChartObject : Base { }
    public class MSChartSeries : Base { }
}

namespace FastReport.Functions
{
    /// <summary>
    /// The standard functions a compiled layout wraps for its expressions. Spelled-out numbers are
    /// shown as figures by this text presenter.
    /// </summary>
    public static class StdFunctions
    {
        public static T Maximum<T>(T val1, T val2) where T : IComparable<T> { return val1.CompareTo(val2) >= 0 ? val1 : val2; }
        public static T Minimum<T>(T val1, T val2) where T : IComparable<T> { return val1.CompareTo(val2) <= 0 ? val1 : val2; }
        public static int Asc(char c) { return c; }
        public static char Chr(int i) { return (char)i; }
        public static string Insert(string s, int startIndex, string value) { return s.Insert(startIndex, value); }
        public static int Length(string s) { return s.Length; }
        public static string LowerCase(string s) { return s.ToLower(); }
        public static string UpperCase(string s) { return s.ToUpper(); }
        public static string TitleCase(string s) { return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s); }
        public static string Trim(string s) { return s.Trim(); }
        public static string PadLeft(string s, int totalWidth) { return s.PadLeft(totalWidth); }
        public static string PadLeft(string s, int totalWidth, char paddingChar) { return s.PadLeft(totalWidth, paddingChar); }
        public static string PadRight(string s, int totalWidth) { return s.PadRight(totalWidth); }
        public static string PadRight(string s, int totalWidth, char paddingChar) { return s.PadRight(totalWidth, paddingChar); }
        public static string Remove(string s, int startIndex) { return s.Remove(startIndex); }
        public static string Remove(string s, int startIndex, int count) { return s.Remove(startIndex, count); }
        public static string Replace(string s, string oldValue, string newValue) { return s.Replace(oldValue, newValue); }
        public static string Substring(string s, int startIndex) { return s.Substring(startIndex); }
        public static string Substring(string s, int startIndex, int length) { return s.Substring(startIndex, length); }
        public static DateTime AddDays(DateTime date, double value) { return date.AddDays(value); }
        public static DateTime AddHours(DateTime date, double value) { return date.AddHours(value); }
        public static DateTime AddMinutes(DateTime date, double value) { return date.AddMinutes(value); }
        public static DateTime AddMonths(DateTime date, int value) { return date.AddMonths(value); }
        public static DateTime AddSeconds(DateTime date, double value) { return date.AddSeconds(value); }
        public static DateTime AddYears(DateTime date, int value) { return date.AddYears(value); }
        public static TimeSpan DateDiff(DateTime date1, DateTime date2) { return date1 - date2; }
        public static DateTime DateSerial(int year, int month, int day) { return new DateTime(year, month, day); }
        public static int Day(DateTime date) { return date.Day; }
        public static string DayOfWeek(DateTime date) { return date.ToString("dddd"); }
        public static int DayOfYear(DateTime date) { return date.DayOfYear; }
        public static int DaysInMonth(int year, int month) { return DateTime.DaysInMonth(year, month); }
        public static int Hour(DateTime date) { return date.Hour; }
        public static int Minute(DateTime date) { return date.Minute; }
        public static int Second(DateTime date) { return date.Second; }
        public static int Month(DateTime date) { return date.Month; }
        public static string MonthName(int month) { return CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(month); }
        public static int WeekOfYear(DateTime date) { return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstDay, System.DayOfWeek.Monday); }
        public static int Year(DateTime date) { return date.Year; }
        public static string Format(string format, params object[] args) { return string.Format(format, args); }
        public static string FormatCurrency(object value) { return string.Format("{0:C}", value); }
        public static string FormatCurrency(object value, int decimalDigits) { return string.Format("{0:C" + decimalDigits + "}", value); }
        public static string FormatDateTime(DateTime value) { return value.ToString(); }
        public static string FormatDateTime(DateTime value, string format) { return value.ToString(format); }
        public static string FormatNumber(object value) { return string.Format("{0:N}", value); }
        public static string FormatNumber(object value, int decimalDigits) { return string.Format("{0:N" + decimalDigits + "}", value); }
        public static string FormatPercent(object value) { return string.Format("{0:P}", value); }
        public static string FormatPercent(object value, int decimalDigits) { return string.Format("{0:P" + decimalDigits + "}", value); }
        public static string ToRoman(object value)
        {
            int n = Convert.ToInt32(value);
            string roman = "";
            foreach (var step in new[] { Tuple.Create(1000, "M"), Tuple.Create(900, "CM"), Tuple.Create(500, "D"), Tuple.Create(400, "CD"), Tuple.Create(100, "C"), Tuple.Create(90, "XC"), Tuple.Create(50, "L"), Tuple.Create(40, "XL"), Tuple.Create(10, "X"), Tuple.Create(9, "IX"), Tuple.Create(5, "V"), Tuple.Create(4, "IV"), Tuple.Create(1, "I") })
                for (; n >= step.Item1; n -= step.Item1)
                    roman += step.Item2;
            return roman;
        }
        public static string ToWords(object value) { return Figures(value); }
        public static string ToWords(object value, string currencyName) { return Figures(value) + " " + currencyName; }
        public static string ToWords(object value, string one, string many) { return Figures(value) + " " + (Convert.ToDecimal(value) == 1 ? one : many); }
        public static string ToWordsEnGb(object value) { return Figures(value); }
        public static string ToWordsEnGb(object value, string currencyName) { return ToWords(value, currencyName); }
        public static string ToWordsEnGb(object value, string one, string many) { return ToWords(value, one, many); }
        public static string ToWordsEs(object value) { return Figures(value); }
        public static string ToWordsEs(object value, string currencyName) { return ToWords(value, currencyName); }
        public static string ToWordsEs(object value, string one, string many) { return ToWords(value, one, many); }
        public static string ToWordsRu(object value) { return Figures(value); }
        public static string ToWordsRu(object value, string currencyName) { return ToWords(value, currencyName); }
        /// <summary>
        /// The male and two arguments go unused in this stub: the result is the figures followed by
        /// one when the value is exactly 1 and by many otherwise, so 3 gives "3 " plus many. The
        /// library uses these arguments to choose the Russian word forms.
        /// </summary>
        public static string ToWordsRu(object value, bool male, string one, string two, string many) { return ToWords(value, one, many); }
        private static string Figures(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }
        public static object Choose(double index, params object[] choice) { int i = (int)index - 1; return i >= 0 && i < choice.Length ? choice[i] : null; }
        public static object IIf(bool expression, object truePart, object falsePart) { return expression ? truePart : falsePart; }
        public static object Switch(params object[] expressions)
        {
            for (int i = 0; i + 1 < expressions.Length; i += 2)
                if ((bool)expressions[i])
                    return expressions[i + 1];
            return null;
        }
        /// <summary>True when "Source.Column" holds no value in the current row.</summary>
        public static bool IsNull(Report report, string name) { object value = report.GetColumnValue(name); return value == null || value is DBNull; }
    }
}
