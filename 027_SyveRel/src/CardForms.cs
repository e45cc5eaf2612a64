/*
 * Gives the service-card dialogs one layout and one programming flow. A derived form adds its rows
 * through Add or AddByte, then calls AddButtons last with a function that calls the controller.
 * The Programuj click runs that function and shows either success or the error name. Date and Time
 * pack picker values into the byte arrays the controller methods take.
 */
using System;
using System.Windows.Forms;
using DalsaRix;

namespace SyveRel
{
    /// <summary>
    /// Shared layout of the service-card dialogs: labelled byte fields, a "Programuj" button that
    /// writes the card through the selected controller and reports the library's result, and
    /// "Zamknij".
    /// </summary>
    public class CardForm : Form
    {
        protected TayamaLockController controller;
        /// <summary>
        /// Row counter shared by Add and AddButtons; it only grows, so rows appear in the order
        /// they are added.
        /// </summary>
        private int rows;

        protected CardForm(ALNOVIAZamek selected, string title)
        {
            controller = selected as TayamaLockController;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Width = 300;
        }

        protected T Add<T>(string label, T control) where T : Control
        {
            // Row n puts the label at 13 + 26n and its control three pixels higher at 10 + 26n, so
            // the third row (n = 2) has label top 65 and control top 62.
            Controls.Add(new Label { Text = label, Left = 10, Top = 13 + rows * 26, Width = 120 });
            control.Left = 135;
            control.Top = 10 + rows++ * 26;
            control.Width = 140;
            Controls.Add(control);
            return control;
        }

        protected NumericUpDown AddByte(string name, string label)
        {
            // The range is 0 to 255 (Minimum keeps its default of 0), the span of a byte, which
            // the derived forms cast to.
            return Add(label, new NumericUpDown { Name = name, Maximum = 255 });
        }

        /// <summary>
        /// AddButtons must come after the last row. The buttons take their top from rows and the
        /// client height from the OK button's bottom, so rows added later would fall outside the
        /// window.
        /// </summary>
        protected void AddButtons(Func<int> programme)
        {
            Button ok = new Button { Name = "B_Programme", Text = "Programuj", Left = 115, Top = 12 + rows * 26, Width = 80 };
            ok.Click += (s, e) =>
            {
                int res = programme();
                // SyveRelSupport.IsError decides success or failure, and a failing code is shown
                // by its ErrorCodes name.
                if (!SyveRelSupport.IsError(res))
                    MessageBox.Show("Poprawnie zaprogramowano kartę");
                else
                    MessageBox.Show("Błąd tworzenia karty : " + ((SyveRelSupport.ErrorCodes)res).ToString());
            };
            Button close = new Button { Text = "Zamknij", DialogResult = DialogResult.Cancel, Left = 200, Top = ok.Top, Width = 75 };
            Controls.Add(ok);
            Controls.Add(close);
            CancelButton = close;
            ClientSize = new System.Drawing.Size(285, ok.Bottom + 10);
        }

        protected static byte[] Date(DateTime d)
        {
            // The bytes are year modulo 100, month and day, so a year ending in 31 stores 31.
            return new byte[] { (byte)(d.Year % 100), (byte)d.Month, (byte)d.Day };
        }

        protected static byte[] Time(DateTime d)
        {
            // Only hour and minute are kept; seconds are dropped.
            return new byte[] { (byte)d.Hour, (byte)d.Minute };
        }
    }

    /// <summary>Address card: gives a lock its building, floor and room.</summary>
    public class AdressCardForm : CardForm
    {
        public AdressCardForm(ALNOVIAZamek selected) : base(selected, "Karta adresowa")
        {
            NumericUpDown building = AddByte("building", "Budynek"), floor = AddByte("floor", "Piętro"), room = AddByte("room", "Pokój");
            // The lambda reads the boxes when Programuj is clicked, not when the form is built.
            AddButtons(() => controller.CreateAdrressCard((byte)building.Value, (byte)floor.Value, (byte)room.Value));
        }
    }

    /// <summary>Clock card: sets the locks' clock (yy, MM, dd, HH, mm, ss).</summary>
    public class ClockCardForm : CardForm
    {
        public ClockCardForm(ALNOVIAZamek selected) : base(selected, "Karta zegara")
        {
            DateTimePicker time = Add("Czas", new DateTimePicker { Name = "time", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss" });
            AddButtons(() =>
            {
                DateTime t = time.Value;
                // This uses the same two-digit year layout as Date and Time, plus seconds, in one
                // six-byte array.
                return controller.CreateClockCard(new byte[] { (byte)(t.Year % 100), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second });
            });
        }
    }

    /// <summary>Floor card: opens the rooms of a floor range within dates and hours.</summary>
    public class FloorCard : CardForm
    {
        public FloorCard(ALNOVIAZamek selected) : base(selected, "Karta piętra")
        {
            NumericUpDown building = AddByte("building", "Budynek"), cardID = AddByte("cardID", "Numer karty");
            NumericUpDown floorFrom = AddByte("floorFrom", "Piętro od"), floorTo = AddByte("floorTo", "Piętro do");
            NumericUpDown roomFrom = AddByte("roomFrom", "Pokój od"), roomTo = AddByte("roomTo", "Pokój do");
            DateTimePicker from = Add("Ważna od", new DateTimePicker { Name = "from", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" });
            DateTimePicker to = Add("Ważna do", new DateTimePicker { Name = "to", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm" });
            NumericUpDown flag = AddByte("flag", "Flaga");
            // The argument order differs from the on-screen order: both dates come first, then
            // both times, then the flag, then the room range.
            AddButtons(() => controller.CreateFloorCard((byte)building.Value, (byte)cardID.Value, (byte)floorFrom.Value, (byte)floorTo.Value,
                Date(from.Value), Date(to.Value), Time(from.Value), Time(to.Value), (byte)flag.Value, (byte)roomFrom.Value, (byte)roomTo.Value));
        }
    }

    /// <summary>Blocking card: blocks (flag 1) or unblocks (flag 0) a floor card or an emergency card.</summary>
    public class BlockCards : CardForm
    {
        public BlockCards(ALNOVIAZamek selected, BlockTypeCard type, string title) : base(selected, title)
        {
            NumericUpDown cardID = AddByte("cardID", type == BlockTypeCard.Floor ? "Karta piętra" : "Karta ewakuacyjna");
            NumericUpDown flag = AddByte("flag", "Blokuj (1) / odblokuj (0)");
            // The card type picks both the first label and the controller method that Programuj
            // calls.
            if (type == BlockTypeCard.Floor)
                AddButtons(() => controller.CreateFloorBlockCard((byte)cardID.Value, (byte)flag.Value));
            else
                AddButtons(() => controller.CreateEmgBlockCard((byte)cardID.Value, (byte)flag.Value));
        }
    }
}
