/*
 * Drives the send button of GalveTo.ServisForm through reflection, with the current directory
 * moved to a temporary folder. The first test lays out a database file and two backups and stores
 * the hotel's e-mail address in the local MySQL database ixvato. It catches the outgoing message
 * in an SmtpSink on port 12526, then decodes the attached zip and lists its entries. The second
 * test leaves the database file out and checks what stays visible after the failure. In both, a
 * Windows Forms timer closes every other open form while the click runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Tools.Tests
{
    public class GalveToTests
    {
        [Fact]
        public void Send_ZipsDatabaseWithNewestBackup_AndMailsItFromTheHotelsAddress()
        {
            string folder = Path.Combine(Path.GetTempPath(), "galveto-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "backup"));
            // The file names are relative to folder, which becomes the current directory before
            // the click.
            File.WriteAllText(Path.Combine(folder, "IxvaTo.sdf"), "database");
            File.WriteAllText(Path.Combine(folder, "backup", "v0_25.sdf"), "backup 25");
            File.WriteAllText(Path.Combine(folder, "backup", "v0_14.sdf"), "backup 14");
            // REPLACE on NazwaObiektuID 0 sets the Email the mail is expected to come from,
            // whether or not that row already exists.
            var db = new CKWSQL.CMySQL();
            db.Connect("127.0.0.1", "root", "", "ixvato", false);
            var row = new CKWSQL.Command("REPLACE INTO NazwaObiektu (NazwaObiektuID, Email) VALUES (0, @email)");
            row.AddParameter("@email", System.Data.SqlDbType.VarChar, "desk@hotel.example");
            db.ExecuteNonQuery(row);
            db.Disconnect();
            // Messages are written as files under folder\mail; port 12526 differs from the 12525
            // the KMail2 test uses.
            var sink = new SmtpSink.SmtpSink(12526, Path.Combine(folder, "mail"));
            sink.Start();
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                var form = new GalveTo.ServisForm();
                // Closes the message box that tells how the send ended.
                var closer = new Timer { Interval = 300 };
                // Closes every open form except the ServisForm. A Windows Forms timer ticks only
                // while the UI thread's message loop runs, such as the loop of a modal box shown
                // during the click.
                closer.Tick += (s, e) => { foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) open.Close(); };
                closer.Start();
                // Invokes the private click handler synchronously on this thread; the form is
                // never shown.
                typeof(GalveTo.ServisForm).GetMethod("button1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                closer.Stop();

                var label = (Label)typeof(GalveTo.ServisForm).GetField("wysylanieLabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal("Wysłano", label.Text);
                // The zip is written relative to the current directory and is gone after the send.
                Assert.False(File.Exists("ixvatosdf.zip"));
                string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "mail")).Single());
                Assert.Contains("Return-Path: <desk@hotel.example>", mail);
                // Takes the base64 body that follows the attachment header; the lazy match stops
                // at the first blank line.
                string zip = Regex.Match(mail, @"filename=ixvatosdf\.zip\r\n\r\n([A-Za-z0-9+/=\r\n]+?)\r\n\r\n").Groups[1].Value;
                // The expected entries, in order, are the database and v0_25.sdf, without
                // v0_14.sdf.
                using (var archive = new ZipFile(new MemoryStream(Convert.FromBase64String(zip))))
                    Assert.Equal(new[] { "IxvaTo.sdf", "v0_25.sdf" }, archive.Cast<ZipEntry>().Select(e => e.Name));
            }
            finally
            {
                // Restored even after a failed assertion, so later code sees the original
                // directory.
                Environment.CurrentDirectory = before;
                sink.Stop();
            }
        }

        [Fact]
        public void Send_WithoutTheDatabaseFile_EndsInTheFailureMessageAndHidesTheProgress()
        {
            // The folder stays empty, so no database file exists in the current directory.
            string folder = Path.Combine(Path.GetTempPath(), "galveto-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                using (var form = new GalveTo.ServisForm())
                {
                    // Shown, so that Visible tells whether the progress is hidden again.
                    form.Show();
                    var closer = new Timer { Interval = 300 };
                    closer.Tick += (s, e) => { foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) open.Close(); };
                    closer.Start();
                    typeof(GalveTo.ServisForm).GetMethod("button1_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                    closer.Stop();

                    var label = (Label)typeof(GalveTo.ServisForm).GetField("wysylanieLabel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    var picture = (PictureBox)typeof(GalveTo.ServisForm).GetField("pictureBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    // The form itself stays shown, while the progress label and picture box are
                    // hidden again.
                    Assert.True(form.Visible);
                    Assert.False(label.Visible || picture.Visible);
                }
            }
            finally
            {
                Environment.CurrentDirectory = before;
            }
        }
    }
}
