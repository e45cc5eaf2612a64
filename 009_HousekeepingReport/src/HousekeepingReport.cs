using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorsaLin;
using CKWSQL;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Runtime.InteropServices;

namespace HousekeepingReport
{
	/// <summary>
	/// This is main class of the dll.
	/// It has two methods as IReport interface that reporter accesses.
	/// </summary>

	public class HousekeepingReport:IReport
	{
		// default position in reporter list
		private int position = 6;
		//internal name and category of report
		private string name = "Housekeeping report";
		/// <summary>
		/// Text and Parent are resolved when the object is constructed, so a later culture change
		/// does not relabel them.
		/// </summary>
		private string text = T("HousekeepingReport");
		private string parent = T("CleaningReports");

		private List<KeyValuePair<string, object>> parameters;

		/// <summary>
		/// Position of report in reporter list
		/// </summary>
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
		
		/// <summary>
		/// Type of report
		/// 1 - report
		/// 2 - option
		/// 3 - config
		/// </summary>
		public int Type
		{
			get 
			{
				return 1;
			}
		}

		/// <summary>
		/// Global unique identifier of report
		/// </summary>
		public string GUID
		{
			get
			{
				// The GUID comes from the assembly's GuidAttribute. Indexing [0] throws if the
				// assembly has none.
				return ((GuidAttribute)typeof(Program).Assembly.GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value;
			}
		}

		/// <summary>
		/// Type of generate time.
		/// NoGenerating - cannot be foregrounded generated e.g. Config
		/// ForegroundGenerating - can be foregrounded generated.
		/// BackgroundGenerating - can be backgroundly generated
		/// </summary>
		public GenerateTimeType GenerateTime
		{
			get
			{
				// This is always reported as background generating, and the setter ignores
				// assignments.
				return GenerateTimeType.BackgroundGenerating;
			}
			set
			{
			}
		}

		/// <summary>
		/// Text that is shown to user as label of report.
		/// </summary>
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

		/// <summary>
		/// Parent. Usually it is list of parent names divided by '|'.
		/// e.g. "Reports|Cleaning reports"
		/// </summary>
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

		/// <summary>
		/// Dynamic list of parameters that is filled at begining.
		/// </summary>
		public List<KeyValuePair<string,object>> Parameters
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

		/// <summary>
		/// Image that is shown to user as preview
		/// </summary>
		public Image Image
		{
			get
			{
				return Timg("img");
			}
		}

		/// <summary>
		/// Image that is shown as icon
		/// </summary>
		public List<Image> ParentImage
		{
			get
			{
				return new List<Image>() {Timg("imgCleaning")};
			}
		}

		/// <summary>
		/// Function that shows user foregorunded parameters and generates raports.
		/// </summary>
		public void Generate(CAbstractDataBase context)
		{
			//Hotel_id is need to retirve correct rooms prefixes for report
			int hotel_id = 1;
			// The cast to int throws if the host passes hotel_id in any other type. With no
			// hotel_id entry, hotel 1 is used.
			IEnumerable<int> hotel_ids = from p in parameters where p.Key == "hotel_id" select (int)p.Value;
			if (hotel_ids.Any())
			{
				hotel_id = hotel_ids.First();
			}
			//Language path is need to make sure that report is rendered with correct language
			string langPath = "";
			// With no langPath entry, the empty path makes CleaningReport load the layout from the
			// working directory first.
			IEnumerable<string> langPaths = from p in parameters where p.Key == "langPath" select p.Value.ToString();
			if (langPaths.Any())
			{
				langPath = langPaths.First();
			}
			//shows configuration form for report to let know that user, he/she will get report foregroundly
			ConfigForm configForm = new ConfigForm();
			if (configForm.ShowDialog() == DialogResult.OK)
				CleaningReport.Show(context,configForm.from, configForm.to, hotel_id, langPath);
		}

		/// <summary>
		/// Function that sets parents of report
		/// </summary>
		/// <param name="parents"></param>
		public void SetParents(params string[] parents)
		{
			// Each call appends to the current parent, so calling it twice repeats the names.
			foreach (string parent in parents)
				this.parent += "|" + parent;
		}

		/// <summary>
		/// Labels and images are read from the HousekeepingReport resource set for the current UI
		/// culture. T and Timg return null when a key is absent.
		/// </summary>
		private static readonly ResourceManager LocRm = new ResourceManager("HousekeepingReport.HousekeepingReport", typeof(HousekeepingReport).Assembly);

		public static string T(string nazwa)
		{
			return LocRm.GetString(nazwa);
		}
		
		public static Bitmap Timg(string nazwa)
		{
			return LocRm.GetObject(nazwa) as Bitmap;
		}
		/// <summary>
		/// Function that generates Fast Report object from library
		/// </summary>
		/// <param name="context"></param>
		/// <param name="from"></param>
		/// <param name="to"></param>
		/// <param name="parameters"></param>
		/// <param name="hotel_id"></param>
		/// <returns></returns>
		public FastReport.Report Generate(CAbstractDataBase context, DateTime from, DateTime to, List<KeyValuePair<string,object>> parameters, int hotel_id)
		{
			//Lng path is need to ensure that report is generated with correct language version
			string langPath = "";
			IEnumerable<string> langPaths = from p in parameters where p.Key == "langPath" select p.Value.ToString();
			if (langPaths.Any())
			{
				langPath = langPaths.First();
			}


			return CleaningReport.Generate(context, from, to, hotel_id, langPath);
		}
	}
}
