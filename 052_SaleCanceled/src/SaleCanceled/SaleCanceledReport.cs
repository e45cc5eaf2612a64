/*
 * Describes the report to a host through IReport. It supplies a position, localized text and
 * parent group, icons from the assembly's resources, and an id read from the assembly's
 * GuidAttribute. Two Generate entry points lead into SaleCanceled. The parameterless one reads
 * hotel_id and langPath from Parameters and shows the date dialog. The ranged one takes its dates
 * directly and returns the built report without showing it. Parameters must be set before the
 * parameterless Generate is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TorsaLin;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Reflection;
using CKWSQL;

namespace SaleCanceled
{
 public class SaleCanceledReport : IReport
 {
  int position = 6;

  public int Position
  {
   get
   {
    return position;
   }
   set
   {
    position = value;
   }
  }

  string name = "Sale canceled report";

  public string Name
  {
   get
   {
    return name;
   }
   set
   {
    name = value;
   }
  }

  public int Type
  {
   get { return 1; }
  }

  /// <summary>
  /// The static resource manager is ready before instance initializers run; a missing key gives
  /// null text.
  /// </summary>
  string text = T("SaleCanceledReport");

  string parent = T("SalesReports");

  private static readonly ResourceManager LocRm = new ResourceManager("SaleCanceled.SaleCanceledReport", typeof(SaleCanceledReport).Assembly);

  public string GUID
  {
   get
   {
    object[] attributes = typeof(SaleCanceledReport).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true);
    // Taking the first attribute throws if the assembly has no GuidAttribute.
    System.Runtime.InteropServices.GuidAttribute guidAttribute = (System.Runtime.InteropServices.GuidAttribute)attributes[0];
    return guidAttribute.Value.ToString();
   }
  }

  GenerateTimeType generateTime;

  public GenerateTimeType GenerateTime
  {
   get
   {
    return generateTime;
   }
   set
   {
    generateTime = value;
   }
  }

  public string Text
  {
   get
   {
    return text;
   }
   set
   {
    text = value;
   }
  }

  public string Parent
  {
   get
   {
    return parent;
   }
   set
   {
    parent = value;
   }
  }

  private List<KeyValuePair<string, object>> parameters;

  public List<KeyValuePair<string, object>> Parameters
  {
   get
   {
    return parameters;
   }
   set
   {
    parameters = value;
   }
  }

  public Image Image
  {
   get { return Timg("img"); }
  }

  public List<System.Drawing.Image> ParentImage
  {
   get
   {
    List<System.Drawing.Image> med = new List<System.Drawing.Image>();
    med.Add(Timg("imgSales"));

    return med;
   }
  }

  public void Generate(CAbstractDataBase context)
  {
   int int32 = 1;
   string langPath = "";
   // The first hotel_id entry wins, and without one hotel 1 is used; the value must be a boxed
   // int.
   IEnumerable<int> enumerable = from p in parameters where p.Key == "hotel_id" select (int)p.Value;
   if (enumerable.Count() > 0)
   {
    int32 = enumerable.First();
   }
   // langPath becomes the template path prefix, so when it is empty the template is looked up
   // first in the working directory.
   IEnumerable<string> enumerable2 = from p in parameters where p.Key == "langPath" select p.Value.ToString();
   if (enumerable2.Count() > 0)
   {
    langPath = enumerable2.First();
   }

   SaleCanceled.Show(context, int32, langPath);
  }

  /// <summary>
  /// Ignores the Parameters property and uses only the passed list and hotel_id.
  /// </summary>
  public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string, object>> parameters, int hotel_id)
  {
   string langPath = "";

   IEnumerable<string> enumerable2 = from p in parameters where p.Key == "langPath" select p.Value.ToString();

   if (enumerable2.Count() > 0)
   {
    langPath = enumerable2.First();
   }

   return SaleCanceled.Report(context, hotel_id, langPath, from, to);
  }

  public void SetParents(params string[] parents)
  {
   foreach (string pr in parents)
   {
    // Each name is appended after a pipe, so "Sales" with "A" and "B" becomes "Sales|A|B";
    // repeated calls keep appending.
    parent = parent + "|" + pr;
   }
  }
  public static string T(string nazwa)
  {
   return LocRm.GetString(nazwa);
  }
  public static Bitmap Timg(string nazwa)
  {
   return LocRm.GetObject(nazwa) as Bitmap;
  }
 }
}
