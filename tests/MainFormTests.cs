/*
 * Shows MainForm with every system check failing, as the test expects, and asserts each status
 * label, the alert text and that remote access stays disabled. The second test changes the shared
 * antivirus setting and restores it in finally.
 */
using System.Windows.Forms;
using Xunit;

namespace PelbeFen.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void VerificacionInicial_MuestraCadaResultadoYBloqueaElAcceso()
        {
            using (MainForm form = Ayuda.MostrarMainForm())
            {
                Assert.Equal("No activado", Ayuda.Buscar<Label>(form, "lblWindowsStatus").Text);
                Assert.Equal("Última actualización: No disponible", Ayuda.Buscar<Label>(form, "lblWindowsUpdate").Text);
                Assert.Equal("Estado de actualización: No conforme", Ayuda.Buscar<Label>(form, "lblWindowsCompliance").Text);
                Assert.Equal("No detectado", Ayuda.Buscar<Label>(form, "lblAntivirusStatus").Text);
                Assert.Equal("No activo", Ayuda.Buscar<Label>(form, "lblFirewallStatus").Text);

                string alerta = Ayuda.Buscar<Label>(form, "lblSecurityAlertDetail").Text;
                Assert.Contains("Windows no está activado", alerta);
                Assert.Contains("El antivirus no es válido", alerta);
                // Only key phrases are checked, so the wording and order of the alert around them
                // can change without breaking the test.
                Assert.Contains("política de actualización", alerta);
                Assert.Contains("Firewall de Windows", alerta);

                // Failing checks must disable the whole access group, not only the connect button.
                Assert.False(Ayuda.Buscar<GroupBox>(form, "grpAcceso").Enabled);
                Assert.False(Ayuda.Buscar<Button>(form, "btnConectar").Enabled);
            }
        }

        [Fact]
        public void SkipAntivirusCheck_OmiteElAntivirusYLoQuitaDeLaAlerta()
        {
            // Settings is one shared object, so this change reaches the MainForm created below. It
            // would leak into later tests without the finally block.
            ConfigService.Settings.Security.SkipAntivirusCheck = true;

            try
            {
                using (MainForm form = Ayuda.MostrarMainForm())
                {
                    Assert.Equal("Omitido por configuración", Ayuda.Buscar<Label>(form, "lblAntivirusStatus").Text);
                    Assert.DoesNotContain("antivirus", Ayuda.Buscar<Label>(form, "lblSecurityAlertDetail").Text);
                }
            }
            finally
            {
                ConfigService.Settings.Security.SkipAntivirusCheck = false;
            }
        }
    }
}
