/*
 * Gathers order IDs in a multi-line box and sends them to ipi.SetOrders in one call; the label
 * then shows OK or the plug-in's error.
 */
using System;
using System.Windows.Forms;
using KajWare.IxvaTo.PluginApiInterface;

namespace ApiRezOnLine
{
    /// <summary>Confirms downloaded orders: their OrderIDs, one a line (or separated by commas).</summary>
    public class SetOrdersForm : PluginDialog
    {
        TextBox tbOrderIDs;

        public SetOrdersForm(IPlugin ipi) : base(ipi, "Potwierdź rezerwacje")
        {
            tbOrderIDs = Pole("OrderID", new TextBox { Multiline = true });
            tbOrderIDs.Height = 80;
            // These two empty rows only move PluginDialog's layout cursor, which Pole advanced by
            // 28 pixels for the 80-pixel box, so the button lands below the box rather than over
            // it.
            Pole("", new Label());
            Pole("", new Label());
            Przycisk("Potwierdź", btnOK_Click, false);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // CR, LF, comma and semicolon all separate IDs, and empty entries are dropped, so
            // "12\r\n13,,14" sends 12, 13 and 14; an empty box sends an empty array.
            Wynik(ipi.SetOrders(tbOrderIDs.Text.Split(new[] { '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries)));
        }
    }
}
