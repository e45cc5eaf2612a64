/*
 * Builds a UTF-8, high-priority mail message from semicolon-separated recipients, optional CC and
 * BCC addresses and the caller's attachments, then starts an asynchronous SMTP send. Outcomes go
 * through two caller-assigned delegates, Client_SendCompleted and Client_Error, which should be
 * set before SendMail is called.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Mail;

namespace KMail2
{
    public class KMail2
    {
        public delegate void EventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
        public EventHandler Client_SendCompleted;

        public delegate void EventHandler2(string err);
        public EventHandler2 Client_Error;

        /// <summary>
        /// Passes empty strings for cc and bcc, which the full overload treats as no CC and no BCC.
        /// </summary>
        public void SendMail(string to, string fromEmail, string fromNazwa, string subject, string body, bool isBodyHtml, System.Net.Mail.AttachmentCollection attachments, string user, string passwd, string host, int port, bool ssl)
        {
            SendMail(to, "", "", fromEmail, fromNazwa, subject, body, isBodyHtml, attachments, user, passwd, host, port, ssl);
        }
        public void SendMail(string to, string cc, string bcc, string fromEmail, string fromNazwa, string subject, string body, bool isBodyHtml, System.Net.Mail.AttachmentCollection attachments, string user, string passwd, string host, int port, bool ssl)
        {
            System.Net.Mail.MailMessage mail = new MailMessage();
            {               
                string[] adresy = to.Split(';');
                foreach (string adres in adresy)
                {
                    mail.To.Add(adres);
                }
                // Only the exact empty string skips CC; any other value goes to Add unsplit.
                if (cc != "")
                {
                    mail.CC.Add(cc);
                }
                if (bcc != "")
                {
                    mail.Bcc.Add(bcc);
                }
                mail.From = new System.Net.Mail.MailAddress(fromEmail, fromNazwa, System.Text.Encoding.UTF8);
                mail.Subject = subject;
                mail.SubjectEncoding = System.Text.Encoding.UTF8;
                mail.Body = body;
                mail.BodyEncoding = System.Text.Encoding.UTF8;
                mail.IsBodyHtml = isBodyHtml;

                if (attachments != null)
                    for (int i = 0; i < attachments.Count; i++)
                    {
                        mail.Attachments.Add((System.Net.Mail.Attachment)attachments[i]);
                    }
                mail.Priority = MailPriority.High;
              

                SmtpClient client = new SmtpClient();

                client.Credentials = new NetworkCredential(user, passwd);
                client.Port = port;
                client.Host = host;
                client.EnableSsl = ssl;

                // The caller's delegate is wrapped as the SendCompleted handler, and the message
                // is passed as user state so the handler gets it back from e.UserState.
                client.SendCompleted += new SendCompletedEventHandler(Client_SendCompleted);
                {
                    object userState = mail;

                    try
                    {
                        // Only an SmtpException thrown while starting the send reaches
                        // Client_Error; failures during the send arrive in e.Error of the
                        // completion handler.
                        client.SendAsync(mail, userState);
                    }
                    catch (SmtpException selg)
                    {
                        Client_Error(selg.Message);
                    }
                }
            }
        }        
    }
}
