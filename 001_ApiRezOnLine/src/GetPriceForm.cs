using System;
using System.Windows.Forms;
using KajWare.IxvaTo.PluginApiInterface;

namespace ApiRezOnLine
{
    /// <summary>Shows the prices and allotments the channel holds for a room type and date range.</summary>
    public class GetPriceForm : PluginDialog
    {
        TextBox tbRoomType;
        DateTimePicker dtpFrom, dtpTill;

        public GetPriceForm(IPlugin ipi) : base(ipi, "Pobierz ceny i allotment")
        {
            tbRoomType = Pole("Typ pokoju", new TextBox());
            dtpFrom = Data("Od");
            dtpTill = Data("Do");
            Przycisk("Pobierz", btnOK_Click, true);
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            Wynik(ipi.GetPriceAndAllotment(tbRoomType.Text, ipi.ReatePlanID, dtpFrom.Value.Date, dtpTill.Value.Date));
        }
    }
}
