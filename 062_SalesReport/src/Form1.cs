/*
 * Builds and runs a sales report as soon as the form is constructed. It connects a CMsCeSQL
 * database to a fixed SQL CE file and sets the hotel_id and user_id parameters, both to 1. It then
 * calls SalesReport.Generate with that connection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CKWSQL;

namespace SalesReport
{
    public class Form1 : Form
    {
        private IContainer components;

        public Form1()
        {
            InitializeComponent();
            CAbstractDataBase obj = new CMsCeSQL();
            // The same connected object is passed to Generate below.
            obj.Connect("Data Source=C:\\VelveNia\\IxvaTo Standard\\IxvaTo.sdf");
            SalesReport cactive = new SalesReport();
            List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>();
            list.Add(new KeyValuePair<string, object>("hotel_id", 1));
            list.Add(new KeyValuePair<string, object>("user_id", 1));
            cactive.Parameters = list;
            cactive.Generate(obj);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            Text = "Form1";
        }
    }
}
