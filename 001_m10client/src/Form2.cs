/*
 * Single-server send form: the base form's load, send, reset and close hooks go to a
 * SingleConnectionController made with this form. Instance keeps one form at a time and builds a
 * new one, with a new controller, after this one is closed and disposed.
 */
using System;

namespace m10_client
{
    /// <summary>
    /// 単サーバへの送信: one connection to the server in [Setting].
    /// </summary>
    public partial class Form2 : M10ClientForm
    {
        private static Form2 instance;
        private SingleConnectionController controller;

        public static Form2 Instance { get { return GetInstance(ref instance); } }

        public static void CloseInstance()
        {
            CloseForm(instance);
        }

        public Form2()
        {
            InitializeComponent();
            controller = new SingleConnectionController(this);
        }

        protected override bool InitController() { return controller.InitFormUI(); }
        protected override void SendText(string text) { controller.SendText(text); }
        protected override void SendReset() { controller.SendReset(); }
        protected override void DisposeController() { controller.Dispose(); }
    }
}
