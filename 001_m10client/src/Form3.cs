/*
 * Chosen-servers send form: the base hooks go to a MultipleConnectionsController, and send and
 * reset hand it listServers so that it can use the selected rows. InitFormUI lists the
 * controller's connection names in index order, so row i names connection i.
 */
using System;

namespace m10_client
{
    /// <summary>
    /// 複数サーバへの選択送信: only the servers selected in listServers, whose index i is
    /// connection i of the controller.
    /// </summary>
    public partial class Form3 : M10ClientForm
    {
        private static Form3 instance;
        private MultipleConnectionsController controller;

        public static Form3 Instance { get { return GetInstance(ref instance); } }

        public static void CloseInstance()
        {
            CloseForm(instance);
        }

        public Form3()
        {
            InitializeComponent();
            controller = new MultipleConnectionsController(this);
        }

        public override void InitFormUI()
        {
            base.InitFormUI();
            // Cleared first so that a repeated InitFormUI does not add the names twice and break
            // the match between row and connection.
            listServers.Items.Clear();
            for (int i = 0; i < controller.ConnectionCount; i++)
            {
                listServers.Items.Add(controller[i].Name);
            }
        }

        protected override bool InitController() { return controller.InitFormUI(); }
        protected override void SendText(string text) { controller.SendText(text, listServers); }
        protected override void SendReset() { controller.SendReset(listServers); }
        protected override void DisposeController() { controller.Dispose(); }
    }
}
