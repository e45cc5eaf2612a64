using System.Collections.Generic;

namespace TalvaRix
{
    /// <summary>
    /// Encoder settings kept in Orbit.xml: lock type (CLockType number), system (authorization)
    /// code, sub-room and cleaning flags. OK writes the boxes back into the dictionary it was
    /// given.
    /// </summary>
    public class OptionsForm : DalsaRix.SettingsForm
    {
        public OptionsForm(Dictionary<string, string> config)
            : base(config, "Orbit", "LockType", "SystemID", "SubRoom", "Cleaning")
        {
        }
    }
}
