/*
 * Each test gets a fresh MainForm made to look compliant and a local SMTP server on a free
 * loopback port, with the shared SMTP port pointed at it. The helpers type into the form, click,
 * and return the status label. CodigoRecibido pulls the six-digit code out of the received mail,
 * and Dispose closes the form and stops the server.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using netDumbster.smtp;
using Xunit;

namespace PelbeFen.Tests
{
    /// <summary>
    /// Requests and validates a one-time code through MainForm, with the mail received by an
    /// SMTP server inside the test.
    /// </summary>
    public class OtpTests : IDisposable
    {
        private readonly SimpleSmtpServer servidor;
        private readonly MainForm form;

        public OtpTests()
        {
            // Binding to port 0 lets the OS pick a free port. The port is read and then released
            // so the SMTP server can bind it.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();

            servidor = SimpleSmtpServer.Start(puerto);
            // Only Port is changed; it stays set after the test, and each new instance sets it
            // again.
            ConfigService.Settings.Smtp.Port = puerto;

            form = Ayuda.MostrarMainForm();
            Ayuda.SimularEquipoConforme(form);
        }

        public void Dispose()
        {
            form.Dispose();
            servidor.Stop();
        }

        private string SolicitarCodigo(string correo)
        {
            Ayuda.Buscar<TextBox>(form, "txtCorreo").Text = correo;
            Ayuda.Buscar<Button>(form, "btnEnviarOtp").PerformClick();
            return Ayuda.Buscar<Label>(form, "lblOtpInfo").Text;
        }

        private string CodigoRecibido()
        {
            // Exactly one mail is expected. The match takes the first standalone run of six digits
            // in the body, or an empty string if there is none.
            Assert.True(Ayuda.Esperar(() => servidor.ReceivedEmailCount == 1, 10));
            string cuerpo = servidor.ReceivedEmail[0].MessageParts[0].BodyData;
            return Regex.Match(cuerpo, @"\b\d{6}\b").Value;
        }

        private string Validar(string codigo)
        {
            Ayuda.Buscar<TextBox>(form, "txtOtp").Text = codigo;
            Ayuda.Buscar<Button>(form, "btnValidarOtp").PerformClick();
            return Ayuda.Buscar<Label>(form, "lblOtpInfo").Text;
        }

        [Fact]
        public void SolicitarCodigo_EnviaUnCorreoConElCodigoYMuestraElTiempo()
        {
            string info = SolicitarCodigo("usuario@example.com");

            Assert.Matches(@"^\d{6}$", CodigoRecibido());
            Assert.Equal("usuario@example.com", servidor.ReceivedEmail[0].ToAddresses[0].Address);
            Assert.Equal("Código enviado correctamente. Tiempo restante para validar: 05:00", info);
        }

        [Fact]
        public void SolicitarCodigo_CorreoVacioAjenoOServidorCaido_NoEnviaNada()
        {
            Assert.Equal("Debes ingresar un correo electrónico.", SolicitarCodigo("  "));
            Assert.Equal("El correo no pertenece a un dominio permitido.", SolicitarCodigo("usuario@otro.com"));

            // The count is still zero after the server stops, which shows the empty and foreign
            // addresses were rejected before any mail went out.
            servidor.Stop();
            Assert.StartsWith("Ocurrió un error al enviar el código: ", SolicitarCodigo("usuario@example.com"));
            Assert.Equal(0, servidor.ReceivedEmailCount);
        }

        [Fact]
        public void ValidarCodigo_ElCodigoDelCorreoHabilitaConectar()
        {
            SolicitarCodigo("usuario@example.com");
            Button conectar = Ayuda.Buscar<Button>(form, "btnConectar");
            Assert.False(conectar.Enabled);

            Assert.Equal("Código correcto. Ya puedes continuar con la conexión remota.", Validar(CodigoRecibido()));
            Assert.True(conectar.Enabled);
        }

        [Fact]
        public void ValidarCodigo_IncorrectoDescuentaIntentosHastaExceder()
        {
            SolicitarCodigo("usuario@example.com");
            // Choosing between two fixed codes guarantees the guess differs from the real one.
            string incorrecto = CodigoRecibido() == "123456" ? "654321" : "123456";

            // The remaining count falls 2, 1, 0 over three wrong tries. The fourth try reports the
            // limit as exceeded, and Conectar stays disabled.
            Assert.Equal("El código no es correcto. Intentos restantes: 2", Validar(incorrecto));
            Assert.Equal("El código no es correcto. Intentos restantes: 1", Validar(incorrecto));
            Assert.Equal("El código no es correcto. Intentos restantes: 0", Validar(incorrecto));
            Assert.Contains("excedido", Validar(incorrecto));
            Assert.False(Ayuda.Buscar<Button>(form, "btnConectar").Enabled);
        }
    }
}
