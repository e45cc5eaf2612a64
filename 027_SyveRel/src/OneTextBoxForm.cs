/*
 * Dialog that programs one of four card kinds from a single numeric card ID typed by the user. The
 * constructor stores the lock object, the card kind and a title. Load shows the title, and the
 * program button picks the card call by kind.
 */
using System;
using System.Windows.Forms;
using DalsaRix;

namespace SyveRel
{
    public partial class OneTextBoxForm : Form
    {
        private ALNOVIAZamek selectedInterace;
        private CardType cardType;
        private string name = "";

        public OneTextBoxForm(ALNOVIAZamek selected, CardType ct,string n)
        {
            InitializeComponent();
            selectedInterace = selected;
            cardType = ct;
            name = n;
        }

        private void B_Card_Click(object sender, EventArgs e)
        {
            
            try
            {
                int res = 0;
                TayamaLockController z = selectedInterace as TayamaLockController;
                
                if (cardType == CardType.CancelGate)
                {
                    // Byte.Parse accepts only 0 to 255. Text such as "abc" or "300" throws, and
                    // the catch below reports it.
                    res = z.CreateCancelCard(Byte.Parse(textBox1.Text));
                }
                else if (cardType == CardType.Gate)
                {
                    res = z.CreateGateCard(Byte.Parse(textBox1.Text));
                }
                else if (cardType == CardType.EmergancyCard)
                {
                    res = z.CreateEmgCard(Byte.Parse(textBox1.Text));
                }
                else
                {
                    res = z.CreateSemiGateCard(Byte.Parse(textBox1.Text));
                }
                // Success here means a result below 255, not the IsError test. So 0 reports
                // success and 1005 shows FailWriteData.
                if (res < 255)
                {
                    MessageBox.Show("Poprawanie stworzono katę ");
                }
                else
                {
                    MessageBox.Show("Błąd : " + ((SyveRelSupport.ErrorCodes)res).ToString());
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("Błąd : "+ee.Message);
            }
        }

        private void OneTextBoxForm_Load(object sender, EventArgs e)
        {
            this.Text = name;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
