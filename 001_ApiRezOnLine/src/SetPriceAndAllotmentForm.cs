/*
 * Collects room type, date range, price and count through PluginDialog's helpers and sends them
 * with the plug-in's current ReatePlanID. The click handler picks between the plug-in's two
 * SetPriceAndAllotment overloads and then shows OK or the plug-in's error.
 */
using System;
using System.Windows.Forms;
using KajWare.IxvaTo.PluginApiInterface;

namespace ApiRezOnLine
{
    /// <summary>
    /// Sends price and allotment of a room type for a date range; a plug-in with MultiSet gets
    /// them as a PriceAndAllot list.
    /// </summary>
    public class SetPriceAndAllotmentForm : PluginDialog
    {
        TextBox tbRoomType;
        DateTimePicker dtpFrom, dtpTill;
        NumericUpDown nudPrice, nudAvailable;

        public SetPriceAndAllotmentForm(IPlugin ipi) : base(ipi, "Ustaw cenę i allotment")
        {
            tbRoomType = Pole("Typ pokoju", new TextBox());
            dtpFrom = Data("Od");
            dtpTill = Data("Do");
            nudPrice = Liczba("Cena", 2);
            nudAvailable = Liczba("Dostępnych", 0);
            Przycisk("Wyślij", btnOK_Click, false);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            // Both branches carry the same values and dates cut to midnight; the list form just
            // wraps them in a single PriceAndAllot entry. The price keeps its two decimals as a
            // decimal, and the count is cast to int.
            if (ipi.MultiSet)
                Wynik(ipi.SetPriceAndAllotment(new[] { new PriceAndAllot { roomType = tbRoomType.Text, reatePlanID = ipi.ReatePlanID,
                    dtFrom = dtpFrom.Value.Date, dtTill = dtpTill.Value.Date, price = nudPrice.Value, available = (int)nudAvailable.Value } }));
            else
                Wynik(ipi.SetPriceAndAllotment(tbRoomType.Text, ipi.ReatePlanID, dtpFrom.Value.Date, dtpTill.Value.Date, nudPrice.Value, (int)nudAvailable.Value));
        }
    }
}
