using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using GenesisChatClient;
using GenesisCore;
using Xunit;

namespace GenesisChat.Tests
{
    /// <summary>
    /// The client's own jobs, through frmClient as Main creates it.
    /// </summary>
    public class ClientTests : IDisposable
    {
        public void Dispose()
        {
            Ui.CloseAll();
        }

        [Fact]
        public void StartListensAndStopStops()
        {
            frmClient c = Ui.NewClient();
            Ui.Start(c, Ui.FreePort());
            // After a start only Connect is usable, and after a stop only Start, so each pair of
            // asserts checks both buttons.
            Assert.True(Ui.Get<Button>(c, "btnConnect").Enabled);
            Assert.False(Ui.Get<Button>(c, "btnStart").Enabled);

            Ui.Click(c, "btnStop");
            Assert.Equal("Client stopped.", Ui.Status(c));
            Assert.False(Ui.Get<Button>(c, "btnConnect").Enabled);
            Assert.True(Ui.Get<Button>(c, "btnStart").Enabled);
        }

        [Fact]
        public void PortInUseGivesTheSocketError()
        {
            // Port 0 lets the system pick a free port, and the using block keeps it bound for the
            // whole test, so the client cannot have the same number.
            using (UdpClient taken = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                frmClient c = Ui.NewClient();
                Ui.Get<TextBox>(c, "txtPort").Text = ((IPEndPoint)taken.Client.LocalEndPoint).Port.ToString();

                // The stub turns address reuse off before Bind, so the taken port raises
                // OnSocketError instead of being shared, and the buttons must stay as they were
                // before the click.
                Assert.StartsWith("Socket error - ", Ui.CloseMessageBox(() => Ui.Click(c, "btnStart")));
                Assert.False(Ui.Get<Button>(c, "btnConnect").Enabled);
                Assert.True(Ui.Get<Button>(c, "btnStart").Enabled);
            }
        }

        [Fact]
        public void ClosingWritesTheSettingsThatTheNextStartReads()
        {
            frmClient c = Ui.NewClient();
            Ui.Get<TextBox>(c, "txtNickName").Text = "밤손님";
            Ui.Get<CheckBox>(c, "checkBox_sound").Checked = true;
            Ui.Get<CheckBox>(c, "checkBox_autoclear").Checked = true;
            Ui.Get<NumericUpDown>(c, "numericUpDown_autoclear").Value = 40;
            Ui.Get<CheckBox>(c, "checkBox_nickcolor").Checked = true;
            Ui.Get<NumericUpDown>(c, "numericUpDown_colorR").Value = 200;
            Ui.Get<NumericUpDown>(c, "numericUpDown_colorB").Value = 7;
            c.Close();
            Assert.True(File.Exists(Ui.IniPath));

            frmClient d = new frmClient();
            d.Show();
            Assert.Equal("밤손님", d.txtNickName.Text);
            // Port, checkBox_ap and colour G were not set here, yet the reopened form must show
            // 27001, false and 0 beside the values written on close.
            Assert.Equal("27001", Ui.Get<TextBox>(d, "txtPort").Text);
            Assert.True(Ui.Get<CheckBox>(d, "checkBox_sound").Checked);
            Assert.False(Ui.Get<CheckBox>(d, "checkBox_ap").Checked);
            Assert.True(Ui.Get<CheckBox>(d, "checkBox_autoclear").Checked);
            Assert.Equal(40, Ui.Get<NumericUpDown>(d, "numericUpDown_autoclear").Value);
            Assert.True(Ui.Get<CheckBox>(d, "checkBox_nickcolor").Checked);
            Assert.Equal(200, Ui.Get<NumericUpDown>(d, "numericUpDown_colorR").Value);
            Assert.Equal(0, Ui.Get<NumericUpDown>(d, "numericUpDown_colorG").Value);
            Assert.Equal(7, Ui.Get<NumericUpDown>(d, "numericUpDown_colorB").Value);
        }

        [Fact]
        public void FreeDialogFillsFreeRulesAndCancelPicksNoRule()
        {
            frmClient c = Ui.NewClient();
            c.radioButton_free.Checked = true;
            frmFree f = Application.OpenForms.OfType<frmFree>().Single();
            NumericUpDown[] counts = Ui.Get<NumericUpDown[]>(f, "numericUpDown_count");
            counts[(int)role.Werewolf].Value = 2;
            counts[(int)role.Prophet].Value = 1;
            Ui.Get<CheckBox>(f, "checkBox_medium_A").Checked = true;
            // OK must close the dialog and copy its values: 2 werewolves plus 1 prophet give a
            // minimum of 3 players, medium_A is set, and werewolf_A, left unchecked, is not.
            Ui.Click(f, "btnOK");

            Assert.Empty(Application.OpenForms.OfType<frmFree>());
            Assert.Equal(2, c.FreeRules.rolecount[(int)role.Werewolf]);
            Assert.Equal(1, c.FreeRules.rolecount[(int)role.Prophet]);
            Assert.Equal(3, c.FreeRules.getminclient());
            Assert.True(c.FreeRules.medium_A);
            Assert.False(c.FreeRules.werewolf_A);
            Assert.True(c.radioButton_free.Checked);

            // Cancelling a reopened dialog must uncheck the radio button and keep the same
            // FreeRules object, which Assert.Same checks by reference.
            freeruleset chosen = c.FreeRules;
            c.radioButton_free.Checked = false;
            c.radioButton_free.Checked = true;
            Ui.Click(Application.OpenForms.OfType<frmFree>().Single(), "btnCancel");
            Assert.False(c.radioButton_free.Checked);
            Assert.Same(chosen, c.FreeRules);
        }
    }
}
