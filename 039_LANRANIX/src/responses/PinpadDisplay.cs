/*
 * Parses a pinpad display message and, in DoWork, passes its text and keyboard options to the
 * model and commits. Parsing runs in the constructor and reads indexes 3, 5 and 6. A missing or
 * non-numeric field ends parsing silently: fields already read keep their values, and the rest
 * keep their defaults.
 */
using System.Windows.Forms;
using System.Collections.Generic;


namespace LANRANIX.responses
{
    public class PinpadDisplay : Response
    {
        public int keyboard_options = -1;
        public int time_out = 0;

        public PinpadDisplay(List<string> p)
        {
            parameters = p;
            message_id = "2820010";

            this.ParamsToAttributes();
        }

        public void ParamsToAttributes()
        {
            if (this.parameters.Count > 0)
            {
                try
                {
                    message = this.parameters[3];
                    keyboard_options = int.Parse(this.parameters[5]);
                    time_out = int.Parse(this.parameters[6]);
                }
                catch { }
            }
        }

        override public void DoWork()
        {
            base.DoWork();

            model.Comments = message;
            model.keyboard_options = keyboard_options;
            model.Commit();
        }
    }
}
