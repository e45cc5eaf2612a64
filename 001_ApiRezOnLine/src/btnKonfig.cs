/*
 * Sets up and tests a connection to a plugin-backed reservation service, and edits the settings
 * stored for it. The form loads saved settings into its fields, and Test Plugin loads a DLL by
 * path and creates the plugin in ipi. Connect then fills the hotel and rate-plan pickers from the
 * plugin. The action buttons open other forms that work through the same plugin object. The _edit
 * flag stops the selection handlers from calling the plugin while the code itself rebinds or sets
 * controls. OK copies the fields back into Settings.Glowne and writes them.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using KajWare.IxvaTo.PluginApiInterface;
using System.IO;

namespace ApiRezOnLine
{
    public partial class btnKonf : Form
    {
        /// <summary>
        /// Plugin instance created by btnTestPlugin_Click; it is null until a matching exported
        /// type is found. The action buttons use it without a null check, relying on Widoczne
        /// keeping them hidden until then.
        /// </summary>
        IPlugin ipi;
        /// <summary>
        /// Starts true, so the selection and value handlers ignore events raised during
        /// InitializeComponent and Load, before any plugin exists. It is set true around
        /// programmatic data binding and value changes so those changes don't trigger plugin calls
        /// or rate-plan reloads.
        /// </summary>
        bool _edit = true;
        private Label label1;
        private Label label2;
        private TextBox tbNazwa;
        private Label label3;
        private TextBox tbDll;
        private Label label4;
        private TextBox tbLogin;
        private Label label5;
        private TextBox tbHaslo;
        private Label label6;
        private TextBox tbURL;
        private Button btnKonfig;
        private Button btnPolacz;
        private Button btnTestPlugin;
        private Button btnOK;
        private Button btnCancel;
        private Button btnSetAllotment;
        private Button btnSetPrice;
        private Button btnGetOrders;
        private Button btnSetOrders;
        private Label lblHotel;
        private ComboBox cbHotelCode;
        private Label lblRate;
        private ComboBox cbRatePlan;
        private Label lblPomInt;
        private Label lblPomStr;
        private TextBox tbPomStr;
        private NumericUpDown nudPomInt;
        private Label lblPolaczono;
        private Button btnGetPrice;
        private Button brnGetRooms;
        private Button btnSetPriceAdnAllotment;
        private Button btnGetAllOrders;
        private LinkLabel linkLabel1;
        private LinkLabel linkLabel2;
        private LinkLabel linkLabel3;

        public btnKonf()
        {
            InitializeComponent();
        }

        private void btnKonf_Load(object sender, EventArgs e)
        {
            // Clears old log entries before anything else runs.
            KajWare.IxvaTo.KWLogs.DeleteLog(30);
            //wczytywanie ustawień
            Settings.Read();

            tbNazwa.Text = Settings.Glowne.nazwa;
            tbDll.Text = Settings.Glowne.dll;
            tbURL.Text = Settings.Glowne.url;
            tbLogin.Text = Settings.Glowne.login;
            tbHaslo.Text = Settings.Glowne.haslo;

            // Setting Text here raises cbHotelCode_TextChanged, which parses the same number back
            // into Settings.Glowne.hotelID.
            cbHotelCode.Text = Settings.Glowne.hotelID.ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Settings.Glowne.nazwa = tbNazwa.Text;
            Settings.Glowne.dll = tbDll.Text;
            Settings.Glowne.url = tbURL.Text;
            Settings.Glowne.login = tbLogin.Text;
            Settings.Glowne.haslo = tbHaslo.Text;

            // A bound list gives the hotel ID through SelectedValue. Otherwise the typed text is
            // parsed. If parsing fails, a message is shown and the previous hotelID is kept, while
            // the rest is still saved.
            if (cbHotelCode.SelectedValue != null)
                Settings.Glowne.hotelID = Convert.ToInt32(cbHotelCode.SelectedValue);
            else if (cbHotelCode.Text != "")
            {
                try
                {
                    Settings.Glowne.hotelID = Convert.ToInt32(cbHotelCode.Text);
                }
                catch (Exception ex) { MessageBox.Show("Błąd: " + ex); }
            }
            // rateID changes only when a rate plan is actually selected, so an unbound or empty
            // list keeps the stored value.
            if (cbRatePlan.SelectedValue != null)
                Settings.Glowne.rateID = cbRatePlan.SelectedValue.ToString();

            //zapisywanie
            Settings.Write();

            DialogResult = DialogResult.OK;
            // A click passes the button as sender. A call from btnKonf_FormClosing passes the form
            // itself, so disposal is skipped there.
            if (sender != this)
                this.Dispose(); 
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Dispose();
        }

        private void btnTestPlugin_Click(object sender, EventArgs e)
        {
            // Hides the action buttons first, so they stay hidden when the file is missing or
            // holds no suitable type.
            Widoczne(false);
            if (!File.Exists(tbDll.Text))
            {
                MessageBox.Show("Plik nie istnieje " + tbDll.Text);
                return;
            }
            Assembly SampleAssembly = Assembly.LoadFrom(tbDll.Text);
            Type[] types = SampleAssembly.GetExportedTypes();

            foreach (Type t in types)
            {
                // Matches the interface by its simple name, through GetInterface(string), rather
                // than by type identity. Each match is instantiated, so with several matching
                // types ipi ends up as the last one.
                Type i = t.GetInterface(typeof(IPlugin).Name);
                if (i == null)
                    continue;
                ipi = (IPlugin)Activator.CreateInstance(t);
                //przydzielenie loginu i hasła
                ipi.User = tbLogin.Text;
                ipi.Password = tbHaslo.Text;
                // An empty URL box takes the plugin's default URL, and a filled one overrides it.
                if (tbURL.Text == "")
                    tbURL.Text = ipi.URL;
                else
                    ipi.URL = tbURL.Text;
                Widoczne(true);
                //przekazanie wartości
                ipi.HotelID = Settings.Glowne.hotelID;
                ipi.ReatePlanID = Settings.Glowne.rateID;

                //Zaznaczenie dostępnych pól
                if (ipi.PomBool2)
                {
                    btnKonfig.Enabled = true;
                }
            }
            // btnKonfig becomes visible only through Widoczne(true), so this message appears
            // exactly when no exported type implements the interface.
            if (!btnKonfig.Visible)
                MessageBox.Show("Błąd wczytanego plugin'u");
        }

        /// <summary>
        /// Shows or hides every plugin action button together. The TextChanged handlers on the DLL,
        /// login, password and URL boxes call it with false, so the plugin must be tested again
        /// after any of them is edited.
        /// </summary>
        private void Widoczne(bool tak)
        {
            btnKonfig.Visible = btnPolacz.Visible = btnSetPriceAdnAllotment.Visible = btnSetAllotment.Visible = btnGetPrice.Visible =
                brnGetRooms.Visible = btnSetPrice.Visible = btnGetOrders.Visible = btnSetOrders.Visible = tak;
        }

        private void btnKonfig_Click(object sender, EventArgs e)
        {
            ipi.ConfigForm();
        }

        private void btnPolacz_Click(object sender, EventArgs e)
        {
            lblPolaczono.Visible = false;
            // On failure the plugin's Error text is shown and nothing else on the form is updated.
            if (ipi.Connect())
                lblPolaczono.Visible = true;
            else
            {
                MessageBox.Show("Nie połączono. Odpowiedz serwera:\r\n" + ipi.Error);
                return;
            }
            if (ipi.VisibleHotelID)
            {
                lblHotel.Visible = cbHotelCode.Visible = true;
                _edit = true;
                // Binding happens with _edit true, so SelectedIndexChanged doesn't fire plugin
                // calls halfway through binding. A nonzero saved ID is then selected by value, and
                // zero is written in as plain text.
                cbHotelCode.DataSource = ipi.GetPropertyList();
                cbHotelCode.DisplayMember = "Name";
                cbHotelCode.ValueMember = "HotelID";
                if (Settings.Glowne.hotelID != 0 && cbHotelCode.DataSource != null)
                    cbHotelCode.SelectedValue = Settings.Glowne.hotelID;
                else
                    cbHotelCode.Text = Settings.Glowne.hotelID.ToString();
                _edit = false;
            }
            else
            {
                // When the plugin hides the hotel list, the saved ID goes into nudPomInt instead.
                // _edit stops nudPomInt_ValueChanged from reloading rate plans. Both branches
                // assign the same number.
                _edit = true;
                if (Settings.Glowne.hotelID != 0 && cbHotelCode.DataSource != null)
                    nudPomInt.Value = Convert.ToInt32(Settings.Glowne.hotelID);
                else
                    nudPomInt.Value = Convert.ToInt32(Settings.Glowne.hotelID.ToString());
                _edit = false;
            }
            if (ipi.VisibleReatePlanID)
            {
                lblRate.Visible = cbRatePlan.Visible = true;

                // Runs the hotel handler directly, with _edit now false, to load rate plans for
                // the current hotel.
                cbHotelCode_SelectedIndexChanged(null, null);
                if (!ipi.VisibleHotelID)
                {
                    lblRate.Visible = cbRatePlan.Visible = false;
                    if (!ipi.VisibleReatePlanID)
                        return;
                    DataTable dt = ipi.GetRatePlans();
                    // Shows the raw rate-plan table before the null check.
                    TestForm.Show(dt);
                    if (dt == null)
                    {
                        MessageBox.Show("Błąd pobrania 'GetRatePlans'\r\n" + ipi.Error);
                        return;
                    }
                    lblRate.Visible = cbRatePlan.Visible = ipi.VisibleReatePlanID;
                    if (ipi.VisibleReatePlanID)
                    {
                        _edit = true;
                        cbRatePlan.DataSource = dt;
                        cbRatePlan.DisplayMember = "RateName";
                        cbRatePlan.ValueMember = "RatePlanID";
                        _edit = false;
                    }
                    if (cbRatePlan.SelectedValue != null)
                        ipi.ReatePlanID = cbRatePlan.SelectedValue.ToString();
                    lblRate.Visible = cbRatePlan.Visible = true;
                }
                // A stored "0" means no saved rate plan. Otherwise the saved ID is tried. If it
                // isn't in the list, SelectedValue becomes null and the earlier selection is put
                // back. For example, a saved "7" missing from the list restores the previously
                // selected plan.
                if (Settings.Glowne.rateID != "0")
                {
                    var zpr = cbRatePlan.SelectedValue;
                    cbRatePlan.SelectedValue = Settings.Glowne.rateID;
                    if (cbRatePlan.SelectedValue == null && zpr != null)
                        cbRatePlan.SelectedValue = zpr;
                }
            }
            // The plugin names its optional number and text fields. An empty name hides that
            // field.
            if (ipi.NazwaPomInt1 != "")
            {
                lblPomInt.Text = ipi.NazwaPomInt1;
                lblPomInt.Visible = nudPomInt.Visible = true;
            }
            else
                lblPomInt.Visible = nudPomInt.Visible = false;
            if (ipi.NazwaPomStr1 != "")
            {
                lblPomStr.Text = ipi.NazwaPomStr1;
                lblPomStr.Visible = tbPomStr.Visible = true;
            }
            else
                lblPomStr.Visible = tbPomStr.Visible = false;

        }

        private void btnSetAllotment_Click(object sender, EventArgs e)
        {
            SetAllotmentForm saf = new SetAllotmentForm(ipi);
            saf.ShowDialog();
        }

        private void btnSetPrice_Click(object sender, EventArgs e)
        {
            SetPriceForm spf = new SetPriceForm(ipi);
            spf.ShowDialog();
        }

        private void btnGetOrders_Click(object sender, EventArgs e)
        {
            // The GetOrders flag is set before fetching. A null DataSet means failure, and the
            // plugin's Error text is shown.
            ipi.GetOrders = true;
            DataSet ds = ipi.GetOrder();
            if (ds == null)
            {
                MessageBox.Show(ipi.Error);
                return;
            }
            else
            {
                OrdersForm of = new OrdersForm(ds);
                of.ShowDialog();
            }
        }

        private void btnSetOrders_Click(object sender, EventArgs e)
        {
            SetOrdersForm sof = new SetOrdersForm(ipi);
            sof.ShowDialog();
        }

        private void cbHotelCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex -1 means the text isn't a list item, so the plugin's HotelID is left
            // as it is.
            if (_edit)
                return;
            if (cbHotelCode.SelectedIndex != -1)
                ipi.HotelID = Convert.ToInt32(cbHotelCode.SelectedValue);
            // The rate-plan controls are hidden before fetching and stay hidden when the fetch
            // fails.
            lblRate.Visible = cbRatePlan.Visible = false;
            if (!ipi.VisibleReatePlanID)
                return;
            DataTable dt = ipi.GetRatePlans();
            if (dt == null)
            {
                MessageBox.Show("Błąd pobrania 'GetRatePlans'\r\n" + ipi.Error);
                return;
            }
            lblRate.Visible = cbRatePlan.Visible = ipi.VisibleReatePlanID;
            if (ipi.VisibleReatePlanID)
            {
                // Binding under _edit keeps cbRatePlan_SelectedIndexChanged silent. The plan
                // selected after binding is then passed to the plugin explicitly.
                _edit = true;
                cbRatePlan.DataSource = dt;
                cbRatePlan.DisplayMember = "RateName";
                cbRatePlan.ValueMember = "RatePlanID";
                _edit = false;
            }
            if (cbRatePlan.SelectedValue != null)
                ipi.ReatePlanID = cbRatePlan.SelectedValue.ToString();
            lblRate.Visible = cbRatePlan.Visible = true;
        }

        private void cbRatePlan_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores changes made during binding, and an empty selection.
            if (_edit || cbRatePlan.SelectedValue == null)
                return;
            ipi.ReatePlanID = cbRatePlan.SelectedValue.ToString();
        }

        private void btnGetPrice_Click(object sender, EventArgs e)
        {
            GetPriceForm gpf = new GetPriceForm(ipi);
            gpf.ShowDialog();
        }

        private void brnGetRooms_Click(object sender, EventArgs e)
        {
            // A null table means the fetch failed.
            DataTable ds = ipi.GetRoomTypes();
            if (ds == null)
            {
                MessageBox.Show(ipi.Error);
                return;
            }
            else
            {
                RatesInfoForm rif = new RatesInfoForm(ds);
                rif.ShowDialog();
            }
        }

        private void tbDll_TextChanged_1(object sender, EventArgs e)
        {
            Widoczne(false);
        }

        private void btnSetPriceAdnAllotment_Click(object sender, EventArgs e)
        {
            SetPriceAndAllotmentForm spaaf = new SetPriceAndAllotmentForm(ipi);
            spaaf.ShowDialog();
        }

        /// <summary>
        /// Fills the login and password boxes with fixed values. That also hides the action buttons
        /// through their TextChanged handlers.
        /// </summary>
        private void label4_Click(object sender, EventArgs e)
        {
            tbLogin.Text = "tester@test.example";
            tbHaslo.Text = "<password>";
        }

        private void cbHotelCode_TextChanged(object sender, EventArgs e)
        {
            // Handles text typed in, or set by code, that matches no list item. This handler isn't
            // guarded by _edit. For example, "12" stores 12 in Settings and, once a plugin exists,
            // in ipi.HotelID, while "12a" shows the exception message and changes nothing.
            if (cbHotelCode.Text != "" && cbHotelCode.SelectedIndex == -1)
            {
                try
                {
                    Settings.Glowne.hotelID = Convert.ToInt32(cbHotelCode.Text);
                    if (ipi != null)
                        ipi.HotelID = Convert.ToInt32(cbHotelCode.Text);
                }
                catch (Exception ex) { MessageBox.Show("Błąd: " + ex); }
            }
        }

        private void nudPomInt_ValueChanged(object sender, EventArgs e)
        {
            if (_edit)
                return;
            // The number becomes the hotel ID. It is mirrored into cbHotelCode.Text, whose
            // TextChanged handler also stores it in Settings when no list item is selected. For
            // example, 42 sets ipi.HotelID to 42 and the combo text to "42".
            ipi.HotelID = Convert.ToInt32(nudPomInt.Value);
            _edit = true;
            cbHotelCode.Text = Convert.ToInt32(nudPomInt.Value).ToString();
            _edit = false;
            lblRate.Visible = cbRatePlan.Visible = false;
            if (!ipi.VisibleReatePlanID)
                return;
            DataTable dt = ipi.GetRatePlans();
            if (dt == null)
            {
                MessageBox.Show("Błąd pobrania 'GetRatePlans'\r\n" + ipi.Error);
                return;
            }
            lblRate.Visible = cbRatePlan.Visible = ipi.VisibleReatePlanID;
            if (ipi.VisibleReatePlanID)
            {
                _edit = true;
                cbRatePlan.DataSource = dt;
                cbRatePlan.DisplayMember = "RateName";
                cbRatePlan.ValueMember = "RatePlanID";
                _edit = false;
            }
            if (cbRatePlan.SelectedValue != null)
                ipi.ReatePlanID = cbRatePlan.SelectedValue.ToString();
            lblRate.Visible = cbRatePlan.Visible = true;
        }

        private void btnGetAllOrders_Click(object sender, EventArgs e)
        {
            // Same flow as btnGetOrders_Click, but fetching every order through GetAllOrders.
            ipi.GetOrders = true;
            DataSet ds = ipi.GetAllOrders();
            if (ds == null)
            {
                MessageBox.Show(ipi.Error);
                return;
            }
            else
            {
                OrdersForm of = new OrdersForm(ds);
                of.ShowDialog();
            }
        }

        /// <summary>
        /// Fills a preset name, DLL and URL and clears the credentials. Changing the DLL box hides
        /// the action buttons until the plugin is tested again.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            tbNazwa.Text = "ProfitRoom";
            tbDll.Text = "PluginProfit2.dll";
            tbURL.Text = "https://api.profitroom.pl/";
            tbLogin.Text = tbHaslo.Text = "";
            
        }

        /// <summary>
        /// Preset with an empty URL, so Test Plugin takes the plugin's own default URL.
        /// </summary>
        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            tbNazwa.Text = "RaltaRel";
            tbDll.Text = "PluginRaltaRel.dll";
            tbURL.Text = "";
            tbLogin.Text = tbHaslo.Text = "";
        }

        /// <summary>
        /// Preset with an empty URL, so Test Plugin takes the plugin's own default URL.
        /// </summary>
        private void linkLabel3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            tbNazwa.Text = "Booking.com";
            tbDll.Text = "PluginBookingCom.dll";
            tbURL.Text = "";
            tbLogin.Text = tbHaslo.Text = "";
        }

        /// <summary>
        /// Choosing Yes runs the whole OK path, including Settings.Write, and leaves disposal to
        /// the closing itself.
        /// </summary>
        private void btnKonf_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Answering No closes without saving. The close is never cancelled, because e.Cancel
            // isn't set.
            if (MessageBox.Show("Save the current settings?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                btnOK_Click(sender,e);
        }
    }
}
