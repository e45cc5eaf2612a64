using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.Data;
using FastReport;
using TorsaLin;

namespace SummaryOfTheDocuments
{
  /// <summary>
  /// Plug-in entry for the hotel's report menu; Generate without dates opens the settings dialog,
  /// the overload with dates returns the report directly.
  /// </summary>
  public class SummaryOfTheDocumentsReport : IReport
  {
    private int position = 6;
    private string name = "SummaryOfTheSelectedDocumentsReport";
    /// <summary>
    /// Field initialisers call T, so the resource manager declared below must already exist; as a
    /// static field it is set before any instance is built.
    /// </summary>
    private string text = T("SummaryOfTheSelectedDocumentsReport");
    private string parent = T("DocumentReports");
    private GenerateTimeType generateTime;

    private List<KeyValuePair<String, object>> parameters; //Parametry zewnętrze

    private static readonly ResourceManager LocRm = new ResourceManager("SummaryOfTheDocuments.SummaryOfTheDocumentsReport", typeof(SummaryOfTheDocumentsReport).Assembly);

    /// <summary>
    /// Pozycja w menu raportów
    /// </summary>
    public int Position
    {
      get { return position; }
      set { position = value; }
    }

    /// <summary>
    /// Nazwa raportu
    /// </summary>
    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    /// <summary>
    /// Typ zwracanej wartości przez rapor
    /// 1 - FastReport
    /// 2 - DataTable
    /// 3 - Tekstowy
    /// 4 - HTML
    /// </summary>
    public int Type
    {
      // Always 1, which marks this report as returning a FastReport object.
      get { return 1; }
    }

    /// <summary>
    /// Identyfikator bilioteki
    /// </summary>
    public string GUID
    {
      // Throws if the assembly has no Guid attribute, since element 0 is read unchecked.
      get { return ((System.Runtime.InteropServices.GuidAttribute)typeof(SummaryOfTheDocuments).Assembly.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), true)[0]).Value.ToString(); }
    }

    /// <summary>
    /// Czas generowania raportu
    /// </summary>
    public GenerateTimeType GenerateTime
    {
      get { return generateTime; }
      set { generateTime = value; }
    }

    /// <summary>
    /// Tekst widoczny w menu
    /// </summary>
    public string Text
    {
      get { return text; }
      set { text = value; }
    }

    /// <summary>
    /// Zwraca lub ustawia drzewo w menu, przykładowo "Statystyki|Hotel|Generalne"
    /// </summary>
    public string Parent
    {
      get { return parent; }
      set { parent = value; }
    }

    /// <summary>
    /// Parametry zewnętrzne używane przez raport
    /// </summary>
    public List<KeyValuePair<String, object>> Parameters
    {
      get { return parameters; }
      set { parameters = value; }
    }

    /// <summary>
    /// Ikona raportu
    /// </summary>
    public System.Drawing.Image Image
    {
      get { return Timg("img"); }
    }

    /// <summary>
    /// Zabiera głos jak raport ma pojawić się w menu i jakie ikony ma wykorzystać.
    /// </summary>
    public List<System.Drawing.Image> ParentImage
    {
      get
      {
        List<System.Drawing.Image> list = new List<System.Drawing.Image>();
        list.Add(Timg("imgDocuments"));
        return list;
      }
    }

    /// <summary>
    /// Generuje raport
    /// </summary>
    public void Generate(CKWSQL.CAbstractDataBase context)
    {
      //Pobranie identyfikatora hotela z listy parametrów
      int hotelID = 1;
      // The cast to int throws if hotel_id was passed as another numeric type.
      var hotel_idP = from p in parameters where p.Key == "hotel_id" select (int)p.Value;
      if (hotel_idP.Count() > 0)
        hotelID = hotel_idP.First();

      string langPath = "";
      // langPath is used as the folder prefix of the .frx layout, so it must end with a path
      // separator.
      var langPathP = from p in parameters where p.Key == "langPath" select p.Value.ToString();
      if (langPathP.Count() > 0)
          langPath = langPathP.First();

      //Generowanie raportu
      SummaryOfTheDocuments.Show(context, hotelID, langPath);
      return;
    }

    public FastReport.Report Generate(CKWSQL.CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<String, object>> parameters, int hotel_id = 1)
    {
        string langPath = "";
        int user_id = 0;
        // The dated overload passes payment method ID 0 and no name, so the query matches only
        // documents with payment ID 0.
        int formaPlatID = 0;
        string coszew = "";

        var langPathP = from p in parameters where p.Key == "langPath" select p.Value.ToString();
        if (langPathP.Count() > 0)
            langPath = langPathP.First();

        var user_idP = from p in parameters where p.Key == "user_id" select (int)p.Value;
        if (user_idP.Count() > 0)
            user_id = user_idP.First();

      // hotel_id comes from the optional argument, not from the parameter list.
      return SummaryOfTheDocuments.Report(context, hotel_id, langPath, from, to, user_id, coszew, formaPlatID);
    }

    /// <summary>
    /// Ustawia drzewo w menu
    /// Przykład drzewa: Documents Reports|Sales
    /// </summary>
    /// <param name="parents">Drzewo</param>
    public void SetParents(params string[] parents)
    {
      // Each call appends to the current parent, so repeated calls keep lengthening the menu path.
      foreach(string par in parents)
      {
        parent += ("|" + par);
      }
      return;
    }

    public static string T(string nazwa)
    {
      // Returns null when the key is missing from the resources.
      return LocRm.GetString(nazwa);
    }

    public static System.Drawing.Bitmap Timg(string nazwa)
    {
      return LocRm.GetObject(nazwa) as System.Drawing.Bitmap;
    }
  }
}
