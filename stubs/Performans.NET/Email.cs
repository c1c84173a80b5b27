// Stand-in for Performans.NET (Email), which no package registry serves: only the members this project calls,
// written from its callers (MessageService). Sends real mail through System.Net.Mail.
using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Performans.NET
{
    public class Email
    {
        public string SmtpServer { get; set; }
        public string SmtpUsername { get; set; }
        public string SmtpPassword { get; set; }
        public int SmtpPort { get; set; }
        public bool EnableSsl { get; set; }
        public string Sender { get; set; }
        public string From { get; set; }
        public string ReplyTo { get; set; }
        public string ToRecipients { get; set; }
        public string Subject { get; set; }
        public string MailBody { get; set; }
        public bool IsBodyHtml { get; set; }
        public int MailEncoding { get; set; }

        public class SendMailResult
        {
            public bool Success { get; set; }
            public string Message { get; set; }
        }

        public SendMailResult Send()
        {
            try
            {
                var encoding = Encoding.GetEncoding(MailEncoding);
                using (var message = new MailMessage(From, ToRecipients) { Subject = Subject, SubjectEncoding = encoding, Body = MailBody, BodyEncoding = encoding, IsBodyHtml = IsBodyHtml })
                using (var client = new SmtpClient(SmtpServer, SmtpPort) { EnableSsl = EnableSsl })
                {
                    if (!string.IsNullOrWhiteSpace(Sender))
                        message.Sender = new MailAddress(Sender);
                    if (!string.IsNullOrWhiteSpace(SmtpUsername))
                        client.Credentials = new NetworkCredential(SmtpUsername, SmtpPassword);
                    client.Send(message);
                }
                return new SendMailResult { Success = true };
            }
            catch (Exception ex)
            {
                return new SendMailResult { Success = false, Message = ex.Message };
            }
        }
    }
}
