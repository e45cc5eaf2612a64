/*
 * Builds a reservation summary report whose layout lives in an XML string and whose bracketed
 * layout expressions are computed in code. The constructor calls InitializeComponent, which
 * assembles the string, passes it to LoadFromString and only then calls InternalInit. While the
 * report runs, CalcExpression compares each expression text against a fixed set of literals and
 * computes a match from the current data row or the Date parameter. Any other expression gets
 * null. The many small private methods forward to System.Math, System.Convert, StdFunctions or the
 * table aggregates, so layout expressions can call them by short names.
 */
using System;
using System.Drawing;
using System.Data;
using FastReport;
using FastReport.Data;
using FastReport.Dialog;
using FastReport.Barcode;
using FastReport.Table;
using FastReport.Utils;

namespace FastReport
{
  /// <summary>
  /// Subclasses Report so it can override CalcExpression and carry the helper functions. The public
  /// fields share names with objects in the layout string, such as Text47 or Data6.
  /// </summary>
  public class ReportClass : Report
  {
    #region Variables
    
    /// <summary>
    /// CalcExpression and IsNull read parameters and column values through this field rather than
    /// through this, so it must refer to a live report before any expression is evaluated.
    /// Otherwise those reads throw NullReferenceException.
    /// </summary>
    public FastReport.Report Report;
    public FastReport.Engine.ReportEngine Engine;
    public FastReport.Table.TableCell Cell1;
    public FastReport.Table.TableCell Cell2;
    public FastReport.Table.TableCell Cell3;
    public FastReport.Table.TableColumn Column1;
    public FastReport.Table.TableColumn Column2;
    public FastReport.Table.TableColumn Column3;
    public DataBand Data1;
    public DataBand Data2;
    public DataBand Data3;
    public DataBand Data4;
    public DataBand Data5;
    public DataBand Data6;
    public DataBand Data7;
    public DataBand Data8;
    public DataBand Data9;
    public DataFooterBand DataFooter1;
    public DataHeaderBand DataHeader1;
    public DataHeaderBand DataHeader2;
    public DataHeaderBand DataHeader3;
    public DataHeaderBand DataHeader4;
    public DataHeaderBand DataHeader5;
    public DataHeaderBand DataHeader6;
    public FastReport.MSChart.MSChartObject MSChart1;
    public FastReport.MSChart.MSChartObject MSChart2;
    public ReportPage Page1;
    public ReportPage Page2;
    public ReportPage Page3;
    public ReportPage Page4;
    public ReportPage Page5;
    public PageFooterBand PageFooter1;
    public PageFooterBand PageFooter2;
    public PageFooterBand PageFooter3;
    public PageFooterBand PageFooter4;
    public PageFooterBand PageFooter5;
    public PictureObject Picture1;
    public ReportTitleBand ReportTitle1;
    public ReportTitleBand ReportTitle2;
    public ReportTitleBand ReportTitle3;
    public FastReport.Table.TableRow Row1;
    public FastReport.MSChart.MSChartSeries Series2;
    public FastReport.MSChart.MSChartSeries Series3;
    public FastReport.Table.TableObject Table1;
    public TextObject Text1;
    public TextObject Text10;
    public TextObject Text100;
    public TextObject Text101;
    public TextObject Text102;
    public TextObject Text11;
    public TextObject Text12;
    public TextObject Text13;
    public TextObject Text14;
    public TextObject Text15;
    public TextObject Text16;
    public TextObject Text17;
    public TextObject Text18;
    public TextObject Text19;
    public TextObject Text2;
    public TextObject Text20;
    public TextObject Text21;
    public TextObject Text22;
    public TextObject Text23;
    public TextObject Text24;
    public TextObject Text25;
    public TextObject Text26;
    public TextObject Text27;
    public TextObject Text28;
    public TextObject Text29;
    public TextObject Text3;
    public TextObject Text30;
    public TextObject Text31;
    public TextObject Text32;
    public TextObject Text33;
    public TextObject Text34;
    public TextObject Text35;
    public TextObject Text36;
    public TextObject Text37;
    public TextObject Text38;
    public TextObject Text39;
    public TextObject Text4;
    public TextObject Text40;
    public TextObject Text41;
    public TextObject Text42;
    public TextObject Text43;
    public TextObject Text44;
    public TextObject Text45;
    public TextObject Text46;
    public TextObject Text47;
    public TextObject Text48;
    public TextObject Text49;
    public TextObject Text5;
    public TextObject Text50;
    public TextObject Text51;
    public TextObject Text52;
    public TextObject Text53;
    public TextObject Text54;
    public TextObject Text55;
    public TextObject Text56;
    public TextObject Text57;
    public TextObject Text58;
    public TextObject Text59;
    public TextObject Text6;
    public TextObject Text60;
    public TextObject Text61;
    public TextObject Text62;
    public TextObject Text63;
    public TextObject Text64;
    public TextObject Text65;
    public TextObject Text66;
    public TextObject Text67;
    public TextObject Text68;
    public TextObject Text69;
    public TextObject Text7;
    public TextObject Text70;
    public TextObject Text71;
    public TextObject Text72;
    public TextObject Text73;
    public TextObject Text74;
    public TextObject Text75;
    public TextObject Text76;
    public TextObject Text77;
    public TextObject Text78;
    public TextObject Text79;
    public TextObject Text8;
    public TextObject Text80;
    public TextObject Text81;
    public TextObject Text82;
    public TextObject Text83;
    public TextObject Text84;
    public TextObject Text85;
    public TextObject Text86;
    public TextObject Text87;
    public TextObject Text88;
    public TextObject Text89;
    public TextObject Text9;
    public TextObject Text90;
    public TextObject Text91;
    public TextObject Text92;
    public TextObject Text93;
    public TextObject Text94;
    public TextObject Text95;
    public TextObject Text96;
    public TextObject Text97;
    public TextObject Text98;
    public TextObject Text99;
    #endregion Variables
    
    /// <summary>
    /// Forwards to the aggregate of the table that owns the cell, so the cell must belong to a
    /// table. Min, Max, Avg and Count below follow the same pattern.
    /// </summary>
    private object Sum(FastReport.Table.TableCell cell)
    {
      return cell.Table.Sum(cell);
    }
    
    private object Min(FastReport.Table.TableCell cell)
    {
      return cell.Table.Min(cell);
    }
    
    private object Max(FastReport.Table.TableCell cell)
    {
      return cell.Table.Max(cell);
    }
    
    private object Avg(FastReport.Table.TableCell cell)
    {
      return cell.Table.Avg(cell);
    }
    
    private object Count(FastReport.Table.TableCell cell)
    {
      return cell.Table.Count(cell);
    }
    
    /// <summary>
    /// Matching is by exact string equality against the expression text in the layout. Changing
    /// even the spacing of an expression in the XML makes it fall through to the final null. Each
    /// branch unboxes with a direct cast, so a value that is DBNull or of another type throws
    /// InvalidCastException.
    /// </summary>
    protected override object CalcExpression(string expression, Variant Value)
    {
      // Serves the SUMMARY heading and returns the Date parameter moved back one day. A Date of
      // noon on the 10th gives noon on the 9th, which the layout then formats as a short date.
      if (expression == "AddDays([Date],-1)")
      {
        return AddDays((System.DateTime) Report.GetParameterValue("Date"), -1);
      }
      // Gives the total paid so far on a reservation. For example, an Advance of 100 and a Paid of
      // 150 yield 250.
      if (expression == "[Reservations.Advance]+[Reservations.Paid]")
      {
        return ((System.Decimal) Report.GetColumnValue("Reservations.Advance")) + ((System.Decimal) Report.GetColumnValue("Reservations.Paid"));
      }
      // Gives the amount still due on a reservation. With a Price of 500, an Advance of 100 and a
      // Paid of 150, this yields 500 − 100 − 150 = 250. A result below zero passes through
      // unchanged.
      if (expression == "[Reservations.Price]-[Reservations.Advance]-[Reservations.Paid]")
      {
        return ((System.Decimal) Report.GetColumnValue("Reservations.Price")) - ((System.Decimal) Report.GetColumnValue("Reservations.Advance")) - ((System.Decimal) Report.GetColumnValue("Reservations.Paid"));
      }
      // Acts as the filter of the first chart series, so only Charts rows with Type 1 feed it. The
      // next branch does the same for Type 2 and the second chart.
      if (expression == "[Charts.Type]==1")
      {
        return ((System.Int32) Report.GetColumnValue("Charts.Type")) == 1;
      }
      if (expression == "[Charts.Type]==2")
      {
        return ((System.Int32) Report.GetColumnValue("Charts.Type")) == 2;
      }
      // Filters the reservation list on the third report page. Rows with StatusID 3 return false
      // and are skipped; every other status value is kept.
      if (expression == "[Reservations.StatusID]!=3")
      {
        return !(((System.Int32) Report.GetColumnValue("Reservations.StatusID")) == 3);
      }
      // Reads the room name through the Rooms_Meals relation, going from the current meal row to
      // its parent room.
      if (expression == "Meals.Rooms.RoomName")
      {
        return (System.String) Report.GetColumnValue("Meals.Rooms.RoomName");
      }
      // Null is what the caller gets for any expression that no branch above matched.
      return null;
    }
  
    /// <summary>
    /// System.Math.Abs throws OverflowException for the minimum value of sbyte, short, int and
    /// long, because that value has no positive counterpart. For example, Abs(int.MinValue) throws.
    /// </summary>
    private sbyte Abs(sbyte value)
    {
        return System.Math.Abs(value);
    }
    
    private short Abs(short value)
    {
        return System.Math.Abs(value);
    }
    
    private int Abs(int value)
    {
        return System.Math.Abs(value);
    }
    
    private long Abs(long value)
    {
        return System.Math.Abs(value);
    }
    
    /// <summary>
    /// For float and double, Abs returns NaN for NaN input and does not throw.
    /// </summary>
    private float Abs(float value)
    {
        return System.Math.Abs(value);
    }
    
    private double Abs(double value)
    {
        return System.Math.Abs(value);
    }
    
    private decimal Abs(decimal value)
    {
        return System.Math.Abs(value);
    }
    
    /// <summary>
    /// Input outside the range −1 to 1 yields NaN rather than an exception, and the result is in
    /// radians. The same applies to Asin.
    /// </summary>
    private double Acos(double d)
    {
        return System.Math.Acos(d);
    }
    
    private double Asin(double d)
    {
        return System.Math.Asin(d);
    }
    
    private double Atan(double d)
    {
        return System.Math.Atan(d);
    }
    
    private double Ceiling(double a)
    {
        return System.Math.Ceiling(a);
    }
    
    private decimal Ceiling(decimal d)
    {
        return System.Math.Ceiling(d);
    }
    
    private double Cos(double d)
    {
        return System.Math.Cos(d);
    }
    
    private double Exp(double d)
    {
        return System.Math.Exp(d);
    }
    
    /// <summary>
    /// Floor rounds toward negative infinity, so −2.7 becomes −3. Truncate below drops the fraction
    /// instead, so −2.7 becomes −2.
    /// </summary>
    private double Floor(double d)
    {
        return System.Math.Floor(d);
    }
    
    private decimal Floor(decimal d)
    {
        return System.Math.Floor(d);
    }
    
    /// <summary>
    /// Natural logarithm: 0 gives negative infinity and a negative input gives NaN.
    /// </summary>
    private double Log(double d)
    {
        return System.Math.Log(d);
    }
    
    private int Maximum(int val1, int val2)
    {
        return FastReport.Functions.StdFunctions.Maximum(val1, val2);
    }
    
    private long Maximum(long val1, long val2)
    {
        return FastReport.Functions.StdFunctions.Maximum(val1, val2);
    }
    
    private float Maximum(float val1, float val2)
    {
        return FastReport.Functions.StdFunctions.Maximum(val1, val2);
    }
    
    private double Maximum(double val1, double val2)
    {
        return FastReport.Functions.StdFunctions.Maximum(val1, val2);
    }
    
    private decimal Maximum(decimal val1, decimal val2)
    {
        return FastReport.Functions.StdFunctions.Maximum(val1, val2);
    }
    
    private int Minimum(int val1, int val2)
    {
        return FastReport.Functions.StdFunctions.Minimum(val1, val2);
    }
    
    private long Minimum(long val1, long val2)
    {
        return FastReport.Functions.StdFunctions.Minimum(val1, val2);
    }
    
    private float Minimum(float val1, float val2)
    {
        return FastReport.Functions.StdFunctions.Minimum(val1, val2);
    }
    
    private double Minimum(double val1, double val2)
    {
        return FastReport.Functions.StdFunctions.Minimum(val1, val2);
    }
    
    private decimal Minimum(decimal val1, decimal val2)
    {
        return FastReport.Functions.StdFunctions.Minimum(val1, val2);
    }
    
    /// <summary>
    /// System.Math.Round defaults to rounding half to even, so 2.5 becomes 2 and 3.5 becomes 4.
    /// </summary>
    private double Round(double a)
    {
        return System.Math.Round(a);
    }
    
    private decimal Round(decimal d)
    {
        return System.Math.Round(d);
    }
    
    /// <summary>
    /// The digits value must be between 0 and 15, or System.Math.Round throws
    /// ArgumentOutOfRangeException. Halves still round to even, so 2.345 rounded to 2 digits is not
    /// guaranteed to give 2.35.
    /// </summary>
    private double Round(double value, int digits)
    {
        return System.Math.Round(value, digits);
    }
    
    private decimal Round(decimal d, int decimals)
    {
        return System.Math.Round(d, decimals);
    }
    
    private double Sin(double a)
    {
        return System.Math.Sin(a);
    }
    
    /// <summary>
    /// A negative input yields NaN.
    /// </summary>
    private double Sqrt(double d)
    {
        return System.Math.Sqrt(d);
    }
    
    private double Tan(double a)
    {
        return System.Math.Tan(a);
    }
    
    private double Truncate(double d)
    {
        return System.Math.Truncate(d);
    }
    
    private decimal Truncate(decimal d)
    {
        return System.Math.Truncate(d);
    }
    
    private int Asc(char c)
    {
      return FastReport.Functions.StdFunctions.Asc(c);
    }
    
    private char Chr(int i)
    {
      return FastReport.Functions.StdFunctions.Chr(i);
    }
    
    private string Insert(string s, int startIndex, string value)
    {
      return FastReport.Functions.StdFunctions.Insert(s, startIndex, value);
    }
    
    private int Length(string s)
    {
      return FastReport.Functions.StdFunctions.Length(s);
    }
    
    private string LowerCase(string s)
    {
      return FastReport.Functions.StdFunctions.LowerCase(s);
    }
    
    private string PadLeft(string s, int totalWidth)
    {
      return FastReport.Functions.StdFunctions.PadLeft(s, totalWidth);
    }
    
    private string PadLeft(string s, int totalWidth, char paddingChar)
    {
      return FastReport.Functions.StdFunctions.PadLeft(s, totalWidth, paddingChar);
    }
    
    private string PadRight(string s, int totalWidth)
    {
      return FastReport.Functions.StdFunctions.PadRight(s, totalWidth);
    }
    
    private string PadRight(string s, int totalWidth, char paddingChar)
    {
      return FastReport.Functions.StdFunctions.PadRight(s, totalWidth, paddingChar);
    }
    
    private string Remove(string s, int startIndex)
    {
      return FastReport.Functions.StdFunctions.Remove(s, startIndex);
    }
    
    private string Remove(string s, int startIndex, int count)
    {
      return FastReport.Functions.StdFunctions.Remove(s, startIndex, count);
    }
    
    private string Replace(string s, string oldValue, string newValue)
    {
      return FastReport.Functions.StdFunctions.Replace(s, oldValue, newValue);
    }
    
    private string Substring(string s, int startIndex)
    {
      return FastReport.Functions.StdFunctions.Substring(s, startIndex);
    }
    
    private string Substring(string s, int startIndex, int length)
    {
      return FastReport.Functions.StdFunctions.Substring(s, startIndex, length);
    }
    
    private string TitleCase(string s)
    {
      return FastReport.Functions.StdFunctions.TitleCase(s);
    }
    
    private string Trim(string s)
    {
      return FastReport.Functions.StdFunctions.Trim(s);
    }
    
    private string UpperCase(string s)
    {
      return FastReport.Functions.StdFunctions.UpperCase(s);
    }
    
    /// <summary>
    /// Forwards to StdFunctions; CalcExpression calls this for the AddDays branch with a value of
    /// −1.
    /// </summary>
    private System.DateTime AddDays(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddDays(date, value);
    }
    
    private System.DateTime AddHours(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddHours(date, value);
    }
    
    private System.DateTime AddMinutes(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddMinutes(date, value);
    }
    
    private System.DateTime AddMonths(System.DateTime date, int value)
    {
      return FastReport.Functions.StdFunctions.AddMonths(date, value);
    }
    
    private System.DateTime AddSeconds(System.DateTime date, double value)
    {
      return FastReport.Functions.StdFunctions.AddSeconds(date, value);
    }
    
    private System.DateTime AddYears(System.DateTime date, int value)
    {
      return FastReport.Functions.StdFunctions.AddYears(date, value);
    }

    private System.TimeSpan DateDiff(System.DateTime date1, System.DateTime date2)
    {
      return FastReport.Functions.StdFunctions.DateDiff(date1, date2);
    }
    
    private System.DateTime DateSerial(int year, int month, int day)
    {
      return FastReport.Functions.StdFunctions.DateSerial(year, month, day);
    }
    
    private int Day(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Day(date);
    }
    
    private string DayOfWeek(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.DayOfWeek(date);
    }
    
    private int DayOfYear(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.DayOfYear(date);
    }
    
    private int DaysInMonth(int year, int month)
    {
      return FastReport.Functions.StdFunctions.DaysInMonth(year, month);
    }
    
    private int Hour(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Hour(date);
    }
    
    private int Minute(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Minute(date);
    }
    
    private int Month(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Month(date);
    }
    
    private string MonthName(int month)
    {
      return FastReport.Functions.StdFunctions.MonthName(month);
    }
    
    private int Second(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Second(date);
    }
    
    private int WeekOfYear(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.WeekOfYear(date);
    }
    
    private int Year(System.DateTime date)
    {
      return FastReport.Functions.StdFunctions.Year(date);
    }

    private string Format(string format, params object[] args)
    {
      return FastReport.Functions.StdFunctions.Format(format, args);
    }
    
    private string FormatCurrency(object value)
    {
      return FastReport.Functions.StdFunctions.FormatCurrency(value);
    }
    
    private string FormatCurrency(object value, int decimalDigits)
    {
      return FastReport.Functions.StdFunctions.FormatCurrency(value, decimalDigits);
    }
    
    private string FormatDateTime(System.DateTime value)
    {
      return FastReport.Functions.StdFunctions.FormatDateTime(value);
    }
    
    private string FormatDateTime(System.DateTime value, string format)
    {
      return FastReport.Functions.StdFunctions.FormatDateTime(value, format);
    }
    
    private string FormatNumber(object value)
    {
      return FastReport.Functions.StdFunctions.FormatNumber(value);
    }
    
    private string FormatNumber(object value, int decimalDigits)
    {
      return FastReport.Functions.StdFunctions.FormatNumber(value, decimalDigits);
    }
    
    private string FormatPercent(object value)
    {
      return FastReport.Functions.StdFunctions.FormatPercent(value);
    }
    
    private string FormatPercent(object value, int decimalDigits)
    {
      return FastReport.Functions.StdFunctions.FormatPercent(value, decimalDigits);
    }
    
    /// <summary>
    /// System.Convert maps null to false here. It throws FormatException for strings other than the
    /// true and false literals, in any letter case.
    /// </summary>
    private bool ToBoolean(object value)
    {
      return System.Convert.ToBoolean(value);
    }
    
    /// <summary>
    /// Values outside 0 to 255 throw OverflowException.
    /// </summary>
    private byte ToByte(object value)
    {
      return System.Convert.ToByte(value);
    }
    
    private char ToChar(object value)
    {
      return System.Convert.ToChar(value);
    }
    
    /// <summary>
    /// Null converts to DateTime.MinValue rather than throwing.
    /// </summary>
    private System.DateTime ToDateTime(object value)
    {
      return System.Convert.ToDateTime(value);
    }
    
    private decimal ToDecimal(object value)
    {
      return System.Convert.ToDecimal(value);
    }
    
    private double ToDouble(object value)
    {
      return System.Convert.ToDouble(value);
    }
    
    /// <summary>
    /// System.Convert rounds fractional values half to even, so 2.5 becomes 2 and 3.5 becomes 4.
    /// Null becomes 0 and out-of-range numbers throw OverflowException.
    /// </summary>
    private int ToInt32(object value)
    {
      return System.Convert.ToInt32(value);
    }
    
    private string ToRoman(object value)
    {
      return FastReport.Functions.StdFunctions.ToRoman(value);
    }

    private float ToSingle(object value)
    {
      return System.Convert.ToSingle(value);
    }
    
    /// <summary>
    /// Overloads object.ToString with a parameter; a null argument gives an empty string.
    /// </summary>
    private string ToString(object value)
    {
      return System.Convert.ToString(value);
    }
    
    private string ToWords(object value)
    {
      return FastReport.Functions.StdFunctions.ToWords(value);
    }
    
    private string ToWords(object value, string currencyName)
    {
      return FastReport.Functions.StdFunctions.ToWords(value, currencyName);
    }
    
    private string ToWords(object value, string one, string many)
    {
      return FastReport.Functions.StdFunctions.ToWords(value, one, many);
    }
    
    private string ToWordsEnGb(object value)
    {
      return FastReport.Functions.StdFunctions.ToWordsEnGb(value);
    }
    
    private string ToWordsEnGb(object value, string currencyName)
    {
      return FastReport.Functions.StdFunctions.ToWordsEnGb(value, currencyName);
    }
    
    private string ToWordsEnGb(object value, string one, string many)
    {
      return FastReport.Functions.StdFunctions.ToWordsEnGb(value, one, many);
    }
    
    private string ToWordsEs(object value)
    {
      return FastReport.Functions.StdFunctions.ToWordsEs(value);
    }
    
    private string ToWordsEs(object value, string currencyName)
    {
      return FastReport.Functions.StdFunctions.ToWordsEs(value, currencyName);
    }
    
    private string ToWordsEs(object value, string one, string many)
    {
      return FastReport.Functions.StdFunctions.ToWordsEs(value, one, many);
    }
    
    private string ToWordsRu(object value)
    {
      return FastReport.Functions.StdFunctions.ToWordsRu(value);
    }
    
    private string ToWordsRu(object value, string currencyName)
    {
      return FastReport.Functions.StdFunctions.ToWordsRu(value, currencyName);
    }
    
    private string ToWordsRu(object value, bool male, string one, string two, string many)
    {
      return FastReport.Functions.StdFunctions.ToWordsRu(value, male, one, two, many);
    }

    private object Choose(double index, params object[] choice)
    {
      return FastReport.Functions.StdFunctions.Choose(index, choice);
    }
    
    /// <summary>
    /// Both parts are ordinary arguments, so each is evaluated before the call. A failing
    /// expression in the branch that is not chosen still throws.
    /// </summary>
    private object IIf(bool expression, object truePart, object falsePart)
    {
      return FastReport.Functions.StdFunctions.IIf(expression, truePart, falsePart);
    }
    
    private object Switch(params object[] expressions)
    {
      return FastReport.Functions.StdFunctions.Switch(expressions);
    }
    
    /// <summary>
    /// Passes the Report field, not this, so the lookup uses the same report that CalcExpression
    /// reads from.
    /// </summary>
    private bool IsNull(string name)
    {
      return FastReport.Functions.StdFunctions.IsNull(Report, name);
    }
    
    /// <summary>
    /// Builds the layout in pieces: a dictionary of eight table sources, their relations and
    /// statistic parameters, followed by five report pages. Those pages are the reservation list
    /// with nested payment, meal, product and history bands; the statistics charts; two filtered
    /// reservation lists; and a meal list sorted by reservation. LoadFromString must run first so
    /// that InternalInit works on the loaded layout.
    /// </summary>
    private void InitializeComponent()
    {
      string utf8 = "\ufeff<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<Report ScriptLanguage=\"CSharp\" ReportInfo.Created=\"07/21/2015 11:29:24\" ReportInfo.Modified=\"08/03/2015 13:21:55\" ReportInfo.CreatorVersion=\"2015.3.4.0\">\r\n  <Dictionary>\r\n    <TableDataSource Name=\"Reservations\" ReferenceName=\"DataSet.Reservations\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"ReservationID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"RoomID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"RoomName\" DataType=\"System.String\"/>\r\n      <Column Name=\"DateFrom\" DataType=\"System.DateTime\"/>\r\n      <Column Name=\"DateTo\" DataType=\"System.DateTime\"/>\r\n      <Column Name=\"GuestID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"GuestName\" DataType=\"System.String\"/>\r\n      <Column Name=\"Advance\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"Paid\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"LocalTax\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"Price\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"PeopleGroup1\" DataType=\"System.Int32\"/>\r\n      <Colu";
      utf8 += "mn Name=\"PeopleGroup2\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"PeopleGroup3\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"PeopleGroup4\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"OnlineID\" DataType=\"System.String\"/>\r\n      <Column Name=\"Comments\" DataType=\"System.String\"/>\r\n      <Column Name=\"MealsComments\" DataType=\"System.String\"/>\r\n      <Column Name=\"StatusID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"DateToEdited\" DataType=\"System.Boolean\" BindableControl=\"CheckBox\"/>\r\n      <Column Name=\"DayPrice\" DataType=\"System.Decimal\"/>\r\n    </TableDataSource>\r\n    <TableDataSource Name=\"Meals\" ReferenceName=\"DataSet.Meals\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"ReservationID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"Room\" DataType=\"System.String\"/>\r\n      <Column Name=\"Guest\" DataType=\"System.String\"/>\r\n      <Column Name=\"NumberOfPeople\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"MealType\" DataType=\"";
      utf8 += "System.String\"/>\r\n      <Column Name=\"Price\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"MealDate\" DataType=\"System.String\"/>\r\n      <Column Name=\"RoomID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"MealTypeID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"Column\" DataType=\"System.Int32\" Calculated=\"true\" Expression=\"\"/>\r\n    </TableDataSource>\r\n    <TableDataSource Name=\"Rooms\" ReferenceName=\"DataSet.Rooms\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"RoomID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"RoomName\" DataType=\"System.String\"/>\r\n      <Column Name=\"Describe\" DataType=\"System.String\"/>\r\n      <Column Name=\"Beds\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"ExtraBeds\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"DoubleBeds\" DataType=\"System.Int32\"/>\r\n    </TableDataSource>\r\n    <TableDataSource Name=\"Products\" ReferenceName=\"DataSet.Products\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"Re";
      utf8 += "servationID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"Name\" DataType=\"System.String\"/>\r\n      <Column Name=\"Quantity\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"Unit\" DataType=\"System.String\"/>\r\n      <Column Name=\"NetPrice\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"Tax\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"GrossPrice\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"Date\" DataType=\"System.DateTime\"/>\r\n    </TableDataSource>\r\n    <TableDataSource Name=\"Images\" ReferenceName=\"DataSet.Images\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"Logo\" DataType=\"System.Byte[]\" BindableControl=\"Picture\"/>\r\n    </TableDataSource>\r\n    <TableDataSource Name=\"History\" ReferenceName=\"DataSet.History\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"Date\" DataType=\"System.DateTime\"/>\r\n      <Column Name=\"ReservationID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"Note\" DataType=\"System.String\"/>\r\n      <Co";
      utf8 += "lumn Name=\"UserName\" DataType=\"System.String\"/>\r\n    </TableDataSource>\r\n    <TableDataSource Name=\"Charts\" ReferenceName=\"Charts\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"Name\" DataType=\"System.String\"/>\r\n      <Column Name=\"Value\" DataType=\"System.Decimal\"/>\r\n      <Column Name=\"Type\" DataType=\"System.Int32\"/>\r\n    </TableDataSource>\r\n    <TableDataSource Name=\"Payments\" ReferenceName=\"DataSet.Payments\" DataType=\"System.Int32\" Enabled=\"true\">\r\n      <Column Name=\"ReservationID\" DataType=\"System.Int32\"/>\r\n      <Column Name=\"PaymentMethode\" DataType=\"System.String\"/>\r\n      <Column Name=\"Value\" DataType=\"System.Decimal\"/>\r\n    </TableDataSource>\r\n    <Relation Name=\"Rooms_Reservations\" ParentDataSource=\"Rooms\" ChildDataSource=\"Reservations\" ParentColumns=\"RoomID\" ChildColumns=\"RoomID\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reservations_Meals1\" ParentDataSource=\"Reservations\" ChildDataSource=\"Meals\" ParentColumns=\"ReservationID";
      utf8 += "\" ChildColumns=\"ReservationID\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reservations_Products\" ParentDataSource=\"Reservations\" ChildDataSource=\"Products\" ParentColumns=\"ReservationID\" ChildColumns=\"ReservationID\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reservations_History\" ParentDataSource=\"Reservations\" ChildDataSource=\"History\" ParentColumns=\"ReservationID\" ChildColumns=\"ReservationID\" Enabled=\"true\"/>\r\n    <Relation Name=\"Rooms_Meals\" ParentDataSource=\"Rooms\" ChildDataSource=\"Meals\" ParentColumns=\"RoomID\" ChildColumns=\"RoomID\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reservations_History1\" ParentDataSource=\"Reservations\" ChildDataSource=\"History\" ParentColumns=\"ReservationID\" ChildColumns=\"ReservationID\" Enabled=\"true\"/>\r\n    <Relation Name=\"Reservations_Payments\" ParentDataSource=\"Reservations\" ChildDataSource=\"Payments\" ParentColumns=\"ReservationID\" ChildColumns=\"ReservationID\" Enabled=\"true\"/>\r\n    <Parameter Name=\"OccupiedRooms\" DataType=\"System.";
      utf8 += "Decimal\"/>\r\n    <Parameter Name=\"OccupiedRoomsPercent\" DataType=\"System.Decimal\"/>\r\n    <Parameter Name=\"OccupiedBeds\" DataType=\"System.Decimal\"/>\r\n    <Parameter Name=\"FreeBeds\" DataType=\"System.Decimal\"/>\r\n    <Parameter Name=\"FreeRooms\" DataType=\"System.Decimal\"/>\r\n    <Parameter Name=\"OccupiedBedsPercent\" DataType=\"System.Decimal\"/>\r\n    <Parameter Name=\"AverageBedPrice\" DataType=\"System.Decimal\"/>\r\n    <Parameter Name=\"AverageMealsPrice\" DataType=\"System.Decimal\"/>\r\n    <Parameter Name=\"AverageRoomPrice\" DataType=\"System.Decimal\"/>\r\n  </Dictionary>\r\n  <ReportPage Name=\"Page1\">\r\n    <ReportTitleBand Name=\"ReportTitle1\" Width=\"718.2\" Height=\"198.45\">\r\n      <TextObject Name=\"Text12\" Left=\"-9450\" Top=\"-9450\" Width=\"94.5\" Height=\"18.9\" Text=\"Produkty\"/>\r\n      <TextObject Name=\"Text47\" Top=\"85.05\" Width=\"718.2\" Height=\"37.8\" Text=\"SUMMARY [AddDays([Date],-1)]\" Format=\"Date\" Format.Format=\"d\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 16p";
      utf8 += "t, style=Bold\"/>\r\n      <TextObject Name=\"Text48\" Top=\"179.55\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\" Text=\"RESERVATIONS LIST\" HorzAlign=\"Center\" Font=\"Arial, 12pt, style=Bold\"/>\r\n      <TextObject Name=\"Text27\" Left=\"595.35\" Width=\"122.85\" Height=\"18.9\" Text=\"[Date]\" Format=\"Custom\" Format.Format=\"dd-MM-yyyy hh:mm\" HorzAlign=\"Right\"/>\r\n      <PictureObject Name=\"Picture1\" Width=\"255.15\" Height=\"85.05\" SizeMode=\"AutoSize\" DataColumn=\"Images.Logo\"/>\r\n    </ReportTitleBand>\r\n    <DataBand Name=\"Data1\" Top=\"202.45\" Width=\"718.2\" Height=\"207.9\" Border.Lines=\"Left, Right, Top\" Border.Width=\"2\" DataSource=\"Reservations\" KeepTogether=\"true\" KeepDetail=\"true\">\r\n      <TextObject Name=\"Text1\" Left=\"37.8\" Top=\"28.35\" Width=\"94.5\" Height=\"18.9\" Text=\"[Reservations.ReservationID]\" VertAlign=\"Center\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text3\" Left=\"236.25\" Top=\"28.35\" Width=\"481.95\" Heig";
      utf8 += "ht=\"37.8\" Text=\"[Reservations.GuestName]\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text2\" Top=\"28.35\" Width=\"37.8\" Height=\"18.9\" Text=\"ID:\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text4\" Left=\"141.75\" Top=\"28.35\" Width=\"94.5\" Height=\"18.9\" Text=\"Guest name:\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text8\" Top=\"66.15\" Width=\"94.5\" Height=\"18.9\" Text=\"Date from:\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text49\" Left=\"94.5\" Top=\"66.15\" Width=\"141.75\" Height=\"18.9\" Text=\"[Reservations.DateFrom]\" Format=\"Date\" Format.Format=\"d\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text50\" Left=\"236.25\" Top=\"66.15\" Width=\"94.5\" Height=\"18.9\" Text=\"Date to:\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text51\" Left=\"330.75\" Top=\"66.15\" Width=\"141.75\" Height=\"18.9\" Text=\"[Reservations.DateTo]\" Format=\"Date\" Format.Format=\"d\" HorzAlign=";
      utf8 += "\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text52\" Left=\"255.15\" Top=\"94.5\" Width=\"75.6\" Height=\"18.9\" Text=\"Paid:\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text53\" Left=\"340.2\" Top=\"94.5\" Width=\"132.3\" Height=\"18.9\" Text=\"[[Reservations.Advance]+[Reservations.Paid]]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text54\" Top=\"151.2\" Width=\"94.5\" Height=\"18.9\" Text=\"Comments:\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text55\" Left=\"94.5\" Top=\"151.2\" Width=\"623.7\" Height=\"47.25\" Text=\"[Reservations.Comments]\"/>\r\n      <TextObject Name=\"Text56\" Left=\"472.5\" Top=\"122.85\" Width=\"103.95\" Height=\"18.9\" Text=\"Amount total:\" VertAlign=\"Center\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text57\" Left=\"576.45\" Top=\"122.85\" Width=\"132.3\" Height=\"18.9\" Text=\"[Reservations.Price]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 10pt, style=";
      utf8 += "Bold\"/>\r\n      <TextObject Name=\"Text64\" Left=\"94.5\" Width=\"623.7\" Height=\"28.35\" Text=\"[Reservations.RoomName]\" VertAlign=\"Center\" Font=\"Arial, 12pt, style=Bold\"/>\r\n      <TextObject Name=\"Text62\" Width=\"94.5\" Height=\"28.35\" Text=\"Room:\" VertAlign=\"Center\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text28\" Top=\"94.5\" Width=\"94.5\" Height=\"18.9\" Text=\"Price by day:\"/>\r\n      <TextObject Name=\"Text29\" Left=\"94.5\" Top=\"94.5\" Width=\"94.5\" Height=\"18.9\" Text=\"[Reservations.DayPrice]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Right\" WordWrap=\"false\" Trimming=\"EllipsisCharacter\"/>\r\n      <TextObject Name=\"Text101\" Left=\"472.5\" Top=\"94.5\" Width=\"94.5\" Height=\"18.9\" Text=\"Amount due:\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text102\" Left=\"576.45\" Top=\"94.5\" Width=\"132.3\" Height=\"18.9\" Text=\"[[Reservations.Price]-[Reservations.Advance]-[Reservations.Paid]]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Center\" VertAli";
      utf8 += "gn=\"Center\"/>\r\n      <DataBand Name=\"Data9\" Top=\"437.25\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"Left, Right\" Border.Width=\"2\" DataSource=\"Payments\">\r\n        <TextObject Name=\"Text31\" Left=\"18.9\" Width=\"207.9\" Height=\"18.9\" Text=\"[Payments.PaymentMethode]\"/>\r\n        <TextObject Name=\"Text32\" Left=\"321.3\" Width=\"94.5\" Height=\"18.9\" Text=\"[Payments.Value]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Right\" WordWrap=\"false\" Trimming=\"EllipsisCharacter\"/>\r\n        <DataHeaderBand Name=\"DataHeader6\" Top=\"414.35\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"Left, Right, Top\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\">\r\n          <TextObject Name=\"Text30\" Left=\"18.9\" Width=\"207.9\" Height=\"18.9\" Border.Lines=\"Top\" Text=\"Payment methode\" VertAlign=\"Center\"/>\r\n          <TextObject Name=\"Text33\" Left=\"321.3\" Width=\"94.5\" Height=\"18.9\" Text=\"Amount\" VertAlign=\"Center\"/>\r\n        </DataHeaderBand>\r\n      </DataBand>\r\n      <DataBand Name=\"Data2\" To";
      utf8 += "p=\"483.05\" Width=\"718.2\" Height=\"28.35\" Border.Lines=\"Left, Right\" Border.Width=\"2\" DataSource=\"Meals\">\r\n        <TextObject Name=\"Text9\" Left=\"18.9\" Width=\"207.9\" Height=\"28.35\" Text=\"[Meals.MealType]\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text5\" Left=\"226.8\" Width=\"94.5\" Height=\"28.35\" Text=\"[Meals.NumberOfPeople]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text60\" Left=\"321.3\" Width=\"94.5\" Height=\"28.35\" Text=\"[Meals.Price]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Center\" VertAlign=\"Center\" WordWrap=\"false\" Trimming=\"EllipsisCharacter\"/>\r\n        <TextObject Name=\"Text61\" Left=\"444.15\" Width=\"94.5\" Height=\"28.35\" Text=\"[Meals.MealDate]\" Format=\"Time\" Format.Format=\"t\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <DataHeaderBand Name=\"DataHeader1\" Top=\"460.15\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"Left, Right, Top\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\">\r\n          <TextObject Name=\"Tex";
      utf8 += "t10\" Left=\"18.9\" Width=\"207.9\" Height=\"18.9\" Text=\"Meal type\" VertAlign=\"Center\"/>\r\n          <TextObject Name=\"Text34\" Left=\"226.8\" Width=\"94.5\" Height=\"18.9\" Text=\"Quantity\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n          <TextObject Name=\"Text35\" Left=\"321.3\" Width=\"94.5\" Height=\"18.9\" Text=\"Price\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n          <TextObject Name=\"Text36\" Left=\"444.15\" Width=\"94.5\" Height=\"18.9\" Text=\"Time\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        </DataHeaderBand>\r\n        <DataFooterBand Name=\"DataFooter1\" Top=\"515.4\" Width=\"718.2\" Height=\"28.35\" Border.Lines=\"Left, Right\" Border.Width=\"2\">\r\n          <TextObject Name=\"Text58\" Left=\"18.9\" Top=\"9.45\" Width=\"103.95\" Height=\"18.9\" Text=\"Comments:\"/>\r\n          <TextObject Name=\"Text59\" Left=\"122.85\" Top=\"9.45\" Width=\"595.35\" Height=\"18.9\" Border.Lines=\"Right\" Border.Width=\"2\" Text=\"[Reservations.MealsComments]\"/>\r\n        </DataFooterBand>\r\n      </DataBand>\r\n     ";
      utf8 += " <DataBand Name=\"Data4\" Top=\"570.65\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"Left, Right\" Border.Width=\"2\" DataSource=\"Products\">\r\n        <TextObject Name=\"Text6\" Left=\"18.9\" Width=\"207.9\" Height=\"18.9\" Text=\"[Products.Name]\"/>\r\n        <TextObject Name=\"Text7\" Left=\"226.8\" Width=\"94.5\" Height=\"18.9\" Text=\"[Products.Quantity]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Center\" VertAlign=\"Center\" WordWrap=\"false\" Trimming=\"EllipsisCharacter\"/>\r\n        <TextObject Name=\"Text63\" Left=\"321.3\" Width=\"94.5\" Height=\"18.9\" Text=\"[Products.Unit]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text65\" Left=\"415.8\" Width=\"94.5\" Height=\"18.9\" Text=\"[Products.GrossPrice]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Right\" VertAlign=\"Center\" WordWrap=\"false\" Trimming=\"EllipsisCharacter\"/>\r\n        <DataHeaderBand Name=\"DataHeader2\" Top=\"547.75\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"Left, Right, Top\" Border.Width=\"";
      utf8 += "2\" Fill.Color=\"LightSkyBlue\">\r\n          <TextObject Name=\"Text11\" Left=\"18.9\" Width=\"103.95\" Height=\"18.9\" Text=\"Product\" VertAlign=\"Center\"/>\r\n          <TextObject Name=\"Text37\" Left=\"226.8\" Width=\"103.95\" Height=\"18.9\" Text=\"Quantity\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n          <TextObject Name=\"Text38\" Left=\"330.75\" Width=\"85.05\" Height=\"18.9\" Text=\"Unit\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n          <TextObject Name=\"Text39\" Left=\"415.8\" Width=\"94.5\" Height=\"18.9\" Text=\"Price\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        </DataHeaderBand>\r\n      </DataBand>\r\n      <DataBand Name=\"Data5\" Top=\"616.45\" Width=\"718.2\" Height=\"37.8\" Border.Lines=\"Left, Right\" Border.Width=\"2\" DataSource=\"History\">\r\n        <TableObject Name=\"Table1\" Left=\"18.9\" Width=\"699.3\" Height=\"37.8\" AdjustSpannedCellsWidth=\"true\">\r\n          <TableColumn Name=\"Column1\" Width=\"170.1\"/>\r\n          <TableColumn Name=\"Column2\" Width=\"103.95\"/>\r\n          <TableC";
      utf8 += "olumn Name=\"Column3\" Width=\"425.25\"/>\r\n          <TableRow Name=\"Row1\" Height=\"37.8\">\r\n            <TableCell Name=\"Cell1\" Text=\"[History.Date]\"/>\r\n            <TableCell Name=\"Cell2\" Text=\"[History.UserName]\"/>\r\n            <TableCell Name=\"Cell3\" Text=\"[History.Note]\" Wysiwyg=\"true\"/>\r\n          </TableRow>\r\n        </TableObject>\r\n        <DataHeaderBand Name=\"DataHeader3\" Top=\"593.55\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"Left, Right, Top\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\">\r\n          <TextObject Name=\"Text13\" Left=\"18.9\" Width=\"94.5\" Height=\"18.9\" Border.Lines=\"Top\" Text=\"History\" VertAlign=\"Center\"/>\r\n        </DataHeaderBand>\r\n      </DataBand>\r\n      <DataBand Name=\"Data3\" Top=\"658.25\" Width=\"718.2\" Height=\"9.45\" Border.Lines=\"Top\" Border.Width=\"2\" KeepTogether=\"true\"/>\r\n    </DataBand>\r\n    <PageFooterBand Name=\"PageFooter1\" Top=\"671.7\" Width=\"718.2\" Height=\"18.9\">\r\n      <TextObject Name=\"Text79\" Left=\"670.95\" Width=\"94.5\" ";
      utf8 += "Height=\"18.9\" Text=\"[Page]\"/>\r\n    </PageFooterBand>\r\n  </ReportPage>\r\n  <ReportPage Name=\"Page2\">\r\n    <ReportTitleBand Name=\"ReportTitle2\" Width=\"718.2\" Height=\"746.55\">\r\n      <TextObject Name=\"Text14\" Left=\"198.45\" Top=\"47.25\" Width=\"302.4\" Height=\"28.35\" Text=\"STATISTICS\" HorzAlign=\"Center\" Font=\"Arial, 14pt, style=Bold\"/>\r\n      <MSChartObject Name=\"MSChart1\" Left=\"-37.8\" Top=\"160.65\" Width=\"434.7\" Height=\"349.65\" DataSource=\"Charts\" Filter=\"\" ChartData=\"PENoYXJ0IFNpemU9IjI4OCwgMjMyIiBCb3JkZXJsaW5lQ29sb3I9IkRhcmtHcmF5IiBCb3JkZXJsaW5lV2lkdGg9IjAiIEJvcmRlcmxpbmVEYXNoU3R5bGU9IlNvbGlkIj4NCiAgPFNlcmllcz4NCiAgICA8U2VyaWVzIE5hbWU9IlJvb21zIiBMZWdlbmQ9IkRlZmF1bHQiIFhWYWx1ZVR5cGU9IlN0cmluZyIgWVZhbHVlVHlwZT0iRG91YmxlIiBDaGFydFR5cGU9IlBpZSIgQ2hhcnRBcmVhPSJEZWZhdWx0IiBMYWJlbD0iI1ZBTFg6ICNWQUxZIiBNYXJrZXJTaXplPSIwIiBNYXJrZXJDb2xvcj0iQmxhY2siIE1hcmtlckJvcmRlckNvbG9yPSJCbGFjayIgQ3VzdG9tUHJvcGVydGllcz0iUGllRHJhd2luZ1N0eWxlPUNvbmNhdmUiPg0KICAgICAgPFBvaW50cz4";
      utf8 += "NCiAgICAgICAgPERhdGFQb2ludCBZVmFsdWVzPSI0NCIgQXhpc0xhYmVsPSJPY2N1cGllZCIgLz4NCiAgICAgICAgPERhdGFQb2ludCBZVmFsdWVzPSIyMyIgQXhpc0xhYmVsPSJGcmVlIiAvPg0KICAgICAgPC9Qb2ludHM+DQogICAgPC9TZXJpZXM+DQogIDwvU2VyaWVzPg0KICA8TGVnZW5kcz4NCiAgICA8TGVnZW5kIE5hbWU9IkRlZmF1bHQiIElzRG9ja2VkSW5zaWRlQ2hhcnRBcmVhPSJGYWxzZSIgTGVnZW5kU3R5bGU9IlJvdyIgQWxpZ25tZW50PSJDZW50ZXIiIERvY2tpbmc9IkJvdHRvbSI+DQogICAgPC9MZWdlbmQ+DQogIDwvTGVnZW5kcz4NCiAgPFRpdGxlcz4NCiAgICA8VGl0bGUgVGV4dD0iUm9vbXMiIEFsaWdubWVudD0iVG9wQ2VudGVyIiBJc0RvY2tlZEluc2lkZUNoYXJ0QXJlYT0iRmFsc2UiIE5hbWU9IlRpdGxlMSI+DQogICAgPC9UaXRsZT4NCiAgPC9UaXRsZXM+DQogIDxDaGFydEFyZWFzPg0KICAgIDxDaGFydEFyZWEgTmFtZT0iRGVmYXVsdCI+DQogICAgICA8QXhpc1k+DQogICAgICAgIDxNYWpvckdyaWQgTGluZUNvbG9yPSI2NCwgNjQsIDY0LCA2NCIgLz4NCiAgICAgIDwvQXhpc1k+DQogICAgICA8QXhpc1ggVGl0bGU9InRlc3RlciI+DQogICAgICAgIDxNYWpvckdyaWQgTGluZUNvbG9yPSI2NCwgNjQsIDY0LCA2NCIgLz4NCiAgICAgICAgPEN1c3RvbUxhYmVscz4NCiAgICAgICAgICA8Q3VzdG9tTGFiZWwgRnJvbVBvc2l0aW9uPSI0IiBUb1Bvc2l0aW9uPSIyNCIgVGV4dD0iZXJmZXJmIiBGb3JlQ29sb3I9IkJsYWNrIiBNYXJrQ29sb3I9Ikd";
      utf8 += "yYXkiIExhYmVsTWFyaz0iU2lkZU1hcmsiIC8+DQogICAgICAgIDwvQ3VzdG9tTGFiZWxzPg0KICAgICAgPC9BeGlzWD4NCiAgICAgIDxBeGlzWDI+DQogICAgICAgIDxNYWpvckdyaWQgTGluZUNvbG9yPSI2NCwgNjQsIDY0LCA2NCIgLz4NCiAgICAgIDwvQXhpc1gyPg0KICAgICAgPEF4aXNZMj4NCiAgICAgICAgPE1ham9yR3JpZCBMaW5lQ29sb3I9IjY0LCA2NCwgNjQsIDY0IiAvPg0KICAgICAgPC9BeGlzWTI+DQogICAgICA8QXJlYTNEU3R5bGUgRW5hYmxlM0Q9IlRydWUiIElzUmlnaHRBbmdsZUF4ZXM9IkZhbHNlIiBQZXJzcGVjdGl2ZT0iNiIgV2FsbFdpZHRoPSIzMCIgUG9pbnREZXB0aD0iMTUwIiAvPg0KICAgIDwvQ2hhcnRBcmVhPg0KICA8L0NoYXJ0QXJlYXM+DQo8L0NoYXJ0Pg==\">\r\n        <MSChartSeries Name=\"Series2\" Filter=\"[Charts.Type]==1\" XValue=\"[Charts.Name]\" YValue1=\"[Charts.Value]\"/>\r\n      </MSChartObject>\r\n      <TextObject Name=\"Text15\" Left=\"56.7\" Top=\"557.55\" Width=\"122.85\" Height=\"18.9\" Text=\"Occupied rooms:\" HorzAlign=\"Center\"/>\r\n      <TextObject Name=\"Text16\" Left=\"179.55\" Top=\"557.55\" Width=\"56.7\" Height=\"18.9\" Text=\"[OccupiedRooms]\" HorzAlign=\"Center\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text18\" Left=\"406.35\" Top=\"557.55\" Width=\"122.85\" Heigh";
      utf8 += "t=\"18.9\" Text=\"Occupied beds:\" HorzAlign=\"Center\"/>\r\n      <TextObject Name=\"Text21\" Left=\"37.8\" Top=\"633.15\" Width=\"151.2\" Height=\"18.9\" Text=\"Average room rate:\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text24\" Left=\"217.35\" Top=\"633.15\" Width=\"75.6\" Height=\"18.9\" Text=\"[AverageRoomPrice]\" Format=\"Currency\" Format.UseLocale=\"true\"/>\r\n      <TextObject Name=\"Text22\" Left=\"37.8\" Top=\"670.95\" Width=\"151.2\" Height=\"18.9\" Text=\"Average bed rate:\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text25\" Left=\"217.35\" Top=\"670.95\" Width=\"75.6\" Height=\"18.9\" Text=\"[AverageBedPrice]\" Format=\"Currency\" Format.UseLocale=\"true\"/>\r\n      <TextObject Name=\"Text23\" Left=\"37.8\" Top=\"708.75\" Width=\"151.2\" Height=\"18.9\" Text=\"Average meal rate:\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text26\" Left=\"217.35\" Top=\"708.75\" Width=\"75.6\" Height=\"18.9\" Text=\"[AverageMealsPrice]\" Format=\"Currency\" Format.UseLocale=\"true\"/>\r\n  ";
      utf8 += "    <TextObject Name=\"Text17\" Left=\"236.25\" Top=\"557.55\" Width=\"66.15\" Height=\"18.9\" Text=\"[OccupiedRoomsPercent]\" Format=\"Percent\" Format.UseLocale=\"true\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text19\" Left=\"529.2\" Top=\"557.55\" Width=\"56.7\" Height=\"18.9\" Text=\"[OccupiedBeds]\" HorzAlign=\"Center\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <TextObject Name=\"Text20\" Left=\"585.9\" Top=\"557.55\" Width=\"66.15\" Height=\"18.9\" Text=\"[OccupiedBedsPercent]\" Format=\"Percent\" Format.UseLocale=\"true\" Font=\"Arial, 10pt, style=Bold\"/>\r\n      <MSChartObject Name=\"MSChart2\" Left=\"378\" Top=\"170.1\" Width=\"311.85\" Height=\"340.2\" DataSource=\"Charts\" Filter=\"\" ChartData=\"PENoYXJ0IFBhbGV0dGU9IlNlYUdyZWVuIiBCb3JkZXJsaW5lQ29sb3I9IkRhcmtHcmF5IiBCb3JkZXJsaW5lV2lkdGg9IjAiIEJvcmRlcmxpbmVEYXNoU3R5bGU9IlNvbGlkIj4NCiAgPFNlcmllcz4NCiAgICA8U2VyaWVzIE5hbWU9IlNlcmllczEiIExlZ2VuZD0iRGVmYXVsdCIgWFZhbHVlVHlwZT0iU3RyaW5nIiBZVmFsdWVUeXBlPSJEb3VibGUiIENoYXJ0VHlwZT0iUGllIiBDa";
      utf8 += "GFydEFyZWE9IkRlZmF1bHQiIExhYmVsPSIjVkFMWDogI1ZBTFkiPg0KICAgICAgPFBvaW50cz4NCiAgICAgICAgPERhdGFQb2ludCBZVmFsdWVzPSIxIiBBeGlzTGFiZWw9IkEiIC8+DQogICAgICAgIDxEYXRhUG9pbnQgWVZhbHVlcz0iMyIgQXhpc0xhYmVsPSJCIiAvPg0KICAgICAgICA8RGF0YVBvaW50IFlWYWx1ZXM9IjIiIEF4aXNMYWJlbD0iQyIgLz4NCiAgICAgICAgPERhdGFQb2ludCBZVmFsdWVzPSI0IiBBeGlzTGFiZWw9IkQiIC8+DQogICAgICA8L1BvaW50cz4NCiAgICA8L1Nlcmllcz4NCiAgPC9TZXJpZXM+DQogIDxMZWdlbmRzPg0KICAgIDxMZWdlbmQgTmFtZT0iRGVmYXVsdCIgTGVnZW5kU3R5bGU9IlJvdyIgQWxpZ25tZW50PSJDZW50ZXIiIERvY2tpbmc9IkJvdHRvbSI+DQogICAgPC9MZWdlbmQ+DQogIDwvTGVnZW5kcz4NCiAgPFRpdGxlcz4NCiAgICA8VGl0bGUgVGV4dD0iQmVkcyIgVmlzaWJsZT0iRmFsc2UiIE5hbWU9IlRpdGxlMSI+DQogICAgPC9UaXRsZT4NCiAgPC9UaXRsZXM+DQogIDxDaGFydEFyZWFzPg0KICAgIDxDaGFydEFyZWEgTmFtZT0iRGVmYXVsdCI+DQogICAgICA8QXhpc1k+DQogICAgICAgIDxNYWpvckdyaWQgTGluZUNvbG9yPSI2NCwgNjQsIDY0LCA2NCIgLz4NCiAgICAgIDwvQXhpc1k+DQogICAgICA8QXhpc1g+DQogICAgICAgIDxNYWpvckdyaWQgTGluZUNvbG9yPSI2NCwgNjQsIDY0LCA2NCIgLz4NCiAgICAgIDwvQXhpc1g+DQogICAgICA8QXhpc1gyPg0KICAgICAgICA8TWFqb3JHcmlkIExpbmVDb2xvcj0iNjQsIDY0L";
      utf8 += "CA2NCwgNjQiIC8+DQogICAgICA8L0F4aXNYMj4NCiAgICAgIDxBeGlzWTI+DQogICAgICAgIDxNYWpvckdyaWQgTGluZUNvbG9yPSI2NCwgNjQsIDY0LCA2NCIgLz4NCiAgICAgIDwvQXhpc1kyPg0KICAgICAgPEFyZWEzRFN0eWxlIEVuYWJsZTNEPSJUcnVlIiBJc1JpZ2h0QW5nbGVBeGVzPSJGYWxzZSIgUGVyc3BlY3RpdmU9IjExIiBSb3RhdGlvbj0iLTE4IiBXYWxsV2lkdGg9IjMwIiBQb2ludERlcHRoPSIxNTAiIC8+DQogICAgPC9DaGFydEFyZWE+DQogIDwvQ2hhcnRBcmVhcz4NCjwvQ2hhcnQ+\">\r\n        <MSChartSeries Name=\"Series3\" Filter=\"[Charts.Type]==2\" XValue=\"[Charts.Name]\" YValue1=\"[Charts.Value]\"/>\r\n      </MSChartObject>\r\n    </ReportTitleBand>\r\n    <PageFooterBand Name=\"PageFooter2\" Top=\"750.55\" Width=\"718.2\" Height=\"18.9\">\r\n      <TextObject Name=\"Text80\" Left=\"670.95\" Width=\"94.5\" Height=\"18.9\" Text=\"[Page]\"/>\r\n    </PageFooterBand>\r\n  </ReportPage>\r\n  <ReportPage Name=\"Page5\">\r\n    <DataBand Name=\"Data6\" Top=\"51.25\" Width=\"718.2\" Height=\"47.25\" DataSource=\"Reservations\" Filter=\"[Reservations.StatusID]!=3\">\r\n      <TextObject Name=\"Text83\" Width=\"94.5\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.Reser";
      utf8 += "vationID]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text84\" Left=\"94.5\" Width=\"94.5\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.RoomName]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text85\" Left=\"189\" Width=\"217.35\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.GuestName]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text86\" Left=\"406.35\" Width=\"113.4\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.DateFrom]\" Format=\"Date\" Format.Format=\"d\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text87\" Left=\"519.75\" Width=\"113.4\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.DateTo]\" Format=\"Date\" Format.Format=\"d\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text88\" Left=\"633.15\" Width=\"85.05\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"b";
      utf8 += "ooking.com\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 9pt\"/>\r\n      <DataHeaderBand Name=\"DataHeader4\" Width=\"718.2\" Height=\"47.25\" Fill.Color=\"LightSkyBlue\">\r\n        <TextObject Name=\"Text94\" Width=\"718.2\" Height=\"28.35\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"NO SHOW RESERVATIONS\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 12pt, style=Bold\"/>\r\n        <TextObject Name=\"Text89\" Left=\"189\" Top=\"28.35\" Width=\"217.35\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Guest name\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text90\" Left=\"406.35\" Top=\"28.35\" Width=\"113.4\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Date from\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text91\" Left=\"519.75\" Top=\"28.35\" Width=\"113.4\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Date to\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text92\" Top=\"28.35\" Wid";
      utf8 += "th=\"94.5\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Reservation ID\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 9pt\"/>\r\n        <TextObject Name=\"Text93\" Left=\"94.5\" Top=\"28.35\" Width=\"94.5\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Room\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text95\" Left=\"633.15\" Top=\"28.35\" Width=\"85.05\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Source\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 9pt\"/>\r\n      </DataHeaderBand>\r\n    </DataBand>\r\n    <PageFooterBand Name=\"PageFooter5\" Top=\"102.5\" Width=\"718.2\" Height=\"18.9\">\r\n      <TextObject Name=\"Text46\" Left=\"670.95\" Width=\"94.5\" Height=\"18.9\" Text=\"[Page]\"/>\r\n    </PageFooterBand>\r\n  </ReportPage>\r\n  <ReportPage Name=\"Page4\">\r\n    <DataBand Name=\"Data7\" Top=\"51.25\" Width=\"718.2\" Height=\"47.25\" DataSource=\"Reservations\" Filter=\"[Reservations.DateToEdited]\">\r\n      <TextObject Name=\"Text66\" W";
      utf8 += "idth=\"94.5\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.ReservationID]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text67\" Left=\"94.5\" Width=\"94.5\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.RoomName]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text68\" Left=\"189\" Width=\"217.35\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.GuestName]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text69\" Left=\"406.35\" Width=\"113.4\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.DateFrom]\" Format=\"Date\" Format.Format=\"d\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text70\" Left=\"519.75\" Width=\"113.4\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Reservations.DateTo]\" Format=\"Date\" Format.Format=\"d\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text71";
      utf8 += "\" Left=\"633.15\" Width=\"85.05\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"booking.com\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 9pt\"/>\r\n      <DataHeaderBand Name=\"DataHeader5\" Width=\"718.2\" Height=\"47.25\" Fill.Color=\"LightSkyBlue\">\r\n        <TextObject Name=\"Text73\" Left=\"189\" Top=\"28.35\" Width=\"217.35\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Guest name\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text74\" Left=\"406.35\" Top=\"28.35\" Width=\"113.4\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Date from\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text75\" Left=\"519.75\" Top=\"28.35\" Width=\"113.4\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Date to\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text76\" Top=\"28.35\" Width=\"94.5\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Reservation ID\" HorzAlign=\"Center\" VertAlign=";
      utf8 += "\"Center\" Font=\"Arial, 9pt\"/>\r\n        <TextObject Name=\"Text77\" Left=\"94.5\" Top=\"28.35\" Width=\"94.5\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Room\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n        <TextObject Name=\"Text72\" Width=\"718.2\" Height=\"28.35\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"EXTENDED RESERVATIONS\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 12pt, style=Bold\"/>\r\n        <TextObject Name=\"Text78\" Left=\"633.15\" Top=\"28.35\" Width=\"85.05\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"Source\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 9pt\"/>\r\n      </DataHeaderBand>\r\n    </DataBand>\r\n    <PageFooterBand Name=\"PageFooter3\" Top=\"102.5\" Width=\"718.2\" Height=\"18.9\">\r\n      <TextObject Name=\"Text81\" Left=\"670.95\" Width=\"94.5\" Height=\"18.9\" Text=\"[Page]\"/>\r\n    </PageFooterBand>\r\n  </ReportPage>\r\n  <ReportPage Name=\"Page3\">\r\n    <ReportTitleBand Name=\"ReportTitle3\" Width=\"718.2\" Height=\"37.8\">\r\n      ";
      utf8 += "<TextObject Name=\"Text45\" Width=\"718.2\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\" Text=\"MEALS PAYMENT\" HorzAlign=\"Center\" VertAlign=\"Center\" Font=\"Arial, 12pt, style=Bold\"/>\r\n      <TextObject Name=\"Text96\" Top=\"18.9\" Width=\"368.55\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\" Text=\"Guest name\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text97\" Left=\"368.55\" Top=\"18.9\" Width=\"94.5\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\" Text=\"Room\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text98\" Left=\"463.05\" Top=\"18.9\" Width=\"47.25\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\" Text=\"Q-ty\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text99\" Left=\"510.3\" Top=\"18.9\" Width=\"66.15\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\" Text=\"Price\" ";
      utf8 += "HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text100\" Left=\"576.45\" Top=\"18.9\" Width=\"141.75\" Height=\"18.9\" Border.Lines=\"All\" Border.Width=\"2\" Fill.Color=\"LightSkyBlue\" Text=\"Meal type\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n    </ReportTitleBand>\r\n    <DataBand Name=\"Data8\" Top=\"41.8\" Width=\"718.2\" Height=\"47.25\" DataSource=\"Meals\">\r\n      <TextObject Name=\"Text40\" Width=\"368.55\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Meals.Guest]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text41\" Left=\"368.55\" Width=\"94.5\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Meals.Rooms.RoomName]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text42\" Left=\"463.05\" Width=\"47.25\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Meals.NumberOfPeople]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <TextObject Name=\"Text43\" Left=\"510.3\" Width=\"66.15\" Height=\"47.25\" Bor";
      utf8 += "der.Lines=\"All\" Border.Width=\"2\" Text=\"[Meals.Price]\" Format=\"Currency\" Format.UseLocale=\"true\" HorzAlign=\"Center\" VertAlign=\"Center\" WordWrap=\"false\" Trimming=\"EllipsisCharacter\"/>\r\n      <TextObject Name=\"Text44\" Left=\"576.45\" Width=\"141.75\" Height=\"47.25\" Border.Lines=\"All\" Border.Width=\"2\" Text=\"[Meals.MealType]\" HorzAlign=\"Center\" VertAlign=\"Center\"/>\r\n      <Sort>\r\n        <Sort Expression=\"[Meals.ReservationID]\"/>\r\n      </Sort>\r\n    </DataBand>\r\n    <PageFooterBand Name=\"PageFooter4\" Top=\"93.05\" Width=\"718.2\" Height=\"18.9\">\r\n      <TextObject Name=\"Text82\" Left=\"670.95\" Width=\"94.5\" Height=\"18.9\" Text=\"[Page]\"/>\r\n    </PageFooterBand>\r\n  </ReportPage>\r\n</Report>\r\n";
      this.LoadFromString(utf8);
      this.InternalInit();
    }
   
    #region Constructors
    /// <summary>
    /// Every new instance parses the full layout string again.
    /// </summary>
    public ReportClass()
    {
      InitializeComponent();
    }
    #endregion Constructors
  }
}
