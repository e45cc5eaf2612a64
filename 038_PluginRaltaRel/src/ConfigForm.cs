using System.Windows.Forms;

namespace PluginRaltaRel
{
    /// <summary>The plug-in's settings window that the host opens through ConfigForm(); it has nothing to set.</summary>
    public class ConfigForm : Form
    {
        public ConfigForm()
        {
            Text = "RaltaRel API";
        }
    }
}
