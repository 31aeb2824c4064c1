/*
 * A modal dialog that checks both fields are filled in. It passes them with the dual-monitor
 * choice to RdpService.Conectar and closes with OK only if that call returns without throwing. Any
 * exception keeps the dialog open with its message shown in lblMensaje.
 */
using System;
using System.Windows.Forms;

namespace PelbeFen
{
    /// <summary>
    /// Asks for the remote desktop user name and password, then starts the session through
    /// RdpService. Closes with DialogResult.OK once the session is launched.
    /// </summary>
    public class LoginRdpForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblUsuario;
        private TextBox txtUsuario;
        private Label lblPassword;
        private TextBox txtPassword;
        private CheckBox chkDobleMonitor;
        private Label lblMensaje;
        private Button btnConectar;
        private Button btnCancelar;

        public LoginRdpForm()
        {
            InitializeComponent();

            // Only Conectar needs a handler: Cancelar closes through its DialogResult and the
            // form's CancelButton, and Enter clicks Conectar through AcceptButton.
            btnConectar.Click += btnConectar_Click;
        }

        private void btnConectar_Click(object sender, EventArgs e)
        {
            // The user name is trimmed but the password is taken as typed, so a password made only
            // of spaces passes the empty check below.
            string usuario = txtUsuario.Text.Trim();
            string password = txtPassword.Text;

            if (string.IsNullOrWhiteSpace(usuario) || string.IsNullOrEmpty(password))
            {
                lblMensaje.Text = "Debes ingresar el usuario y la contraseña.";
                return;
            }

            // Nothing is stored for a retry: each click builds a new RdpService and reads the
            // fields again.
            try
            {
                RdpService rdpService = new RdpService();
                rdpService.Conectar(usuario, password, chkDobleMonitor.Checked);

                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                lblMensaje.Text = "No se pudo iniciar la conexión: " + ex.Message;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblUsuario = new Label();
            this.txtUsuario = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.chkDobleMonitor = new CheckBox();
            this.lblMensaje = new Label();
            this.btnConectar = new Button();
            this.btnCancelar = new Button();
            this.SuspendLayout();

            this.lblUsuario.AutoSize = true;
            this.lblUsuario.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblUsuario.Location = new System.Drawing.Point(24, 27);
            this.lblUsuario.Name = "lblUsuario";
            this.lblUsuario.TabIndex = 0;
            this.lblUsuario.Text = "Usuario:";

            this.txtUsuario.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.txtUsuario.Location = new System.Drawing.Point(130, 24);
            this.txtUsuario.Name = "txtUsuario";
            this.txtUsuario.Size = new System.Drawing.Size(250, 24);
            this.txtUsuario.TabIndex = 1;

            this.lblPassword.AutoSize = true;
            this.lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblPassword.Location = new System.Drawing.Point(24, 65);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Contraseña:";

            this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.txtPassword.Location = new System.Drawing.Point(130, 62);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(250, 24);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.UseSystemPasswordChar = true;

            this.chkDobleMonitor.AutoSize = true;
            this.chkDobleMonitor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.chkDobleMonitor.Location = new System.Drawing.Point(130, 100);
            this.chkDobleMonitor.Name = "chkDobleMonitor";
            this.chkDobleMonitor.TabIndex = 4;
            this.chkDobleMonitor.Text = "Usar ambos monitores";

            this.lblMensaje.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblMensaje.ForeColor = System.Drawing.Color.Firebrick;
            this.lblMensaje.Location = new System.Drawing.Point(24, 132);
            this.lblMensaje.Name = "lblMensaje";
            this.lblMensaje.Size = new System.Drawing.Size(356, 36);
            this.lblMensaje.TabIndex = 5;

            this.btnConectar.BackColor = System.Drawing.Color.RoyalBlue;
            this.btnConectar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConectar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.btnConectar.ForeColor = System.Drawing.Color.White;
            this.btnConectar.Location = new System.Drawing.Point(130, 176);
            this.btnConectar.Name = "btnConectar";
            this.btnConectar.Size = new System.Drawing.Size(120, 32);
            this.btnConectar.TabIndex = 6;
            this.btnConectar.Text = "Conectar";
            this.btnConectar.UseVisualStyleBackColor = false;

            this.btnCancelar.DialogResult = DialogResult.Cancel;
            this.btnCancelar.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCancelar.Location = new System.Drawing.Point(260, 176);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(120, 32);
            this.btnCancelar.TabIndex = 7;
            this.btnCancelar.Text = "Cancelar";

            this.AcceptButton = this.btnConectar;
            this.CancelButton = this.btnCancelar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(410, 226);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnConectar);
            this.Controls.Add(this.lblMensaje);
            this.Controls.Add(this.chkDobleMonitor);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtUsuario);
            this.Controls.Add(this.lblUsuario);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginRdpForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Conexión a escritorio remoto";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
