/*
 * Shows an error message in a modal box with an exclamation icon, titled with the shared AppName.
 */
using System.Windows.Forms;

namespace m10_client
{
    class M10ClientUtil
    {
        static public string AppName = "M10クライアント";
        static public void ShowError(string strErrMsg)
        {
            MessageBox.Show(strErrMsg, m10_client.M10ClientUtil.AppName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
    }
}
