/*
 * Shows a fixed-size list of player names and turns the one the user confirms into a game action.
 * The creator passes a mode, the connection, the owning frmClient and the names. The mode picks
 * the window title and, when the context menu's confirm item is clicked, decides which checks run
 * and what gets sent. Most modes refuse the user's own nickname, read from frmc.txtNickName, then
 * send a short command over conn and hide the form. Modes 13, 17 and 21 send nothing and only
 * write the chosen name into a field on frmc, and modes 9 and 19 also reset frmc.abflag to 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GenesisCore;

namespace GenesisChatClient
{
    public class frmList : Form
    {
        private IContainer components;
        private ListBox listBox_name;
        private ContextMenuStrip contextMenuStrip_check;
        private ToolStripMenuItem confirmToolStripMenuItem;

        /// <summary>
        /// Chooses both the title set in the constructor and the branch taken on confirm. A value
        /// with no case, such as 3, keeps the designer title "frmList", and confirming then does
        /// nothing and leaves the form open.
        /// </summary>
        private int mode;
        private IConnection conn;
        private frmClient frmc;

        /// <summary>
        /// Leaves mode at 0, conn and frmc null and the list empty, so confirming returns at the
        /// selection check before any field is used.
        /// </summary>
        public frmList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The names are shown exactly as given. On confirm the same strings come back through
        /// SelectedItem.ToString(), are compared with frmc.txtNickName.Text, are passed to
        /// frmc.clientdata.getdata and are sent as targets.
        /// </summary>
        public frmList(int m,IConnection c,frmClient f,string[] list)
        {
            InitializeComponent();
            
            this.mode = m;
            this.conn = c;
            this.frmc = f;
            // AddRange throws ArgumentNullException when list is null, so callers must pass an
            // array, even an empty one.
            listBox_name.Items.AddRange(list);

            // Per the file's own comments, -1 to 2 are day commands and 9 to 22 night ones; modes
            // 3 to 8 get no title here and no branch on confirm.
            if (mode == -1)
                Text = "호출할 사람을 선택하세요.";
            else if (mode == 0)
                Text = "새 마스터를 선택하세요.";
            else if (mode == 1)
                Text = "용의자를 선택하세요.";
            else if (mode == 2)
                Text = "최종 용의자를 선택하세요.";
            else if (mode == 9)
                Text = "참살할 대상을 선택하세요.";
            else if (mode == 10)
                Text = "습격할 대상을 선택하세요.";
            else if (mode == 11)
                Text = "예언할 사람을 선택하세요.";
            else if (mode == 12)
                Text = "보호할 사람을 선택하세요.";
            else if (mode == 13)
                Text = "영매할 시체를 선택하세요.";
            else if (mode == 14)
                Text = "지목할 사람을 선택하세요.";
            else if (mode == 15)
                Text = "사람을 선택하세요.";
            else if (mode == 16)
                Text = "주시할 사람을 선택하세요.";
            else if (mode == 17)
                Text = "늑대확인할 사람을 선택하세요.";
            else if (mode == 18)
                Text = "감시할 사람을 선택하세요.";
            else if (mode == 19)
                Text = "사용할 사람을 선택하세요.";
            else if (mode == 20)
                Text = "역할을 상속할 사람을 선택하세요.";
            else if (mode ==21)
                Text = "확인할 사람을 선택하세요.";
            else if (mode == 22)
                Text = "초능력을 쓸 사람을 선택하세요.";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list fills the form, and its right-click menu holds one item whose Click is the only
        /// way into confirmToolStripMenuItem_Click; no double-click or key handler is wired.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmList));
            this.listBox_name = new System.Windows.Forms.ListBox();
            this.contextMenuStrip_check = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.confirmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip_check.SuspendLayout();
            this.SuspendLayout();
            // 
            // listBox_name
            // 
            this.listBox_name.ContextMenuStrip = this.contextMenuStrip_check;
            this.listBox_name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox_name.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.listBox_name.FormattingEnabled = true;
            this.listBox_name.ItemHeight = 12;
            this.listBox_name.Location = new System.Drawing.Point(0, 0);
            this.listBox_name.Name = "listBox_name";
            this.listBox_name.Size = new System.Drawing.Size(171, 220);
            this.listBox_name.TabIndex = 0;
            // 
            // contextMenuStrip_check
            // 
            this.contextMenuStrip_check.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip_check.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.confirmToolStripMenuItem});
            this.contextMenuStrip_check.Name = "contextMenuStrip_check";
            this.contextMenuStrip_check.Size = new System.Drawing.Size(101, 26);
            // 
            // confirmToolStripMenuItem
            // 
            this.confirmToolStripMenuItem.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.confirmToolStripMenuItem.Name = "confirmToolStripMenuItem";
            this.confirmToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.confirmToolStripMenuItem.Text = "확인";
            this.confirmToolStripMenuItem.Click += new System.EventHandler(this.confirmToolStripMenuItem_Click);
            // 
            // frmList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(171, 224);
            this.Controls.Add(this.listBox_name);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmList";
            this.Text = "frmList";
            this.contextMenuStrip_check.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void cancelToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Reads the pick from SelectedItem.ToString() on every call and validates it against the
        /// current mode.
        /// </summary>
        private void confirmToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // With nothing selected SelectedItem is null, and every branch calls ToString on it,
            // so this guard keeps them from throwing.
            if (listBox_name.SelectedIndex < 0)
                return;

            string[] parameter;
            playerdata p;

            // Each accepted pick ends in Hide() rather than Close(), so this object keeps its mode
            // and names. A refused pick returns before Hide and leaves the window open for another
            // choice.
            switch (mode)
            {
                //일반 명령
                case -1:
                    //자기 자신 호출 불가능
                    if (frmc.txtNickName.Text == listBox_name.SelectedItem.ToString())
                    {
                        MessageBox.Show("자기 자신을 호출 할 수 없습니다.");
                        return;
                    }
                    parameter = new string[1] { listBox_name.SelectedItem.ToString() };
                    // Day commands each use their own command name, while all night commands share
                    // "ab" with the mode number as the first parameter.
                    conn.SendUnreliableCommand(0x00, "ca", parameter);
                    Hide();
                    break;
                case 0:
                    //자기 자신 선정 불가능
                    if (frmc.txtNickName.Text == listBox_name.SelectedItem.ToString())
                    {
                        MessageBox.Show("마스터가 될 다른사람을 선택해야 합니다.");
                        return;
                    }
                    parameter = new string[1] { listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "sm", parameter);
                    Hide();
                    break;
                case 1:
                    if (frmc.txtNickName.Text == listBox_name.SelectedItem.ToString())
                    {
                        MessageBox.Show("자신을 투표 할 수 없습니다.");
                        return;
                    }
                    // Votes carry the voter first and the target second: user A picking B sends
                    // ["A","B"] as "v1".
                    parameter = new string[2] { frmc.txtNickName.Text, listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "v1", parameter);
                    Hide();
                    break;
                case 2:
                    if (frmc.txtNickName.Text == listBox_name.SelectedItem.ToString())
                    {
                        MessageBox.Show("자신을 투표 할 수 없습니다.");
                        return;
                    }
                    parameter = new string[2] { frmc.txtNickName.Text, listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "v2", parameter);
                    Hide();
                    break;

                //야간 명령
                case 9:
                    // The lookup runs before the self check, and p is read only when
                    // gamerule.cankillwolf is false.
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (frmc.txtNickName.Text == listBox_name.SelectedItem.ToString())
                    {
                        MessageBox.Show("자신을 참살 할 수 없습니다.");
                        return;
                    }
                    // With cankillwolf true, any target other than the user passes. With it false,
                    // a target whose p.r equals role.Werewolf is refused.
                    if (frmc.gamerule.cankillwolf == false)
                        if (p.r == role.Werewolf)
                        {
                            MessageBox.Show("늑대인간을 참살 할 수 없습니다.");
                            return;
                        }
                    // abflag is cleared before the "ab" send only here and in mode 19.
                    frmc.abflag= 0;
                    parameter = new string[2] { "9", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 10:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (frmc.txtNickName.Text == listBox_name.SelectedItem.ToString())
                    {
                        MessageBox.Show("자신을 습격 할 수 없습니다.");
                        return;
                    }
                    if (frmc.gamerule.cankillwolf == false)
                        if (p.r == role.Werewolf)
                        {
                            MessageBox.Show("늑대인간을 습격 할 수 없습니다.");
                            return;
                        }
                    // Unlike mode 9, this adds the sender's nickname between the mode and the
                    // target: ["10", own name, target].
                    parameter = new string[3] { "10", frmc.txtNickName.Text, listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 11:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    // Only the role of the target is checked here, so seeing yourself is refused
                    // only when that role is Prophet.
                    if (p.r == role.Prophet)
                    {
                        MessageBox.Show("예언자를 예언 할 수 없습니다.");
                        return;
                    }
                    parameter = new string[2] { "11", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 12:
                    // With guardself true the user may pick themselves; otherwise their own name
                    // is refused.
                    if (frmc.gamerule.guardself == false)
                        if (listBox_name.SelectedItem.ToString() == frmc.txtNickName.Text)
                        {
                            MessageBox.Show("자신을 보호 할 수 없습니다.");
                            return;
                        }
                    parameter = new string[2] { "12", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 13:
                    // Stores the chosen name on frmc and sends nothing. There is no self check, so
                    // any listed name is accepted.
                    frmc.corpse = listBox_name.SelectedItem.ToString();
                    Hide();
                    break;
                case 14:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    // From this mode on, the self check compares the name on the record returned
                    // by getdata, not the list text. It therefore depends on that lookup returning
                    // the record for the selected name.
                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신을 지목 할 수 없습니다.");
                        return;
                    }
                    parameter = new string[2] { "14", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 15:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신을 선택 할 수 없습니다.");
                        return;
                    }
                    // The sound at soundpath[6] plays asynchronously before sending, and only when
                    // frmc.usesoundeffect is set.
                    if (frmc.usesoundeffect)
                        frmClient.PlaySound(frmClient.soundpath[6], IntPtr.Zero, frmClient.SoundFlags.SND_FILENAME | frmClient.SoundFlags.SND_ASYNC);
                    parameter = new string[3] { "15", frmc.txtNickName.Text, listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 16:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신을 선택 할 수 없습니다.");
                        return;
                    }
                    parameter = new string[2] { "16", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 17:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신을 확인 할 수 없습니다.");
                        return;
                    }
                    // Like modes 13 and 21, this only stores the pick on frmc; nothing goes over
                    // the connection.
                    frmc.checkwolf = listBox_name.SelectedItem.ToString();
                    Hide();
                    break;
                case 18:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신을 선택 할 수 없습니다.");
                        return;
                    }
                    // Mode 18 both stores the pick in frmc.watching and sends it.
                    frmc.watching = listBox_name.SelectedItem.ToString();
                    parameter = new string[2] { "18", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 19:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신에게 사용 할 수 없습니다.");
                        return;
                    }
                    frmc.abflag = 0;
                    parameter = new string[2] { "19", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 20:
                    // Mode 20 has no self check, so user A picking A sends ["20","A","A"].
                    parameter = new string[3] { "20", frmc.txtNickName.Text, listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
                case 21:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신에게 사용 할 수 없습니다.");
                        return;
                    }
                    frmc.shamaning = listBox_name.SelectedItem.ToString();
                    Hide();
                    break;
                case 22:
                    p = frmc.clientdata.getdata(listBox_name.SelectedItem.ToString());

                    if (p.name == frmc.txtNickName.Text)
                    {
                        MessageBox.Show("자신에게 사용 할 수 없습니다.");
                        return;
                    }
                    parameter = new string[2] { "22", listBox_name.SelectedItem.ToString() };
                    conn.SendUnreliableCommand(0x00, "ab", parameter);
                    Hide();
                    break;
            }
        }
    }
}
