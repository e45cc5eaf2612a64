using System.Collections.Generic;

namespace LanlaNix
{
    /// <summary>
    /// Encoder settings kept in Cyvonix.xml: hotel password, COM port, reader type, card sector,
    /// guest serial, card number and public doors ("1;3"). OK writes the boxes back into the
    /// dictionary it was given.
    /// </summary>
    public class OptionsForm : DalsaRix.SettingsForm
    {
        public OptionsForm(Dictionary<string, string> config)
            : base(config, "Cyvonix", "password", "port", "reader", "sector", "guestSN", "cardNo", "publicDoor")
        {
        }
    }
}
