/*
 * Built on PluginDialog's layout helpers: the fields stack in the order they are added, and the
 * button gets no table view. A click passes the text, both dates cut to midnight and the
 * whole-number count to ipi.SetAllotment, then shows OK or the plug-in's error.
 */
using System;
using System.Windows.Forms;
using KajWare.IxvaTo.PluginApiInterface;

namespace ApiRezOnLine
{
    /// <summary>Sends the allotment of a room type for a date range (the plug-in's current rate plan).</summary>
    public class SetAllotmentForm : PluginDialog
    {
        TextBox tbRoomType;
        DateTimePicker dtpFrom, dtpTill;
        NumericUpDown nudAvailable;

        public SetAllotmentForm(IPlugin ipi) : base(ipi, "Ustaw allotment")
        {
            tbRoomType = Pole("Typ pokoju", new TextBox());
            dtpFrom = Data("Od");
            dtpTill = Data("Do");
            // Zero decimals keeps the value whole, so the int cast drops nothing; Liczba caps it
            // at 1,000,000.
            nudAvailable = Liczba("Dostępnych", 0);
            Przycisk("Wyślij", btnOK_Click, false);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            Wynik(ipi.SetAllotment(tbRoomType.Text, ipi.ReatePlanID, dtpFrom.Value.Date, dtpTill.Value.Date, (int)nudAvailable.Value));
        }
    }
}
