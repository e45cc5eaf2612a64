/*
 * Describes the report to a host that works through IReport. It exposes position, name, localized
 * text, the parent menu path, icons from embedded resources and a parameter list. Generate takes
 * hotel_id (default 1) and langPath (default empty) from that list and starts the interactive flow
 * in TotalSales.Show.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Linq;
using System.Runtime.InteropServices;
using CKWSQL;
using FastReport;
using TorsaLin;

namespace TotalSales
{
	public class TotalSalesReport : IReport
	{
		private int position = 6;
		private string name = "TotalSalesByAssortmentGroup";
		/// <summary>
		/// Both labels are resolved from resources when the object is constructed; a missing key
		/// leaves them null.
		/// </summary>
		private string text = TotalSales.T("TotalSalesReport");
		private string parent = TotalSales.T("DocumentReports");
		private List<KeyValuePair<string, object>> parameters;
		
		public int Position
		{
			get {
				return position;
			}
			set {
				position = value;
			}
		}
		
		public string Name
		{
			get {
				return name;
			}
			set {
				name = value;
			}
		}
		
		public int Type
		{
			get {
				return 0;
			}
		}
		
		public string GUID
		{
			get {
				// Index [0] throws if the assembly carries no GuidAttribute.
				return ((GuidAttribute)(typeof(TotalSales).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0])).Value.ToString();
			}
		}
		
		public GenerateTimeType GenerateTime { get; set; }
		
		public string Text
		{
			get {
				return text;
			}
			set {
				text = value;
			}
		}
		
		public string Parent
		{
			get {
				return parent;
			}
			set {
				parent = value;
			}
		}
		
		public List<KeyValuePair<string, object>> Parameters
		{
			get {
				return parameters;
			}
			set {
				parameters = value;
			}
		}
		
		public Image Image
		{
			get {
				return Timg("img");
			}
		}
		
		public List<Image> ParentImage
		{
			get {
				List<Image> result = new List<Image>();
				result.Add(Timg("imgDocuments"));
				return result;
			}
		}
		
		public void Generate(CAbstractDataBase context)
		{
			int hotel_id = 1;
			string LangPath = "";

			// The cast unboxes, so the "hotel_id" value must be a boxed int; if the key appears
			// more than once, the first entry wins.
			IEnumerable<int> enumer = parameters.Where(p => p.Key == "hotel_id").Select(p => (int)p.Value);
			
			if (Enumerable.Count(enumer) > 0)
			{
				hotel_id = enumer.First();
			}

			IEnumerable<string> enumer1 = parameters.Where(p => p.Key == "langPath").Select(p => p.Value.ToString());
			
			if (Enumerable.Count(enumer1) > 0)
			{
				LangPath = enumer1.First();
			}

			TotalSales.Show(context, hotel_id, LangPath);
		}

		public Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string,object>> parameters, int hotel_id)
		{
			Report report = new Report();
			
			return report;
		}

		public void SetParents(params string[] parents)
		{
			foreach (string parent in parents)
			{
				// Each parent is appended after a "|", e.g. parent "A" with SetParents("B", "C")
				// becomes "A|B|C".
				this.parent += "|" + parent;
			}
		}

		private static readonly System.Resources.ResourceManager LocRm = new System.Resources.ResourceManager("TotalSales.TotalSalesReport",typeof(TotalSalesReport).Assembly);
	
		public static  string T(string nazwa)
		{
			return LocRm.GetString(nazwa);
		}
		
		public static Bitmap Timg(string nazwa)
		{
			// Returns null when the resource is missing or is not a Bitmap.
			return LocRm.GetObject(nazwa) as Bitmap;
		}
	}
}
