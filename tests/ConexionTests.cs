/*
 * End-to-end tests of the remote desktop login. Each test instance points SECURITY_STUB_DIR at a
 * fresh temporary folder, where the stub programs write their credential store and launch log, and
 * reads those files back. xUnit makes a new instance per test, and Dispose deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PelbeFen.Tests
{
    /// <summary>
    /// Connects through LoginRdpForm with the stand-ins for cmdkey.exe and mstsc.exe from stubs/
    /// on PATH, each test with its own store and log.
    /// </summary>
    public class ConexionTests : IDisposable
    {
        /// <summary>
        /// The environment variable is process-wide, so these tests rely on the assembly attribute
        /// in Ayuda that turns off parallel runs.
        /// </summary>
        private readonly string carpeta = Path.Combine(Path.GetTempPath(), "security-stubs-" + Guid.NewGuid().ToString("N"));

        public ConexionTests()
        {
            Environment.SetEnvironmentVariable("SECURITY_STUB_DIR", carpeta);
            Directory.CreateDirectory(carpeta);
        }

        public void Dispose()
        {
            Directory.Delete(carpeta, true);
        }

        private string[] Credenciales()
        {
            string store = Path.Combine(carpeta, "credenciales");
            // A missing store file counts as no saved credentials, so the cleanup wait below ends
            // whether entries are removed or the file is deleted.
            return File.Exists(store) ? File.ReadAllLines(store) : new string[0];
        }

        private static void Conectar(LoginRdpForm dialogo, string usuario, string password)
        {
            Ayuda.Buscar<TextBox>(dialogo, "txtUsuario").Text = usuario;
            Ayuda.Buscar<TextBox>(dialogo, "txtPassword").Text = password;
            Ayuda.Buscar<Button>(dialogo, "btnConectar").PerformClick();
        }

        [Fact]
        public void ConectarDesdeMainForm_GuardaCredencialesLanzaMstscCierraElProgramaYLimpia()
        {
            string[] rdpAntes = Directory.GetFiles(Path.GetTempPath(), "AcuarioRdp_*.rdp");
            MainForm principal = Ayuda.MostrarMainForm();
            Ayuda.SimularEquipoConforme(principal);
            Ayuda.Activar(principal, "EvaluarEstadoConexion", "otpValido");

            // The dialog is modal: it is filled in from its own message loop.
            LoginRdpForm dialogo = null;
            // ShowDialog blocks PerformClick until the dialog closes, so the fields are filled
            // from Idle, which the modal loop raises. The null check makes this run only once,
            // because Idle keeps firing.
            EventHandler alAbrirse = (s, e) =>
            {
                LoginRdpForm abierto = Application.OpenForms.OfType<LoginRdpForm>().FirstOrDefault();
                if (dialogo == null && abierto != null && abierto.Visible)
                {
                    dialogo = abierto;
                    Conectar(dialogo, "peña", "clave secreta");
                }
            };
            Application.Idle += alAbrirse;
            Ayuda.Buscar<Button>(principal, "btnConectar").PerformClick();
            // Application.Idle is static, so the handler must be removed or it would keep firing
            // in later tests.
            Application.Idle -= alAbrirse;

            Assert.Equal(DialogResult.OK, dialogo.DialogResult);
            Assert.False(principal.Visible);
            Assert.Equal(new[]
            {
                @"TERMSRV/rdp-server.example:65233 GAL\peña clave secreta",
                @"TERMSRV/rdp-server.example GAL\peña clave secreta"
            }, Credenciales());

            string log = Path.Combine(carpeta, "mstsc.log");
            // The log is waited for because the launched program may write it after the dialog has
            // closed.
            Assert.True(Ayuda.Esperar(() => File.Exists(log), 10));
            Assert.Equal(@"direccion=rdp-server.example:65233 usuario=GAL\peña credenciales=si", File.ReadAllText(log).Trim());

            // Subtracting the files present before the test leaves exactly the one .rdp file this
            // connection created.
            string rdp = Directory.GetFiles(Path.GetTempPath(), "AcuarioRdp_*.rdp").Except(rdpAntes).Single();
            string[] lineas = File.ReadAllLines(rdp);
            Assert.Contains("use multimon:i:0", lineas);
            Assert.Contains("desktopwidth:i:1920", lineas);

            // Passes only after both the .rdp file and every stored credential are gone within 20
            // seconds.
            Assert.True(Ayuda.Esperar(() => !File.Exists(rdp) && Credenciales().Length == 0, 20));
        }

        [Fact]
        public void Conectar_SinUsuario_AvisaYNoGuardaNada()
        {
            using (LoginRdpForm dialogo = new LoginRdpForm())
            {
                dialogo.Show();
                // Two spaces trim to empty, so validation stops before any RdpService is created
                // and nothing reaches the store.
                Conectar(dialogo, "  ", "clave");

                Assert.Equal("Debes ingresar el usuario y la contraseña.", Ayuda.Buscar<Label>(dialogo, "lblMensaje").Text);
                Assert.True(dialogo.Visible);
                Assert.Empty(Credenciales());
            }
        }
    }
}
