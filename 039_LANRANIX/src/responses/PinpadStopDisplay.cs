/*
 * Ends a pinpad display. DoWork clears the model's text and keyboard options, zeroes the timer
 * value, sets StartTimer and commits; the parameters are not read.
 */
using System.Windows.Forms;
using System.Collections.Generic;


namespace LANRANIX.responses
{
    public class PinpadStopDisplay : Response
    {

        public PinpadStopDisplay(List<string> p)
        {
            parameters = p;
            message_id = "2820110";
        }

        override public void DoWork()
        {
            base.DoWork();

            model.Comments = "";
            model.keyboard_options = -1;
            model.timer_value = 0;
            model.StartTimer = true;
            model.Commit();
        }
    }
}
