using System.Windows.Forms;

namespace PluginWuBook
{
    /// <summary>
    /// The plug-in's own settings window. The plug-in keeps no settings of its own (the host sets
    /// them through IPlugin), so it names the channel and closes.
    /// </summary>
    public class ConfigForm : Form
    {
        public ConfigForm()
        {
            Label lblInfo = new Label { Text = "WuBook API", AutoSize = true, Left = 12, Top = 12 };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 12, Top = 40 };
            Text = "WuBook API";
            ClientSize = new System.Drawing.Size(240, 75);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(lblInfo);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
        }
    }
}
