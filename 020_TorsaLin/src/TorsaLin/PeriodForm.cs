/*
 * Builds a fixed two-date dialog from caller-supplied texts. The pickers and buttons are protected
 * so that a derived dialog can read the dates and attach its own OK handling.
 */
using System.Windows.Forms;

namespace TorsaLin
{
    /// <summary>
    /// Two date pickers with an OK and a Cancel button: the reports' own period dialogs are this
    /// window with their texts and what their OK does.
    /// </summary>
    public class PeriodForm : Form
    {
        protected DateTimePicker dtpFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 12), Width = 150 };
        protected DateTimePicker dtpTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new System.Drawing.Point(90, 42), Width = 150 };
        /// <summary>
        /// OK and Cancel carry their own DialogResult, so either one closes a modal ShowDialog with
        /// that result without any handler. A derived form that must stay open on bad input has to
        /// reset DialogResult in its click handler.
        /// </summary>
        protected Button btnOK = new Button { DialogResult = DialogResult.OK, Location = new System.Drawing.Point(84, 78) };
        protected Button btnCancel = new Button { DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(165, 78) };

        public PeriodForm(string title, string from, string to, string ok, string cancel)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // CenterParent centres the dialog on the owner passed to ShowDialog.
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new System.Drawing.Size(260, 115);
            btnOK.Text = ok;
            btnCancel.Text = cancel;
            Controls.AddRange(new Control[] {
                new Label { Text = from, Location = new System.Drawing.Point(12, 16), AutoSize = true }, dtpFrom,
                new Label { Text = to, Location = new System.Drawing.Point(12, 46), AutoSize = true }, dtpTo,
                btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
