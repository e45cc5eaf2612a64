using System.Windows.Forms;
using System.ComponentModel;

namespace System.Windows.Forms
{
    /// <summary>
    /// Combo box that completes typed text from its items and, when AllowTypeAllSymbols is false,
    /// drops keystrokes that would leave a prefix matching no item.
    /// </summary>
    public class LookupComboBox : ComboBox
    {
        private bool isTextCorrect;
        private bool allowTypeAllSymbols = true;

        public LookupComboBox()
        {
        }

        [System.ComponentModel.Browsable(true)]
        public bool AllowTypeAllSymbols
        {
            get
            {
                return allowTypeAllSymbols;
            }
            set
            {
                allowTypeAllSymbols = value;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!allowTypeAllSymbols)
            {
                // Reset on every key press so a stale true from an earlier key cannot let OnKeyUp
                // complete text after a rejected key.
                isTextCorrect = false;

                // Check if the pressed key is not a control key (like backspace, enter, etc.)
                if (!char.IsControl(e.KeyChar))
                {
                    // This is how the resulting string will look like after
                    // the key is processed and added to the textbox content
                    string match = this.Text.Substring(0, this.SelectionStart) + e.KeyChar;

                    // See if the autoCompleteBox contains such a string
                    int index = this.FindString(match);
                    if (index > -1)
                    {
                        isTextCorrect = true;
                    }
                    // if it doesn't contain the string then suppress the key press event
                    else
                    {
                        // Marking the key handled keeps the character out of the text, so the
                        // typed prefix always matches some item.
                        e.Handled = true;
                        return;
                    }
                }
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Navigation and editing keys return early, otherwise Backspace would immediately
            // re-complete the text just deleted.
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Left ||
                e.KeyCode == Keys.Right || e.KeyCode == Keys.Up ||
                e.KeyCode == Keys.Down || e.KeyCode == Keys.Delete ||
                e.KeyCode == Keys.Prior || e.KeyCode == Keys.Next ||
                e.KeyCode == Keys.Home || e.KeyCode == Keys.End ||
                e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.Tab ||
                e.KeyCode == Keys.Menu)
            {
                base.OnKeyUp(e);
                return;
            }

            int index;
            // Only the text before the caret is matched, since the completed tail after it is
            // still selected and will be replaced by typing.
            string inputStr = this.Text.Substring(0, this.SelectionStart);
            index = this.FindString(inputStr);

            if (index > -1)
            {
                // If allowTypeAllSymbols is set to false,
                // isTextCorrect variable must be true before
                // finding and replacing the text
                if((!allowTypeAllSymbols && isTextCorrect) ||
                    allowTypeAllSymbols)
                {
                    string selectedText;

                    // If the autocomplete combobox is bound to some data
                    if (this.DataSource != null && this.DisplayMember != "")
                    {
                        // With a data source, items are assumed to be DataRowView rows; other
                        // bound item types would make this cast throw.
                        selectedText = ((System.Data.DataRowView)this.Items[index])[this.DisplayMember].ToString();
                    }
                    // In other case it is expected that the values 
                    // is the combobox item collection are strings
                    else
                    {
                        selectedText = this.Items[index].ToString();
                    }

                    // Must set the SelectedIndex property so that DataRowView knows
                    // what item in the autocomplete combobox we have selected and 
                    // it can do necessary operations
                    this.SelectedIndex = index;
                    // Setting Text resets the selection, which is why the caret and highlight are
                    // set again afterwards.
                    this.Text = selectedText;

                    // Select the text that has been automatically completed
                    this.SelectionStart = inputStr.Length;
                    // Highlights from the end of the typed prefix so the next keystroke overwrites
                    // the completed part.
                    this.SelectionLength = selectedText.Length;
                }
            }
            base.OnKeyUp(e);
        }
    }
}
