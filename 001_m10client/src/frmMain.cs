/*
 * All-servers send form: the base hooks go to a MultipleConnectionsController, and send and reset
 * are called without a list, unlike Form3's calls. Instance keeps a single open form and builds a
 * new one, with a new controller, once it is closed.
 */
using System;

namespace m10_client
{
    /// <summary>
    /// 複数サーバへの送信: every server that M10.Servers lists, in its order.
    /// </summary>
    public partial class frmMain : M10ClientForm
    {
        private static frmMain instance;
        private MultipleConnectionsController controller;

        public static frmMain Instance { get { return GetInstance(ref instance); } }

        public static void CloseInstance()
        {
            CloseForm(instance);
        }

        public frmMain()
        {
            InitializeComponent();
            controller = new MultipleConnectionsController(this);
        }

        protected override bool InitController() { return controller.InitFormUI(); }
        protected override void SendText(string text) { controller.SendText(text); }
        protected override void SendReset() { controller.SendReset(); }
        protected override void DisposeController() { controller.Dispose(); }
    }
}
