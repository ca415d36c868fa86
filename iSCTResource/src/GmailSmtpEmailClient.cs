using System;
using System.Configuration;
using System.Net.Mail;
using System.Net;

namespace iSCTResource
{
    public class GmailSmtpEmailClient : IEmailClient<MailMessage>
    {
        private SmtpClient client;

        public GmailSmtpEmailClient(Uri mailServer)
        {
            // Only the host of the Uri is used, and the port stays at the SmtpClient default.
            this.client = new SmtpClient(mailServer.Host);
            this.client.EnableSsl = true;
            // Default Windows credentials are turned off so that the NetworkCredential below is
            // sent over SSL. The password is read from the application's appSettings key
            // "SmtpPassword", so none is kept in the source.
            this.client.UseDefaultCredentials = false;
            this.client.Credentials = new NetworkCredential("sender@mail.example", ConfigurationManager.AppSettings["SmtpPassword"]);
        }

        /// <summary>
        /// Returns false when canSend rejects the message or when sending throws. The exception is
        /// discarded.
        /// </summary>
        public bool Send(MailMessage message, Predicate<MailMessage> canSend)
        {
            try
            {
                if (canSend != null)
                {
                    if (canSend(message))
                    {
                        this.client.Send(message);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    this.client.Send(message);
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
