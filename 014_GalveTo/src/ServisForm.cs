/*
 * A support window that checks the IxvaTo.sdf database at start-up and can send it by e-mail. When
 * it opens it tries a connection and, if that fails and the user agrees, repairs the file by
 * deleting corrupted rows. The send button zips the database together with the newest backup it
 * finds, attaches the archive to a mail and deletes the zip afterwards. The hidden labels
 * Msg01–Msg04 serve only as holders for the prompt, subject and result texts loaded from
 * resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.IO;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Mail;


namespace GalveTo
{
    public partial class ServisForm : Form
    {

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServisForm));
            this.btnPrzeslij = new System.Windows.Forms.Button();
            this.lblOpis = new System.Windows.Forms.Label();
            this.wysylanieLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Msg01 = new System.Windows.Forms.Label();
            this.Msg02 = new System.Windows.Forms.Label();
            this.Msg03 = new System.Windows.Forms.Label();
            this.Msg04 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPrzeslij
            // 
            this.btnPrzeslij.AccessibleDescription = null;
            this.btnPrzeslij.AccessibleName = null;
            resources.ApplyResources(this.btnPrzeslij, "btnPrzeslij");
            this.btnPrzeslij.BackgroundImage = null;
            this.btnPrzeslij.Name = "btnPrzeslij";
            this.btnPrzeslij.UseVisualStyleBackColor = true;
            this.btnPrzeslij.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblOpis
            // 
            this.lblOpis.AccessibleDescription = null;
            this.lblOpis.AccessibleName = null;
            resources.ApplyResources(this.lblOpis, "lblOpis");
            this.lblOpis.Font = null;
            this.lblOpis.Name = "lblOpis";
            this.lblOpis.DoubleClick += new System.EventHandler(this.lblOpis_DoubleClick);
            // 
            // wysylanieLabel
            // 
            this.wysylanieLabel.AccessibleDescription = null;
            this.wysylanieLabel.AccessibleName = null;
            resources.ApplyResources(this.wysylanieLabel, "wysylanieLabel");
            this.wysylanieLabel.Font = null;
            this.wysylanieLabel.Name = "wysylanieLabel";
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // Msg01
            // 
            this.Msg01.AccessibleDescription = null;
            this.Msg01.AccessibleName = null;
            resources.ApplyResources(this.Msg01, "Msg01");
            this.Msg01.Font = null;
            this.Msg01.ForeColor = System.Drawing.Color.Fuchsia;
            this.Msg01.Name = "Msg01";
            // 
            // Msg02
            // 
            this.Msg02.AccessibleDescription = null;
            this.Msg02.AccessibleName = null;
            resources.ApplyResources(this.Msg02, "Msg02");
            this.Msg02.Font = null;
            this.Msg02.ForeColor = System.Drawing.Color.Fuchsia;
            this.Msg02.Name = "Msg02";
            // 
            // Msg03
            // 
            this.Msg03.AccessibleDescription = null;
            this.Msg03.AccessibleName = null;
            resources.ApplyResources(this.Msg03, "Msg03");
            this.Msg03.Font = null;
            this.Msg03.ForeColor = System.Drawing.Color.Fuchsia;
            this.Msg03.Name = "Msg03";
            // 
            // Msg04
            // 
            this.Msg04.AccessibleDescription = null;
            this.Msg04.AccessibleName = null;
            resources.ApplyResources(this.Msg04, "Msg04");
            this.Msg04.Font = null;
            this.Msg04.ForeColor = System.Drawing.Color.Fuchsia;
            this.Msg04.Name = "Msg04";
            // 
            // ServisForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.Msg04);
            this.Controls.Add(this.Msg03);
            this.Controls.Add(this.Msg02);
            this.Controls.Add(this.Msg01);
            this.Controls.Add(this.wysylanieLabel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblOpis);
            this.Controls.Add(this.btnPrzeslij);
            this.Font = null;
            this.Icon = null;
            this.Name = "ServisForm";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
           
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnPrzeslij;
        private System.Windows.Forms.Label lblOpis;
        private Label wysylanieLabel;
        private PictureBox pictureBox1;
        private Label Msg01;
        private Label Msg02;
        private Label Msg03;
        private Label Msg04;


        /// <summary>
        /// The connection is only a health check: it is closed again right away, whatever the
        /// result.
        /// </summary>
        public ServisForm()
        {
            InitializeComponent();
            
            DataBase.Basic = new CKWSQL.CMsCeSQL();
            // A false result from Connect is read as a damaged database, so the user is asked
            // (text of Msg01) whether to repair it.
            if (!DataBase.Basic.Connect("", "", "", "IxvaTo", false))
            {
                if (MessageBox.Show(Msg01.Text, "",MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    SqlCeEngine engine = new SqlCeEngine("Data Source = IxvaTo.sdf");
                    engine.Repair(null, RepairOption.DeleteCorruptedRows);
                }
            }
            DataBase.Basic.Disconnect();
           
        }

        /// <summary>
        /// Validates every argument before creating the archive, so a missing source file never
        /// leaves a half-written zip behind.
        /// </summary>
        private static void WriteZipFile(List<string> filesToZip, string path, int compression)
        {
            if (compression < 0 || compression > 9)
                throw new ArgumentException("Invalid compression rate.");

            // Checks the folder of the target path, not the path itself, because the zip file is
            // created further down.
            if (!Directory.Exists(new FileInfo(path).Directory.ToString()))
                throw new ArgumentException("The Path does not exist.");

            foreach (string file in filesToZip) {
                if (!File.Exists(file))
                    throw new ArgumentException(String.Format("The File{0}does not exist!", file));
            }

            Crc32 crc = new Crc32();
            // File.Create overwrites any existing archive at the path.
            using (ZipOutputStream zipFile = new ZipOutputStream(File.Create(path)))
            {
                zipFile.SetLevel(compression);
                
                for(int i = 0;i < filesToZip.Count;i++) {
                    
                    // Only the file name is stored, so "backup\v0_25.sdf" becomes the entry
                    // "v0_25.sdf".
                    ZipEntry entry = new ZipEntry(Path.GetFileName(filesToZip[i]));
                    entry.DateTime = DateTime.Now;
                    using (FileStream fs = File.OpenRead(filesToZip[i]))
                    {
                        // Each file is read whole into memory so that its size and CRC can be set
                        // on the entry before PutNextEntry writes the header.
                        byte[] buffer = new byte[fs.Length];
                        fs.Read(buffer, 0, buffer.Length);
                        entry.Size = fs.Length;
                        fs.Close();
                        crc.Reset();
                        crc.Update(buffer);
                        entry.Crc = crc.Value;
                        zipFile.PutNextEntry(entry);
                        zipFile.Write(buffer, 0, buffer.Length);
                    }
                }
                zipFile.Finish();
                zipFile.Close();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            pictureBox1.Visible = true;
            wysylanieLabel.Visible = true;
            wysylanieLabel.Text = "Wysyłanie...";
            // Forces a repaint so the "sending" label and picture appear before the blocking work
            // on the UI thread starts.
            Update();

            string logsInfo = Msg02.Text + "\r\n";

            string zipName = "ixvatosdf.zip";

            List<string> zips = new List<string>();
            zips.Add("IxvaTo.sdf");
            // Searches backup\v0_30.sdf down to v0_12.sdf. Setting i to 0 ends the loop, so only
            // the highest-numbered file found is added: if v0_25 and v0_20 both exist, only v0_25
            // is zipped.
            for (int i = 30 ; i > 11 ; i--)
            {
                string plik = Path.Combine("backup", String.Format("v0_{0}.sdf", i));
                if (File.Exists(plik))
                {
                    zips.Add(plik);
                    i = 0;
                }
            }
            
            try
            {
                WriteZipFile(zips, zipName, 1);
                Update();

                Kmail.SMTP.Mailer mail = new Kmail.SMTP.Mailer();
                Kmail.SmtpAttachment SmtpAttachment1 = new Kmail.SmtpAttachment();
                SmtpAttachment1.FileName = zipName;
                KMail.AttachType at = new KMail.AttachType();
                SmtpAttachment1.ContentType = at.ContentType;
                SmtpAttachment1.Location = Kmail.AttachmentLocation.FileOnDisk;
                mail.Attachments.Add(SmtpAttachment1);

                string from = "send@vendor.example";
                DataBase.Basic.Connect();
                var zdup = new CKWSQL.Command("SELECT [Email] FROM [NazwaObiektu] WHERE (NazwaObiektuID = 0)");
                object email = new object();
                try
                {
                     // On failure the error text goes into the mail body and the default sender is
                     // kept.
                     email = DataBase.Basic.ExecuteScalar(zdup);
                }
                catch (Exception er)
                {
                    logsInfo += "Błąd pobrania e-maila: " + er.Message;
                }
                DataBase.Basic.Disconnect();
                // The sender is replaced by the Email column of the NazwaObiektuID = 0 row only
                // when that value is neither null nor empty.
                if (email != null && email.ToString() != "")
                    from = email.ToString();
                string temat = Msg02.Text;
                Update();
                // Host and port come from the app settings with built-in fallbacks. A non-numeric
                // SmtpPort makes int.Parse throw, which the outer catch reports with Msg04.
                if (mail.SendMail(from, "programy@vendor.example", temat, logsInfo, Kmail.SMTP.Mailer.MailFormat.Text, "send@vendor.example", "SMTP_PASSWORD", ConfigurationManager.AppSettings["SmtpHost"] ?? "vendor.example", int.Parse(ConfigurationManager.AppSettings["SmtpPort"] ?? "587")))
                {
                    pictureBox1.Visible = true;
                    wysylanieLabel.Visible = true;
                    MessageBox.Show(Msg03.Text);
                    wysylanieLabel.Text = "Wysłano";
                }
                else
                {
                    pictureBox1.Visible = true;
                    wysylanieLabel.Visible = true;
                    
                    MessageBox.Show(Msg04.Text);
                }

            }
            catch (Exception)
            {
                MessageBox.Show(Msg04.Text);
            }

            pictureBox1.Visible = false;
            wysylanieLabel.Visible = false;
            // Runs after the try block in both outcomes, so the temporary zip does not stay on
            // disk.
            File.Delete(zipName);
        }

        /// <summary>
        /// Repairs the database at once, without the prompt shown at start-up.
        /// </summary>
        private void lblOpis_DoubleClick(object sender, EventArgs e)
        {
            SqlCeEngine engine = new SqlCeEngine("Data Source = IxvaTo.sdf");
            engine.Repair(null, RepairOption.DeleteCorruptedRows);
        }

    }
}
