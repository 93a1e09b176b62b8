using System;
using System.Windows.Forms;

namespace m10_client
{
    /// <summary>
    /// What the three send forms share: the key-operation string box, the send and reset buttons
    /// and the status bar. Each form joins them to its controller through the virtual methods.
    /// </summary>
    public partial class M10ClientForm : Form
    {
        public M10ClientForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The controller calls this once the settings pass, before any send.
        /// </summary>
        public virtual void InitFormUI()
        {
            SetStatusText("レディ");
            SetResultStatusText("");
        }

        public void SetStatusText(string msg)
        {
            statusText.Text = msg;
        }

        public void SetResultStatusText(string msg)
        {
            resultStatusText.Text = msg;
        }

        protected virtual bool InitController() { return true; }
        protected virtual void SendText(string text) { }
        protected virtual void SendReset() { }
        protected virtual void DisposeController() { }

        /// <summary>
        /// Returns the open form in instance, or a new one when there is none or it was closed.
        /// </summary>
        protected static T GetInstance<T>(ref T instance) where T : M10ClientForm, new()
        {
            if (instance == null || instance.IsDisposed)
            {
                instance = new T();
            }
            return instance;
        }

        protected static void CloseForm(M10ClientForm instance)
        {
            if (instance != null && !instance.IsDisposed)
            {
                instance.Close();
            }
        }

        private void M10ClientForm_Load(object sender, EventArgs e)
        {
            // The form cannot be used without settings.
            if (!InitController())
            {
                Close();
            }
        }

        private void M10ClientForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DisposeController();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            // An empty string is kept for the reset command, so plain text must be non-empty.
            if (txtSend.Text == "")
            {
                M10ClientUtil.ShowError("送信するキー操作文字列を設定してください");
            }
            else
            {
                SendText(txtSend.Text);
            }
            txtSend.Focus();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            SendReset();
            txtSend.Focus();
        }
    }
}
