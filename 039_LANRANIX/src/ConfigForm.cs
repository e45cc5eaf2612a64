/*
 * Edits the terminal's connection settings in a fixed dialog. The constructor reads Settings once,
 * fills each control from it and lays the rows out through AddRow; nothing is written until OK.
 * OkClick copies every control back, parses the two numbers, saves and sets DialogResult to OK,
 * which closes the dialog when it is shown modally.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LANRANIX
{
	/// <summary>
	/// Terminal settings: the medium, the serial port or the terminal's address, and logging;
	/// OK saves them to LanranixSettings.xml.
	/// </summary>
	public class ConfigForm : Form
	{
		private Settings settings = new Settings ();
		private ComboBox medium = new ComboBox ();
		private TextBox portName = new TextBox ();
		private TextBox baudRate = new TextBox ();
		private TextBox ipAddress = new TextBox ();
		private TextBox tcpPort = new TextBox ();
		private CheckBox logs = new CheckBox ();
		private Button okButton = new Button ();

		public ConfigForm()
		{
			settings.Read ();
			Text = "Terminal settings";
			ClientSize = new Size (300, 230);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			medium.DropDownStyle = ComboBoxStyle.DropDownList;
			medium.Items.AddRange (new object[]{ "RS-232", "TCP" });
			// Any stored Medium other than exactly "TCP" shows as RS-232, so the list always has a
			// selection.
			medium.SelectedItem = settings.Medium == "TCP" ? "TCP" : "RS-232";
			portName.Text = settings.PortName;
			baudRate.Text = settings.BaudRate.ToString ();
			ipAddress.Text = settings.IPAddress;
			tcpPort.Text = settings.TCPPort.ToString ();
			logs.Text = "Logs";
			logs.Checked = settings.Logs;
			AddRow (0, "Medium", medium);
			AddRow (1, "Port", portName);
			AddRow (2, "Baud rate", baudRate);
			AddRow (3, "IP address", ipAddress);
			AddRow (4, "TCP port", tcpPort);
			AddRow (5, "", logs);
			okButton.Text = "OK";
			okButton.SetBounds (200, 190, 90, 28);
			okButton.Click += OkClick;
			Controls.Add (okButton);
			AcceptButton = okButton;
		}

		/// <summary>
		/// Rows are 30 pixels apart; row 3 puts its label at top 102 and its control at 100, the
		/// label sitting 2 pixels lower to line up with the text.
		/// </summary>
		private void AddRow(int row, string caption, Control control)
		{
			Label label = new Label ();
			label.Text = caption;
			label.SetBounds (10, 12 + row * 30, 90, 20);
			control.SetBounds (110, 10 + row * 30, 180, 22);
			Controls.Add (label);
			Controls.Add (control);
		}

		private void OkClick(object sender, EventArgs e)
		{
			settings.Medium = (string)medium.SelectedItem;
			settings.PortName = portName.Text;
			// int.Parse throws FormatException on text such as "9600a", so the handler stops
			// before Save and nothing is written.
			settings.BaudRate = int.Parse (baudRate.Text);
			settings.IPAddress = ipAddress.Text;
			settings.TCPPort = int.Parse (tcpPort.Text);
			settings.Logs = logs.Checked;
			settings.Save ();
			DialogResult = DialogResult.OK;
		}
	}
}
