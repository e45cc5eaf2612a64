// Replacement for the maker's mail library (namespaces Kmail and KMail) that 014_GalveTo calls, with only
// the members it calls. Sending is handed on to 013's KMail2.SendMail, the same maker's mailer.
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading;
using System.Threading.Tasks;

namespace Kmail
{
    public enum AttachmentLocation
    {
        FileOnDisk
    }

    public class SmtpAttachment
    {
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public AttachmentLocation Location { get; set; }
    }
}

namespace Kmail.SMTP
{
    public class Mailer
    {
        public enum MailFormat
        {
            Text
        }

        private readonly List<SmtpAttachment> attachments = new List<SmtpAttachment>();

        public List<SmtpAttachment> Attachments
        {
            get { return attachments; }
        }

        /// <summary>
        /// Sends the message with the files on disk attached and waits for the end: true when the server took it.
        /// </summary>
        public bool SendMail(string from, string to, string subject, string body, MailFormat format, string user, string password, string host, int port)
        {
            AttachmentCollection files = new MailMessage().Attachments;
            foreach (SmtpAttachment attachment in attachments)
                files.Add(new Attachment(attachment.FileName, attachment.ContentType));

            bool sent = false;
            var done = new ManualResetEvent(false);
            var mailer = new KMail2.KMail2();
            mailer.Client_SendCompleted = (sender, e) => { sent = e.Error == null && !e.Cancelled; done.Set(); };
            mailer.Client_Error = err => done.Set();
            // Started on a pool thread, so the end of the send is not queued behind the waiting window's thread.
            Task.Run(() => mailer.SendMail(to, from, "", subject, body, format != MailFormat.Text, files, user, password, host, port, false)).GetAwaiter().GetResult();
            done.WaitOne();
            foreach (Attachment file in files)
                file.Dispose();
            return sent;
        }
    }
}

namespace KMail
{
    public class AttachType
    {
        private string contentType = "application/octet-stream";

        public string ContentType
        {
            get { return contentType; }
            set { contentType = value; }
        }
    }
}
