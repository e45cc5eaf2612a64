/*
 * Main menu window for programming lock cards. It holds one lock object in selected. That object
 * is either passed to the constructor or, when the constructor gets null, is the first plugin
 * found when the form loads. The init and data card buttons cast that object to
 * TayamaLockController and call it directly. Every other card button opens a modal dialog that
 * receives the same object and does its own card work. Load runs before the user can press any
 * button, so every handler sees the object Load settled on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaRix;
using System.Reflection;


namespace SyveRel
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Filled only by Form1_Load, and only when the constructor was given null.
        /// </summary>
        private List<ALNOVIAZamek> plugins;
        /// <summary>
        /// The lock object every handler uses. The constructor sets it, Form1_Load replaces it only
        /// when it is null, and SelectedPlugin caches into it.
        /// </summary>
        private ALNOVIAZamek selected;
        private const byte btMode = 1;

        /// <summary>
        /// Passing null here makes Form1_Load search the plugin assembly instead.
        /// </summary>
        public MainForm(TayamaLockController plug)
        {
            InitializeComponent();
           plugins = new List<ALNOVIAZamek>();
           selected = plug;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            if (selected == null)
            {
                // Loads the assembly from the startup folder path followed by "\dll". Load
                // failures are not caught here, so they end the load handler.
                Assembly asm = Assembly.LoadFrom(Application.StartupPath + "\\dll");
                foreach (Type t in asm.GetExportedTypes())
                {
                    // GetInterface with a bare name matches by simple name, so any interface
                    // called ALNOVIAZamek counts, whatever its namespace.
                    if (t.GetInterface(typeof(ALNOVIAZamek).Name) != null)
                    {
                        // Activator needs a public parameterless constructor. A matching type
                        // without one throws here and stops the scan.
                        ALNOVIAZamek inter = (ALNOVIAZamek)Activator.CreateInstance(t);
                        plugins.Add(inter);
                    }
                }
                // The first matching type wins. If nothing matched, plugins is empty and indexing
                // it throws ArgumentOutOfRangeException.
                selected = plugins[0];
            }
        }

        /// <summary>
        /// Returns the cached selection if there is one. Otherwise it takes the first plugin whose
        /// System is "SyveRel32" and caches it, or returns null when none matches.
        /// </summary>
        ALNOVIAZamek SelectedPlugin
        {
            get
            {
                if (selected != null)
                {
                    return selected;
                }
                foreach (ALNOVIAZamek d in plugins)
                {
                    if (d != null && d.System == "SyveRel32")
                    {
                        selected = d;
                        return d;
                    }
                }
                return null;
            }
        }

        private void B_InitCard_Click(object sender, EventArgs e)
        {
            // The as cast gives null for any other implementation, and the click then does
            // nothing.
            TayamaLockController tyam = selected as TayamaLockController;
            if (tyam != null)
            {
                int card = tyam.CreateInitCard();
                if ( ! SyveRelSupport.IsError(card))
                {
                    MessageBox.Show("Poprawanie zaprogramowano kartę inicjalizacji ");
                }
                else
                {
                    // Casting the code to ErrorCodes prints a member name; for example, 1004 shows
                    // FailVerifyPassword. A code that IsError flags but the enum lacks, such as
                    // 87, prints as the number itself.
                    MessageBox.Show("Błąd tworzenia karty : " + ((SyveRelSupport.ErrorCodes)card).ToString()); 
                }
            }
        }

        private void B_AddressCard_Click(object sender, EventArgs e)
        {
            AdressCardForm adress = new AdressCardForm(selected);
            adress.ShowDialog();
        }

        private void B_ClockCard_Click(object sender, EventArgs e)
        {
            ClockCardForm clock = new ClockCardForm(selected);
            clock.ShowDialog();
        }

       

        private void B_DataCard_Click(object sender, EventArgs e)
        {
            TayamaLockController tyam = selected as TayamaLockController;
            if (tyam == null)
            {
                return;
            }
            // The result goes through the same IsError test as the init card.
            int card = tyam.CreateDataCard();
            if (!SyveRelSupport.IsError(card))
            {
                MessageBox.Show("Stworzono kartę daty");
            }
            else
            {
                SyveRelSupport.ErrorCodes d = (SyveRelSupport.ErrorCodes)card;
                MessageBox.Show("Bład : " + d.ToString());
            }
        }

        private void B_Guest_Click(object sender, EventArgs e)
        {
            GuestCardForm form = new GuestCardForm(selected);
            form.ShowDialog();
        }

        private void button9_Click(object sender, EventArgs e)
        {

            // OneTextBoxForm chooses its card call from the CardType and uses the string as its
            // window title.
            OneTextBoxForm f = new OneTextBoxForm(selected, CardType.SemiGate,"Tworzenie karty Semi Gate");
            f.ShowDialog();
        }

        private void TB_SystemID_TextChanged(object sender, EventArgs e)
        {
        }

        private void B_Gate_Click(object sender, EventArgs e)
        {
            OneTextBoxForm f = new OneTextBoxForm(selected, CardType.Gate,"Tworzenie karty Gate");
            f.ShowDialog();
        }

        private void B_CancelGate_Click(object sender, EventArgs e)
        {
            OneTextBoxForm f = new OneTextBoxForm(selected, CardType.CancelGate,"Tworzenie karty Cancel Gate");
            f.ShowDialog();
        }

        private void B_FloorCard_Click(object sender, EventArgs e)
        {
            FloorCard f = new FloorCard(selected);
            f.ShowDialog();
        }

        private void B_EmgCard_Click(object sender, EventArgs e)
        {
            OneTextBoxForm f = new OneTextBoxForm(selected, CardType.EmergancyCard,"Tworzenie karty ewakuacyjnej");
            f.ShowDialog();
        }

        private void B_ReadCard_Click(object sender, EventArgs e)
        {
            ReadCard f = new ReadCard(selected);
            f.ShowDialog();
        }

        private void B_FloorCardBlock_Click(object sender, EventArgs e)
        {
            // BlockCards receives which kind of card to block, plus its window title.
            BlockCards f = new BlockCards(selected, BlockTypeCard.Floor,"Karta blokująca kartę piętra");
            f.ShowDialog();
        }

        private void B_BlockEmgCard_Click(object sender, EventArgs e)
        {
            BlockCards f = new BlockCards(selected, BlockTypeCard.Emegrance, "Karta blokująca kartę ewakuacyjną");
            f.ShowDialog();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
