/*
 * Edits the serial-port and door settings. The stored values are read when the form is built,
 * copied into the controls on Load, and copied back and saved by Zapisz; Anuluj closes without
 * saving. Parity, stop bits and handshake are stored as positions in the Enum.GetNames lists, not
 * as text.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace NorveTo
{
    public partial class OptionsForm : Form
    {
        Settings settings = new Settings();

        public OptionsForm()
        {
            InitializeComponent();
            settings.Read();
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            Close();
        }

        private void OptionsForm_Load(object sender, EventArgs e)
        {
            int selected = 0;

            // If the stored port is not present, the first listed port is selected. With no ports
            // the box stays unselected, and an empty port name is saved.
            var s = SerialPort.GetPortNames();
            for (int i = 0; i < s.Length; i++)
            {
                string port = s[i];
                cbPort.Items.Add(port);
                if(port==settings.PortName)
                    selected = i;
            }

            if (s.Length > 0)
                cbPort.SelectedIndex = selected;

            // The trailing 0 ends the loop. A stored rate that is not in the list falls back to
            // index 0, which is 100.
            int[] bits = { 100, 300, 600, 1200, 2400, 4800, 9600, 14400, 19200, 38400, 56000, 57600, 115200, 128000, 256000, 0 };
            selected = 0;
            for (int i = 0; bits[i] != 0; i++)
            {
                cbPredkosc.Items.Add(bits[i].ToString());
                if (bits[i] == settings.BaudRate)
                    selected = i;
            }
            cbPredkosc.SelectedIndex = selected;

            cbBit.Items.Add("5");
            cbBit.Items.Add("6");
            cbBit.Items.Add("7");
            cbBit.Items.Add("8");
            // The list starts at 5 bits, so the index is the bit count minus 5; for example 8 bits
            // gives index 3.
            if (settings.DataBits > 4)
                cbBit.SelectedIndex = settings.DataBits - 5;
            else cbBit.SelectedIndex = 0;

            foreach(string par in Enum.GetNames(typeof(Parity)))
                cbParzystosc.Items.Add(par);
            // Indexes 0 to 4 are valid here; a stored value outside that range makes this
            // assignment throw.
            cbParzystosc.SelectedIndex = settings.Parity;
            
            foreach (string par in Enum.GetNames(typeof(StopBits)))
                cbStopu.Items.Add(par);
            cbStopu.SelectedIndex = settings.StopBits;

            foreach (string par in Enum.GetNames(typeof(Handshake)))
                cbHandshake.Items.Add(par);
            cbHandshake.SelectedIndex = settings.Handshake;
            cbLogs.Checked = settings.Logs;
            tbPublicDoor.Text = settings.PublicDoors;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            FormToSettings();
            settings.Save();
            Close();
        }

        private void FormToSettings()
        {
            settings.PortName = cbPort.Text;
            // The rate and bit lists hold only numeric text, so these parses succeed whenever an
            // item is selected.
            settings.BaudRate = int.Parse(cbPredkosc.Text);
            settings.Parity = cbParzystosc.SelectedIndex;
            settings.DataBits = int.Parse(cbBit.Text);
            settings.StopBits = cbStopu.SelectedIndex;
            settings.Handshake = cbHandshake.SelectedIndex;
            settings.Logs = cbLogs.Checked;
            // The form does not show the timeouts, and they are always saved as 15000.
            settings.ReadTimeout = 15000;
            settings.WriteTimeout = 15000;
            settings.PublicDoors = tbPublicDoor.Text;
        }
    }
}
