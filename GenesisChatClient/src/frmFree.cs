/*
 * Builds its labels and counters in code, one pair per entry of frmClient.printname after index 0,
 * nine to a column with columns 170 pixels apart (role 10 starts the second column at x 182). It
 * reports back only by writing to the frmClient given to the constructor, and each button acts on
 * that client and then closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GenesisCore;

namespace GenesisChatClient
{
    /// <summary>
    /// Free-rule dialog, opened when the Free rule is picked: a count for each dealt role and the
    /// three ability switches. OK stores them in frmc.FreeRules for the Apply button to send;
    /// Cancel picks no rule.
    /// </summary>
    public class frmFree : Form
    {
        private IContainer components;
        /// <summary>
        /// Slot 0 stays null because the rows start at role 1, so every loop over this array starts
        /// at 1.
        /// </summary>
        private NumericUpDown[] numericUpDown_count;
        private CheckBox checkBox_werewolf_A;
        private CheckBox checkBox_possesed_A;
        private CheckBox checkBox_medium_A;
        private Button btnOK;
        private Button btnCancel;

        private frmClient frmc;

        public frmFree(frmClient f)
        {
            InitializeComponent();

            this.frmc = f;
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
            this.components = new System.ComponentModel.Container();
            this.numericUpDown_count = new System.Windows.Forms.NumericUpDown[frmClient.printname.Length];
            this.checkBox_werewolf_A = new System.Windows.Forms.CheckBox();
            this.checkBox_possesed_A = new System.Windows.Forms.CheckBox();
            this.checkBox_medium_A = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // One row per dealt role, indexed by the role's byte; villagers (0) fill the rest.
            // 
            for (int i = 1; i < numericUpDown_count.Length; i++)
            {
                Label label = new System.Windows.Forms.Label();
                label.Location = new System.Drawing.Point(12 + (i - 1) / 9 * 170, 14 + (i - 1) % 9 * 26);
                label.Size = new System.Drawing.Size(90, 16);
                label.Text = frmClient.printname[i];
                this.Controls.Add(label);

                this.numericUpDown_count[i] = new System.Windows.Forms.NumericUpDown();
                this.numericUpDown_count[i].Location = new System.Drawing.Point(102 + (i - 1) / 9 * 170, 12 + (i - 1) % 9 * 26);
                this.numericUpDown_count[i].Maximum = new decimal(20);
                this.numericUpDown_count[i].Size = new System.Drawing.Size(50, 21);
                this.Controls.Add(this.numericUpDown_count[i]);
            }
            this.numericUpDown_count[1].Value = new decimal(1);
            // 
            // checkBox_werewolf_A
            // 
            this.checkBox_werewolf_A.Location = new System.Drawing.Point(12, 250);
            this.checkBox_werewolf_A.Size = new System.Drawing.Size(320, 20);
            this.checkBox_werewolf_A.Text = "늑대인간 참살 능력 사용";
            // 
            // checkBox_possesed_A
            // 
            this.checkBox_possesed_A.Location = new System.Drawing.Point(12, 272);
            this.checkBox_possesed_A.Size = new System.Drawing.Size(320, 20);
            this.checkBox_possesed_A.Text = "똘마니 늑대확인 능력 사용";
            // 
            // checkBox_medium_A
            // 
            this.checkBox_medium_A.Location = new System.Drawing.Point(12, 294);
            this.checkBox_medium_A.Size = new System.Drawing.Size(320, 20);
            this.checkBox_medium_A.Text = "영매사 상세 판별 능력 사용";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(102, 324);
            this.btnOK.Size = new System.Drawing.Size(75, 24);
            this.btnOK.Text = "확인";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(187, 324);
            this.btnCancel.Size = new System.Drawing.Size(75, 24);
            this.btnCancel.Text = "취소";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmFree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 360);
            this.ControlBox = false;
            this.Controls.Add(this.checkBox_werewolf_A);
            this.Controls.Add(this.checkBox_possesed_A);
            this.Controls.Add(this.checkBox_medium_A);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmFree";
            this.Text = "Free 룰 설정";
            this.ResumeLayout(false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            freeruleset rules = new freeruleset();
            // This assumes printname has at most the 19 entries of rolecount, and each count is a
            // whole number from 0 to 20.
            for (int i = 1; i < numericUpDown_count.Length; i++)
                rules.rolecount[i] = Convert.ToInt32(numericUpDown_count[i].Value);
            rules.werewolf_A = checkBox_werewolf_A.Checked;
            rules.possesed_A = checkBox_possesed_A.Checked;
            rules.medium_A = checkBox_medium_A.Checked;
            frmc.FreeRules = rules;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // With no rule picked, the Apply button sends nothing.
            frmc.radioButton_free.Checked = false;
            Close();
        }
    }
}
