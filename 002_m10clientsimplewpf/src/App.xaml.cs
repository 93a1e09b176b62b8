/*
 * Starts the WPF app: Main creates App, sets Window1.xaml as startup window, then runs the message
 * loop on an STA thread.
 */
using System;
namespace m10_client_simple_wpf
{
	public partial class App : System.Windows.Application
	{

		[System.Diagnostics.DebuggerNonUserCode()]
		public void InitializeComponent() {
			
			// StartupUriプロパティ
			// アプリケーション用の XAML ファイルまたは HTML ファイル。
			this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
		}
		
		[System.STAThreadAttribute()]
		[System.Diagnostics.DebuggerNonUserCode()]
		public static void Main() {
			m10_client_simple_wpf.App app = new m10_client_simple_wpf.App();
			app.InitializeComponent();
			app.Run();
		}
	}
}
