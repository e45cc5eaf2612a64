/*
 * Dialog with one button that asks the lock object to create a read card and reports the result.
 */
using System;
using System.Windows.Forms;
using DalsaRix;

namespace SyveRel
{
    public partial class ReadCard : Form
    {
        private ALNOVIAZamek selectedInterface;

        public ReadCard(ALNOVIAZamek selected)
        {
            InitializeComponent();
            selectedInterface = selected;
        }

        private void B_Programme_Click(object sender, EventArgs e)
        {
            TayamaLockController z = selectedInterface as TayamaLockController;
            // Passed by ref, so the call can write into this struct.
            CardDataInfo cardInfo = new CardDataInfo();
            if (z != null)
            {
                int retRes = z.CreateReadCard(ref cardInfo);
                // Only zero counts as success. Any other value is shown as its ErrorCodes name, or
                // as the bare number when the enum has no such member.
                if (retRes == 0)
                {
                    MessageBox.Show("Poprawnie zaprogramowano kartę ");
                }
                else
                {
                    SyveRelSupport.ErrorCodes t = (SyveRelSupport.ErrorCodes)retRes;
                    MessageBox.Show("Błąd : " + t.ToString());
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
