/*
 * Handles a wait notice from the terminal. The constructor reads a timeout from parameter index 2,
 * and DoWork gives it to the model as the timer value, sets StartTimer and commits. When that
 * field is missing or non-numeric, the timeout stays 0.
 */
using System.Windows.Forms;
using System.Collections.Generic;


namespace LANRANIX.responses
{
    public class PinpadWait : Response
    {
        public int time_out = 0;

        public PinpadWait(List<string> p)
        {
            parameters = p;
            message_id = "2830110";
            message = "Oczekiwanie na odpowiedź terminala...";
            
            this.ParamsToAttributes();
        }

        public void ParamsToAttributes()
        {
            if (this.parameters.Count > 0)
            {
                try
                {
                    time_out = int.Parse(this.parameters[2]);
                }
                catch { }
            }
        }

        override public void DoWork()
        {
            base.DoWork();

            model.timer_value = time_out;
            model.StartTimer = true;
            model.Commit();
        }
    }
}
