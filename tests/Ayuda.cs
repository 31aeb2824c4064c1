using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelbeFen.Tests
{
    /// <summary>
    /// Drives the program's forms on the test's thread.
    /// </summary>
    internal static class Ayuda
    {
        /// <summary>
        /// Pumps the thread's messages until the condition holds or the seconds run out.
        /// </summary>
        public static bool Esperar(Func<bool> condicion, int segundos)
        {
            DateTime limite = DateTime.Now.AddSeconds(segundos);

            while (!condicion() && DateTime.Now < limite)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            return condicion();
        }

        public static T Buscar<T>(Form form, string nombre) where T : Control
        {
            return (T)form.Controls.Find(nombre, true)[0];
        }

        /// <summary>
        /// Shows MainForm as the program does and waits until its own checks have ended.
        /// </summary>
        public static MainForm MostrarMainForm()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            MainForm form = new MainForm();
            form.Show();

            Assert.True(Esperar(() => Buscar<Panel>(form, "pnlSecurityAlert").Visible, 30));
            return form;
        }

        /// <summary>
        /// Stands in for a compliant Windows computer, which WMI and COM can't report under Mono.
        /// </summary>
        public static void SimularEquipoConforme(MainForm form)
        {
            Activar(form, "EvaluarPoliticasSeguridad", "windowsActivado", "antivirusValido", "windowsActualizado", "firewallActivo");
        }

        /// <summary>
        /// Sets MainForm's private flags to true, then calls the private method that reads them.
        /// </summary>
        public static void Activar(MainForm form, string metodo, params string[] campos)
        {
            BindingFlags privado = BindingFlags.NonPublic | BindingFlags.Instance;

            foreach (string campo in campos)
            {
                typeof(MainForm).GetField(campo, privado).SetValue(form, true);
            }

            typeof(MainForm).GetMethod(metodo, privado).Invoke(form, null);
        }
    }
}
