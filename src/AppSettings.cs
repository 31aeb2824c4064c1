/*
 * Plain classes that Newtonsoft.Json fills from appsettings.json. ConfigService keeps one shared
 * instance of them, so a property changed at run time, as the tests do, is seen by every later
 * reader in the process.
 */
using System.Collections.Generic;

namespace PelbeFen
{
    /// <summary>
    /// The settings read from appsettings.json.
    /// </summary>
    public class AppSettings
    {
        public BrandingSettings Branding { get; set; }
        public SecuritySettings Security { get; set; }
        public SmtpSettings Smtp { get; set; }
    }

    public class BrandingSettings
    {
        public string LogoPath { get; set; }
    }

    public class SecuritySettings
    {
        public int OtpExpirationMinutes { get; set; }
        public int OtpMaxAttempts { get; set; }
        /// <summary>
        /// A key missing from the JSON leaves this list null and the numbers above zero, because
        /// the deserializer keeps defaults for absent properties.
        /// </summary>
        public List<string> AllowedEmailDomains { get; set; }
        public bool SkipAntivirusCheck { get; set; }
        public int MaxUpdateAgeDays { get; set; }
    }

    public class SmtpSettings
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public bool EnableSsl { get; set; }
        public string From { get; set; }
        /// <summary>
        /// EmailService sends User and Password only when User is non-empty; otherwise the session
        /// goes unauthenticated.
        /// </summary>
        public string User { get; set; }
        public string Password { get; set; }
    }
}
