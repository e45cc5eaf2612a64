/*
 * Sends one mail with KMail2 to an SmtpSink on port 12525 and checks the file the sink writes:
 * Delivered-To lines for the second To address and the CC address, the subject and the attachment
 * name. Both callbacks set the same event, so the wait ends on success and on error alike.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Threading;
using Xunit;

namespace Tools.Tests
{
    public class KMail2Tests
    {
        [Fact]
        public void SendMail_DeliversMessageWithAttachmentToTheServer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "kmail2-" + Path.GetRandomFileName());
            var sink = new SmtpSink.SmtpSink(12525, folder);
            sink.Start();
            try
            {
                AsyncCompletedEventArgs completed = null;
                var done = new ManualResetEvent(false);
                var mailer = new KMail2.KMail2();
                // Only the success callback keeps its event arguments; after an error, completed
                // stays null and the Error check throws.
                mailer.Client_SendCompleted = (s, e) => { completed = e; done.Set(); };
                mailer.Client_Error = err => done.Set();
                // A fresh MailMessage lends its empty AttachmentCollection to carry the
                // attachment.
                var attachments = new MailMessage().Attachments;
                attachments.Add(new Attachment(new MemoryStream(Encoding.ASCII.GetBytes("room 12")), "note.txt"));

                // Two To addresses joined by ';', one CC address and an empty string come first;
                // the host and port point at the sink.
                mailer.SendMail("desk@hotel.example;owner@hotel.example", "cc@hotel.example", "", "hotel@hotel.example", "Hotel",
                    "Daily report", "See the note.", false, attachments, "user", "secret", "127.0.0.1", 12525, false);

                // Fails if neither callback runs within ten seconds.
                Assert.True(done.WaitOne(10000));
                Assert.Null(completed.Error);
                string mail = File.ReadAllText(Directory.GetFiles(folder).Single());
                Assert.Contains("Delivered-To: <owner@hotel.example>", mail);
                Assert.Contains("Delivered-To: <cc@hotel.example>", mail);
                Assert.Contains("Subject: Daily report", mail);
                Assert.Contains("note.txt", mail);
            }
            finally
            {
                sink.Stop();
            }
        }
    }
}
