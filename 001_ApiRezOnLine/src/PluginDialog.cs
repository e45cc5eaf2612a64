using System;
using System.Data;
using System.Windows.Forms;
using KajWare.IxvaTo.PluginApiInterface;

namespace ApiRezOnLine
{
    /// <summary>
    /// Base of the dialogs that call one plug-in method: captioned fields one under another,
    /// the button that runs the call, and below it the outcome (OK or the plug-in's Error) and,
    /// for calls that return a table, the table.
    /// </summary>
    public class PluginDialog : Form
    {
        protected IPlugin ipi;
        protected Label lblWynik = new Label { AutoSize = true, Left = 12 };
        protected DataGridView dgvWynik;
        int top = 12;

        public PluginDialog(IPlugin ipi, string title)
        {
            this.ipi = ipi;
            Text = title;
            Width = 380;
            StartPosition = FormStartPosition.CenterParent;
        }

        protected T Pole<T>(string caption, T control) where T : Control
        {
            Controls.Add(new Label { Text = caption, Left = 12, Top = top + 3, AutoSize = true });
            control.SetBounds(130, top, 200, 20);
            Controls.Add(control);
            top += 28;
            return control;
        }

        protected DateTimePicker Data(string caption)
        {
            return Pole(caption, new DateTimePicker { Format = DateTimePickerFormat.Short });
        }

        protected NumericUpDown Liczba(string caption, int decimals)
        {
            return Pole(caption, new NumericUpDown { Maximum = 1000000, DecimalPlaces = decimals });
        }

        /// <summary>Adds the run button and the outcome label (and a table view when withTable) below the fields.</summary>
        protected void Przycisk(string text, EventHandler click, bool withTable)
        {
            Button btn = new Button { Text = text, Left = 130, Top = top, Width = 200 };
            btn.Click += click;
            Controls.Add(btn);
            lblWynik.Top = top + 32;
            Controls.Add(lblWynik);
            Height = top + 110;
            if (!withTable)
                return;
            dgvWynik = new DataGridView { Left = 12, Top = top + 56, Width = 340, Height = 200, ReadOnly = true, AllowUserToAddRows = false };
            Controls.Add(dgvWynik);
            Height += 210;
        }

        protected void Wynik(bool ok)
        {
            lblWynik.Text = ok ? "OK" : "Błąd: " + ipi.Error;
        }

        protected void Wynik(DataTable dt)
        {
            Wynik(dt != null);
            dgvWynik.DataSource = dt;
        }
    }
}
