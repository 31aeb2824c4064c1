/*
 * Opens a Remote Desktop session to one fixed host and port. Conectar prefixes the user with the
 * domain and stores the credentials through cmdkey under two TERMSRV targets. It then writes a
 * temporary .rdp file that turns off the credential prompt and starts mstsc on it. A background
 * timer removes the file and both credential entries after 15 seconds, so the credentials must be
 * stored before mstsc starts.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace PelbeFen
{
    public class RdpService
    {
        private const string RDP_HOST = "rdp-server.example";
        private const int RDP_PORT = 65233;
        private const string RDP_DOMAIN = "GAL";
        private const string RDP_WINDOW_TITLE = "Acuario Secure Access";

        /// <summary>
        /// Trims the name and adds the domain, e.g. " ana " becomes "GAL\ana". A null usuario
        /// throws on Trim. The first branch runs only if RDP_DOMAIN is set to blank or whitespace.
        /// </summary>
        public string ConstruirUsuarioCompleto(string usuario)
        {
            if (string.IsNullOrWhiteSpace(RDP_DOMAIN))
            {
                return usuario.Trim();
            }

            return String.Format(@"{0}\{1}", RDP_DOMAIN, usuario.Trim());
        }

        /// <summary>
        /// Stores the same credentials under the target with the port and the target without it, so
        /// a lookup by either name finds them. Each target takes its own cmdkey run, and the
        /// password goes on that process's command line.
        /// </summary>
        public void GuardarCredencialesTemporales(string usuarioCompleto, string password)
        {
            string targetPuerto = string.Format("TERMSRV/{0}:{1}", RDP_HOST, RDP_PORT);
            string targetHost = string.Format("TERMSRV/{0}", RDP_HOST);

            EjecutarCmdKey(String.Format("/generic:{0} /user:{1} /pass:{2}", targetPuerto, EscaparParaCmdKey(usuarioCompleto), EscaparParaCmdKey(password)));
            EjecutarCmdKey(String.Format("/generic:{0} /user:{1} /pass:{2}", targetHost, EscaparParaCmdKey(usuarioCompleto), EscaparParaCmdKey(password)));
        }

        /// <summary>
        /// Deletes both targets written by GuardarCredencialesTemporales. cmdkey's output is never
        /// read, so deleting a target that is already gone raises no error here.
        /// </summary>
        public void EliminarCredencialesTemporales()
        {
            string targetPuerto = string.Format("TERMSRV/{0}:{1}", RDP_HOST, RDP_PORT);
            string targetHost = string.Format("TERMSRV/{0}", RDP_HOST);

            EjecutarCmdKey(String.Format("/delete:{0}", targetPuerto));
            EjecutarCmdKey(String.Format("/delete:{0}", targetHost));
        }

        public string CrearArchivoRdpTemporal(string usuarioCompleto, bool usarDobleMonitor)
        {
            // A new GUID in the name keeps concurrent launches from overwriting each other's
            // files. The caller must delete the file.
            string rutaArchivo = Path.Combine(Path.GetTempPath(), String.Format("AcuarioRdp_{0:N}.rdp", Guid.NewGuid()));

            StringBuilder sb = new StringBuilder();

            sb.AppendLine(String.Format("full address:s:{0}:{1}", RDP_HOST, RDP_PORT));
            sb.AppendLine(String.Format("username:s:{0}", usuarioCompleto));
            sb.AppendLine(String.Format("title:s:{0}", RDP_WINDOW_TITLE));

            // Pantalla completa
            sb.AppendLine("screen mode id:i:2");

            // Two monitors span the session across the screens at native size. With one monitor, a
            // fixed 1920x1080 desktop is scaled to fit the screen.
            if (usarDobleMonitor)
            {
                // Usar ambos monitores
                sb.AppendLine("use multimon:i:1");
                sb.AppendLine("smart sizing:i:0");
            }
            else
            {
                // Sólo monitor principal: sesión 1920x1080 ajustada al monitor
                sb.AppendLine("use multimon:i:0");
                sb.AppendLine("smart sizing:i:1");
                sb.AppendLine("desktopwidth:i:1920");
                sb.AppendLine("desktopheight:i:1080");
            }

            sb.AppendLine("session bpp:i:32");
            sb.AppendLine("displayconnectionbar:i:1");
            sb.AppendLine("compression:i:1");
            sb.AppendLine("keyboardhook:i:2");
            sb.AppendLine("audiocapturemode:i:0");
            sb.AppendLine("videoplaybackmode:i:1");
            sb.AppendLine("connection type:i:7");
            sb.AppendLine("networkautodetect:i:1");
            sb.AppendLine("bandwidthautodetect:i:1");
            sb.AppendLine("enableworkspacereconnect:i:0");
            sb.AppendLine("disable wallpaper:i:1");
            sb.AppendLine("allow font smoothing:i:1");
            sb.AppendLine("allow desktop composition:i:1");
            sb.AppendLine("disable full window drag:i:1");
            sb.AppendLine("disable menu anims:i:1");
            sb.AppendLine("disable themes:i:1");
            sb.AppendLine("disable cursor setting:i:0");
            sb.AppendLine("bitmapcachepersistenable:i:1");
            sb.AppendLine("audiomode:i:0");
            sb.AppendLine("redirectclipboard:i:1");
            sb.AppendLine("redirectprinters:i:0");
            sb.AppendLine("redirectcomports:i:0");
            sb.AppendLine("redirectsmartcards:i:0");
            sb.AppendLine("redirectposdevices:i:0");
            sb.AppendLine("redirectdrives:i:0");
            sb.AppendLine("drivestoredirect:s:");
            sb.AppendLine("autoreconnection enabled:i:1");
            sb.AppendLine("authentication level:i:2");
            // The client does not ask for a password, so the connection relies on the credentials
            // stored beforehand by GuardarCredencialesTemporales.
            sb.AppendLine("prompt for credentials:i:0");
            sb.AppendLine("negotiate security layer:i:1");
            sb.AppendLine("remoteapplicationmode:i:0");
            sb.AppendLine("alternate shell:s:");
            sb.AppendLine("shell working directory:s:");

            // UTF-16, as Remote Desktop saves its own files, keeps accented user names intact.
            File.WriteAllText(rutaArchivo, sb.ToString(), Encoding.Unicode);

            return rutaArchivo;
        }

        /// <summary>
        /// The order matters: credentials first, then the file, then mstsc, then cleanup.
        /// Process.Start returns once mstsc is launched and does not wait for the session.
        /// </summary>
        public void Conectar(string usuario, string password, bool usarDobleMonitor)
        {
            string usuarioCompleto = ConstruirUsuarioCompleto(usuario);

            GuardarCredencialesTemporales(usuarioCompleto, password);

            string archivoRdp = CrearArchivoRdpTemporal(usuarioCompleto, usarDobleMonitor);

            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = "mstsc.exe";
            psi.Arguments = String.Format("\"{0}\"", archivoRdp);
            psi.UseShellExecute = true;

            Process.Start(psi);

            // The call is not awaited, so Conectar returns at once while cleanup runs later.
            ProgramarLimpiezaTemporal(archivoRdp);
        }

        /// <summary>
        /// Because the method is async void, callers cannot observe its completion. The outer catch
        /// keeps any exception from escaping. Removal happens after the fixed 15-second delay
        /// whether or not the client has finished connecting.
        /// </summary>
        private async void ProgramarLimpiezaTemporal(string archivoRdp)
        {
            try
            {
                await System.Threading.Tasks.Task.Delay(15000);

                if (File.Exists(archivoRdp))
                {
                    // The inner catch keeps a locked or undeletable file from stopping the
                    // credential removal below.
                    try
                    {
                        File.Delete(archivoRdp);
                    }
                    catch
                    {
                    }
                }

                EliminarCredencialesTemporales();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs cmdkey with no window and blocks until it exits. Output is redirected but never
        /// read, and the exit code is not inspected.
        /// </summary>
        private void EjecutarCmdKey(string argumentos)
        {
            using (Process proceso = new Process())
            {
                proceso.StartInfo.FileName = "cmdkey.exe";
                proceso.StartInfo.Arguments = argumentos;
                proceso.StartInfo.CreateNoWindow = true;
                proceso.StartInfo.UseShellExecute = false;
                proceso.StartInfo.RedirectStandardOutput = true;
                proceso.StartInfo.RedirectStandardError = true;

                proceso.Start();
                proceso.WaitForExit();
            }
        }

        /// <summary>
        /// Quotes one argument under Windows command-line parsing rules. Backslashes are literal
        /// unless they come before a quote. For example, a"b becomes "a\"b" and C:\x\ becomes
        /// "C:\x\\". A null value becomes "".
        /// </summary>
        private string EscaparParaCmdKey(string texto)
        {
            if (texto == null)
            {
                return "\"\"";
            }

            StringBuilder escapado = new StringBuilder();
            int barras = 0;

            foreach (char c in texto)
            {
                // A run of backslashes is held back until the next character shows whether it must
                // be doubled.
                if (c == '\\')
                {
                    barras++;
                    continue;
                }

                if (c == '"')
                {
                    // Two backslashes before a quote become five: two escaped pairs followed by
                    // one that escapes the quote.
                    escapado.Append('\\', barras * 2 + 1);
                }
                else
                {
                    escapado.Append('\\', barras);
                }

                escapado.Append(c);
                barras = 0;
            }

            // Trailing backslashes are doubled so the closing quote added below is not escaped.
            escapado.Append('\\', barras * 2);

            return String.Format("\"{0}\"", escapado);
        }
    }
}
