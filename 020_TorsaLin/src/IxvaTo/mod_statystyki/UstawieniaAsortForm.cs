/*
 * Collects a report period and filters. The constructor stacks labelled rows through Add and, when
 * document choices are wanted, fills the document list from the DokumentTyp enum. Load fills the
 * groups and, if the user combo is on the form, the users from the database. The OK click checks
 * the period and copies the controls into the public fields, so until OK passes its check the
 * fields keep the defaults set here.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TorsaLin;
using CKWSQL;

namespace IxvaTo.mod_statystyki
{
    /// <summary>
    /// Period and assortment filter dialog of the sales statistics. After an OK result, callers read
    /// dtStart, dtEnd, grupaA (assortment group, 0 = all) and formaNazwa (LIKE pattern on the item
    /// name, "%" = all); with the document choice shown also dokNr (document type, 0 = all),
    /// dokNazwa, userID (0 = all), cNieZawiera (name does not contain), bZdefiniowany (items by
    /// their defined assortment names) and Payment (split by payment form).
    /// </summary>
    public class UstawieniaAsortForm : Form
    {
        public DateTime dtStart, dtEnd;
        public int grupaA = 0;
        public string formaNazwa = "%";
        public int dokNr = 0;
        public string dokNazwa = "";
        public int userID = 0;
        public bool cNieZawiera, bZdefiniowany, Payment;

        private readonly CAbstractDataBase DataBase;
        private readonly DateTimePicker dtpStart = new DateTimePicker { Name = "dtpStart", Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker dtpEnd = new DateTimePicker { Name = "dtpEnd", Format = DateTimePickerFormat.Short };
        private readonly ComboBox cbGrupa = new ComboBox { Name = "cbGrupa", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox txtNazwa = new TextBox { Name = "txtNazwa" };
        private readonly CheckBox chkNieZawiera = new CheckBox { Name = "chkNieZawiera", Text = "Does not contain", AutoSize = true };
        private readonly ComboBox cbDokument = new ComboBox { Name = "cbDokument", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbUsers = new ComboBox { Name = "cbUsers", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox chkZdefiniowany = new CheckBox { Name = "chkZdefiniowany", Text = "Defined assortment names", AutoSize = true };
        private readonly CheckBox chkPayment = new CheckBox { Name = "chkPayment", Text = "By payment form", AutoSize = true };

        /// <param name="godziny">The period is picked with hours.</param>
        /// <param name="dokumenty">The document type, user and listing options are offered.</param>
        /// <param name="wszystkie">The document types include "all documents" (0).</param>
        public UstawieniaAsortForm(CAbstractDataBase context, bool godziny, bool dokumenty, bool wszystkie = false)
        {
            DataBase = context;
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            if (godziny)
            {
                // With hours, the pickers show and keep a time of day; btnOK_Click uses the picker
                // format to decide whether to cut the time off.
                dtpStart.Format = dtpEnd.Format = DateTimePickerFormat.Custom;
                dtpStart.CustomFormat = dtpEnd.CustomFormat = "yyyy-MM-dd HH:mm";
            }
            // Each Add moves y down 28. The five base rows end at y = 152, so OK sits at 160 and
            // the client height is 197. With the four document rows added, y reaches 264, OK sits
            // at 272 and the height is 309.
            int y = 12;
            Add("From:", dtpStart, ref y);
            Add("To:", dtpEnd, ref y);
            Add("Group:", cbGrupa, ref y);
            Add("Name:", txtNazwa, ref y);
            Add("", chkNieZawiera, ref y);
            if (dokumenty)
            {
                Add("Document:", cbDokument, ref y);
                Add("User:", cbUsers, ref y);
                Add("", chkZdefiniowany, ref y);
                Add("", chkPayment, ref y);
                var types = new DataTable();
                types.Columns.Add("Nr", typeof(int));
                types.Columns.Add("Name", typeof(string));
                // Value 0 stands for every document type, which is also the default dokNr keeps
                // when nothing is chosen.
                if (wszystkie)
                    types.Rows.Add(0, Extensions.T("All"));
                foreach (DokumentTyp typ in Enum.GetValues(typeof(DokumentTyp)))
                    types.Rows.Add((int)typ, typ.ToString());
                cbDokument.DataSource = types;
                cbDokument.DisplayMember = "Name";
                cbDokument.ValueMember = "Nr";
            }
            var btnOK = new Button { Name = "btnOK", Text = "OK", Location = new System.Drawing.Point(160, y + 8) };
            var btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new System.Drawing.Point(245, y + 8), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(330, y + 45);
            Load += UstawieniaAsortForm_Load;
        }

        private void Add(string label, Control control, ref int y)
        {
            Controls.Add(new Label { Text = label, Location = new System.Drawing.Point(12, y + 3), AutoSize = true });
            control.Location = new System.Drawing.Point(100, y);
            // Check boxes keep their AutoSize width; every other control is stretched to 215 so
            // its right edge lines up at 315.
            if (!(control is CheckBox))
                control.Width = 215;
            Controls.Add(control);
            y += 28;
        }

        private void UstawieniaAsortForm_Load(object sender, EventArgs e)
        {
            // This query runs at Load, so it happens when the dialog is first shown rather than
            // when it is constructed.
            var groups = DataBase.ExecuteDataTable("SELECT GrupaID, Nazwa FROM AsortymentGrupy ORDER BY Nazwa");
            var all = groups.NewRow();
            all["GrupaID"] = 0;
            all["Nazwa"] = Extensions.T("All");
            // The row inserted at the top, with id 0, makes "All" the first choice and gives
            // grupaA the value 0 for it.
            groups.Rows.InsertAt(all, 0);
            cbGrupa.DataSource = groups;
            cbGrupa.DisplayMember = "Nazwa";
            cbGrupa.ValueMember = "GrupaID";
            // cbUsers has a parent only when the document rows were added, so without them no user
            // query runs and userID stays 0.
            if (cbUsers.Parent != null)
                Extensions.FillComboBoxUsers(cbUsers, true, DataBase);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK carries no DialogResult of its own, so returning here keeps the dialog open.
            if (dtpEnd.Value < dtpStart.Value)
            {
                // The end is pulled to the start and the dialog stays open.
                dtpEnd.Value = dtpStart.Value;
                return;
            }
            // A Short picker's value still carries the time of day, and .Date drops it, so 14:35
            // on the chosen day becomes 00:00 of that day; a picker with hours keeps its time.
            dtStart = dtpStart.Format == DateTimePickerFormat.Short ? dtpStart.Value.Date : dtpStart.Value;
            dtEnd = dtpEnd.Format == DateTimePickerFormat.Short ? dtpEnd.Value.Date : dtpEnd.Value;
            grupaA = cbGrupa.SelectedValue == null ? 0 : Convert.ToInt32(cbGrupa.SelectedValue);
            // The name matches anywhere in the item name; nothing typed means every name.
            formaNazwa = txtNazwa.Text.Trim() == "" ? "%" : "%" + txtNazwa.Text.Trim() + "%";
            cNieZawiera = chkNieZawiera.Checked;
            // Without the document rows the combo has no data source, so SelectedValue is null and
            // dokNr and dokNazwa keep 0 and empty. With the rows, the Nr column is int, which
            // makes the unboxing cast valid.
            if (cbDokument.SelectedValue != null)
            {
                dokNr = (int)cbDokument.SelectedValue;
                dokNazwa = cbDokument.Text;
            }
            if (cbUsers.SelectedValue != null)
                userID = Convert.ToInt32(cbUsers.SelectedValue);
            bZdefiniowany = chkZdefiniowany.Checked;
            Payment = chkPayment.Checked;
            // DialogResult is set last, after every field is copied, so a caller that sees OK
            // reads a complete set.
            DialogResult = DialogResult.OK;
        }
    }
}
