using System.Collections.Generic;

namespace SyveRel
{
    /// <summary>
    /// Settings kept in Tayama4.xml: the system ID the cards are written for (three or more
    /// characters, or a hex byte). OK writes the box back into the dictionary it was given.
    /// </summary>
    public class Config : DalsaRix.SettingsForm
    {
        public Config(Dictionary<string, string> config)
            : base(config, "Tayama", "systemID")
        {
        }
    }
}
