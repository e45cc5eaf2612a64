using System;
using System.Windows.Forms;

namespace LANRANIX{
	/// <summary>
	/// Stand-alone start-up that opens TestForm outside the hotel host.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(){
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new TestForm ());
		}
	}
}
