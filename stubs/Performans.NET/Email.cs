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
        public int SmtpPort { get; set; } = 25;
        public bool EnableSsl { get; set; }
        public string Sender { get; set; }
        public string From { get; set; }
        public string ReplyTo { get; set; }
        /// <summary>Addresses separated by commas or semicolons.</summary>
        public string ToRecipients { get; set; }
        public string Subject { get; set; }
        public string MailBody { get; set; }
        public bool IsBodyHtml { get; set; }
        /// <summary>Code page of the subject and body encoding (e.g. 65001 for UTF-8).</summary>
        public int MailEncoding { get; set; } = Encoding.UTF8.CodePage;

        public class SendMailResult
        {
            public bool Success { get; set; }
            public string Message { get; set; }
        }

        public SendMailResult Send()
        {
            try
            {
                var from = !string.IsNullOrWhiteSpace(From) ? From : Sender;
                if (string.IsNullOrWhiteSpace(from))
                    throw new InvalidOperationException("No sender address (From) is given.");

                var encoding = Encoding.GetEncoding(MailEncoding);
                using (var message = new MailMessage())
                {
                    message.From = new MailAddress(from.Trim());
                    if (!string.IsNullOrWhiteSpace(Sender))
                        message.Sender = new MailAddress(Sender.Trim());
                    if (!string.IsNullOrWhiteSpace(ReplyTo))
                        message.ReplyToList.Add(ReplyTo.Trim());

                    foreach (var address in (ToRecipients ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                        if (!string.IsNullOrWhiteSpace(address))
                            message.To.Add(new MailAddress(address.Trim()));
                    if (message.To.Count == 0)
                        throw new InvalidOperationException("No recipient address (ToRecipients) is given.");

                    message.Subject = Subject ?? "";
                    message.SubjectEncoding = encoding;
                    message.Body = MailBody ?? "";
                    message.BodyEncoding = encoding;
                    message.IsBodyHtml = IsBodyHtml;

                    using (var client = new SmtpClient(SmtpServer, SmtpPort))
                    {
                        client.EnableSsl = EnableSsl;
                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        if (!string.IsNullOrWhiteSpace(SmtpUsername))
                        {
                            client.UseDefaultCredentials = false;
                            client.Credentials = new NetworkCredential(SmtpUsername, SmtpPassword);
                        }
                        client.Send(message);
                    }
                }
                return new SendMailResult { Success = true, Message = "The mail was sent." };
            }
            catch (Exception ex)
            {
                var text = ex.Message;
                for (var inner = ex.InnerException; inner != null; inner = inner.InnerException)
                    text += " " + inner.Message;
                return new SendMailResult { Success = false, Message = text };
            }
        }
    }
}
