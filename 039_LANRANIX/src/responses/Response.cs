/*
 * Base for parsed terminal messages. Subclasses fill the id, text and parameters, and override
 * DoWork to act on the model, which must be assigned before DoWork for subclasses that use it.
 */
using System.Windows.Forms;
using System.Collections.Generic;


namespace LANRANIX.responses
{
    public abstract class Response
    {
        public SaleFormViewModel model { get; set; }

        public string message_id = "";
        public string message = "";
        public List<string> parameters = new List<string>();

        virtual public void DoWork() { }
    }
}
