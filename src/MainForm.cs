/*
 * Runs a device compliance gate before remote access. Once the window is shown, it checks four
 * things: Windows activation, the age of the last successful update, the antivirus products
 * registered with Security Center, and the firewall state of the three profiles. Each result goes
 * into a boolean field and paints a status label. EvaluarPoliticasSeguridad then combines the four
 * flags, either listing the failures in a red alert panel or opening the access group. There the
 * user requests an emailed one-time code for an allowed domain, a one-second timer counts down its
 * lifetime, and validation with a capped attempt count sets otpValido. EvaluarEstadoConexion
 * enables Conectar only when all five flags are true, and Conectar opens LoginRdpForm modally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PelbeFen
{
    /// <summary>
    /// State lives in the fields below and in the Enabled and Visible values of the controls; every
    /// handler runs on the UI thread, and no locking is used.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Read once in the constructor from ConfigService.Settings; the Security and Branding
        /// sections supply the domain list, code lifetime and attempt limit, update age limit,
        /// antivirus skip flag and logo path.
        /// </summary>
        private readonly AppSettings config;
        /// <summary>
        /// Results of the four device checks; all start false, so every gate stays closed until
        /// EjecutarVerificacionInicialAsync has set them.
        /// </summary>
        private bool windowsActivado;
        private bool antivirusValido;
        private bool windowsActualizado;
        private bool firewallActivo;
        /// <summary>
        /// True only after a matching code is entered before its deadline; cleared on a new
        /// request, on a failed attempt and whenever the device fails the policies.
        /// </summary>
        private bool otpValido;
        /// <summary>
        /// Absolute deadline of the current code; null together with an empty otpGenerado means no
        /// code is pending.
        /// </summary>
        private DateTime? otpExpiraEn;
        /// <summary>
        /// Wrong codes entered for the current code; reset when a code is sent or the countdown
        /// runs out.
        /// </summary>
        private int otpIntentosRealizados;
        /// <summary>
        /// Bullet text from FirewallEstaActivo, shown in the alert instead of the generic firewall
        /// line when it is not blank.
        /// </summary>
        private string firewallDetalleError = string.Empty;
        /// <summary>
        /// The code last sent by email, compared as plain text against the trimmed user input.
        /// </summary>
        private string otpGenerado = string.Empty;
        private Timer otpTimer;
        /// <summary>
        /// Seconds left on the visible countdown, decremented by OtpTimer_Tick; validation ignores
        /// it and checks otpExpiraEn instead.
        /// </summary>
        private int otpSegundosRestantes;
        /// <summary>
        /// Created in code rather than in InitializeComponent and placed below the code box inside
        /// grpAcceso.
        /// </summary>
        private Label lblOtpInfo;

        /// <summary>
        /// Result of ObtenerAntivirus: Detectado means at least one named product was found,
        /// EsValido means at least one of them is not a Defender product, and Nombre holds the
        /// names shown in the label.
        /// </summary>
        private class AntivirusInfo
        {
            public bool Detectado { get; set; }
            public string Nombre { get; set; }
            public bool EsValido { get; set; }
        }

        private System.ComponentModel.IContainer components = null;
        private Panel pnlHeader;
        private PictureBox picLogo;
        private Label lblHeaderSubtitle;
        private Label lblHeaderTitle;
        private Panel pnlStatusCard;
        private Label lblWindowsTitle;
        private Label lblWindowsStatus;
        private Label lblWindowsUpdate;
        private Label lblWindowsCompliance;
        private Label lblAntivirusTitle;
        private Label lblAntivirusStatus;
        private Label lblFirewallTitle;
        private Label lblFirewallStatus;
        private Panel pnlSecurityAlert;
        private Label lblSecurityAlertDetail;
        private Label lblSecurityAlertTitle;
        private GroupBox grpAcceso;
        private Button btnConectar;
        private Button btnValidarOtp;
        private TextBox txtOtp;
        private Label lblOtp;
        private Button btnEnviarOtp;
        private TextBox txtCorreo;
        private Label lblCorreo;

        /// <summary>
        /// InitializeComponent must run first, because the dynamic label is added to grpAcceso and
        /// the handler wiring below needs the controls to exist. The access group and Conectar
        /// start disabled so nothing can be used before the checks finish.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            config = ConfigService.Settings;

            CrearControlesDinamicosOtp();
            ConfigurarTimerOtp();
            CargarLogo();

            this.Shown += MainForm_Shown;
            btnEnviarOtp.Click += btnEnviarOtp_Click;
            btnValidarOtp.Click += btnValidarOtp_Click;
            btnConectar.Click += btnConectar_Click;
            pnlSecurityAlert.Visible = false;
            grpAcceso.Enabled = false;
            btnConectar.Enabled = false;
        }

        /// <summary>
        /// Starting the checks on Shown rather than in the constructor lets the window paint before
        /// the first query runs; async void is required by the event signature.
        /// </summary>
        private async void MainForm_Shown(object sender, EventArgs e)
        {
            await EjecutarVerificacionInicialAsync();
        }

        /// <summary>
        /// Replaces the resource logo with a file resolved against the executable folder, only when
        /// Branding.LogoPath is set and the file exists. Any load error is swallowed and the
        /// resource image stays.
        /// </summary>
        private void CargarLogo()
        {
            try
            {
                if (config?.Branding == null || string.IsNullOrWhiteSpace(config.Branding.LogoPath))
                    return;

                string logoPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.Branding.LogoPath);

                if (File.Exists(logoPath))
                {
                    picLogo.Image = System.Drawing.Image.FromFile(logoPath);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets every status label to a blue placeholder, then runs each check with a pause in
        /// between so the user sees them finish one by one; the pauses add about 3.9 seconds. The
        /// awaits resume on the UI thread, so the checks themselves run there and the window does
        /// not respond while a query is slow. EvaluarPoliticasSeguridad must come after all four
        /// checks because it reads the flags they set.
        /// </summary>
        private async Task EjecutarVerificacionInicialAsync()
        {
            grpAcceso.Enabled = false;
            pnlSecurityAlert.Visible = false;

            lblWindowsStatus.Text = "Verificando...";
            lblWindowsStatus.ForeColor = System.Drawing.Color.SteelBlue;

            lblWindowsUpdate.Text = "Última actualización: verificando...";
            lblWindowsUpdate.ForeColor = System.Drawing.Color.SteelBlue;

            lblWindowsCompliance.Text = "Estado de actualización: verificando...";
            lblWindowsCompliance.ForeColor = System.Drawing.Color.SteelBlue;

            lblAntivirusStatus.Text = "Verificando...";
            lblAntivirusStatus.ForeColor = System.Drawing.Color.SteelBlue;

            lblFirewallStatus.Text = "Verificando...";
            lblFirewallStatus.ForeColor = System.Drawing.Color.SteelBlue;

            await Task.Delay(900);
            VerificarWindows();

            await Task.Delay(900);
            VerificarActualizacionWindows();

            await Task.Delay(900);
            VerificarAntivirus();

            await Task.Delay(900);
            VerificarFirewall();

            await Task.Delay(300);
            EvaluarPoliticasSeguridad();
            EvaluarEstadoConexion();
        }

        /// <summary>
        /// Width 650 at x 165 keeps the label inside the 852-wide group; BringToFront draws it
        /// above the other controls of the group, and it stays hidden until the first message.
        /// </summary>
        private void CrearControlesDinamicosOtp()
        {
            lblOtpInfo = new Label();
            lblOtpInfo.Name = "lblOtpInfo";
            lblOtpInfo.AutoSize = false;
            lblOtpInfo.Size = new System.Drawing.Size(650, 36);
            lblOtpInfo.Location = new System.Drawing.Point(165, 135);
            lblOtpInfo.ForeColor = System.Drawing.Color.DimGray;
            lblOtpInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblOtpInfo.Visible = false;
            grpAcceso.Controls.Add(lblOtpInfo);
            lblOtpInfo.BringToFront();
        }

        /// <summary>
        /// A WinForms Timer ticks on the UI thread, so the tick handler may touch controls
        /// directly; only btnEnviarOtp_Click starts it.
        /// </summary>
        private void ConfigurarTimerOtp()
        {
            otpTimer = new Timer();
            otpTimer.Interval = 1000;
            otpTimer.Tick += OtpTimer_Tick;
        }

        /// <summary>
        /// Each tick decrements the counter and redraws the mm:ss text. With 5 minutes, the first
        /// tick shows 04:59 and the tick that reaches 0 shows 00:00. The tick after that takes the
        /// else branch: it stops the timer, forgets the code and its deadline, resets the attempts
        /// and reopens email entry. The send button comes back only if the device still complies.
        /// </summary>
        private void OtpTimer_Tick(object sender, EventArgs e)
        {
            if (otpSegundosRestantes > 0)
            {
                otpSegundosRestantes--;

                TimeSpan t = TimeSpan.FromSeconds(otpSegundosRestantes);
                lblOtpInfo.Visible = true;
                lblOtpInfo.ForeColor = System.Drawing.Color.DarkOrange;
                lblOtpInfo.Text = "Código enviado correctamente. Tiempo restante para validar: " + t.ToString(@"mm\:ss");
            }
            else
            {
                otpTimer.Stop();

                otpGenerado = string.Empty;
                otpExpiraEn = null;
                otpValido = false;
                otpIntentosRealizados = 0;

                txtOtp.Text = string.Empty;
                txtOtp.Enabled = true;
                btnValidarOtp.Enabled = true;

                txtCorreo.Enabled = true;
                btnEnviarOtp.Enabled = EquipoCumplePoliticas();

                lblOtpInfo.Visible = true;
                lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                lblOtpInfo.Text = "El código expiró. Ingresa nuevamente tu correo y solicita un nuevo código.";

                // Forces Conectar off again, since otpValido was just cleared.
                EvaluarEstadoConexion();
            }
        }

        /// <summary>
        /// Disabling the group also forces Conectar off; enabling does not turn Conectar on, which
        /// stays under EvaluarEstadoConexion.
        /// </summary>
        private void HabilitarSeccionAcceso(bool habilitar)
        {
            grpAcceso.Enabled = habilitar;

            if (!habilitar)
            {
                btnConectar.Enabled = false;
            }
        }

        /// <summary>
        /// Collects one bullet per failed check, in the order activation, antivirus, updates,
        /// firewall. The firewall detail text is used when present, so the user sees which profiles
        /// are off. With all checks passing, it hides the alert and opens the access group.
        /// Otherwise it shows the trimmed list, closes the group, drops any validated code and
        /// stops the countdown.
        /// </summary>
        private void EvaluarPoliticasSeguridad()
        {
            StringBuilder sb = new StringBuilder();

            if (!windowsActivado)
            {
                sb.AppendLine("• Windows no está activado.");
            }

            if (!antivirusValido)
            {
                sb.AppendLine("• El antivirus no es válido o no está detectado.");
            }

            if (!windowsActualizado)
            {
                sb.AppendLine("• El equipo no cumple con la política de actualización/parches.");
            }

            if (!firewallActivo)
            {
                if (!string.IsNullOrWhiteSpace(firewallDetalleError))
                {
                    sb.AppendLine(firewallDetalleError);
                }
                else
                {
                    sb.AppendLine("• El firewall de Windows no está activo.");
                }
            }

            if (windowsActivado && antivirusValido && windowsActualizado && firewallActivo)
            {
                pnlSecurityAlert.Visible = false;
                HabilitarSeccionAcceso(true);

                // Inputs are reset only when no code is pending or validated, so a later call does
                // not undo the locked state left by sending or validating.
                if (string.IsNullOrWhiteSpace(otpGenerado) && !otpValido)
                {
                    txtCorreo.Enabled = true;
                    btnEnviarOtp.Enabled = true;
                    txtOtp.Enabled = true;
                    btnValidarOtp.Enabled = true;
                }
            }
            else
            {
                lblSecurityAlertDetail.Text = sb.ToString().Trim();
                pnlSecurityAlert.Visible = true;
                HabilitarSeccionAcceso(false);
                otpValido = false;
                btnConectar.Enabled = false;
                otpTimer.Stop();
            }
        }

        /// <summary>
        /// Requires compliance, a non-empty email and an allowed domain; each failure shows a red
        /// message and returns before any state changes. On success it resets the attempt state,
        /// generates a code, and sets both the deadline and the countdown from
        /// OtpExpirationMinutes. It then sends the email, locks the email field and opens the code
        /// field. An exception, including one from the mail send, only shows its message in the
        /// catch; the code and deadline set before it stay in place, and the timer is not started.
        /// </summary>
        private void btnEnviarOtp_Click(object sender, EventArgs e)
        {
            try
            {
                if (!EquipoCumplePoliticas())
                    return;

                string correo = txtCorreo.Text.Trim();

                if (string.IsNullOrWhiteSpace(correo))
                {
                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                    lblOtpInfo.Text = "Debes ingresar un correo electrónico.";
                    return;
                }

                if (!CorreoPermitido(correo))
                {
                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                    lblOtpInfo.Text = "El correo no pertenece a un dominio permitido.";
                    return;
                }

                // A new request invalidates any earlier validation and restarts the attempt count.
                otpValido = false;
                otpIntentosRealizados = 0;

                OtpService otpService = new OtpService();
                otpGenerado = otpService.GenerarOtp();
                // With OtpExpirationMinutes at 5, the deadline is now plus 5 minutes and the
                // countdown starts at 300 seconds, shown as 05:00.
                otpExpiraEn = DateTime.Now.AddMinutes(config.Security.OtpExpirationMinutes);
                otpSegundosRestantes = config.Security.OtpExpirationMinutes * 60;

                string asunto = "Código Acceso Seguro";
                string mensaje =
                    "Hola,\n\n" +
                    "Tu código para acceder a Veltrano es:\n\n" +
                    otpGenerado + "\n\n" +
                    "Este código expira en " + config.Security.OtpExpirationMinutes + " minutos.\n\n" +
                    "Si no solicitaste este acceso, ignora este mensaje.\n\n" +
                    "Saludos.";

                EmailService emailService = new EmailService();
                emailService.EnviarCorreo(correo, asunto, mensaje);

                txtCorreo.Enabled = false;
                btnEnviarOtp.Enabled = false;
                txtOtp.Enabled = true;
                btnValidarOtp.Enabled = true;
                txtOtp.Text = string.Empty;
                txtOtp.Focus();

                lblOtpInfo.Visible = true;
                lblOtpInfo.ForeColor = System.Drawing.Color.DarkOrange;
                lblOtpInfo.Text = "Código enviado correctamente. Tiempo restante para validar: " + TimeSpan.FromSeconds(otpSegundosRestantes).ToString(@"mm\:ss");

                // The timer starts last, so the label already shows the full time before the first
                // tick.
                otpTimer.Start();

                EvaluarEstadoConexion();
            }
            catch (Exception ex)
            {
                lblOtpInfo.Visible = true;
                lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                lblOtpInfo.Text = "Ocurrió un error al enviar el código: " + ex.Message;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: compliance, an active code, non-empty input, attempt limit,
        /// deadline, then the comparison. The limit is tested before comparing, so with
        /// OtpMaxAttempts at 3, three wrong codes show 2, 1 and 0 remaining, and the fourth try is
        /// refused without comparing; from then on only a new code request reopens input. Expiry
        /// uses otpExpiraEn rather than the countdown and leaves the code fields enabled.
        /// </summary>
        private void btnValidarOtp_Click(object sender, EventArgs e)
        {
            try
            {
                if (!EquipoCumplePoliticas())
                    return;

                string codigoIngresado = txtOtp.Text.Trim();

                if (string.IsNullOrWhiteSpace(otpGenerado) || !otpExpiraEn.HasValue)
                {
                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                    lblOtpInfo.Text = "Primero debes solicitar un código.";
                    return;
                }

                if (string.IsNullOrWhiteSpace(codigoIngresado))
                {
                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                    lblOtpInfo.Text = "Debes ingresar el código.";
                    return;
                }

                if (otpIntentosRealizados >= config.Security.OtpMaxAttempts)
                {
                    otpValido = false;
                    EvaluarEstadoConexion();

                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                    lblOtpInfo.Text = "Has excedido el número máximo de intentos. Solicita un nuevo.";

                    txtCorreo.Enabled = true;
                    btnEnviarOtp.Enabled = EquipoCumplePoliticas();
                    txtOtp.Enabled = false;
                    btnValidarOtp.Enabled = false;
                    return;
                }

                if (DateTime.Now > otpExpiraEn.Value)
                {
                    otpValido = false;
                    EvaluarEstadoConexion();

                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                    lblOtpInfo.Text = "El código ha expirado. Solicita uno nuevo.";

                    txtCorreo.Enabled = true;
                    btnEnviarOtp.Enabled = EquipoCumplePoliticas();
                    return;
                }

                // Exact, case-sensitive comparison of the trimmed input with the stored code; a
                // match stops the countdown and locks the code field so it cannot be submitted
                // again.
                if (codigoIngresado == otpGenerado)
                {
                    otpValido = true;
                    otpTimer.Stop();

                    txtOtp.Enabled = false;
                    btnValidarOtp.Enabled = false;

                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.ForestGreen;
                    lblOtpInfo.Text = "Código correcto. Ya puedes continuar con la conexión remota.";

                    EvaluarEstadoConexion();
                }
                else
                {
                    // The failed try is counted before the remaining number is computed, so the
                    // message already reflects this attempt.
                    otpIntentosRealizados++;
                    otpValido = false;
                    EvaluarEstadoConexion();

                    int restantes = config.Security.OtpMaxAttempts - otpIntentosRealizados;

                    lblOtpInfo.Visible = true;
                    lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                    lblOtpInfo.Text = "El código no es correcto. Intentos restantes: " + restantes;
                }
            }
            catch (Exception ex)
            {
                lblOtpInfo.Visible = true;
                lblOtpInfo.ForeColor = System.Drawing.Color.Firebrick;
                lblOtpInfo.Text = "Ocurrió un error al validar el código: " + ex.Message;
            }
        }

        /// <summary>
        /// Opens LoginRdpForm as a modal dialog owned by this form. An OK result ends the whole
        /// application; any other result returns here with the current state unchanged. The using
        /// block disposes the dialog either way.
        /// </summary>
        private void btnConectar_Click(object sender, EventArgs e)
        {
            if (!btnConectar.Enabled)
                return;

            using (LoginRdpForm frm = new LoginRdpForm())
            {
                DialogResult result = frm.ShowDialog(this);

                if (result == DialogResult.OK)
                {
                    Application.Exit();
                }
            }
        }

        private bool CorreoPermitido(string correo)
        {
            if (config?.Security?.AllowedEmailDomains == null || config.Security.AllowedEmailDomains.Count == 0)
                return false;

            string correoLower = correo.Trim().ToLowerInvariant();

            return config.Security.AllowedEmailDomains.Any(dominio =>
                correoLower.EndsWith("@" + dominio.Trim().ToLowerInvariant()));
        }

        /// <summary>
        /// Same four-flag test as the first part of EvaluarEstadoConexion; the handlers use it to
        /// refuse work after a failed check.
        /// </summary>
        private bool EquipoCumplePoliticas()
        {
            return windowsActivado && antivirusValido && windowsActualizado && firewallActivo;
        }

        private void VerificarWindows()
        {
            windowsActivado = WindowsEstaActivado();

            if (windowsActivado)
            {
                lblWindowsStatus.Text = "Activado";
                lblWindowsStatus.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblWindowsStatus.Text = "No activado";
                lblWindowsStatus.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Queries WMI for licensing products that have a partial key installed and returns true as
        /// soon as one reports LicenseStatus 1, the licensed state. A WMI error, an empty result or
        /// only other statuses give false, which marks the device as non-compliant.
        /// </summary>
        private bool WindowsEstaActivado()
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    "SELECT * FROM SoftwareLicensingProduct WHERE PartialProductKey IS NOT NULL"))
                {
                    foreach (ManagementObject queryObj in searcher.Get())
                    {
                        if (queryObj["LicenseStatus"] != null)
                        {
                            int status = Convert.ToInt32(queryObj["LicenseStatus"]);
                            if (status == 1)
                                return true;
                        }
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// SkipAntivirusCheck short-circuits the check as valid, with an orange label. Otherwise a
        /// missing product turns the label red; a found product shows its names from
        /// ObtenerAntivirus with a validity suffix.
        /// </summary>
        private void VerificarAntivirus()
        {
            if (config.Security.SkipAntivirusCheck)
            {
                antivirusValido = true;
                lblAntivirusStatus.Text = "Omitido por configuración";
                lblAntivirusStatus.ForeColor = System.Drawing.Color.DarkOrange;
                return;
            }

            AntivirusInfo info = ObtenerAntivirus();

            if (!info.Detectado)
            {
                antivirusValido = false;
                lblAntivirusStatus.Text = "No detectado";
                lblAntivirusStatus.ForeColor = System.Drawing.Color.Red;
                return;
            }

            antivirusValido = info.EsValido;

            if (info.EsValido)
            {
                lblAntivirusStatus.Text = info.Nombre + " - Válido";
                lblAntivirusStatus.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                lblAntivirusStatus.Text = info.Nombre + " - No válido";
                lblAntivirusStatus.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Reads the display names of all products registered in the SecurityCenter2 WMI namespace,
        /// dropping blanks and duplicates. If at least one name is not a Defender product, the
        /// result is valid and names only those products. If every name is a Defender product, the
        /// result is detected but invalid and names them all. For example, names Defender and
        /// ExampleAV give a valid result with Nombre ExampleAV. Any query error returns the
        /// not-detected default.
        /// </summary>
        private AntivirusInfo ObtenerAntivirus()
        {
            AntivirusInfo info = new AntivirusInfo
            {
                Detectado = false,
                Nombre = "",
                EsValido = false
            };

            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    @"\\.\root\SecurityCenter2",
                    "SELECT * FROM AntivirusProduct"))
                {
                    List<string> nombresDetectados = searcher.Get()
                        .Cast<ManagementObject>()
                        .Select(mo => mo["displayName"] != null ? mo["displayName"].ToString() : null)
                        .Where(nombre => !string.IsNullOrWhiteSpace(nombre))
                        .Distinct()
                        .ToList();

                    if (nombresDetectados.Count == 0)
                        return info;

                    info.Detectado = true;
                    info.Nombre = string.Join(", ", nombresDetectados);

                    List<string> antivirusDiferentesDeDefender = nombresDetectados
                        .Where(nombre => !EsDefender(nombre))
                        .ToList();

                    if (antivirusDiferentesDeDefender.Count > 0)
                    {
                        info.EsValido = true;
                        info.Nombre = string.Join(", ", antivirusDiferentesDeDefender);
                        return info;
                    }

                    info.EsValido = false;
                    info.Nombre = string.Join(", ", nombresDetectados);
                    return info;
                }
            }
            catch
            {
                return info;
            }
        }

        /// <summary>
        /// Case-insensitive substring match on defender anywhere in the name; a blank name never
        /// counts as Defender.
        /// </summary>
        private bool EsDefender(string nombreAntivirus)
        {
            if (string.IsNullOrWhiteSpace(nombreAntivirus))
                return false;

            string nombre = nombreAntivirus.ToLowerInvariant();

            return nombre.Contains("defender") ||
                   nombre.Contains("windows defender") ||
                   nombre.Contains("microsoft defender");
        }

        /// <summary>
        /// Stores the detail text only on failure, so EvaluarPoliticasSeguridad can show
        /// per-profile bullets; success clears any earlier detail.
        /// </summary>
        private void VerificarFirewall()
        {
            string detalle;
            firewallActivo = FirewallEstaActivo(out detalle);

            if (firewallActivo)
            {
                lblFirewallStatus.Text = "Activo";
                lblFirewallStatus.ForeColor = System.Drawing.Color.Green;
                firewallDetalleError = string.Empty;
            }
            else
            {
                lblFirewallStatus.Text = "No activo";
                lblFirewallStatus.ForeColor = System.Drawing.Color.Red;
                firewallDetalleError = detalle;
            }
        }

        /// <summary>
        /// Uses the Windows Firewall COM object HNetCfg.FwPolicy2 through dynamic binding and reads
        /// FirewallEnabled for the domain (1), private (2) and public (4) profiles. It returns true
        /// only when all three are on; otherwise detalle lists one bullet per disabled profile. A
        /// missing ProgID or any COM error returns false with a generic bullet.
        /// </summary>
        private bool FirewallEstaActivo(out string detalle)
        {
            detalle = string.Empty;

            try
            {
                Type firewallType = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                if (firewallType == null)
                {
                    detalle = "• No se pudo consultar el estado del Firewall de Windows.";
                    return false;
                }

                dynamic fw = Activator.CreateInstance(firewallType);

                bool dominioActivo = fw.FirewallEnabled[1];
                bool privadoActivo = fw.FirewallEnabled[2];
                bool publicoActivo = fw.FirewallEnabled[4];

                StringBuilder sb = new StringBuilder();

                if (!dominioActivo)
                    sb.AppendLine("• Firewall desactivado en perfil de Dominio.");

                if (!privadoActivo)
                    sb.AppendLine("• Firewall desactivado en perfil Privado.");

                if (!publicoActivo)
                    sb.AppendLine("• Firewall desactivado en perfil Público.");

                detalle = sb.ToString().Trim();

                return dominioActivo && privadoActivo && publicoActivo;
            }
            catch
            {
                detalle = "• Error al consultar el estado del Firewall de Windows.";
                return false;
            }
        }

        /// <summary>
        /// Takes the newest successful install from the Windows Update history and falls back to
        /// hotfix dates from WMI. It compares the age of that date, in whole calendar days, against
        /// MaxUpdateAgeDays. No date at all, or a date after today, marks the device non-compliant.
        /// </summary>
        private void VerificarActualizacionWindows()
        {
            DateTime? ultimaFechaReal = ObtenerUltimaFechaWindowsUpdate();

            if (ultimaFechaReal == null)
            {
                ultimaFechaReal = ObtenerUltimaFechaActualizacionWindowsLegacy();
            }

            if (ultimaFechaReal == null)
            {
                windowsActualizado = false;
                lblWindowsUpdate.Text = "Última actualización: No disponible";
                lblWindowsUpdate.ForeColor = System.Drawing.Color.Red;
                lblWindowsCompliance.Text = "Estado de actualización: No conforme";
                lblWindowsCompliance.ForeColor = System.Drawing.Color.Red;
                return;
            }

            // Both sides are cut to dates so the time of day does not matter. An update nine days
            // ago gives 9, which passes with a limit of 30; exactly 30 still passes, while 31
            // fails.
            int dias = (DateTime.Now.Date - ultimaFechaReal.Value.Date).Days;

            if (dias < 0)
            {
                windowsActualizado = false;
                lblWindowsUpdate.Text = "Última actualización: Fecha inválida detectada";
                lblWindowsUpdate.ForeColor = System.Drawing.Color.Red;
                lblWindowsCompliance.Text = "Estado de actualización: No conforme";
                lblWindowsCompliance.ForeColor = System.Drawing.Color.Red;
                return;
            }

            lblWindowsUpdate.Text = "Última actualización REAL: hace " + dias + " días (" + ultimaFechaReal.Value.ToString("dd/MM/yyyy") + ")";

            if (dias <= config.Security.MaxUpdateAgeDays)
            {
                windowsActualizado = true;
                lblWindowsUpdate.ForeColor = System.Drawing.Color.Green;
                lblWindowsCompliance.Text = "Estado de actualización: Conforme";
                lblWindowsCompliance.ForeColor = System.Drawing.Color.Green;
            }
            else
            {
                windowsActualizado = false;
                lblWindowsUpdate.ForeColor = System.Drawing.Color.Red;
                lblWindowsCompliance.Text = "Estado de actualización: No conforme";
                lblWindowsCompliance.ForeColor = System.Drawing.Color.Red;
            }
        }

        /// <summary>
        /// Creates a Windows Update Agent session through COM and scans the full history. It keeps
        /// the latest entry whose Operation is 1 (installation), whose ResultCode is 2 (succeeded)
        /// and whose date is not in the future. Entries that fail to read are skipped one by one. A
        /// missing agent, an empty history or no match returns null so the legacy source is tried.
        /// </summary>
        private DateTime? ObtenerUltimaFechaWindowsUpdate()
        {
            try
            {
                Type sessionType = Type.GetTypeFromProgID("Microsoft.Update.Session");
                if (sessionType == null)
                    return null;

                dynamic session = Activator.CreateInstance(sessionType);

                dynamic searcher = session.CreateUpdateSearcher();
                int total = searcher.GetTotalHistoryCount();

                if (total <= 0)
                    return null;

                dynamic history = searcher.QueryHistory(0, total);

                DateTime ultimaFecha = DateTime.MinValue;
                DateTime hoy = DateTime.Now;

                foreach (dynamic item in history)
                {
                    try
                    {
                        int operation = item.Operation;
                        int resultCode = item.ResultCode;

                        if (operation == 1 && resultCode == 2)
                        {
                            DateTime fecha = item.Date;

                            if (fecha <= hoy && fecha > ultimaFecha)
                            {
                                ultimaFecha = fecha;
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (ultimaFecha == DateTime.MinValue)
                    return null;

                return ultimaFecha.Date;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Fallback that reads InstalledOn from every Win32_QuickFixEngineering entry, parses it
        /// with ConvertirFechaWindows and keeps the latest date not after today; it returns null
        /// when nothing parses or the query fails.
        /// </summary>
        private DateTime? ObtenerUltimaFechaActualizacionWindowsLegacy()
        {
            try
            {
                DateTime ultimaFecha = DateTime.MinValue;
                DateTime hoy = DateTime.Now.Date;

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    "SELECT * FROM Win32_QuickFixEngineering"))
                {
                    foreach (ManagementObject queryObj in searcher.Get())
                    {
                        if (queryObj["InstalledOn"] != null)
                        {
                            string fechaTexto = queryObj["InstalledOn"].ToString().Trim();
                            DateTime? fecha = ConvertirFechaWindows(fechaTexto);

                            if (fecha.HasValue)
                            {
                                DateTime soloFecha = fecha.Value.Date;

                                if (soloFecha <= hoy && soloFecha > ultimaFecha)
                                {
                                    ultimaFecha = soloFecha;
                                }
                            }
                        }
                    }
                }

                if (ultimaFecha == DateTime.MinValue)
                    return null;

                return ultimaFecha;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Tries the invariant exact formats first, month-first before day-first, so an ambiguous
        /// value with both leading numbers at 12 or less is read month first. Text that matches
        /// none of them falls through to Mexican Spanish, then US English, then the current
        /// culture. Returns null on blank input or when every attempt fails.
        /// </summary>
        private DateTime? ConvertirFechaWindows(string valorFecha)
        {
            if (string.IsNullOrWhiteSpace(valorFecha))
                return null;

            DateTime fecha;

            string[] formatos = new string[]
            {
                "MM/dd/yyyy",
                "M/dd/yyyy",
                "MM/d/yyyy",
                "M/d/yyyy",
                "dd/MM/yyyy",
                "d/MM/yyyy",
                "dd/M/yyyy",
                "d/M/yyyy",
                "yyyy-MM-dd",
                "dd-MM-yyyy",
                "MM-dd-yyyy"
            };

            if (DateTime.TryParseExact(valorFecha, formatos, CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha))
                return fecha;

            if (DateTime.TryParse(valorFecha, new CultureInfo("es-MX"), DateTimeStyles.None, out fecha))
                return fecha;

            if (DateTime.TryParse(valorFecha, new CultureInfo("en-US"), DateTimeStyles.None, out fecha))
                return fecha;

            if (DateTime.TryParse(valorFecha, out fecha))
                return fecha;

            return null;
        }

        /// <summary>
        /// The single place that enables Conectar: all four device flags plus a validated code. It
        /// is called after every change to otpValido so the button follows the state.
        /// </summary>
        private void EvaluarEstadoConexion()
        {
            bool estado = windowsActivado && antivirusValido && windowsActualizado && firewallActivo && otpValido;
            btnConectar.Enabled = estado;
        }

        /// <summary>
        /// Standard designer dispose pattern for the components container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a header with title and logo, a status card with one label pair per
        /// check, the hidden alert panel, and the access group with the email, code and Conectar
        /// controls. The logo comes from project resources and CargarLogo may replace it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(MainForm));

            this.pnlHeader = new Panel();
            this.picLogo = new PictureBox();
            this.lblHeaderSubtitle = new Label();
            this.lblHeaderTitle = new Label();

            this.pnlStatusCard = new Panel();
            this.lblFirewallStatus = new Label();
            this.lblFirewallTitle = new Label();
            this.lblAntivirusStatus = new Label();
            this.lblAntivirusTitle = new Label();
            this.lblWindowsCompliance = new Label();
            this.lblWindowsUpdate = new Label();
            this.lblWindowsStatus = new Label();
            this.lblWindowsTitle = new Label();

            this.pnlSecurityAlert = new Panel();
            this.lblSecurityAlertDetail = new Label();
            this.lblSecurityAlertTitle = new Label();

            this.grpAcceso = new GroupBox();
            this.btnConectar = new System.Windows.Forms.Button();
            this.btnValidarOtp = new System.Windows.Forms.Button();
            this.txtOtp = new System.Windows.Forms.TextBox();
            this.lblOtp = new System.Windows.Forms.Label();
            this.btnEnviarOtp = new System.Windows.Forms.Button();
            this.txtCorreo = new System.Windows.Forms.TextBox();
            this.lblCorreo = new System.Windows.Forms.Label();

            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.pnlStatusCard.SuspendLayout();
            this.pnlSecurityAlert.SuspendLayout();
            this.grpAcceso.SuspendLayout();
            this.SuspendLayout();

            this.pnlHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlHeader.BackColor = System.Drawing.Color.White;
            this.pnlHeader.Controls.Add(this.picLogo);
            this.pnlHeader.Controls.Add(this.lblHeaderSubtitle);
            this.pnlHeader.Controls.Add(this.lblHeaderTitle);
            this.pnlHeader.Location = new System.Drawing.Point(24, 18);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(852, 92);
            this.pnlHeader.TabIndex = 0;

            this.picLogo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.picLogo.BackColor = System.Drawing.Color.White;
            this.picLogo.Image = Properties.Resources.Logo;
            this.picLogo.Location = new System.Drawing.Point(533, 3);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(315, 86);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 2;
            this.picLogo.TabStop = false;

            this.lblHeaderSubtitle.AutoSize = true;
            this.lblHeaderSubtitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblHeaderSubtitle.ForeColor = System.Drawing.Color.DimGray;
            this.lblHeaderSubtitle.Location = new System.Drawing.Point(14, 50);
            this.lblHeaderSubtitle.Name = "lblHeaderSubtitle";
            this.lblHeaderSubtitle.Size = new System.Drawing.Size(407, 18);
            this.lblHeaderSubtitle.TabIndex = 1;
            this.lblHeaderSubtitle.Text = "Validación del equipo, autenticación y acceso remoto seguro";

            this.lblHeaderTitle.AutoSize = true;
            this.lblHeaderTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold);
            this.lblHeaderTitle.ForeColor = System.Drawing.Color.FromArgb(34, 51, 84);
            this.lblHeaderTitle.Location = new System.Drawing.Point(11, 14);
            this.lblHeaderTitle.Name = "lblHeaderTitle";
            this.lblHeaderTitle.Size = new System.Drawing.Size(211, 31);
            this.lblHeaderTitle.TabIndex = 0;
            this.lblHeaderTitle.Text = "Acceso Seguro";

            this.pnlStatusCard.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.pnlStatusCard.BackColor = System.Drawing.Color.White;
            this.pnlStatusCard.BorderStyle = BorderStyle.FixedSingle;
            this.pnlStatusCard.Controls.Add(this.lblFirewallStatus);
            this.pnlStatusCard.Controls.Add(this.lblFirewallTitle);
            this.pnlStatusCard.Controls.Add(this.lblAntivirusStatus);
            this.pnlStatusCard.Controls.Add(this.lblAntivirusTitle);
            this.pnlStatusCard.Controls.Add(this.lblWindowsCompliance);
            this.pnlStatusCard.Controls.Add(this.lblWindowsUpdate);
            this.pnlStatusCard.Controls.Add(this.lblWindowsStatus);
            this.pnlStatusCard.Controls.Add(this.lblWindowsTitle);
            this.pnlStatusCard.Location = new System.Drawing.Point(24, 122);
            this.pnlStatusCard.Name = "pnlStatusCard";
            this.pnlStatusCard.Size = new System.Drawing.Size(852, 182);
            this.pnlStatusCard.TabIndex = 1;

            this.lblFirewallStatus.AutoSize = true;
            this.lblFirewallStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblFirewallStatus.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblFirewallStatus.Location = new System.Drawing.Point(210, 140);
            this.lblFirewallStatus.Name = "lblFirewallStatus";
            this.lblFirewallStatus.Size = new System.Drawing.Size(82, 18);
            this.lblFirewallStatus.TabIndex = 7;
            this.lblFirewallStatus.Text = "Pendiente";

            this.lblFirewallTitle.AutoSize = true;
            this.lblFirewallTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblFirewallTitle.ForeColor = System.Drawing.Color.FromArgb(34, 51, 84);
            this.lblFirewallTitle.Location = new System.Drawing.Point(18, 140);
            this.lblFirewallTitle.Name = "lblFirewallTitle";
            this.lblFirewallTitle.Size = new System.Drawing.Size(127, 18);
            this.lblFirewallTitle.TabIndex = 6;
            this.lblFirewallTitle.Text = "Estado de Firewall:";

            this.lblAntivirusStatus.AutoSize = true;
            this.lblAntivirusStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblAntivirusStatus.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblAntivirusStatus.Location = new System.Drawing.Point(210, 108);
            this.lblAntivirusStatus.Name = "lblAntivirusStatus";
            this.lblAntivirusStatus.Size = new System.Drawing.Size(82, 18);
            this.lblAntivirusStatus.TabIndex = 5;
            this.lblAntivirusStatus.Text = "Pendiente";

            this.lblAntivirusTitle.AutoSize = true;
            this.lblAntivirusTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblAntivirusTitle.ForeColor = System.Drawing.Color.FromArgb(34, 51, 84);
            this.lblAntivirusTitle.Location = new System.Drawing.Point(18, 108);
            this.lblAntivirusTitle.Name = "lblAntivirusTitle";
            this.lblAntivirusTitle.Size = new System.Drawing.Size(138, 18);
            this.lblAntivirusTitle.TabIndex = 4;
            this.lblAntivirusTitle.Text = "Estado de Antivirus:";

            this.lblWindowsCompliance.AutoSize = true;
            this.lblWindowsCompliance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblWindowsCompliance.ForeColor = System.Drawing.Color.DimGray;
            this.lblWindowsCompliance.Location = new System.Drawing.Point(18, 74);
            this.lblWindowsCompliance.MaximumSize = new System.Drawing.Size(790, 0);
            this.lblWindowsCompliance.Name = "lblWindowsCompliance";
            this.lblWindowsCompliance.Size = new System.Drawing.Size(185, 18);
            this.lblWindowsCompliance.TabIndex = 3;
            this.lblWindowsCompliance.Text = "Estado de actualización: ...";

            this.lblWindowsUpdate.AutoSize = true;
            this.lblWindowsUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblWindowsUpdate.ForeColor = System.Drawing.Color.DimGray;
            this.lblWindowsUpdate.Location = new System.Drawing.Point(18, 45);
            this.lblWindowsUpdate.MaximumSize = new System.Drawing.Size(790, 0);
            this.lblWindowsUpdate.Name = "lblWindowsUpdate";
            this.lblWindowsUpdate.Size = new System.Drawing.Size(160, 18);
            this.lblWindowsUpdate.TabIndex = 2;
            this.lblWindowsUpdate.Text = "Última actualización: ...";

            this.lblWindowsStatus.AutoSize = true;
            this.lblWindowsStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.lblWindowsStatus.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblWindowsStatus.Location = new System.Drawing.Point(210, 16);
            this.lblWindowsStatus.Name = "lblWindowsStatus";
            this.lblWindowsStatus.Size = new System.Drawing.Size(82, 18);
            this.lblWindowsStatus.TabIndex = 1;
            this.lblWindowsStatus.Text = "Pendiente";

            this.lblWindowsTitle.AutoSize = true;
            this.lblWindowsTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblWindowsTitle.ForeColor = System.Drawing.Color.FromArgb(34, 51, 84);
            this.lblWindowsTitle.Location = new System.Drawing.Point(18, 16);
            this.lblWindowsTitle.Name = "lblWindowsTitle";
            this.lblWindowsTitle.Size = new System.Drawing.Size(145, 18);
            this.lblWindowsTitle.TabIndex = 0;
            this.lblWindowsTitle.Text = "Estado de Windows:";

            this.pnlSecurityAlert.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.pnlSecurityAlert.BackColor = System.Drawing.Color.MistyRose;
            this.pnlSecurityAlert.BorderStyle = BorderStyle.FixedSingle;
            this.pnlSecurityAlert.Controls.Add(this.lblSecurityAlertDetail);
            this.pnlSecurityAlert.Controls.Add(this.lblSecurityAlertTitle);
            this.pnlSecurityAlert.Location = new System.Drawing.Point(24, 316);
            this.pnlSecurityAlert.Name = "pnlSecurityAlert";
            this.pnlSecurityAlert.Size = new System.Drawing.Size(852, 92);
            this.pnlSecurityAlert.TabIndex = 2;
            this.pnlSecurityAlert.Visible = false;

            this.lblSecurityAlertDetail.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.lblSecurityAlertDetail.ForeColor = System.Drawing.Color.DarkRed;
            this.lblSecurityAlertDetail.Location = new System.Drawing.Point(15, 37);
            this.lblSecurityAlertDetail.Name = "lblSecurityAlertDetail";
            this.lblSecurityAlertDetail.Size = new System.Drawing.Size(816, 42);
            this.lblSecurityAlertDetail.TabIndex = 1;
            this.lblSecurityAlertDetail.Text = "Detalle";

            this.lblSecurityAlertTitle.AutoSize = true;
            this.lblSecurityAlertTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblSecurityAlertTitle.ForeColor = System.Drawing.Color.DarkRed;
            this.lblSecurityAlertTitle.Location = new System.Drawing.Point(14, 11);
            this.lblSecurityAlertTitle.Name = "lblSecurityAlertTitle";
            this.lblSecurityAlertTitle.Size = new System.Drawing.Size(370, 20);
            this.lblSecurityAlertTitle.TabIndex = 0;
            this.lblSecurityAlertTitle.Text = "El equipo no cumple políticas de seguridad";

            this.grpAcceso.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.grpAcceso.BackColor = System.Drawing.Color.White;
            this.grpAcceso.Controls.Add(this.btnConectar);
            this.grpAcceso.Controls.Add(this.btnValidarOtp);
            this.grpAcceso.Controls.Add(this.txtOtp);
            this.grpAcceso.Controls.Add(this.lblOtp);
            this.grpAcceso.Controls.Add(this.btnEnviarOtp);
            this.grpAcceso.Controls.Add(this.txtCorreo);
            this.grpAcceso.Controls.Add(this.lblCorreo);
            this.grpAcceso.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.grpAcceso.ForeColor = System.Drawing.Color.FromArgb(34, 51, 84);
            this.grpAcceso.Location = new System.Drawing.Point(24, 424);
            this.grpAcceso.Name = "grpAcceso";
            this.grpAcceso.Size = new System.Drawing.Size(852, 277);
            this.grpAcceso.TabIndex = 3;
            this.grpAcceso.TabStop = false;
            this.grpAcceso.Text = "Acceso seguro";

            this.btnConectar.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnConectar.BackColor = System.Drawing.Color.RoyalBlue;
            this.btnConectar.Enabled = false;
            this.btnConectar.FlatAppearance.BorderSize = 0;
            this.btnConectar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConectar.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.btnConectar.ForeColor = System.Drawing.Color.White;
            this.btnConectar.Location = new System.Drawing.Point(266, 216);
            this.btnConectar.Name = "btnConectar";
            this.btnConectar.Size = new System.Drawing.Size(320, 44);
            this.btnConectar.TabIndex = 6;
            this.btnConectar.Text = "Conectar";
            this.btnConectar.UseVisualStyleBackColor = false;

            this.btnValidarOtp.BackColor = System.Drawing.Color.White;
            this.btnValidarOtp.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnValidarOtp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnValidarOtp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnValidarOtp.ForeColor = System.Drawing.Color.FromArgb(34, 51, 84);
            this.btnValidarOtp.Location = new System.Drawing.Point(463, 84);
            this.btnValidarOtp.Name = "btnValidarOtp";
            this.btnValidarOtp.Size = new System.Drawing.Size(125, 30);
            this.btnValidarOtp.TabIndex = 5;
            this.btnValidarOtp.Text = "Validar código";
            this.btnValidarOtp.UseVisualStyleBackColor = false;

            this.txtOtp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.txtOtp.Location = new System.Drawing.Point(165, 87);
            this.txtOtp.Name = "txtOtp";
            this.txtOtp.Size = new System.Drawing.Size(280, 24);
            this.txtOtp.TabIndex = 4;

            this.lblOtp.AutoSize = true;
            this.lblOtp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblOtp.Location = new System.Drawing.Point(24, 90);
            this.lblOtp.Name = "lblOtp";
            this.lblOtp.Size = new System.Drawing.Size(60, 18);
            this.lblOtp.TabIndex = 3;
            this.lblOtp.Text = "Código:";

            this.btnEnviarOtp.BackColor = System.Drawing.Color.White;
            this.btnEnviarOtp.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.btnEnviarOtp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEnviarOtp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnEnviarOtp.ForeColor = System.Drawing.Color.FromArgb(34, 51, 84);
            this.btnEnviarOtp.Location = new System.Drawing.Point(604, 37);
            this.btnEnviarOtp.Name = "btnEnviarOtp";
            this.btnEnviarOtp.Size = new System.Drawing.Size(125, 30);
            this.btnEnviarOtp.TabIndex = 2;
            this.btnEnviarOtp.Text = "Enviar código";
            this.btnEnviarOtp.UseVisualStyleBackColor = false;

            this.txtCorreo.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.txtCorreo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.txtCorreo.Location = new System.Drawing.Point(165, 40);
            this.txtCorreo.Name = "txtCorreo";
            this.txtCorreo.Size = new System.Drawing.Size(421, 24);
            this.txtCorreo.TabIndex = 1;

            this.lblCorreo.AutoSize = true;
            this.lblCorreo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblCorreo.Location = new System.Drawing.Point(24, 43);
            this.lblCorreo.Name = "lblCorreo";
            this.lblCorreo.Size = new System.Drawing.Size(138, 18);
            this.lblCorreo.TabIndex = 0;
            this.lblCorreo.Text = "Correo corporativo:";

            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(900, 698);
            this.Controls.Add(this.grpAcceso);
            this.Controls.Add(this.pnlSecurityAlert);
            this.Controls.Add(this.pnlStatusCard);
            this.Controls.Add(this.pnlHeader);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(916, 659);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Veltrano Endpoint Shield";

            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.pnlStatusCard.ResumeLayout(false);
            this.pnlStatusCard.PerformLayout();
            this.pnlSecurityAlert.ResumeLayout(false);
            this.pnlSecurityAlert.PerformLayout();
            this.grpAcceso.ResumeLayout(false);
            this.grpAcceso.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
