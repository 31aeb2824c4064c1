/*
 * Loads appsettings.json from beside the executable on first access and hands every caller the
 * same AppSettings object.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace PelbeFen
{
    /// <summary>
    /// Reads appsettings.json from the program's folder once, on first use.
    /// </summary>
    public static class ConfigService
    {
        /// <summary>
        /// Default Lazy&lt;T&gt; runs CargarSettings once and is thread-safe; a missing file or bad
        /// JSON throws, and that exception is cached and rethrown on every later access.
        /// </summary>
        private static readonly Lazy<AppSettings> settings = new Lazy<AppSettings>(CargarSettings);

        public static AppSettings Settings
        {
            get { return settings.Value; }
        }

        private static AppSettings CargarSettings()
        {
            string ruta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json");
            return JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(ruta));
        }
    }
}
