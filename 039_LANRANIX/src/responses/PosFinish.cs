/*
 * Interprets the terminal's final transaction message and closes the model with its outcome. The
 * constructor reads the card read type and the authorisation code. DoWork turns them into
 * model.result, adding a text for known refusal codes before closing. If a field is missing or
 * unparsable, result stays null, and DoWork treats that the same as failure.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;


namespace LANRANIX.responses
{
    public class PosFinish : Response
    {
        public bool? result = null;
        public int card_read_type = -1;
        public string authorisation_result = "";

        public PosFinish(List<string> p)
        {
            parameters = p;
            message_id = "2810000";
            
            this.ParamsToAttributes();
        }

        public void ParamsToAttributes()
        {
            if (this.parameters.Count > 0)
            {
                try
                {
                    card_read_type = int.Parse(this.parameters[3]);
                    authorisation_result = this.parameters[4];
                                       
                    // Success needs a card read type of 3 or less, or 9, together with code 0000
                    // or 4401. For example, type 2 with 1000 fails, and so does type 5 with 0000.
                    if ((card_read_type <= 3 || card_read_type == 9) && (authorisation_result == "0000" || authorisation_result == "4401" ))
                        result = true;
                    else
                        result = false;
                }
                catch { }
            }
        }

        override public void DoWork()
        {
            base.DoWork();

            // Result
            if (result == true)
                model.result = true;
            else
            {
                // Codes without a case leave the model's comments unchanged. Code 4401 reaches
                // this switch only when the card read type failed the success test.
                switch (authorisation_result)
                {
                    case "1000": model.Comments = "Refusal"; break;
                    case "4400": model.Comments = "Original transaction not found"; break;
                    case "4401": model.Comments = "Original transaction settled"; break;
                    case "4402": model.Comments = "Original transaction not approved"; break;
                    case "4403": model.Comments = "Type or amount of original transaction and reversal do not match"; break;
                    case "4600": model.Comments = "Preauthorization was not found"; break;
                    case "4601": model.Comments = "The available preauthorization amount is too small"; break;
                }

                model.result = false;
            }

            model.Close();
        }
    }
}
