/*
 * Sends HTML email using SMTP settings read from app settings on every call. The message is
 * optionally wrapped in a template file under the web root. The short overload always asks for the
 * template. The long one also takes a model whose properties fill placeholders through
 * ReplaceProperties. Mapping the template path goes through HttpContext.Current, which is null
 * outside an ASP.NET request.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;

namespace Norvovex.Cms.Abstraction
{
    public class MessageService : IDisposable
    {
        public Performans.NET.Email.SendMailResult SendEmail(string to, string from, string message, string subject)
        {
            return SendEmail(to, from, message, subject, true);
        }

        public Performans.NET.Email.SendMailResult SendEmail(string to, string from, string message, string subject, Boolean useDefaultMailTemplate = true, object model = null)
        {
            var smtp = ConfigurationManager.AppSettings["app:smtp:server"];
            var username = ConfigurationManager.AppSettings["app:smtp:username"];
            var password = ConfigurationManager.AppSettings["app:smtp:password"];
            // A missing port falls back to 587 and a missing ssl setting to false. A value that is
            // present but unparsable throws FormatException.
            var port = int.Parse(ConfigurationManager.AppSettings["app:smtp:port"] ?? "587");
            var ssl = bool.Parse(ConfigurationManager.AppSettings["app:smtp:ssl"] ?? "false");
            var bcc = ConfigurationManager.AppSettings["app:smtp:bcc"] ?? "";
            var mailTemplate = HttpContext.Current.Server.MapPath("~/files/html/DefaultMailTemplate.html");

            // When the flag is off or the file is absent, the message is sent unchanged. Because
            // {Content} is replaced first, placeholders inside the message are also filled from
            // the model.
            if (useDefaultMailTemplate && File.Exists(mailTemplate))
                message = File.ReadAllText(mailTemplate, Encoding.UTF8).Replace("{Content}", message).ReplaceProperties(model);

            // The SMTP username is used as Sender, separately from the caller's From address.
            var email = new Performans.NET.Email
            {
                SmtpServer = smtp,
                SmtpUsername = username,
                SmtpPassword = password,
                SmtpPort = port,
                EnableSsl = ssl,
                Sender = username,
                From = from,
                Subject = subject,
                MailEncoding = Encoding.UTF8.CodePage,
                IsBodyHtml = true,
                ReplyTo = "",
                ToRecipients = to, 
                MailBody = message
            };

            Performans.NET.Email.SendMailResult result = email.Send();
            return result;
        }

        /// <summary>
        /// Holds no resources; it only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
