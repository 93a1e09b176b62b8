/*
 * Drives the forms as a user would, inside ProgramDomain.Run, and checks what reaches each Device,
 * the result status text and the dialogs recorded in Seen. Settings are written before a form is
 * shown, because the form's Load runs InitController; with nothing written, showing Form2 brings
 * up SetIP instead. Each test closes its forms, so the next Instance read starts fresh.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using m10_client;
using m10_SetIP;
using Xunit;

namespace M10.Tests
{
    /// <summary>
    /// The Windows Forms client as the program joins it: selector, send forms, controllers,
    /// SetIP and M10, with a Device in place of the M10 device.
    /// </summary>
    public class ClientFormsTests
    {
        /// <summary>
        /// Single() also checks that opening a form leaves no other send form open.
        /// </summary>
        static M10ClientForm OpenFromSelector(SelectForm selector, int index)
        {
            Dialogs.Find<ListBox>(selector, "listForms").SelectedIndex = index;
            Dialogs.Click(selector, "btnOpenForm");
            return Application.OpenForms.OfType<M10ClientForm>().Single();
        }

        static string Send(M10ClientForm form, string text)
        {
            Dialogs.Find<TextBox>(form, "txtSend").Text = text;
            Dialogs.Click(form, "btnSend");
            // Read right after the click, so the send result must already be in the label when the
            // click returns.
            return Dialogs.Find<StatusStrip>(form, "statusStrip1").Items["resultStatusText"].Text;
        }

        static void WriteTwoServers(Device one, Device two)
        {
            File.WriteAllText(ProgramDomain.Ini, string.Format(
                "[Servers]\nCount=2\n[Server1]\nname=Server1\nip=127.0.0.1\nport={0}\n[Server2]\nname=Server2\nip=127.0.0.1\nport={1}\n",
                one.Port, two.Port));
        }

        [Fact]
        public void SelectorOpensOneSendFormAtATime()
        {
            ProgramDomain.Run(() =>
            {
                using (Dialogs dialogs = new Dialogs(DialogResult.Cancel))
                {
                    // Only forms are opened and closed here, and the empty Seen at the end shows
                    // that none of this raised a dialog.
                    new ServerSetting().WriteSetting(Device.ClosedPort(), "127.0.0.1");
                    SelectForm selector = new SelectForm();
                    selector.Show();

                    Form2 single = Assert.IsType<Form2>(OpenFromSelector(selector, 0));
                    // Opening the next form disposes the one before, as each IsDisposed check
                    // after an open shows.
                    frmMain all = Assert.IsType<frmMain>(OpenFromSelector(selector, 1));
                    Assert.True(single.IsDisposed);
                    Form3 chosen = Assert.IsType<Form3>(OpenFromSelector(selector, 2));
                    Assert.True(all.IsDisposed);

                    selector.Close();
                    Assert.True(chosen.IsDisposed);
                    Assert.Empty(dialogs.Seen);
                }
            });
        }

        [Fact]
        public void SetIPAsksForTheServerAndSavesIt()
        {
            ProgramDomain.Run(() =>
            {
                using (Dialogs dialogs = new Dialogs(dialog =>
                {
                    if (dialog is SetIP)
                    {
                        // Four OK presses: an empty IP gives the first message; "127.0.0.1." fails
                        // the four-number pattern because of its trailing dot; port "x" makes
                        // int.Parse throw, and that exception's message is the fourth entry in
                        // Seen; an empty port then becomes the default, and the dialog closes with
                        // OK.
                        Dialogs.Click(dialog, "button1");
                        Dialogs.Find<TextBox>(dialog, "txtIP").Text = "127.0.0.1.";
                        Dialogs.Click(dialog, "button1");
                        Dialogs.Find<TextBox>(dialog, "txtIP").Text = "127.0.0.1";
                        Dialogs.Find<TextBox>(dialog, "txtPort").Text = "x";
                        Dialogs.Click(dialog, "button1");
                        Dialogs.Find<TextBox>(dialog, "txtPort").Text = "";
                        Dialogs.Click(dialog, "button1");
                    }
                    else
                    {
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                }))
                {
                    Form2.Instance.Show();
                    Assert.Equal(new[] { "サーバ設定", "IPを設定してください", "IPを確認してください" }, dialogs.Seen.Take(3));
                    Assert.Equal(4, dialogs.Seen.Count);

                    Server saved = new ServerSetting().M10Server;
                    Assert.Equal("127.0.0.1", saved.IP);
                    // 12001 is the default port that was written back into the empty port box,
                    // then parsed and saved.
                    Assert.Equal(12001, saved.port);

                    Form2.CloseInstance();
                    // With a server now saved, reopening shows no SetIP, so Seen stays at 4.
                    Form2.Instance.Show();
                    Assert.Equal(4, dialogs.Seen.Count);
                    Form2.CloseInstance();
                }
            });
        }

        [Fact]
        public void SingleServerFormSendsAndResets()
        {
            ProgramDomain.Run(() =>
            {
                using (Device device = new Device())
                using (Dialogs dialogs = new Dialogs(DialogResult.Cancel))
                {
                    new ServerSetting().WriteSetting(device.Port, "127.0.0.1");
                    Form2 form = Form2.Instance;
                    form.Show();

                    // The result names the connection "Server" and ID 1, the first send on this
                    // connection.
                    Assert.Equal("Serverの送信ID 1 成功", Send(form, "A"));
                    Dialogs.Click(form, "btnReset");
                    // Eight bytes: the seven-byte frame for "A" (five header bytes, one payload
                    // byte and a closing byte), then the one reset byte.
                    Assert.Equal(Device.Frame(0x41).Concat(new byte[] { 0x01 }), device.Received(8));
                    Form2.CloseInstance();
                    // Closing raises FormClosed, which disposes the controller, so the device must
                    // see the connection closed.
                    Assert.True(device.Closed(1));
                    Assert.Empty(dialogs.Seen);
                }
            });
        }

        [Fact]
        public void AllServersFormSendsToEveryServer()
        {
            ProgramDomain.Run(() =>
            {
                using (Device one = new Device())
                using (Device two = new Device())
                using (Dialogs dialogs = new Dialogs(DialogResult.OK))
                {
                    WriteTwoServers(one, two);
                    frmMain form = frmMain.Instance;
                    form.Show();

                    // An empty text sends nothing and shows the error message, the only dialog
                    // expected here; closing adds none, as Assert.Single at the end shows.
                    Send(form, "");
                    Assert.Equal(new[] { "送信するキー操作文字列を設定してください" }, dialogs.Seen);
                    // The label names Server2, the last server sent to, although both devices get
                    // the frame.
                    Assert.Equal("Server2の送信ID 1 成功", Send(form, "A"));
                    Dialogs.Click(form, "btnReset");
                    Assert.Equal(Device.Frame(0x41).Concat(new byte[] { 0x01 }), one.Received(8));
                    Assert.Equal(Device.Frame(0x41).Concat(new byte[] { 0x01 }), two.Received(8));
                    frmMain.CloseInstance();
                    Assert.Single(dialogs.Seen);
                }
            });
        }

        [Fact]
        public void ChosenServersFormSendsToTheSelectedServersOnly()
        {
            ProgramDomain.Run(() =>
            {
                using (Device one = new Device())
                using (Device two = new Device())
                using (Dialogs dialogs = new Dialogs(DialogResult.Cancel))
                {
                    WriteTwoServers(one, two);
                    Form3 form = Form3.Instance;
                    form.Show();
                    ListBox list = Dialogs.Find<ListBox>(form, "listServers");
                    Assert.Equal(new[] { "Server1", "Server2" }, list.Items.Cast<string>());

                    // Only row 1, Server2, is selected, so Received(1, 300) on Server1's device
                    // must come back empty.
                    list.SetSelected(1, true);
                    Assert.Equal("Server2の送信ID 1 成功", Send(form, "A"));
                    Dialogs.Click(form, "btnReset");
                    Assert.Equal(Device.Frame(0x41).Concat(new byte[] { 0x01 }), two.Received(8));
                    Assert.Empty(one.Received(1, 300));
                    Form3.CloseInstance();
                    Assert.Empty(dialogs.Seen);
                }
            });
        }

        [Fact]
        public void FailedSendIsReportedAndTheNextAsksBeforeRetrying()
        {
            ProgramDomain.Run(() =>
            {
                // Every question is answered No, so the retry question after the failed send is
                // refused and no second connect error follows.
                using (Dialogs dialogs = new Dialogs(DialogResult.No))
                {
                    new ServerSetting().WriteSetting(Device.ClosedPort(), "127.0.0.1");
                    Form2 form = Form2.Instance;
                    form.Show();

                    Send(form, "A");
                    // The first send cannot connect, and the error is reported with the prefix
                    // "Serverでエラー: ".
                    Assert.StartsWith("Serverでエラー: ", dialogs.Seen.Single());
                    Send(form, "A");
                    // The next send asks whether to try connecting again instead of retrying at
                    // once.
                    Assert.Equal("サーバへの接続は失敗しています。再度接続を試みますか？", dialogs.Seen.Last());
                    Assert.Equal(2, dialogs.Seen.Count);
                    Form2.CloseInstance();
                }
            });
        }
    }
}
