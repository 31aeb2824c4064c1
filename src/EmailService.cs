/*
 * Sends one UTF-8 plain-text mail synchronously, reading host, port, SSL and optional credentials
 * from the shared settings on each call.
 */
using System.Net;
using System.Net.Mail;
using System.Text;

namespace PelbeFen
{
    /// <summary>
    /// Sends plain-text mail through the SMTP server named in the Smtp settings.
    /// </summary>
    public class EmailService
    {
        public void EnviarCorreo(string destinatario, string asunto, string mensaje)
        {
            SmtpSettings smtp = ConfigService.Settings.Smtp;

            using (MailMessage correo = new MailMessage(smtp.From, destinatario, asunto, mensaje))
            using (SmtpClient cliente = new SmtpClient(smtp.Host, smtp.Port))
            {
                correo.SubjectEncoding = Encoding.UTF8;
                correo.BodyEncoding = Encoding.UTF8;
                cliente.EnableSsl = smtp.EnableSsl;

                // An empty or null User means no authentication.
                if (!string.IsNullOrEmpty(smtp.User))
                {
                    cliente.Credentials = new NetworkCredential(smtp.User, smtp.Password);
                }

                // Send blocks until the server answers and throws on failure; nothing here catches
                // it, so the caller sees the error.
                cliente.Send(correo);
            }
        }
    }
}
