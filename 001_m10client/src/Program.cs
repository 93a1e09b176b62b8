using System;
using System.Windows.Forms;

namespace m10_client
{
    static class Program
    {
        /// <summary>
        /// The selector is the main window; the send forms it opens close with it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SelectForm());
        }
    }
}
