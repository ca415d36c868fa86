/*
 * Sends a MailMessage through the SMTP host named in a Uri, with no SSL or credentials set here.
 * Send reports the outcome as a bool instead of throwing.
 */
using System;
using System.Net.Mail;

namespace iSCTResource
{
    public class IntelSmtpEmailClient : IEmailClient<MailMessage>
    {
        private SmtpClient client;

        public IntelSmtpEmailClient(Uri mailServer)
        {
            // Only the host part of the Uri is used; the port comes from SmtpClient's defaults.
            this.client = new SmtpClient(mailServer.Host);
        }

        public bool Send(MailMessage message, Predicate<MailMessage> canSend)
        {
            try
            {
                // A null canSend sends at once; a predicate that returns false skips sending and
                // returns false.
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
                // Every exception becomes false, so a failed send and a refused one look the same
                // to the caller.
                return false;
            }
        }
    }
}
