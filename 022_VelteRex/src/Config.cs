using System.Collections.Generic;

namespace VelteRex
{
    /// <summary>
    /// Encoder settings kept in BeTech.xml: hotel password, COM port, reader type and card
    /// sector. OK writes the boxes back into the dictionary it was given.
    /// </summary>
    public class Config : DalsaRix.SettingsForm
    {
        public Config(Dictionary<string, string> settings)
            : base(settings, "BeTech", "password", "port", "reader", "sector")
        {
        }
    }
}
