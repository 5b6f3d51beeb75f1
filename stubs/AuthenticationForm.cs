// Stand-in for the maker's site sign-in dialog (Site.UI): asks for the site, the user name and
// the password; OK and Cancel close it.
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MapGuide.Studio.Site.UI
{
    public class AuthenticationForm : Form
    {
        readonly TextBox _siteName = new TextBox();
        readonly TextBox _userName = new TextBox();
        readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };

        public AuthenticationForm()
        {
            Text = "Connect to Site";
            ClientSize = new Size(360, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            string[] captions = { "Site:", "User name:", "Password:" };
            TextBox[] boxes = { _siteName, _userName, _password };
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = captions[i], Bounds = new Rectangle(10, 13 + i * 30, 80, 20) });
                boxes[i].Bounds = new Rectangle(95, 10 + i * 30, 255, 20);
                Controls.Add(boxes[i]);
            }
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(194, 115, 75, 25) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(275, 115, 75, 25) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string SiteName
        {
            get { return _siteName.Text; }
            set { _siteName.Text = value; }
        }

        public string UserName
        {
            get { return _userName.Text; }
            set { _userName.Text = value; }
        }

        public string Password
        {
            get { return _password.Text; }
            set { _password.Text = value; }
        }
    }
}
