/*
 * The constructor copies COL4's ServiceUrl, Username and Password into the boxes. OK writes the
 * trimmed address back, then calls ValidateLogin under a wait cursor. Only a true result sets
 * DialogResult.OK and closes; a failure shows COL4's Error and leaves the dialog open.
 */
using System;
using System.Windows.Forms;

namespace CalreNex
{
    /// <summary>
    /// Asks for the Connections Online address, user name and password, checks them with the
    /// service and stores them.
    /// </summary>
    public partial class Login : Form
    {
        COL4 oCOL;

        public Login(COL4 col)
        {
            InitializeComponent();
            oCOL = col;
            txtAddress.Text = col.ServiceUrl;
            txtUser.Text = col.Username;
            txtPassword.Text = col.Password;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            bool featureProject, featureResource;
            Cursor = Cursors.WaitCursor;
            oCOL.ServiceUrl = txtAddress.Text.Trim();
            // The user name is trimmed but the password is passed as typed.
            bool ok = oCOL.ValidateLogin(txtUser.Text.Trim(), txtPassword.Text, true, out featureProject, out featureResource);
            Cursor = Cursors.Default;
            if (!ok)
            {
                MessageBox.Show(oCOL.Error, "Login", MessageBoxButtons.OK);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
