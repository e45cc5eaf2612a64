using System;
using System.Windows.Forms;
using KajWare.IxvaTo.PluginApiInterface;

namespace ApiRezOnLine
{
    /// <summary>Sends the price of a room type for a date range (the plug-in's current rate plan).</summary>
    public class SetPriceForm : PluginDialog
    {
        TextBox tbRoomType;
        DateTimePicker dtpFrom, dtpTill;
        NumericUpDown nudPrice;

        public SetPriceForm(IPlugin ipi) : base(ipi, "Ustaw cenę")
        {
            tbRoomType = Pole("Typ pokoju", new TextBox());
            dtpFrom = Data("Od");
            dtpTill = Data("Do");
            nudPrice = Liczba("Cena", 2);
            Przycisk("Wyślij", btnOK_Click, false);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            Wynik(ipi.SetPrice(tbRoomType.Text, ipi.ReatePlanID, dtpFrom.Value.Date, dtpTill.Value.Date, nudPrice.Value));
        }
    }
}
