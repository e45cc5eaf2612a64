/*
 * Reads the terminal id from a hello reply, and DoWork stores it in the static
 * USBControler.Terminal_id without touching the model. The id comes from index 4 when parameter 1
 * is "0", or else from index 5 when parameter 2 is "0". Otherwise, or when the list is too short,
 * it stays empty.
 */
using System.Windows.Forms;
using System.Collections.Generic;


namespace LANRANIX.responses
{
    public class PosHello : Response
    {
        private string terminal_id = "";

        public PosHello(List<string> p)
        {
            parameters = p;
            message_id = "2840000";
            
            this.ParamsToAttributes();
        }

        public void ParamsToAttributes()
        {
            if (this.parameters.Count > 0)
            {
                try
                {
                    if (this.parameters[1] == "0")
                    {
                        terminal_id = this.parameters[4];
                    }
                    else if (this.parameters[2] == "0")
                    {
                        terminal_id = this.parameters[5];
                    }

                }
                catch { }
            }
        }

        override public void DoWork()
        {
             USBControler.Terminal_id = terminal_id;
        }
    }
}
