/*
 * Handles a terminal error message. DoWork ignores the parameters, puts a fixed retry prompt in
 * the model's comments, resets the timer value and keyboard options, sets StartTimer and commits.
 */
using System.Windows.Forms;
using System.Collections.Generic;


namespace LANRANIX.responses
{
    public class PosError : Response
    {
        public PosError(List<string> p)
        {
            parameters = p;
            message_id = "2830010";
        }

        override public void DoWork()
        {
            base.DoWork();

            model.Comments = "Błąd komunikacji z terminalem - spróbuj ponownie";
            model.timer_value = 0;
            model.keyboard_options = -1;
            model.StartTimer = true;
            model.Commit();
        }
    }
}
