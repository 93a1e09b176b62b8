/*
 * Lists three send modes and opens the matching form, closing any open one first. The constructor
 * touches the M10 server type early, and Load works out the ini path into iniFilePath. Closing
 * this window closes all three forms.
 */
using System;
using System.Windows.Forms;

using System.Reflection;

using M10;

namespace m10_client
{
    public partial class SelectForm : Form
    {
        string iniFilePath;

        public SelectForm()
        {
            InitializeComponent();

            //ここでM10.Serversの静的メンバの初期化をしておかないと
            //別の場所で初期化のスレッドがメインスレッドに移行する.
            //mpd-xlsなどで, MessageBoxやMsgBoxで, 深夜のエラーメッセージをださないため.
            M10.Server _dummy = new Server(0, "", 0, "");
        }

        private void SelectForm_Load(object sender, EventArgs e)
        {
            Assembly myAssembly = Assembly.GetEntryAssembly();
            string path = myAssembly.Location;
            // The lowercased entry path with its extension changed to "ini" gives the ini path, e.g.
            // "C:\M10\M10Client.exe" becomes "c:\m10\m10client.ini".
            iniFilePath = System.IO.Path.ChangeExtension(path.ToLower(), "ini");
        }

        private void btnOpenForm_Click(object sender, EventArgs e)
        {
            //Any form instantiation will close any other  form
            if (listForms.SelectedIndex >= 0)
            {
                frmMain.CloseInstance();
                Form2.CloseInstance();
                Form3.CloseInstance();

                Form Frm = null;
                try
                {
                    // Index 0 opens Form2 for a single server, 1 opens frmMain for several
                    // servers, and 2 opens Form3 for sending to selected servers, matching the
                    // order of the list items.
                    switch (listForms.SelectedIndex)
                    {
                        case 0:
                            Frm = Form2.Instance; break;
                        case 1:
                            Frm = frmMain.Instance; break;
                        case 2:
                            Frm = Form3.Instance; break;
                        default: // No default actions required
                            break;
                    }
                }
                catch (Exception ex)
                {
                    M10ClientUtil.ShowError(ex.Message);
                    return;
                }

                try
                {
                    Frm.Show();
                }
                catch (Exception ex)
                {
                    // An error from Show is reported only if the form has not already been
                    // disposed.
                    if (!Frm.IsDisposed)
                    {
                        MessageBox.Show (ex.Message);
                    }
                }

            }
        }
        

        /// <summary>
        /// Closing the launcher also closes all three send forms.
        /// </summary>
        private void SelectForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            frmMain.CloseInstance();
            Form2.CloseInstance();
            Form3.CloseInstance();
        }

    }
}
