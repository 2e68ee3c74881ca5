/*
 * Runs a small chat window: typed lines are sent as "mc" commands and echoed locally, while
 * getchat appends lines received from others. init must supply the user's name, the connection and
 * the player data before either path runs, since both read clientdata and sending uses conn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GenesisCore;

namespace GenesisChatClient
{
    public class frmMinichat : Form
    {
        private string myname;
        private playerdatamanager clientdata;
        private IConnection conn;

        private IContainer components;
        private RichTextBox rtb_minichat;
        private TextBox textBox_minichatsend;

        public frmMinichat()
        {
            InitializeComponent();
        }

        public void init(string n, IConnection c, playerdatamanager cd)
        {
            myname = n;
            conn = c;
            clientdata = cd;
        }

        private void frmMinichat_Resize(object sender, EventArgs e)
        {
            // Keeps the read-only log above the bottom-docked input box. At the 300-pixel minimum
            // form height the log gets 245 pixels.
            rtb_minichat.Height = Size.Height - 55;
        }

        /// <summary>
        /// Looks up the sender's localdata and passes its R, G and B values along with the name.
        /// The message follows "&gt; " as plain text, and the view scrolls to the caret.
        /// </summary>
        public void getchat(string name, string say)
        {
            localdata l = clientdata.getlocaldata(name);
            RtfAppender.AddRTF(rtb_minichat, name, l.R, l.G, l.B);
            RtfAppender.AddRTF(rtb_minichat, "> ");
            rtb_minichat.AppendText(say + "\r\n");
            rtb_minichat.ScrollToCaret();
        }

        public void clearchat()
        {
            textBox_minichatsend.Text = "";
            rtb_minichat.Text = "";
        }

        private void textBox_minichatsend_KeyDown(object sender, KeyEventArgs e)
        {
            if (!textBox_minichatsend.Enabled)
                return;
            // Only Enter acts, and an empty box sends nothing. MaxLength caps input at 60
            // characters.
            if (e.KeyCode == Keys.Return)
            {
                //텍스트박스 값이 존재시
                if (textBox_minichatsend.Text.Length > 0)
                {
                    // "/c" and "/clear" clear both boxes locally and are never sent.
                    if (textBox_minichatsend.Text == "/c" || textBox_minichatsend.Text == "/clear")
                    {
                        clearchat();
                        return;
                    }
                    conn.SendUnreliableCommand(0x00, "mc", new string[] { myname, textBox_minichatsend.Text});
                    //채팅창 출력
                    localdata l = clientdata.getlocaldata(myname);
                    // The user's own echo adds size 9 and bold to the AddRTF call that getchat
                    // makes for others.
                    RtfAppender.AddRTF(rtb_minichat, myname, l.R, l.G, l.B, 9, FontStyle.Bold);
                    RtfAppender.AddRTF(rtb_minichat, "> ");
                    rtb_minichat.AppendText(textBox_minichatsend.Text + "\r\n");
                    rtb_minichat.ScrollToCaret();
                    textBox_minichatsend.Text = "";
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMinichat));
            this.rtb_minichat = new System.Windows.Forms.RichTextBox();
            this.textBox_minichatsend = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // rtb_minichat
            // 
            this.rtb_minichat.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.rtb_minichat.Dock = System.Windows.Forms.DockStyle.Top;
            this.rtb_minichat.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.rtb_minichat.Location = new System.Drawing.Point(0, 0);
            this.rtb_minichat.Name = "rtb_minichat";
            this.rtb_minichat.ReadOnly = true;
            this.rtb_minichat.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.rtb_minichat.Size = new System.Drawing.Size(442, 263);
            this.rtb_minichat.TabIndex = 1;
            this.rtb_minichat.Text = "";
            // 
            // textBox_minichatsend
            // 
            this.textBox_minichatsend.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBox_minichatsend.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.textBox_minichatsend.Location = new System.Drawing.Point(0, 271);
            this.textBox_minichatsend.MaxLength = 60;
            this.textBox_minichatsend.Name = "textBox_minichatsend";
            this.textBox_minichatsend.Size = new System.Drawing.Size(442, 21);
            this.textBox_minichatsend.TabIndex = 0;
            this.textBox_minichatsend.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_minichatsend_KeyDown);
            // 
            // frmMinichat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 292);
            this.ControlBox = false;
            this.Controls.Add(this.textBox_minichatsend);
            this.Controls.Add(this.rtb_minichat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(450, 300);
            this.Name = "frmMinichat";
            this.Text = "관전자 & 사망자들을 위한 공간";
            this.SizeChanged += new System.EventHandler(this.frmMinichat_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
