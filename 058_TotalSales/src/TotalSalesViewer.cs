using System;
using System.Windows.Forms;
using FastReport;

namespace TotalSales
{
    public partial class TotalSalesViewer : Form
    {
        private Report report;

        public TotalSalesViewer(Report report)
        {
            InitializeComponent();

            this.report = report;
            // With Preview assigned, ShowPrepared renders inside this form's control instead of
            // opening its own window.
            this.report.Preview = previewControl1;
        }

        private void AdvanceRegisterViewer_Load(object sender, EventArgs e)
        {
            
            // Prepare returns false on errors, and then nothing is shown.
            if (report.Prepare()) // Przygotowuje raport i sprawdza czy nie wystąpiły błędy w czasie generowania
            {
                report.ShowPrepared(); // Wyświetla raport
            }
        }
    }
}
