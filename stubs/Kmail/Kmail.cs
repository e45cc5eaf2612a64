// Replacement for the maker's mail library (namespaces Kmail and KMail) that 014_GalveTo calls, with only
// the members it calls. Sending is handed on to 013's KMail2.SendMail, the same maker's mailer.
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading;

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
            // Started with no synchronization context, so the end of the send comes on a pool thread and is not
            // queued behind the calling thread, which waits here, whichever thread that is.
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                mailer.SendMail(to, from, "", subject, body, format != MailFormat.Text, files, user, password, host, port, false);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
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
