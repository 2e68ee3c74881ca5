using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace GenesisChatClient
{
      /// <summary>
      /// Main window with the connect, chat/player-list and option tabs. Every server command
      /// arrives through OnCommandReceived.
      /// </summary>
      public class frmClient : System.Windows.Forms.Form
      {
          #region Variables: UI
          /// <summary>
          /// Tab order matters here: OnAuthFeedback switches to index 1, the chat page, once the
          /// server accepts the login.
          /// </summary>
          private System.Windows.Forms.TabControl tcMain;
          private System.Windows.Forms.TabPage tpSettings;
          private System.Windows.Forms.TabPage tpChat;
          private System.Windows.Forms.GroupBox groupBox1;
          private System.Windows.Forms.Label label1;
          /// <summary>
          /// Filled in frmClient_Load from m_UDP.GetLocalAddresses(). Its text, whether typed or
          /// chosen, is the bind address that btnStart_Click passes to StartListen.
          /// </summary>
          private System.Windows.Forms.ComboBox cmbIPAddress;
          private System.Windows.Forms.Label label2;
          /// <summary>
          /// Local port text, parsed with Convert.ToInt32 by btnStart_Click. frmClient_Load writes
          /// the #ClientPort value from localset.ini into it.
          /// </summary>
          private System.Windows.Forms.TextBox txtPort;
          /// <summary>
          /// Enabled while not listening. OnListenStateChanged flips it together with btnStop and
          /// btnConnect.
          /// </summary>
          private System.Windows.Forms.Button btnStart;
          private System.Windows.Forms.Button btnStop;
          private System.Windows.Forms.GroupBox groupBox2;
          private System.Windows.Forms.Label label3;
          /// <summary>
          /// Typed server address. btnConnect_Click copies it into server_ip before the connect
          /// request.
          /// </summary>
          private System.Windows.Forms.TextBox txtServerIP;
          private System.Windows.Forms.Label label4;
          private System.Windows.Forms.Button btnConnect;
          /// <summary>
          /// Read-only in the designer, so its value comes either from the designer default or from
          /// #ServerPort in localset.ini.
          /// </summary>
          private System.Windows.Forms.TextBox txtServerPort;
          /// <summary>
          /// Input line. The designer disables it and caps it at 150 characters, and it is enabled
          /// once this client's own connection is established. Enter is handled in txtSend_KeyDown.
          /// </summary>
          private System.Windows.Forms.TextBox txtSend;
          private System.ComponentModel.IContainer components;
          private System.Windows.Forms.StatusBar sbStatus;
          /// <summary>
          /// Single status panel. Its text reports listen, connect, login, time-out and kick
          /// progress.
          /// </summary>
          private System.Windows.Forms.StatusBarPanel spState;
          /// <summary>
          /// Masked password, sent as the first login field in OnLoginRequested.
          /// </summary>
          private System.Windows.Forms.TextBox txtServerPW;
          private System.Windows.Forms.Label label5;
          /// <summary>
          /// Public. Its text is this client's identity: code throughout the form compares it with
          /// master and with command fields, which is why it is locked while connected.
          /// </summary>
          public  System.Windows.Forms.TextBox txtNickName;
          private System.Windows.Forms.Label label6;
          #endregion
          #region Variables: Network
          /// <summary>
          /// Created in the constructor. frmClient_Load attaches its events, and frmClient_Closed
          /// stops it and detaches them.
          /// </summary>
          private GenesisCore.IGenesisUDP m_UDP;
          /// <summary>
          /// The server connection this client sends game commands through after login.
          /// OnConnectionStateChanged sets it and sets it back to null when that connection drops.
          /// </summary>
          private GenesisCore.IConnection m_ServerConn;
          /// <summary>
          /// Passed by ref to RequestConnect, so the call may replace the typed text.
          /// </summary>
          private string server_ip;
	  	  /// <summary>
	  	  /// Chat log. Lines are written both with plain AppendText and through RtfAppender, and
	  	  /// autoclearstack tallies them for auto-clear.
	  	  /// </summary>
	  	  private System.Windows.Forms.RichTextBox txtReceived;
          /// <summary>
          /// Request id filled by RequestConnect. OnConnectionStateChanged compares it with
          /// e.Connection.RequestID to pick out this client's own connection.
          /// </summary>
          private string server_req_id;
          /// <summary>
          /// Player list on the chat tab. Each "sp" rebuilds it from scratch, and a disconnect
          /// clears it.
          /// </summary>
          private System.Windows.Forms.ListView listview_client;
          #endregion
          #region Variables: UI Extended
          private System.Windows.Forms.TabPage tpOption;
          private System.Windows.Forms.GroupBox groupBox3;
          /// <summary>
          /// Enables the colour group through checkBox_nickcolor_CheckedChanged. While it is
          /// checked, btn_localset_Click sends the colour with "sc".
          /// </summary>
          private System.Windows.Forms.CheckBox checkBox_nickcolor;
          /// <summary>
          /// Saved as #AutoPreparing. btn_localset_Click sends its state with "ap".
          /// </summary>
          private System.Windows.Forms.CheckBox checkBox_ap;
          /// <summary>
          /// btnApply_Click maps the four game-type radio buttons to gametype 0..3: classic 0,
          /// advanced 1, compact 2, free 3.
          /// </summary>
          private System.Windows.Forms.RadioButton radiobtn_advanced;
          private System.Windows.Forms.RadioButton radiobtn_classic;
          private System.Windows.Forms.RadioButton radioButton_compact;
          /// <summary>
          /// Public. Checking it opens a frmFree window through radioButton_free_CheckedChanged.
          /// </summary>
          public System.Windows.Forms.RadioButton radioButton_free;
          private System.Windows.Forms.GroupBox groupBox4;
          /// <summary>
          /// Enabled for the master only in the lobby: "sm" turns it on, "gs" turns it off, and
          /// "ge" turns it back on for the master.
          /// </summary>
          private System.Windows.Forms.Button btnApply;
          private System.Windows.Forms.ImageList imageList1;
          private System.Windows.Forms.ColumnHeader columnHeader1;
          private System.Windows.Forms.ColumnHeader columnHeader2;
          private System.Windows.Forms.GroupBox groupBox5;
          private System.Windows.Forms.Label label11;
          /// <summary>
          /// These four check boxes, together with ghostvote and mustkill, become the boolean
          /// fields of the rule that btnApply_Click sends.
          /// </summary>
          private System.Windows.Forms.CheckBox checkBox_publicvote;
          private System.Windows.Forms.CheckBox checkBox_guardself;
          private System.Windows.Forms.CheckBox checkBox_cankillwolf;
          private System.Windows.Forms.CheckBox checkBox_masterplays;
          private System.Windows.Forms.Label label12;
          private System.Windows.Forms.Label label10;
          private System.Windows.Forms.Label label9;
          private System.Windows.Forms.Label label8;
          /// <summary>
          /// Ticks every 1000 ms. "ns" starts it, and each tick lowers nightsecond.
          /// </summary>
          private System.Windows.Forms.Timer timer_night;
          private System.Windows.Forms.Label label7;
          private System.Windows.Forms.GroupBox groupBox6;
          private System.Windows.Forms.CheckBox checkBox_gui;
          private System.Windows.Forms.Button btn_localset;
          /// <summary>
          /// Copied into usesoundeffect only when btn_localset_Click runs.
          /// </summary>
          private System.Windows.Forms.CheckBox checkBox_sound;
          /// <summary>
          /// Per the designer, night, vote1 and vote2 accept 12..45 seconds, and skip and votedown
          /// accept 0..4.
          /// </summary>
          private System.Windows.Forms.NumericUpDown numericUpDown_night;
          private System.Windows.Forms.NumericUpDown numericUpDown_votedown;
          private System.Windows.Forms.NumericUpDown numericUpDown_skip;
          private System.Windows.Forms.NumericUpDown numericUpDown_vote2;
          private System.Windows.Forms.NumericUpDown numericUpDown_vote1;
          private System.Windows.Forms.Label label13;
          /// <summary>
          /// Holds the R, G and B boxes. It is enabled only while checkBox_nickcolor is checked.
          /// </summary>
          private System.Windows.Forms.GroupBox groupBox_nickcolor;
          private System.Windows.Forms.Label label15;
          private System.Windows.Forms.NumericUpDown numericUpDown_colorB;
          private System.Windows.Forms.NumericUpDown numericUpDown_colorG;
          private System.Windows.Forms.NumericUpDown numericUpDown_colorR;
          /// <summary>
          /// Ticks every 1000 ms. "gs" or "ds" starts it on a skipped day.
          /// </summary>
          private System.Windows.Forms.Timer timer_dayskip;
          /// <summary>
          /// Toggles numericUpDown_autoclear's Enabled state. The threshold reaches autoclear only
          /// through btn_localset_Click.
          /// </summary>
          private System.Windows.Forms.CheckBox checkBox_autoclear;
          private System.Windows.Forms.Label label14;
          private System.Windows.Forms.NumericUpDown numericUpDown_autoclear;
          /// <summary>
          /// Chooses between the two margin sets in frmClient_Resize.
          /// </summary>
          private System.Windows.Forms.CheckBox checkBox_xpwindow;
          private System.Windows.Forms.CheckBox checkBox_ghostvote;
          private System.Windows.Forms.CheckBox checkBox_mustkill;
          #endregion
          #region Variables: Private/Public
          /// <summary>
          /// Local port, saved as #ClientPort. It is set from txtPort at the end of frmClient_Load,
          /// or to 27001 when the file cannot be opened.
          /// </summary>
          private int clientport;
          private int serverport;
          /// <summary>
          /// txtNickName_TextChanged keeps this equal to txtNickName.Text, and it is saved as
          /// #NickName.
          /// </summary>
          string nickname;
          /// <summary>
          /// Null means no master. Compared with txtNickName.Text to test master rights.
          /// </summary>
          public string master;
          /// <summary>
          /// Copy of checkBox_ap taken at the last btn_localset_Click.
          /// </summary>
          bool autoprepare;
          /// <summary>
          /// Current rule set. It starts as a new rule object, and each "sr" or "sR" decodes into
          /// it in place. /rule, /s, /n, /v, the chat checks and the countdowns all read it.
          /// </summary>
          public GenesisCore.rule gamerule= new GenesisCore.rule();
          /// <summary>
          /// Gates the game sounds. The call sound for "ca", "cA" and "cm" plays whether it is set
          /// or not. It stays false until btn_localset_Click runs after login.
          /// </summary>
          public bool usesoundeffect;
          /// <summary>
          /// Created anew in OnAuthFeedback for each accepted login. "sp" refills it, and most
          /// handlers look players, colours and roles up in it.
          /// </summary>
          public GenesisCore.playerdatamanager clientdata;
          /// <summary>
          /// Placeholder with no name until the first "sp" list replaces it.
          /// </summary>
          private GenesisCore.playerdata pd = new GenesisCore.playerdata(null,GenesisCore.state.Observing,GenesisCore.role.None);
          /// <summary>
          /// Null whenever no game is running: "gs", "sd" or "rd" set it, and "ge" or a disconnect
          /// clears it. Most commands test it to tell the lobby from a game in progress.
          /// </summary>
          GenesisCore.date gamedate;
          /// <summary>
          /// Countdown seconds, lowered by the one-second timers.
          /// </summary>
          private byte nightsecond;
          /// <summary>
          /// Seconds left before the master sends "ns" on a skipped day. "gs" and "ds" set it to 5.
          /// </summary>
          private byte dayskipsecond;
          /// <summary>
          /// Read by AutoScrollNew. /as toggles it, and it starts true.
          /// </summary>
          private bool autoscroll = true;
          /// <summary>
          /// Created per connection in OnConnectionStateChanged, opened by MinichatOn, hidden by
          /// "ge" and "rd", and disposed on disconnect.
          /// </summary>
          private frmMinichat minichat;
          /// <summary>
          /// The open picker, if any: an ability, vote, call or inheritance list. Commands hide or
          /// replace it, and the night and voting timers dispose it and set it to null.
          /// </summary>
          private frmList flist;
          /// <summary>
          /// Vote phase, driven only by server commands: 0 no vote yet (also reset by "ns"), 1
          /// first vote running ("v1"), 2 first vote over or second vote rejected ("vn", "vd"), 3
          /// second vote running ("v2"), 4 someone executed ("vf", "rk"). The /n and /v commands
          /// branch on these values.
          /// </summary>
          private byte voteprocess;
          /// <summary>
          /// Count of rejected second votes today. "vd" raises it and compares it with
          /// gamerule.votedown. "ns", "ge", a disconnect and reaching the limit reset it to 0.
          /// </summary>
          private byte votedown;
          private System.Windows.Forms.Timer timer_voting;
          /// <summary>
          /// Seconds left in the running vote, loaded from vote1st at "v1" or from vote2nd at "v2".
          /// </summary>
          private byte votesecond;
          /// <summary>
          /// The Prophet's target from "ab" 11, or this client's own name when it is a Rat named
          /// there. "ds" reports on it and clears it.
          /// </summary>
          public string predicting;
          /// <summary>
          /// The Medium's target. "ds" reports its role and clears it.
          /// </summary>
          public string corpse;
          /// <summary>
          /// Tonight's kill target from "ab" 9/10. /slay requires it to be null, and the night
          /// timer clears it.
          /// </summary>
          private string victim;
          /// <summary>
          /// This client's name when its role at "gs" is Mythomaniac. "rs" 15 uses it to look up
          /// the new role.
          /// </summary>
          private string mythomaniac;
          /// <summary>
          /// The Possessed's target. When "ds" finds a Werewolf there, it sets con_possesed and
          /// sends "pc".
          /// </summary>
          public string checkwolf;
          /// <summary>
          /// The Watcher's target, checked in "ds" for the Possessed role.
          /// </summary>
          public string watching;
          /// <summary>
          /// The Shaman's target, checked in "ds" for the Prophet or Bodyguard role.
          /// </summary>
          public string shamaning;
          /// <summary>
          /// 0 turns automatic clearing off. Otherwise it is the line threshold, 30..999 from
          /// numericUpDown_autoclear, and only btn_localset_Click sets it.
          /// </summary>
          private int autoclear;
          /// <summary>
          /// Rough count of lines written to txtReceived since the last clear. When autoclear is
          /// non-zero, the next incoming chat line ("21") empties the box once this count reaches
          /// autoclear. /c sets it back to 0.
          /// </summary>
          private int autoclearstack;
          /// <summary>
          /// Number of candidates in the latest "v2".
          /// </summary>
          private int list2size;
          /// <summary>
          /// Set at "gs" or by an inherited Bewitched role, cleared at "ge" and on disconnect.
          /// </summary>
          public int abflag;
          /// <summary>
          /// Name of the Possessed confirmed through checkwolf. A non-null value opens the werewolf
          /// channel for that Possessed.
          /// </summary>
          string con_possesed;
          /// <summary>
          /// Public. It is cleared at "ge" and on disconnect.
          /// </summary>
          public string inheritee;
          /// <summary>
          /// Invalid-vote count from "nv", printed with the next "vl".
          /// </summary>
          int notvoted;

          /// <summary>
          /// Per-game ability switches, set at "gs" from the game type.
          /// </summary>
          bool werewolf_A;
          bool medium_A;
          bool possesed_A;

          /// <summary>
          /// Static sound tables, filled by initsoundpath in frmClient_Load before any connection
          /// can deliver a command.
          /// </summary>
          public static string[] soundpath;
          public static string[] soundpathdeath;
          public static string soundpathcall;
          /// <summary>
          /// Public Free-mode rule set. A non-master client gets it from "fr". btnApply_Click sends
          /// it, and /s reads its minimum client count and rolecount[1].
          /// </summary>
          public GenesisCore.freeruleset FreeRules;
          /// <summary>
          /// Role lines that /rule prints under Free. The first four are printed as they are, and
          /// later ones only if they contain no "0".
          /// </summary>
          public string[] freerule_msg;
          #endregion

          /// <summary>
          /// Role names, indexed by the role byte and filled by initprintname.
          /// </summary>
          public static string[] printname;
          public static string[] printstate;
          /// <summary>
          /// Role list built at "gs" and printed after the winner line at "ge".
          /// </summary>
          string rolemsg;

        /// <summary>
        /// P/Invoke into winmm. Every caller here ignores the bool result, so a sound that fails to
        /// play shows nothing to the user.
        /// </summary>
        [DllImport("winmm.dll", EntryPoint = "PlaySound", SetLastError = true)]
        public static extern bool PlaySound(string pszSound, IntPtr hMod, SoundFlags sf);

        /// <summary>
        /// winmm PlaySound flags. Every caller here combines SND_ASYNC with SND_FILENAME, so a file
        /// path plays without blocking the UI thread.
        /// </summary>
        [Flags]
        public enum SoundFlags : int
        {
            /// <summary>
            /// These values go straight to the native PlaySound, so they mirror the winmm constants
            /// and must not be renumbered.
            /// </summary>
            SND_SYNC = 0,
            SND_ASYNC = 1,
            SND_NODEFAULT = 2,
            SND_MEMORY = 4,
            SND_LOOP = 8,
            SND_NOSTOP = 16,
            SND_NOWAIT = 8192,
            SND_ALIAS = 65536,
            SND_ALIAS_ID = 1114112,
            SND_FILENAME = 131072,
            SND_RESOURCE = 262148
        }
        
        /// <summary>
        /// The form starts idle. Nothing listens until btnStart_Click, and nothing is read from
        /// disk until frmClient_Load.
        /// </summary>
        public frmClient()
        {
	        //
	        // Required for Windows Form Designer support
	        //
	        InitializeComponent();

            // The event hooks are attached in frmClient_Load, once the controls exist.
            m_UDP = GenesisCore.InterfaceFactory.CreateGenesisUDP("ChatClient");    // Create the Genesis UDP network stack

            // Replaces the designer's status text.
            this.spState.Text = "Lupus in tabula - Network initialized.";

            // Empty until btnConnect_Click; RequestConnect fills server_req_id.
            this.server_ip = "";
            this.server_req_id = "";
        }

        /// <summary>
        /// components owns imageList1 and the three timers, since they were created with it, so
        /// disposing it also disposes them.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Hooked to the Disposed event in InitializeComponent, so it runs after frmClient_Closed
        /// has stopped the UDP stack.
        /// </summary>
        void frmClient_Disposing(object sender, System.EventArgs e)
        {
            // Runs on the Disposed event. FileMode.Create truncates an existing localset.ini, so
            // the whole file is rewritten each time in the layout frmClient_Load parses: one "#Key
            // value" per line ending in \r\n, with booleans as 0/1.
            System.IO.FileStream fs = new System.IO.FileStream(Application.StartupPath+@"\localset.ini", System.IO.FileMode.Create);
            
            byte[] b;
            // Starts as null. String concatenation treats null as empty, so the first append
            // yields only the header line.
            string str_data=null;

            // The "//" lines are section headers only. The loader searches for keys by name and
            // never reads them.
            str_data = str_data + "//Connection Part" + "\r\n";
            str_data = str_data + "#ClientPort " + clientport + "\r\n";
            // nickname follows every edit of txtNickName, so the last typed name is saved even if
            // it never connected.
            str_data = str_data + "#NickName " + nickname + "\r\n";
            str_data = str_data + "#ServerPort " + serverport + "\r\n";
            str_data = str_data + "//Option Part" + "\r\n";
            // Convert.ToInt32(bool) gives 1 or 0, the form that frmClient_Load turns back into a
            // bool with Convert.ToBoolean.
            str_data = str_data + "#AdjustChatBoxLoc " + Convert.ToInt32(checkBox_xpwindow.Checked) + "\r\n";
            str_data = str_data + "#AutoPreparing " + Convert.ToInt32(checkBox_ap.Checked) + "\r\n";
            str_data = str_data + "#UsesSoundEffect " + Convert.ToInt32(checkBox_sound.Checked) + "\r\n";
            // The threshold is saved even with the flag off: "#AutoChatCleaning 0,30" keeps 30 for
            // the next start.
            str_data = str_data + "#AutoChatCleaning " + Convert.ToInt32(checkBox_autoclear.Checked)+","+numericUpDown_autoclear.Value + "\r\n"; 
            // The decimal Values print without a fraction because they hold whole numbers, e.g.
            // "#CustomNickColor 1,255,0,128".
            str_data = str_data + "#CustomNickColor " + Convert.ToInt32(checkBox_nickcolor.Checked) + ","+ numericUpDown_colorR.Value + "," + numericUpDown_colorG.Value + "," + numericUpDown_colorB.Value + "\r\n";

            // GetBytes adds no byte-order mark, and the loader decodes with the same UTF-8
            // encoding, so a non-ASCII nickname comes back unchanged.
            b = System.Text.Encoding.UTF8.GetBytes(str_data);
            fs.Write(b,0,b.Length);
            fs.Close();
        }

	  /// <summary>
	  /// Runs once the controls exist. It fills the bind-address list, attaches the network events,
	  /// builds the lookup tables, then restores localset.ini, falling back to default ports when
	  /// the file cannot be opened.
	  /// </summary>
	  private void frmClient_Load(object sender, System.EventArgs e)
        {
              // VERSION is the same string sent as the third login field.
              this.Text = "Lupus in Tabula - Network " + "(" +GenesisCore.GenesisConsts.VERSION+ ")";

              string[] localAddresses;
              // The first local address is preselected as the bind address.
              localAddresses = m_UDP.GetLocalAddresses();
              cmbIPAddress.Items.Clear();

              // With no local address the combo stays empty, and StartListen later receives
              // whatever the user types there.
              if(localAddresses.Length > 0)
              {
                  for(int i=0;i<localAddresses.Length;i++)
                  {
                      cmbIPAddress.Items.Add(localAddresses[i]);
                  }
                  // Items holds the strings added above, so the cast matches.
                  cmbIPAddress.Text = (string)cmbIPAddress.Items[0];
              }

              // Attached here, after InitializeComponent. frmClient_Closed removes them with fresh
              // delegates, which still match because delegate removal compares target and method.
              m_UDP.OnListenStateChanged          += new GenesisCore.ListenHandler(this.m_UDP_OnListenStateChanged);
              m_UDP.OnLoginRequested              += new GenesisCore.SendLoginHandler(this.m_UDP_OnLoginRequested);
              m_UDP.OnAuthFeedback                += new GenesisCore.AuthenticatedHandler(this.m_UDP_OnAuthFeedback);
              m_UDP.OnConnectionStateChanged      += new GenesisCore.ConnectionStateChangeHandler(m_UDP_OnConnectionStateChanged);
              m_UDP.OnCommandReceived             += new GenesisCore.IncomingCommandHandler(this.m_UDP_OnCommandReceived);
              m_UDP.OnConnectionAuth              += new GenesisCore.ConnectionAuthHandler(m_UDP_OnConnectionAuth);
              m_UDP.OnSocketError                 += new GenesisCore.SocketErrorHandler(m_UDP_OnSocketError);
              m_UDP.OnConnectionRequestTimedOut   += new GenesisCore.RequestTimedOutHandler(m_UDP_OnConnectionRequestTimedOut);
            
              // These tables must exist before the first command arrives, since OnCommandReceived
              // and /role index them directly.
              initsoundpath(); // 사운드 파일 경로 초기설정
              initprintname(); // 출력파일 이름 초기설정
              initprintstate();// 출력파일 상태이름 초기설정

              System.IO.FileStream fs;

              // FileMode.Open fails when the file does not exist. The bare catch turns that, or
              // any other open failure, into the defaults below.
              try
              {
                  fs = new System.IO.FileStream(Application.StartupPath + @"\localset.ini", System.IO.FileMode.Open);
              }
              catch
              {
                  // No readable settings file. The text boxes keep their designer defaults, and
                  // these ports match them. All other file-driven options stay at their designer
                  // defaults.
                  this.clientport=27001;
                  this.serverport=27000;
                  return;
              }
            
              // The whole file is read in one call, and the stream is closed before parsing
              // starts.
              byte[] b = new byte[fs.Length];
              fs.Read(b,0,Convert.ToInt32(fs.Length));
              fs.Close();
              string str_data = System.Text.Encoding.UTF8.GetString(b);

              // Each value starts one character past its key, on the space frmClient_Disposing
              // writes, and runs to the next '\r'. For "#ClientPort 27001\r\n", j lands on '2' and
              // the substring is "27001". The file must hold every key frmClient_Disposing writes.
              // Keys may come in any order because each one is looked up by name.
              int j = str_data.IndexOf("#ClientPort");
              j = j+"#ClientPort".Length+1;
              // Parsing and printing back normalizes the number, e.g. "027001" becomes "27001".
              this.txtPort.Text = Convert.ToInt32(str_data.Substring(j,str_data.IndexOf('\r',j)-j)).ToString();

              j = str_data.IndexOf("#ServerPort");
              j = j+"#ServerPort".Length+1;
              // The server port lands in the read-only txtServerPort, and this is the only way its
              // value changes.
              this.txtServerPort.Text = Convert.ToInt32(str_data.Substring(j,str_data.IndexOf('\r',j)-j)).ToString();

              j = str_data.IndexOf("#NickName");
              j = j+"#NickName".Length+1;
              // The nickname is taken as it stands up to '\r', spaces included.
              this.txtNickName.Text = str_data.Substring(j,str_data.IndexOf('\r',j)-j);

              j = str_data.IndexOf("#AdjustChatBoxLoc");
              j = j+"#AdjustChatBoxLoc".Length+1;
              // Convert.ToBoolean(int) maps 0 to false and any other number to true, so "2" also
              // checks the box.
              this.checkBox_xpwindow.Checked = Convert.ToBoolean(Convert.ToInt32(str_data.Substring(j,str_data.IndexOf('\r',j)-j)));

              j = str_data.IndexOf("#AutoPreparing");
              j = j+"#AutoPreparing".Length+1;
              // Setting Checked can raise checkBox_ap_CheckedChanged. master is still null at this
              // point, so its message box does not appear.
              this.checkBox_ap.Checked = Convert.ToBoolean(Convert.ToInt32(str_data.Substring(j,str_data.IndexOf('\r',j)-j)));
              
              j = str_data.IndexOf("#UsesSoundEffect");
              j = j+"#UsesSoundEffect".Length+1;
              // Only the box is set here. usesoundeffect stays false until btn_localset_Click
              // copies it after login.
              this.checkBox_sound.Checked = Convert.ToBoolean(Convert.ToInt32(str_data.Substring(j,str_data.IndexOf('\r',j)-j)));
              
              j = str_data.IndexOf("#AutoChatCleaning");
              j = j+"#AutoChatCleaning".Length+1;
              // This key holds two values. The 0/1 flag ends at the comma and the line count ends
              // at '\r', e.g. "1,30".
              this.checkBox_autoclear.Checked = Convert.ToBoolean(Convert.ToInt32(str_data.Substring(j,str_data.IndexOf(',',j)-j)));

              // Moves j just past the comma, onto the threshold digits.
              j = str_data.IndexOf(',',j)+1;
              // The checkbox set just above has already enabled or left disabled this control
              // through checkBox_autoclear_CheckedChanged. Value is accepted either way.
              this.numericUpDown_autoclear.Value= Convert.ToInt32(str_data.Substring(j,str_data.IndexOf('\r',j)-j));

              j = str_data.IndexOf("#CustomNickColor");
              j = j + "#CustomNickColor".Length + 1;
              // The 0/1 flag comes first, then R, G and B, each ended by a comma except B, which
              // ends at '\r'. "1,255,0,128" gives flag on, R 255, G 0, B 128. A number outside a
              // control's range (0..255 here, 30..999 for auto-clear) makes the
              // NumericUpDown.Value setter throw.
              this.checkBox_nickcolor.Checked = Convert.ToBoolean(Convert.ToInt32(str_data.Substring(j, str_data.IndexOf(',', j) - j)));

              // Each step moves j past the next comma, so R, G and B are read left to right.
              j = str_data.IndexOf(',', j) + 1;
              this.numericUpDown_colorR.Value = Convert.ToInt32(str_data.Substring(j, str_data.IndexOf(',', j) - j));

              j = str_data.IndexOf(',', j) + 1;
              this.numericUpDown_colorG.Value = Convert.ToInt32(str_data.Substring(j, str_data.IndexOf(',', j) - j));

              j = str_data.IndexOf(',', j) + 1;
              // Checking checkBox_nickcolor above has already enabled groupBox_nickcolor through
              // its CheckedChanged handler.
              this.numericUpDown_colorB.Value = Convert.ToInt32(str_data.Substring(j, str_data.IndexOf('\r', j) - j));

              // clientport and serverport are assigned only here and in the fallback below, so the
              // file is written with the values held at load time.
              this.clientport = Convert.ToInt32(txtPort.Text);
              this.serverport = Convert.ToInt32(txtServerPort.Text);
        }

        /// <summary>
        /// Paths are absolute and built from the executable's folder. Nothing checks here whether
        /// the files exist.
        /// </summary>
        void initsoundpath()
        {
            // Callers fix these indexes: 0 day start, 1 night start, 2 vote start, 3 vote end, 4
            // noble, 5 bodyguard, 7 execute, 8 countdown tick, 9 slay, 11 deadly spell.
            soundpath = new string[12] { Application.StartupPath + @"\data\daystart.wav",
                                         Application.StartupPath + @"\data\nightstart.wav",
                                         Application.StartupPath + @"\data\votingstart.wav",
                                         Application.StartupPath + @"\data\votingend.wav",
                                         Application.StartupPath + @"\data\noble.wav",
                                         Application.StartupPath + @"\data\bodyguard.wav",
                                         Application.StartupPath + @"\data\mythomaniac.wav",
                                         Application.StartupPath + @"\data\execute.wav",
                                         Application.StartupPath + @"\data\tick.wav",
                                         Application.StartupPath + @"\data\slay.wav",
                                         Application.StartupPath + @"\data\.wav",
                                         Application.StartupPath + @"\data\deadlyspell.wav"
                                       };

            // One of these is picked at random for a werewolf kill ("rs" 10).
            soundpathdeath = new string[6] { Application.StartupPath + @"\data\death1.wav",
                                             Application.StartupPath + @"\data\death2.wav",
                                             Application.StartupPath + @"\data\death3.wav",
                                             Application.StartupPath + @"\data\death4.wav",
                                             Application.StartupPath + @"\data\death5.wav",
                                             Application.StartupPath + @"\data\death6.wav"
                                           };

            // The three call handlers play this file without checking usesoundeffect.
            soundpathcall = Application.StartupPath + @"\data\call.wav";
        }
        /// <summary>
        /// Called from frmClient_Load. The names reach the rest of the form through the static
        /// printname.
        /// </summary>
        void initprintname()
        {
            // Indexed by Convert.ToByte(role), so the order must follow GenesisCore.role.
            string[] Name = { "마을사람", "늑대인간", "똘마니",
                              "쥐인간", "예언자", "보디가드",
                              "영매사", "비밀결사", "올빼미인간",
                              "과대망상자", "감시자", "늑대사냥꾼",
                              "주술사", "마녀", "후계자",
                              "귀족", "퇴역군인", "초능력자", "늑대인간왕" };

            // Assigns the local array to the static field that the handlers index.
            printname = Name;
        } 
        void initprintstate()
        {
            // Indexed by the state byte. The "sp" colours use 1 prepared, 2 playing, 3 dead.
            string[] State = { "관전", "준비", "생존", "사망" };

            printstate = State;
        }
        /// <summary>
        /// Called after most writes to txtReceived. With /as off, new lines arrive without moving
        /// the view.
        /// </summary>
        void AutoScrollNew()
        {
            if (autoscroll)
            {
                // ScrollToCaret brings the current caret position into view.
                this.txtReceived.ScrollToCaret();
            }
        }

              /// <summary>
	        /// The main entry point for the application.
	        /// </summary>
              [STAThread]
              static void Main() 
              {
                  // Single-instance guard. The first process owns the named mutex "FIRST"; a later
                  // process finds it already exists and exits. It is held until Application.Run
                  // returns.
                  if (!GenesisCore.GenesisConsts.ALLOWSTACKING)
                  {
                      System.Threading.Mutex mtx = null;
                      bool handleCreated = false;
                      // initiallyOwned is true, so the creating process owns the mutex at once.
                      // handleCreated tells whether the name was new.
                      mtx = new System.Threading.Mutex(true, "FIRST", out handleCreated);
                      if (!handleCreated)
                      {
                          // A second instance exits before building any window.
                          return;
                      }
                      // Visual styles are turned on before the first form is created.
                      Application.EnableVisualStyles();
                      Application.Run(new frmClient());
                      mtx.Close();
                  }
                  else
                  {
                      // When stacking is allowed, no mutex is taken, so several clients can run
                      // side by side.
                      Application.EnableVisualStyles();
                      Application.Run(new frmClient());
                  }
             }
    
            /// <summary>
            /// Hooked to SizeChanged. checkBox_xpwindow_CheckedChanged also calls it, so toggling
            /// the option lays the tab out again at once.
            /// </summary>
            private void frmClient_Resize(object sender, System.EventArgs e)
            {
                // 249 px is kept for the player list on the right. At the 702 px minimum width the
                // chat boxes get 453 px, matching the designer layout. The compensation option
                // uses larger vertical margins (81/103 instead of 73/93).
                if(checkBox_xpwindow.Checked)
                {
                    // The player list stays 249 px from the right edge.
                    listview_client.Left = this.Size.Width - 249;
                    listview_client.Height = this.Size.Height - 81;
                    // The input box's Top equals the log's height, so the two stay flush. Example:
                    // an 800 x 600 window without the option gives a 551 x 507 log and an input
                    // box starting at y 507.
                    txtSend.Top = this.Size.Height - 103;
                    txtSend.Width = this.Size.Width - 249;
                    txtReceived.Height = this.Size.Height - 103;
                    txtReceived.Width = this.Size.Width - 249;
                }
                else
                {
                    listview_client.Left = this.Size.Width - 249;
                    listview_client.Height = this.Size.Height - 73;
                    txtSend.Top = this.Size.Height - 93;
                    txtSend.Width = this.Size.Width - 249;
                    txtReceived.Height = this.Size.Height - 93;
                    txtReceived.Width = this.Size.Width - 249;
                }
            }

            /// <summary>
            /// Hooked to Closed, which fires before Disposed, so listening stops before
            /// frmClient_Disposing writes the settings file.
            /// </summary>
            private void frmClient_Closed(object sender, System.EventArgs e)
            {
                // Listening is stopped before the handlers are detached.
                m_UDP.StopListen(); // Stop the UDP

                m_UDP.OnListenStateChanged          -= new GenesisCore.ListenHandler(this.m_UDP_OnListenStateChanged);
                m_UDP.OnLoginRequested              -= new GenesisCore.SendLoginHandler(this.m_UDP_OnLoginRequested);
                m_UDP.OnAuthFeedback                -= new GenesisCore.AuthenticatedHandler(this.m_UDP_OnAuthFeedback);
                m_UDP.OnConnectionStateChanged      -= new GenesisCore.ConnectionStateChangeHandler(this.m_UDP_OnConnectionStateChanged);
                m_UDP.OnCommandReceived             -= new GenesisCore.IncomingCommandHandler(this.m_UDP_OnCommandReceived);
                m_UDP.OnConnectionAuth              -= new GenesisCore.ConnectionAuthHandler(this.m_UDP_OnConnectionAuth);
                m_UDP.OnSocketError                 -= new GenesisCore.SocketErrorHandler(this.m_UDP_OnSocketError);
            }

        #region Event Handlers: GenesisUDP
            /// <summary>
            /// Entry point from m_UDP. It only forwards the event to OnListenStateChanged on the
            /// form's thread.
            /// </summary>
            private void m_UDP_OnListenStateChanged(object o, GenesisCore.ListenEventArgs e)
            {
                GenesisCore.ListenHandler ev = new GenesisCore.ListenHandler(OnListenStateChanged);

                // Control.Invoke runs the handler on the thread that owns the form and waits for
                // it to finish, so the On... methods can touch controls directly. The other
                // m_UDP_On... wrappers follow the same pattern.
                this.Invoke(ev, new object[]{o,e});
            }
            /// <summary>
            /// Runs on the form's thread, so it sets the buttons directly.
            /// </summary>
            private void OnListenStateChanged(object o, GenesisCore.ListenEventArgs e)
            {
                if(e.Listening)
                {
                    spState.Text = "Client started.";
                }
                else
                {
                    spState.Text = "Client stopped.";
                }
            
                // Start and Stop are always opposite, and Connect is offered only while listening.
                btnStart.Enabled        = !e.Listening;
                btnStop.Enabled         = e.Listening;
                btnConnect.Enabled      = e.Listening;
            }
        
        
            /// <summary>
            /// Forwards to OnLoginRequested through Invoke.
            /// </summary>
            private void m_UDP_OnLoginRequested(object o, GenesisCore.LoginSendEventArgs e)
            {
                GenesisCore.SendLoginHandler ev = new GenesisCore.SendLoginHandler(OnLoginRequested);

                this.Invoke(ev, new object[]{o,e});
            }
            /// <summary>
            /// Answer to the connect request. If accepted, the login details are sent; if rejected,
            /// the reason is shown and a retry is allowed.
            /// </summary>
            private void OnLoginRequested(object o, GenesisCore.LoginSendEventArgs e)
            {
                if(e.Connected)
                {
                    // The login goes over e.ServerConnection. m_ServerConn is set separately in
                    // OnConnectionStateChanged.
                    GenesisCore.IConnection conn = e.ServerConnection;
                    // Field order: password, nickname, client version.
                    conn.SendUnreliableCommand(0,
                                                GenesisCore.GenesisConsts.OPCODE_LOGINDETAILS,
                                                new string[]{this.txtServerPW.Text,this.txtNickName.Text,GenesisCore.GenesisConsts.VERSION});
                    // The outcome arrives later through OnAuthFeedback.
                    spState.Text = "Sending login details...";
                }
                else
                {
                    spState.Text = "Connection rejected - " + e.Reason;
                    // Enabled again so the user can retry after a rejection.
                    btnConnect.Enabled = true;
                }
            }
            
            /// <summary>
            /// Forwards to OnAuthFeedback through Invoke.
            /// </summary>
            private void m_UDP_OnAuthFeedback(object o, GenesisCore.AuthenticatedEventArgs e)
            {
                GenesisCore.AuthenticatedHandler ev = new GenesisCore.AuthenticatedHandler(OnAuthFeedback);

                this.Invoke(ev, new object[]{o,e});
            }
            
            /// <summary>
            /// Runs once the login details have been judged. On acceptance the session is set up in
            /// this order: fresh player data, "23", the chat tab, the greeting lines, then the
            /// personal settings.
            /// </summary>
            private void OnAuthFeedback(object o, GenesisCore.AuthenticatedEventArgs e)
            {
                if(e.Accepted)
                {
					spState.Text = "Authenticated with server.";
                    // Player data is rebuilt for every authenticated session.
                    clientdata = new GenesisCore.playerdatamanager();

                    // Sent only after clientdata exists, so an "sp" that follows has a table to
                    // clean and fill.
                    e.ServerConnection.SendUnreliableCommand(0,"23", null);


                    // Index 1 is the chat tab. The input box gets the focus there.
                    this.tcMain.SelectedIndex = 1;
                    this.txtSend.Focus();

                    RtfAppender.AddRTF(this.txtReceived, "   *** 서버에 접속 되었습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");

                    RtfAppender.AddRTF(this.txtReceived, "   *** 팁 - \"/?\" 를 타이핑 하시면 모든 명령어를 볼 수 있습니다.", 0, 128, 255, 11, System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");

                    // Counts the two lines just written.
                    this.autoclearstack = this.autoclearstack + 2;

                    AutoScrollNew();
                    // A null EventArgs makes btn_localset_Click push the loaded personal settings
                    // to the server without its confirmation box.
                    btn_localset_Click(o,null);
                }
                else
                {
                    // Only the status panel changes, and it shows the server's reason.
                    spState.Text = "Authentication failed - " + e.Reason;
                }
            }
            /// <summary>
            /// Forwards to OnConnectionStateChanged through Invoke.
            /// </summary>
            private void m_UDP_OnConnectionStateChanged(object o, GenesisCore.ConnectionStateChangeEventArgs e)
            {
                GenesisCore.ConnectionStateChangeHandler ev = new GenesisCore.ConnectionStateChangeHandler(OnConnectionStateChanged);

                this.Invoke(ev, new object[]{o,e});
            }
            
            /// <summary>
            /// Connect events are filtered by request id and disconnect events by comparison with
            /// m_ServerConn, so other connections of the stack leave the form unchanged.
            /// </summary>
            private void OnConnectionStateChanged(object o, GenesisCore.ConnectionStateChangeEventArgs e)
            {
                if(e.Connected)
                {
                    // btnConnect_Click filled server_req_id through RequestConnect. Only the
                    // connection answering that request becomes m_ServerConn.
                    if(e.Connection.RequestID==this.server_req_id)
                    {
                        // From here on, the slash commands, chat and settings go out through this
                        // connection.
                        this.m_ServerConn = e.Connection;
                        // Locking these fields keeps txtNickName, the identity used in all name
                        // comparisons, fixed for the session.
                        this.btnConnect.Enabled = false;
                        this.txtServerIP.Enabled = false;
                        this.txtServerPort.Enabled = false;
                        this.txtServerPW.Enabled = false;
                        this.txtNickName.Enabled = false;
                        this.txtSend.Enabled = true;
                        // btn_localset_Click sends through m_ServerConn, so its button is enabled
                        // only here.
                        this.btn_localset.Enabled = true;
                        // A new minichat is created for each connection and stays hidden and
                        // disabled until MinichatOn. The "mc" handler and the disconnect branch
                        // expect it to exist while connected.
                        minichat = new frmMinichat();
                        minichat.Enabled = false;
                    }
                }
                else
                {
                    // The game-state part of this reset repeats the "ge" handler. A field added to
                    // one list belongs in the other too.
                    if(e.Connection==this.m_ServerConn)
                    {
                        this.btnConnect.Enabled = true;
                        this.txtServerIP.Enabled = true;
                        this.txtServerPort.Enabled = true;
                        this.txtServerPW.Enabled = true;
                        this.txtNickName.Enabled = true;
                        this.txtSend.Enabled = false;
                        this.btn_localset.Enabled = false;
                        // Only the rows go. clientdata itself is replaced at the next accepted
                        // login.
                        this.listview_client.Items.Clear();
                        this.m_ServerConn = null;
                        spState.Text = "Disconnected from server - (" + e.Disconnect_Reason + ").";
                        // Disposed here. The next matching connection creates a new one.
                        minichat.Dispose();
                        minichat = null;
                        timer_night.Enabled = false;
                        timer_voting.Enabled = false;
                        timer_dayskip.Enabled = false;
                        
                        con_possesed = null;
                        inheritee = null;
                        gamedate = null;
                        predicting = null;
                        corpse = null;
                        checkwolf = null;
                        watching = null;
                        shamaning = null;
                        mythomaniac = null;

                        voteprocess = 0;
                        votedown = 0;
                        votesecond = 0;
                        nightsecond = 0;
                        dayskipsecond = 0;
                        abflag = 0;
                        // master is cleared so no master rights carry over into the next session.
                        master = null;

                        // An open picker is closed together with the game.
                        if(flist!=null)
                        {
                            flist.Dispose();
                            flist = null;
                        }
                    
                        werewolf_A = false;
                        medium_A = false;
                        possesed_A = false;
                    }
                }
            }

            /// <summary>
            /// Not marshalled to the form's thread: it only sets two fields on e and touches no
            /// control. Every incoming connection is refused.
            /// </summary>
            private void m_UDP_OnConnectionAuth(object o, GenesisCore.ConnectionAuthEventArgs e)
            {
                // Prevent any connections directly to the chatserver
                e.AllowConnection = false;
                e.DisallowReason = "Can't connect directly to a chat client";
            }
            
            /// <summary>
            /// Forwards every server command to OnCommandReceived on the form's thread.
            /// </summary>
            private void m_UDP_OnCommandReceived(object o, GenesisCore.CommandEventArgs e)
            {
                GenesisCore.IncomingCommandHandler ev = new GenesisCore.IncomingCommandHandler(OnCommandReceived);

                this.Invoke(ev, new object[]{o,e});
            }

            /// <summary>
            /// flag 0 means day; any other value means night.
            /// </summary>
            void printdate() // 현재 날짜 출력 프로시저
            {
                // gamedate must already exist. The callers "gs", "ns" and "ds" each create or
                // decode it first.
                if ( gamedate.getflag() == 0)
                    RtfAppender.AddRTF(this.txtReceived, "   *** Day "+ gamedate.getday() + " - 날이 밝았습니다.",128,128,255,11,System.Drawing.FontStyle.Bold);
                else
                    RtfAppender.AddRTF(this.txtReceived, "   *** Day "+ gamedate.getday() + " - 밤이 되었습니다.",128,128,255,11,System.Drawing.FontStyle.Bold);

                // The day line is written without a break, so this line ends it.
                RtfAppender.AddRTF(this.txtReceived, "\r\n");

                // Counts the day line toward auto-clear.
                autoclearstack++;
            }

            /// <summary>
            /// Forwards to OnSocketError through Invoke.
            /// </summary>
            private void m_UDP_OnSocketError(object o, GenesisCore.SocketEventArgs e)
            {
                GenesisCore.SocketErrorHandler ev = new GenesisCore.SocketErrorHandler(OnSocketError);

                this.Invoke(ev, new object[]{o,e});
            }
            private void OnSocketError(object o, GenesisCore.SocketEventArgs e)
            {
                // MessageBox.Show blocks and Invoke waits for it, so the raising thread waits
                // until the box is dismissed.
                MessageBox.Show("Socket error - " + e.Message + " (" + e.ErrorCode + ").", "Socket error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            /// <summary>
            /// Forwards to OnConnectionRequestTimedOut through Invoke.
            /// </summary>
            private void m_UDP_OnConnectionRequestTimedOut(object o, GenesisCore.RequestTimedOutEventArgs e)
            {
                GenesisCore.RequestTimedOutHandler ev = new GenesisCore.RequestTimedOutHandler(OnConnectionRequestTimedOut);

                this.Invoke(ev, new object[]{o,e});
            }
            
            private void OnConnectionRequestTimedOut(object o, GenesisCore.RequestTimedOutEventArgs e)
            {
                spState.Text = "Connection request to " + e.ServerIP + ":" + e.ServerPort + " timed out.";
                // Lets the user retry after the time-out.
                btnConnect.Enabled = true;
            }
        #endregion
        #region Event Handlers: UI
            /// <summary>
            /// Uses the bind address and local port entered on the connect tab. The port text is
            /// parsed with Convert.ToInt32.
            /// </summary>
            private void btnStart_Click(object sender, System.EventArgs e)
            {
                // Binds locally. OnListenStateChanged enables Connect once listening has started.
                m_UDP.StartListen(cmbIPAddress.Text, Convert.ToInt32(txtPort.Text));
                spState.Text = "Starting client...";
            }
            
            /// <summary>
            /// The buttons change only when OnListenStateChanged reports the stop.
            /// </summary>
            private void btnStop_Click(object sender, System.EventArgs e)
            {
                spState.Text = "Stopping client...";
                m_UDP.StopListen();
            }

            /// <summary>
            /// The result of the request comes back through OnLoginRequested,
            /// OnConnectionStateChanged or OnConnectionRequestTimedOut.
            /// </summary>
            private void btnConnect_Click(object sender, System.EventArgs e)
            {
                this.server_ip = txtServerIP.Text;
                // Both arguments are passed by ref. The request id that comes back is matched in
                // OnConnectionStateChanged.
                m_UDP.RequestConnect(ref this.server_ip, Convert.ToInt32(txtServerPort.Text), ref this.server_req_id);
                spState.Text = "Connecting...";
                // Stays disabled until a rejection, a time-out, a disconnect or a listen-state
                // change enables it again.
                btnConnect.Enabled = false;
            }

        #endregion

            #region Event Handlers: Extended
            /// <summary>
            /// Handles a txtSend line that starts with '/': either a "// " channel message or a
            /// slash command. The input box is emptied in every path.
            /// </summary>
            void SendCommandtoServer()
            {
                // "// " must be followed by at least one character (Length > 3). Sending is
                // allowed only during a game, only while Playing, and only as Werewolf, FreeMason
                // or Prophet, or as a Possessed once con_possesed is set.
                if(txtSend.Text.Length>3 && txtSend.Text.Substring(0,3)=="// ")
                {
                    string message=null;
                    // The role checks below leave only roles that map to a channel, so -1 is not
                    // what gets sent.
                    int channel=-1;
                    // Observers, the dead and anyone in the lobby lose the text without any
                    // message.
                    if(gamedate==null || pd.st!=GenesisCore.state.Playing)
                    {
                        txtSend.Text = "";
                        return;
                    }
                        
                    if(pd.r!=GenesisCore.role.Werewolf && pd.r!=GenesisCore.role.FreeMason && pd.r!=GenesisCore.role.Prophet)
                    {
                        if(pd.r!=GenesisCore.role.Possessed || con_possesed==null)
                        {
                            txtSend.Text = "";
                            return;
                        }
                    }
                        
                    // Drops the "// " prefix, e.g. "// go" gives "go". The length test above
                    // leaves at least one character.
                    message = txtSend.Text.Substring(3);
                    txtSend.Text = "";
                    
                    // Channel code sent as Fields[0] of "sM": 0 werewolves (a Possessed shares
                    // it), 1 FreeMasons, 2 Prophets. The "sM" handler maps these codes back to
                    // roles.
                    if(pd.r==GenesisCore.role.Werewolf || pd.r==GenesisCore.role.Possessed)
                        channel = 0;
                    if(pd.r==GenesisCore.role.FreeMason)
                        channel = 1;
                    if(pd.r==GenesisCore.role.Prophet)
                        channel = 2;
                    
                    if(message!=null)
                        this.m_ServerConn.SendUnreliableCommand(0,"sM",
                                                                new string[]{channel.ToString(),this.txtNickName.Text,message});
                    
                    // Local echo. The "sM" handler skips messages whose sender is this nickname,
                    // so this is the only copy the sender sees.
                    GenesisCore.localdata ld = clientdata.getlocaldata(txtNickName.Text);
                    // "(msg) " marks a channel line in the log, the same prefix the "sM" handler
                    // writes.
                    txtReceived.AppendText("(msg) ");
                    // The sender's name is drawn bold in the colour that clientdata holds for this
                    // nickname.
                    RtfAppender.AddRTF(this.txtReceived,txtNickName.Text,ld.R,ld.G,ld.B,9,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived,"> ");
                    txtReceived.AppendText(message+"\r\n");
                        
                    AutoScrollNew();
                }
                else
                {
                    // Set only by the commands that open a picker.
                    string[] namelist = null;
                
                    // The match is exact: "/P", or "/p " with a trailing space, matches no case
                    // and is just cleared below.
                    switch(this.txtSend.Text)
                    {
                        // /call opens picker code -1 over every known name, so the master can page
                        // one player.
                        case "/call":
                            if(this.master==this.txtNickName.Text)
                            {
                                namelist = clientdata.getnamelist();
                                frmList list = new frmList(-1,this.m_ServerConn,this,namelist);
                            
                                // Shown first, then moved 70 px down and 35 px right of this
                                // window. Every picker and the minichat use the same offset.
                                list.Show();
                                list.Top = this.Top+70;
                                list.Left = this.Left+35;
                                list.Focus();
                            }
                            break;
                        // /callall sends "cA" with no fields.
                        case "/callall":
                            if(this.master==this.txtNickName.Text)
                            {
                                this.m_ServerConn.SendUnreliableCommand(0,"cA",null);
                            }
                            break;
                        // The master cannot page itself. Any other player sends its own name with
                        // "cm".
                        case "/callm":
                            if(this.master!=this.txtNickName.Text)
                            {
                                this.m_ServerConn.SendUnreliableCommand(0,"cm",
                                                                        new string[]{this.txtNickName.Text});
                            }
                            break;
                        // /sm hands mastership over through picker code 0, and only in the lobby.
                        case "/sm":
                            if(this.master==this.txtNickName.Text && this.gamedate==null)
                            {
                                namelist = clientdata.getnamelist();
                                frmList list = new frmList(0, this.m_ServerConn, this, namelist);

                                list.Show();
                                list.Top = this.Top + 70;
                                list.Left = this.Left + 35;
                                list.Focus();
                            }
                            break;
                        // /rule works at any time and for anyone, and prints the local copy of the
                        // rule.
                        case "/rule":
                            RtfAppender.AddRTF(this.txtReceived, "   *** 현재 룰",0, 128, 255, 11, System.Drawing.FontStyle.Bold);
                            RtfAppender.AddRTF(this.txtReceived, "\r\n");
                            // Game type codes used throughout: 0 Classic, 1 Advanced, 2 Compact, 3
                            // Free.
                            if(this.gamerule.gametype==0)
                                txtReceived.AppendText("       룰 - Classic\r\n");
                            else if(this.gamerule.gametype==1)
                                txtReceived.AppendText("       룰 - Advanced\r\n");
                            else if(this.gamerule.gametype==2)
                                txtReceived.AppendText("       룰 - Compact\r\n");
                            else if(this.gamerule.gametype==3)
                            {
                                txtReceived.AppendText("       룰 - Free\r\n");
                                // freerule_msg is set by btnApply_Click on the master and by "fr"
                                // on every other client. Under gametype 3, one of them must have
                                // run first.
                                for(int i=0;i<this.freerule_msg.Length;i++)
                                    if(i<=3 || !this.freerule_msg[i].Contains("0"))
                                    {
                                        txtReceived.AppendText("          " + freerule_msg[i] + "\r\n");
                                        autoclearstack++;
                                    }
                            }
                            // These values come from the last "sr" or "sR". Before one arrives
                            // they are the rule object's defaults.
                            txtReceived.AppendText("       밤의 시간 - " + this.gamerule.timenight + " 초\r\n");
                            txtReceived.AppendText("       1차 투표 시간 - " + this.gamerule.vote1st + " 초\r\n");
                            txtReceived.AppendText("       2차 투표 시간 - " + this.gamerule.vote2nd + " 초\r\n");
                            txtReceived.AppendText("       턴 넘기기 - " + this.gamerule.skip + " 회\r\n");
                            // 255 means dice execution is switched off. btnApply_Click stores a
                            // chosen 0 as 255.
                            if (gamerule.votedown != 255)
                                txtReceived.AppendText("       투표가 " + this.gamerule.votedown + " 회 부결될 경우 주사위를 굴려 처형합니다.\r\n");
                            else
                                txtReceived.AppendText("       주사위 굴림 처형을 사용하지 않습니다.\r\n");
                            // Booleans print as True or False through string concatenation.
                            txtReceived.AppendText("       마스터가 게임에 참여 - " + this.gamerule.masterplays + "\r\n");
                            txtReceived.AppendText("       자기 가드 가능 - " + this.gamerule.guardself + "\r\n");
                            txtReceived.AppendText("       늑대가 늑대 습격 가능 - " + this.gamerule.cankillwolf + "\r\n");
                            txtReceived.AppendText("       공개 투표 - " + this.gamerule.publicvote + "\r\n");
                            txtReceived.AppendText("       사망자도 1차투표에 참여 - " + this.gamerule.ghostvote + "\r\n");
                            txtReceived.AppendText("       반드시 하루에 한명 처형 - " + this.gamerule.mustkill + "\r\n");

                            this.AutoScrollNew();

                            this.autoclearstack = this.autoclearstack + 12;
                            break;
                        // Three spellings share one help listing.
                        case "/cmdlist":
                        case "/help":
                        case "/?":
                            RtfAppender.AddRTF(this.txtReceived, "   *** 일반 명령어", 0, 128, 255, 11, System.Drawing.FontStyle.Bold);
                            RtfAppender.AddRTF(this.txtReceived, "\r\n");
                            this.txtReceived.AppendText("       /c - 대화창 지우기\r\n");
                            this.txtReceived.AppendText("       /p - observing <-> prepared 상태 변경\r\n");
                            this.txtReceived.AppendText("       /gm - 마스터 권한 획득 (마스터가 없을때)\r\n");
                            this.txtReceived.AppendText("       /rule - 현재 룰 확인\r\n");
                            this.txtReceived.AppendText("       /role - 현재 역할 확인\r\n");
                            this.txtReceived.AppendText("       /as - 자동 스크롤 토글\r\n");
                            this.txtReceived.AppendText("       /callm - 마스터 호출\r\n");
                            this.txtReceived.AppendText("       // 할말 - 메세지 보내기 (늑대인간, 비밀결사, 예언자)\r\n");
                            this.txtReceived.AppendText("       /slay - 참살 사용 (늑대인간)\r\n");
                            this.txtReceived.AppendText("       /ds - 치명적 주문 사용 (마녀)\r\n");
                            this.txtReceived.AppendText("       /i - 상속 사용 (후계자)\r\n");
                            this.txtReceived.AppendText("       /refresh - 정보를 강제로 갱신\r\n");
                            this.txtReceived.AppendText("       /roll - 주사위 굴리기\r\n");

                            RtfAppender.AddRTF(this.txtReceived, "   *** 마스터 명령어", 0, 128, 255, 11, System.Drawing.FontStyle.Bold);
                            RtfAppender.AddRTF(this.txtReceived, "\r\n");
                            this.txtReceived.AppendText("       /qm - 마스터 권한 포기\r\n");
                            this.txtReceived.AppendText("       /sm - 마스터 권한 넘겨주기\r\n");
                            this.txtReceived.AppendText("       /check - 준비된 클라이언트의 목록 보기(게임 시작전에만 사용가능)\r\n");
                            this.txtReceived.AppendText("       /s - 게임 시작하기\r\n");
                            this.txtReceived.AppendText("       /n - 밤으로 진행\r\n");
                            this.txtReceived.AppendText("       /v - 투표 시작\r\n");
                            this.txtReceived.AppendText("       /call - 한명을 호출합니다.\r\n");
                            this.txtReceived.AppendText("       /callall - 전원을 호출합니다.\r\n");

                            AutoScrollNew();
                            this.autoclearstack = this.autoclearstack + 23;
                            break;
                        // Setting Text to empty also drops the RTF formatting of earlier lines.
                        case "/c":
                            txtReceived.Text = "";
                            this.autoclearstack = 0;
                            break;
                        case "/gm": // 마스터 권한 획득
                            // Only when no master is held. The server's "sm" reply is what
                            // actually sets master here.
                            if(this.master==null)
                            {
                                // 게임 세팅중이면 mastersplays를 참고하여 옵서버로 바꿔준다.
                                if(pd.st == GenesisCore.state.Prepared)
                                    if(!this.gamerule.masterplays)
                                    {
                                        // When the rule keeps the master out of play, a Prepared
                                        // player goes back to Observing. "cs" is sent before "sm",
                                        // so the state change goes out first.
                                        pd.st = GenesisCore.state.Observing;
                                        this.m_ServerConn.SendUnreliableCommand(0,"cs",
                                                                                new string[]{this.txtNickName.Text,Convert.ToByte(pd.st).ToString()});
                                    }
                                this.m_ServerConn.SendUnreliableCommand(0,"sm",
                                                                        new string[]{this.txtNickName.Text});
                            }
                            break;
                        case "/qm": // 마스터 권한 포기
                            // Giving up is allowed only in the lobby. The new master, or none,
                            // arrives through "sm".
                            if(this.master==this.txtNickName.Text && this.gamedate==null)
                            {
                                m_ServerConn.SendUnreliableCommand(0,"qm",null);
                            }
                            break;
                        case "/p":
                            // Works only in the lobby. It toggles between Observing and Prepared.
                            // Any other state is sent back unchanged.
                            if(this.gamedate!=null) break;
                            if(this.master==this.txtNickName.Text && !gamerule.masterplays) // 마스터가 중재만 할때는 엔터가 먹히지 않도록 한다.
                            {
                                RtfAppender.AddRTF(this.txtReceived, "   *** 마스터는 현재 룰에선 플레이 할 수 없습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                RtfAppender.AddRTF(this.txtReceived, "\r\n");
                                AutoScrollNew();
                                autoclearstack++;
                                break;
                            }
                            // Example: Observing becomes Prepared, and Prepared becomes Observing.
                            if(pd.st==GenesisCore.state.Observing)
                                pd.st = GenesisCore.state.Prepared;
                            else if(pd.st==GenesisCore.state.Prepared)
                                pd.st = GenesisCore.state.Observing;
                            
                            // The state is sent as its byte value. The "sp" handler colours 1, 2
                            // and 3 as prepared, playing and dead.
                            this.m_ServerConn.SendUnreliableCommand(0,"cs",
                                                                    new string[]{this.txtNickName.Text,Convert.ToByte(pd.st).ToString()});
                            
                            break;
                        case "/role":
                            // Only players in a running game have a role to show. printname is
                            // indexed by the role's byte value.
                            if((this.gamedate == null) || (this.pd.st == GenesisCore.state.Observing)) break;
                            // The same role line that "gs" prints for a Playing client.
                            RtfAppender.AddRTF(this.txtReceived, "   *** 당신의 현재 역할은 " + (printname[Convert.ToByte(this.pd.r)]) + "입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                            RtfAppender.AddRTF(this.txtReceived, "\r\n");
                            AutoScrollNew();
                            autoclearstack++;
                            // Werewolves and FreeMasons see their teammates again, as at "gs".
                            if(this.pd.r == GenesisCore.role.Werewolf)
                            {
                                string[] t = clientdata.getwerewolves();
                                RtfAppender.AddRTF(this.txtReceived, "   *** 늑대인간 목록",0,128,255,11,System.Drawing.FontStyle.Bold);
                                RtfAppender.AddRTF(this.txtReceived, "\r\n");
                                autoclearstack++;
                                for(int i=0;i<t.Length;i++)
                                {
                                    txtReceived.AppendText("       " + t[i] + "\r\n");
                                    autoclearstack++;
                                }
                                AutoScrollNew();
                            }
                            else if(this.pd.r==GenesisCore.role.FreeMason)
                            {
                                string[] t = clientdata.getfreemasons();
                                RtfAppender.AddRTF(this.txtReceived, "   *** 비밀결사 목록",0,128,255,11,System.Drawing.FontStyle.Bold);
                                RtfAppender.AddRTF(this.txtReceived, "\r\n");
                                autoclearstack++;
                                for(int i=0;i<t.Length;i++)
                                {
                                    txtReceived.AppendText("       " + t[i] + "\r\n");
                                    autoclearstack++;
                                }
                                AutoScrollNew();
                            }
                            break;
                        // /s checks the player count for the game type before asking the server to
                        // start.
                        case "/s":
                            if(master==this.txtNickName.Text && this.gamedate==null)
                            {
                                // refining is applied to the object that clone returns, not to the
                                // clientdata reference itself. The checks and the start request
                                // both read prepared.
                                GenesisCore.playerdatamanager prepared = this.clientdata.clone();
                                prepared.refining();
                                
                                bool passed = false;

                                // Player-count limits: Classic and Advanced 8..20, Compact 9..12,
                                // Free from max(getminclient(), 3) up to 20. Free also needs more
                                // than twice rolecount[1]: with rolecount[1] = 3, 6 players are
                                // rejected and 7 accepted.
                                if(gamerule.gametype == 0 || this.gamerule.gametype==1)
                                {
                                    // Example: 7 prepared players under Classic fail the first
                                    // check, and 21 fail the upper bound.
                                    if(prepared.getsize()<8)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** 적어도 " + '8' + "명의 준비된 사람이 필요합니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else if(gamerule.gametype==0 && prepared.getsize()>20)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** Classic 룰의 최대 플레이 가능 인원은 20명입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else if(gamerule.gametype==1 && prepared.getsize()>20)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** Advanced 룰의 최대 플레이 가능 인원은 20명입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else
                                     passed = true;
                                }
                                else if(this.gamerule.gametype==2)
                                {
                                    if(prepared.getsize()<9)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** 적어도 " + '9' + "명의 준비된 사람이 필요합니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else if(prepared.getsize()>12)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** Compact 룰의 최대 플레이 가능 인원은 12명입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else
                                        passed = true;
                                }
                                else if(this.gamerule.gametype==3)
                                {
                                    // Under Free, FreeRules must already exist, as set by
                                    // btnApply_Click on the master.
                                    int mincnt = this.FreeRules.getminclient();
                                    // Example: a minimum of 2 is raised to 3.
                                    if(mincnt<3) mincnt = 3;
                                    if(prepared.getsize()<mincnt)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** 적어도 " + mincnt + "명의 준비된 사람이 필요합니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else if(this.gamerule.gametype == 3 && prepared.getsize()>20)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** Free 룰의 최대 플레이 가능 인원은 20명입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else if(prepared.getsize()<= (this.FreeRules.rolecount[1])*2)
                                        RtfAppender.AddRTF(this.txtReceived, "   *** 전체 참여 인원의 수가 늑대 인간의 수의 두배를 초과해야 합니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                                    else
                                        passed = true;
                                }
                                
                                if(passed)
                                {
                                    // The start request carries the names from prepared. break
                                    // leaves the switch, so the error-line handling below is
                                    // skipped.
                                    m_ServerConn.SendUnreliableCommand(0,"gs",prepared.getnamelist());
                                    break;
                                }
                                else
                                {
                                    // Each failed check wrote its message without a line break,
                                    // and this line ends it.
                                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                                    AutoScrollNew();
                                    autoclearstack++;
                                }
                            }
                            break;
                        // /n asks the server to move the game to night.
                        case "/n":
                            // Master only, in daytime, after the skipped turns. With mustkill, a
                            // vote must already have executed someone (voteprocess 4). Without it,
                            // the day may also end before any vote (0).
                            if(master==this.txtNickName.Text && this.gamedate!=null && this.gamedate.getflag()==0 && gamedate.getday()> gamerule.skip)
                            {
                                // && binds tighter than ||. With mustkill only 4 passes; without
                                // it 0 or 4 pass. So a running or rejected vote (1, 2 or 3) holds
                                // the day open either way.
                                if(gamerule.mustkill && voteprocess==4 || (!gamerule.mustkill && (voteprocess==0 || voteprocess==4)))
                                {
                                    this.m_ServerConn.SendUnreliableCommand(0,"ns",null);
                                }
                            }
                                
                            break;
                        // /v asks the server for the next vote round.
                        case "/v":
                            // voteprocess 0 asks for the first vote ("vs") and 2 asks for the
                            // second ("vn"). In any other phase nothing is sent.
                            if(master==this.txtNickName.Text && this.gamedate!=null && this.gamedate.getflag()==0 && gamedate.getday()> gamerule.skip)
                            {
                                // 0 means no vote yet today, so the first round is requested.
                                if(voteprocess == 0)
                                {
                                    this.m_ServerConn.SendUnreliableCommand(0,"vs",null);
                                    break;
                                }
                                // 2 means the first round ended or a second round was rejected, so
                                // a second round is requested.
                                if(voteprocess == 2)
                                {
                                    this.m_ServerConn.SendUnreliableCommand(0,"vn",null);
                                    break;
                                }
                            }
                            
                            break;
                        case "/slay": // 늑대인간 비밀참살 - 사용시
                            // Needs a usable ability (abflag non-zero), no victim chosen yet
                            // tonight, and night (flag non-zero). Any open picker is replaced.
                            if(this.pd.r==GenesisCore.role.Werewolf && this.pd.st==GenesisCore.state.Playing && this.victim == null && this.abflag != 0 && this.gamedate.getflag()!=0)
                            {
                                // Only living players are offered.
                                namelist = clientdata.getalivelist();
                                // An open picker, such as tonight's kill list, is replaced.
                                if(flist!=null)
                                    flist.Dispose();
                                // Code 9 is the slay. The server confirms it with "ab" 9 and
                                // announces it with "rs" 9.
                                flist = new frmList(9,this.m_ServerConn,this,namelist);

                                flist.Show();
                                flist.Top = this.Top + 70;
                                flist.Left = this.Left + 35;
                                flist.Focus();
                            }
                            break;
                        case "/ds":
                            // Usable only at night from day 2, and only while no other picker is
                            // open.
                            if(this.pd.r==GenesisCore.role.Bewitched && this.pd.st==GenesisCore.state.Playing && this.abflag != 0 && this.gamedate.getflag()!=0 && this.gamedate.getday()>=2 && this.flist==null)
                            {
                                namelist = clientdata.getalivelist();
                                // Code 19 is the deadly spell. Its victims come back in "DS".
                                flist = new frmList(19,this.m_ServerConn,this,namelist);
                                
                                flist.Show();
                                flist.Top = this.Top + 70;
                                flist.Left = this.Left + 35;
                                flist.Focus();
                            }
                            break;
                        case "/i":
                            // The Inheritor picks among the dead, at night from day 3.
                            if(this.pd.r==GenesisCore.role.Inheritor && this.pd.st==GenesisCore.state.Playing && this.gamedate.getflag()!=0 && this.gamedate.getday()>=3 && this.flist==null)
                            {
                                // The Inheritor's list holds the dead players.
                                namelist = clientdata.getdeadlist();
                                // Code 20. "rs" 20 then reports the role this client takes on.
                                flist = new frmList(20,this.m_ServerConn,this,namelist);
                                
                                flist.Show();
                                flist.Top = this.Top + 70;
                                flist.Left = this.Left + 35;
                                flist.Focus();
                            }
                            break;
                        // /refresh sends "rf" with this nickname. The "rd" handler prints who
                        // refreshed.
                        case "/refresh":
                            this.m_ServerConn.SendUnreliableCommand(0,"rf",
                                                                    new string[]{this.txtNickName.Text});
                            autoclearstack++;
                            AutoScrollNew();
                            break;
                        // /check lists the prepared players, for the master only, in the lobby.
                        case "/check":
                            if(this.txtNickName.Text==this.master && this.gamedate==null)
                            {
                                GenesisCore.playerdatamanager prepared = this.clientdata.clone();
                                prepared.refining();

                                this.autoclearstack++;
                                // Header line with the size of the refined list.
                                txtReceived.AppendText("       준비된 사람 목록 ("+ prepared.getsize() +"명)\r\n");

                                for(int i=0;i<prepared.getsize();i++)
                                {
                                    autoclearstack++;
                                    txtReceived.AppendText("       " + prepared.getdata(i).name + "\r\n");
                                }
                                
                                AutoScrollNew();
                            }
                            break;
                        // /as flips autoscroll and logs the new state.
                        case "/as":
                            if(autoscroll)
                            {
                                autoscroll = false;
                                this.txtReceived.AppendText("       자동 스크롤이 꺼졌습니다.\r\n");
                                this.autoclearstack++;
                            }
                            else
                            {
                                autoscroll = true;
                                this.txtReceived.AppendText("       자동 스크롤이 켜졌습니다.\r\n");
                                this.autoclearstack++;
                            }
                            break;
                        // /roll sends "ro". The result is printed by the "ro" handler, not here.
                        case "/roll":
                            this.m_ServerConn.SendUnreliableCommand(0,"ro",
                                                                    new string[]{this.txtNickName.Text});
                            break;
                    }
                }
                this.txtSend.Text = "";
            }
            /// <summary>
            /// Enter sends the line. Lines starting with '/' go to SendCommandtoServer; anything
            /// else is public chat.
            /// </summary>
            private void txtSend_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
            {
                if(e.KeyCode == Keys.Return && txtSend.Text.Length>0) //Also prevent sending blank lines
                {
                    // Only the first character decides: "/p" and "// hi" both go to
                    // SendCommandtoServer.
                    if(txtSend.Text.Substring(0,1)=="/")
                    {
                        SendCommandtoServer();
                    }
                    else
                    {
                        // During a game only the master chats freely. Everyone else must be
                        // Playing, and chat is blocked on skipped days (flag 0 with day <= skip)
                        // and at night (flag 1). Example: with skip = 1, chat is blocked on day 1
                        // and allowed from day 2.
                        if(this.gamedate != null && this.txtNickName.Text!=this.master) // 게임중과 턴 넘기기 도중에 채팅을 금한다.
                        {
                            // Starts true. Any one of the three checks below can block the line.
                            bool chatok = true;

                            // Any state other than Playing, such as Observing or Death.
                            if(this.pd.st!=GenesisCore.state.Playing)
                            {
                                chatok = false;
                                txtReceived.AppendText("       게임중엔 생존자 외에는 채팅을 할 수 없습니다.\r\n");
                            }
                            else if(this.gamedate.getflag()==0 && this.gamerule.skip >= this.gamedate.getday())
                            {
                                chatok = false;
                                txtReceived.AppendText("       턴 넘기기 중엔 채팅을 할 수 없습니다.\r\n");
                            }
                            else if(this.gamedate.getflag()==1)
                            {
                                chatok = false;
                                txtReceived.AppendText("       밤중엔 채팅을 할 수 없습니다.\r\n");
                            }

                            if(!chatok)
                            { 
                                // Blocked text is discarded, not kept for a later send.
                                txtSend.Text = "";
                                this.AutoScrollNew();
                                this.autoclearstack++;
                                return;
                            }
                        }

                        // ld supplies the colour for the local echo below.
                        GenesisCore.localdata ld = clientdata.getlocaldata(txtNickName.Text);
                        // Public chat goes out as "20", with the raw text as its only field.
                        this.m_ServerConn.SendUnreliableCommand(0,"20",new string[]{txtSend.Text});

                        this.autoclearstack++;

                        // The "21" handler drops lines whose sender is this nickname, so the sent
                        // text is echoed here.
                        RtfAppender.AddRTF(this.txtReceived, txtNickName.Text,ld.R,ld.G,ld.B,9,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "> ");
                        
                        txtReceived.AppendText(txtSend.Text + "\r\n");

                        // Scrolls only while the input box has the focus or is disabled.
                        if(this.txtSend.Focused || !this.txtSend.Enabled) AutoScrollNew();
                        
                        txtSend.Text="";
                    }
                }
            }

            /// <summary>
            /// Applies one server command to local state and the chat box.
            /// </summary>
            private void OnCommandReceived(object o, GenesisCore.CommandEventArgs e)
            {
                // Each opcode gets its own if. A command carries exactly one OPCode, so a return
                // inside any branch skips nothing else that applies.
                if(e.SentCommand.OPCode == "ca" && e.SentCommand.Fields[0]==this.txtNickName.Text)
                {
                    // "ca" pages one player. Only the client named in Fields[0] shows it and plays
                    // the call sound.
                    RtfAppender.AddRTF(this.txtReceived, "   *** 마스터가 당신을 호출하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    PlaySound(frmClient.soundpathcall,IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    autoclearstack++;
                    AutoScrollNew();
                }
                // "cA" pages everyone, and the master who sent it is skipped.
                if(e.SentCommand.OPCode == "cA" && this.master!=this.txtNickName.Text)
                {
                    RtfAppender.AddRTF(this.txtReceived, "   *** 마스터가 전원을 호출하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    PlaySound(frmClient.soundpathcall,IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    autoclearstack++;
                    AutoScrollNew();
                }

                // "cm" reaches only the master. Fields[0] is the player who called.
                if(e.SentCommand.OPCode == "cm" && this.master==this.txtNickName.Text)
                {
                    RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[0] + "님이 당신을 호출했습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    PlaySound(frmClient.soundpathcall,IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    autoclearstack++;
                    this.AutoScrollNew();
                }

                // "21" is public chat: Fields[0] is the sender and Fields[1] the text.
                if(e.SentCommand.OPCode == "21" && e.SentCommand.Fields[0] != txtNickName.Text)
                {
                    // An empty chat text is dropped without touching the auto-clear count.
                    if(e.SentCommand.Fields[1]=="") return;

                    GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[0]);

                    // The box is cleared before the new line is written, so the incoming line is
                    // the first one in the emptied box. Example: autoclear 30 and autoclearstack
                    // 30 → clear, then this line counts as 1.
                    if(autoclear!=0)
                    {
                        if(autoclearstack>=this.autoclear)
                        {
                            autoclearstack = 0;
                            txtReceived.Text = "";
                        }
                    }                        

                    // Incoming names use the RtfAppender overload that takes only a colour, unlike
                    // the bold, sized local echo.
                    RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[0],ld.R,ld.G,ld.B);
                    RtfAppender.AddRTF(this.txtReceived, "> ");

                    txtReceived.AppendText(e.SentCommand.Fields[1] + "\r\n");

                    this.AutoScrollNew();

                    autoclearstack++;
                    
                }
                // "22" announces that a player left or joined.
                if(e.SentCommand.OPCode == "22")
                {
                    // Fields[1] "0" marks a departure and anything else an arrival. A departing
                    // master leaves the game without a master until the next "sm".
                    if(e.SentCommand.Fields[1]=="0")
                    {
                        if(e.SentCommand.Fields[0]==this.master) this.master = null; // 마스터가 나갈하면 마스터 권한을 null로 초기화 시킨다.
                        RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[0] + "님이 접속을 종료하셨습니다.", 0, 128, 255, 11, System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    }
                    else
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[0] + "님이 접속하셨습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    }

                    this.autoclearstack++;
                    AutoScrollNew();
                }

                // Minichat lines are shown only while this client's minichat is open, and never
                // for this client's own messages.
                if(e.SentCommand.OPCode == "mc" && this.minichat.Enabled && txtNickName.Text != e.SentCommand.Fields[0])
                {
                    // The sender in Fields[0] and the text in Fields[1] go to the minichat window.
                    minichat.getchat(e.SentCommand.Fields[0],e.SentCommand.Fields[1]);
                }

                // "sm" tells the client who the master is.
                if(e.SentCommand.OPCode == "sm")
                {
                    // Null Fields means the server has no master.
                    if(e.SentCommand.Fields==null)
                        this.master = null;
                    else
                        this.master = e.SentCommand.Fields[0];

                    // The master may edit rules only in the lobby. During a game the master keeps
                    // txtSend enabled.
                    if(this.master==this.txtNickName.Text && this.gamedate==null) btnApply.Enabled = true;
                    if(this.master==this.txtNickName.Text && this.gamedate!=null) txtSend.Enabled = true;
                }
                // "kc" kicks a player. Only the named client stops its UDP stack.
                if(e.SentCommand.OPCode == "kc")
                {
                    if(e.SentCommand.Fields[0]==this.txtNickName.Text)
                    { 
                        this.m_UDP.StopListen();
                        this.spState.Text = "Kicked from server...";
                    }
                }

                // "sr" carries a new rule set and announces the change.
                if(e.SentCommand.OPCode == "sr")
                {
                    // decoding rewrites gamerule in place, so any code reading it later sees the
                    // new values.
                    gamerule.decoding(e.SentCommand.Fields);
                 
                    RtfAppender.AddRTF(this.txtReceived, "   *** 룰이 변경되었습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    autoclearstack++;
                    AutoScrollNew();
                }
                // Same decoding as "sr", without the announcement.
                if(e.SentCommand.OPCode == "sR")
                    gamerule.decoding(e.SentCommand.Fields);

                // "sd" sets the game date on a client that holds none. Both fields are parsed as
                // bytes.
                if(e.SentCommand.OPCode == "sd")
                {
                    // Applied only when no date is held, so it never overwrites a running day. The
                    // receiving client also opens the minichat.
                    if(gamedate==null)
                    {
                        gamedate = new GenesisCore.date(Convert.ToByte(e.SentCommand.Fields[0]),Convert.ToByte(e.SentCommand.Fields[1]));
                        MinichatOn();
                    }
                }

                // "sp" delivers the full player list.
                if(e.SentCommand.OPCode == "sp")
                {
                    // Full player list: the table is rebuilt from scratch. There is one field per
                    // player, so getdata(i) matches row i.
                    clientdata.clean();
                    // clean runs before decoding, so the new list replaces the old one instead of
                    // adding to it.
                    clientdata.decoding(e.SentCommand.Fields);
                    // The view is rebuilt to match the decoded list row for row.
                    listview_client.Items.Clear();
                    
                    for(int i=0;i<e.SentCommand.Fields.Length;i++)
                    {
                        GenesisCore.playerdata p = clientdata.getdata(i);
                        // Row text is the 1-based position padded to two digits, e.g. "03. name".
                        // printstate is indexed by the state byte.
                        string[] columns = {(i+1).ToString().PadLeft(2,'0') + ". " + p.name,printstate[(byte)p.st]};
                        
                        System.Windows.Forms.ListViewItem lvi;
                        lvi = new System.Windows.Forms.ListViewItem(columns);
                        // imageList1 entry 1 is the master marker; entry 0 is blank.
                        if(p.name==this.master)
                            lvi.ImageIndex = 1;
                        else
                            lvi.ImageIndex = 0;

                        // Observing keeps the default colour because no case matches it.
                        switch(p.st)
                        {
                        case GenesisCore.state.Prepared:
                            lvi.ForeColor = Color.Green;
                            break;
                        case GenesisCore.state.Playing:
                            lvi.ForeColor = Color.Blue;
                            break;
                        case GenesisCore.state.Death:
                            lvi.ForeColor = Color.Red;
                            break;
                        }

                        listview_client.Items.Add(lvi);
                    }
                    // pd is refreshed after every list, so local role and state checks follow the
                    // server.
                    pd = clientdata.getdata(txtNickName.Text);

                }

                if(e.SentCommand.OPCode == "gs") // 게임 시작
                {
                    // Read again so the checks below use this client's role as clientdata holds it
                    // now.
                    pd = clientdata.getdata(txtNickName.Text);
                    // rolemsg lists the role of every Playing player now, but it is printed only
                    // at "ge".
                    this.rolemsg = "";
                    for(int i=0;i<this.clientdata.getsize();i++)
                    {
                        GenesisCore.playerdata player = this.clientdata.getdata(i);
                        // Skips players without a role and anyone who is not Playing.
                        if(player.r!=GenesisCore.role.None && player.st==GenesisCore.state.Playing)
                            this.rolemsg = this.rolemsg + "       " + player.name + " - " + printname[Convert.ToByte(player.r)] + "\r\n";
                    }

                    RtfAppender.AddRTF(this.txtReceived, "   *** 게임이 시작되었습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    autoclearstack++;

                    // Clients that are not Playing go straight to the minichat.
                    if(pd.st!=GenesisCore.state.Playing)
                    {
                        MinichatOn();
                    }
                    else
                    {
                        // A Playing client is told its role instead of getting the minichat.
                        RtfAppender.AddRTF(this.txtReceived, "   *** 당신의 현재 역할은 " + (printname[Convert.ToByte(this.pd.r)]) + "입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        autoclearstack++;
                    }
                    
                    // Stored so that "rs" 15 can show the role this player takes on.
                    if(pd.r==GenesisCore.role.Mythomaniac)
                        this.mythomaniac = this.txtNickName.Text;

                    if(pd.r==GenesisCore.role.Werewolf)
                    {
                        string[] t = clientdata.getwerewolves();
                        RtfAppender.AddRTF(this.txtReceived, "   *** 늑대인간 목록",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        autoclearstack++;
                        for(int i=0;i<t.Length;i++)
                        {
                            txtReceived.AppendText("       " + t[i] + "\r\n");
                            autoclearstack++;
                        }
                        AutoScrollNew();
                    }
                    else if(this.pd.r==GenesisCore.role.FreeMason)
                    {
                        string[] t = clientdata.getfreemasons();
                        RtfAppender.AddRTF(this.txtReceived, "   *** 비밀결사 목록",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        autoclearstack++;
                        for(int i=0;i<t.Length;i++)
                        {
                            txtReceived.AppendText("       " + t[i] + "\r\n");
                            autoclearstack++;
                        }
                        AutoScrollNew();
                    }

                    // Rules are frozen for the game. "ge" enables the button again for the master.
                    btnApply.Enabled = false;
                    // A date built with the default constructor starts the game's calendar, and
                    // printdate reads it at once.
                    gamedate = new GenesisCore.date();
                    this.printdate();
                    AutoScrollNew();

                    // Advanced (1) and Compact (2) turn on all three special abilities, and Free
                    // (3) takes them from FreeRules. Classic (0) leaves them false, as reset by
                    // "ge" or a disconnect.
                    if(this.gamerule.gametype == 1 || this.gamerule.gametype==2)
                    {
                        this.werewolf_A = true;
                        this.medium_A = true;
                        this.possesed_A = true;
                    }
                    else if(this.gamerule.gametype==3)
                    {
                        this.werewolf_A = FreeRules.werewolf_A;
                        this.possesed_A = FreeRules.possesed_A;
                        this.medium_A = FreeRules.medium_A;
                    }

                    // A non-zero abflag enables /slay (Werewolf) and /ds (Bewitched).
                    if(this.pd.r==GenesisCore.role.Bewitched)
                        abflag= 1;
                    
                    // Example: a Classic werewolf keeps werewolf_A false, so abflag stays 0 and
                    // /slay is refused.
                    if(this.pd.r==GenesisCore.role.Werewolf && werewolf_A)
                        abflag = 1;

                    // Day-start sound, index 0.
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[0],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);

                    // If day 1 is a skipped turn, start a 5-second countdown; timer_dayskip_Tick
                    // then has the master send "ns".
                    if(this.gamerule.skip >= this.gamedate.getday())
                    {
                        txtReceived.AppendText("       5초후 밤으로 넘어갑니다.\r\n");
                        autoclearstack++;
                        AutoScrollNew();
                        // Five seconds, counted down by timer_dayskip_Tick.
                        dayskipsecond = 5;
                        timer_dayskip.Enabled = true;
                    }
                }

                // "ge" ends the game and puts the game fields back to their lobby values.
                if(e.SentCommand.OPCode == "ge")
                {
                    // Stop the phase timers before clearing the state their ticks read.
                    timer_night.Enabled = false;
                    timer_voting.Enabled = false;
                    timer_dayskip.Enabled = false;
                    
                    // From here gamedate is null, which is what most handlers test to tell the
                    // lobby from a game.
                    gamedate = null;
                    predicting = null;
                    corpse = null;
                    checkwolf = null;
                    watching = null;
                    shamaning = null;
                    mythomaniac = null;
                    
                    voteprocess = 0;
                    votedown = 0;
                    votesecond = 0;
                    nightsecond = 0;
                    dayskipsecond = 0;
                    abflag = 0;
                    
                    con_possesed = null;
                    inheritee = null;

                    werewolf_A = false;
                    medium_A = false;
                    possesed_A = false;
                    
                    if(flist!=null)
                    {
                        flist.Dispose();
                        flist = null;
                    }
                    
                    if(master == txtNickName.Text)
                        btnApply.Enabled = true;

                    // Only an open minichat needs closing.
                    if(minichat.Enabled)
                    {
                        minichat.Enabled = false;
                        minichat.clearchat();
                        minichat.Hide();
                    }

                    RtfAppender.AddRTF(this.txtReceived, "   *** 게임이 종료되었습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    autoclearstack++;
                    // Winner code: 0 villagers, 1 werewolves, anything else the rat.
                    int winner = Convert.ToInt32(e.SentCommand.Fields[0]);

                    if(winner==0)
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** 마을사람팀이 승리하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    }
                    else if(winner == 1)
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** 늑대인간팀이 승리하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    }
                    else
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** 쥐인간이 승리하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    }
                    autoclearstack++;

                    // Reveals every player's role from the list built at "gs".
                    txtReceived.AppendText(this.rolemsg);

                    AutoScrollNew();
                }

                // "rd" reports that a player refreshed its data, and it may also carry the date.
                if(e.SentCommand.OPCode == "rd")
                {
                    // A second field carries the encoded date. Without it the current gamedate is
                    // kept.
                    if(e.SentCommand.Fields.Length==2)
                    {
                        // Replaces gamedate with a fresh object decoded from Fields[1].
                        gamedate = new GenesisCore.date();
                        gamedate.decoding(e.SentCommand.Fields[1]);
                    }

                    // The minichat is open exactly when a game is running and this client is not
                    // Playing.
                    if(!minichat.Enabled && this.gamedate!=null && pd.st!=GenesisCore.state.Playing)
                        MinichatOn();
                    else if(minichat.Enabled)
                        if(this.gamedate==null || pd.st==GenesisCore.state.Playing)
                        {
                            minichat.Enabled = false;
                            minichat.clearchat();
                            minichat.Hide();
                        }
                    
                    // Fields[0] names the client that refreshed.
                    RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[0] + "님이 데이터를 갱신하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    autoclearstack++;
                    AutoScrollNew();
                }

                // "ro" reports a die roll: Fields[0] is the roller and Fields[1] the number.
                if(e.SentCommand.OPCode == "ro")
                {
                    RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[0] + "님이 주사위를 굴려 " + e.SentCommand.Fields[1] + "가 나왔습니다. (1 ~ 100)",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    
                    autoclearstack++;

                    AutoScrollNew();
                }

                // "ns" starts the night. Fields[0] is the encoded date.
                if(e.SentCommand.OPCode == "ns")
                {
                    // Decodes into the existing gamedate, so a game must already be running.
                    gamedate.decoding(e.SentCommand.Fields[0]);
                    this.printdate();
                    AutoScrollNew();

                    // Night length comes from the rule, in seconds. timer_night ticks once per
                    // second.
                    nightsecond = gamerule.timenight;
                    // Vote state is reset so that the next day starts with no vote.
                    voteprocess = 0;
                    votedown = 0;
                    // Starts the one-second night countdown.
                    timer_night.Enabled = true;

                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[1],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);

                    // Clients that are not Playing get no ability picker.
                    if(pd.st!=GenesisCore.state.Playing)  return;
                    
                    // The first frmList argument selects the ability. The same code returns as
                    // Fields[0] of "ab" and "rs", e.g. 10 werewolf kill, 11 prophecy, 12 guard.
                    switch(this.pd.r)
                    {
                    case GenesisCore.role.Werewolf: // 늑대인간의 부른이용
                        flist = new frmList(10,this.m_ServerConn,this,clientdata.getalivelist());
                        break;
                    case GenesisCore.role.Prophet:
                        flist = new frmList(11,this.m_ServerConn,this,clientdata.getalivelist());
                        break;
                    case GenesisCore.role.Bodyguard:
                        flist = new frmList(12,this.m_ServerConn,this,clientdata.getalivelist());
                        break;
                    // The Medium's list holds the dead, under code 13.
                    case GenesisCore.role.Medium:
                        string[] deadlist = clientdata.getdeadlist();
                        // No dead players yet, so the Medium has nothing to pick tonight.
                        if(deadlist==null) return;
                        flist = new frmList(13,this.m_ServerConn,this,deadlist);
                        break;
                    // Code 14. The Owlman's choice is later named in "vn".
                    case GenesisCore.role.Owlman:
                        flist = new frmList(14,this.m_ServerConn,this,clientdata.getalivelist());
                        break;
                    // Code 16. "rs" 16 reports the tracking result.
                    case GenesisCore.role.WereKiller:
                        flist = new frmList(16,this.m_ServerConn,this,clientdata.getalivelist());
                        break;
                    // Code 17, offered only while allowed.
                    case GenesisCore.role.Possessed:
                        // A Possessed keeps searching only until a werewolf is confirmed
                        // (con_possesed set).
                        if(this.possesed_A && con_possesed==null)
                        {
                            flist = new frmList(17,this.m_ServerConn,this,clientdata.getalivelist());
                        }
                        break;
                    // Code 18, from day 2 on.
                    case GenesisCore.role.Watcher:
                        if(this.gamedate.getday()>=2)
                        {
                            flist = new frmList(18,this.m_ServerConn,this,clientdata.getalivelist());
                        }
                        break;
                    // Code 21, from day 2 on.
                    case GenesisCore.role.Shaman:
                        if(this.gamedate.getday()>=2)
                        {
                            flist = new frmList(21,this.m_ServerConn,this,clientdata.getalivelist());
                        }
                        break;
                    // Code 22. "rs" 22 carries the scan result.
                    case GenesisCore.role.PsychicKiller:
                        flist = new frmList(22,this.m_ServerConn,this,clientdata.getalivelist());
                        break;
                    }

                    // The Mythomaniac chooses only on night 2.
                    if(this.pd.r==GenesisCore.role.Mythomaniac && this.gamedate.getday()==2) // 과대망상쟁이의 부른이용
                    {
                        flist = new frmList(15,this.m_ServerConn,this,clientdata.getalivelist());
                    }

                    if(flist!=null)
                    {
                        // Shown 70 px down and 35 px right of this window.
                        flist.Show();
                        flist.Top = this.Top + 70;
                        flist.Left = this.Left + 35;
                        flist.Focus();
                    }
                }

                // "ds" starts the day and reports the night's findings for this client's role.
                if(e.SentCommand.OPCode == "ds")
                {
                    // Decodes into the existing gamedate.
                    gamedate.decoding(e.SentCommand.Fields[0]);
                    this.printdate();
                    AutoScrollNew();

                    // Example: with skip 2, day 2 also counts five seconds toward night.
                    if(this.gamerule.skip>=this.gamedate.getday())
                    {
                        txtReceived.AppendText("       5초후 밤으로 넘어갑니다.\r\n");
						AutoScrollNew();
                        autoclearstack++;
                        dayskipsecond = 5;
                        timer_dayskip.Enabled = true;
                    }
                    
                    // Day-start sound, index 0.
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[0],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);

                    // Night results are reported from the targets stored during the night. A
                    // placeholder with a null name means this role has nothing to report.
                    GenesisCore.playerdata target;
                    // Only a Prophet looks up a target, and getalivedata searches the living.
                    if(this.pd.r==GenesisCore.role.Prophet)
                        target = this.clientdata.getalivedata(this.predicting);
                    else
                        target = new GenesisCore.playerdata(null,GenesisCore.state.Observing,GenesisCore.role.None);
                    // A real target has a non-null name. The placeholder from the else branch
                    // never passes.
                    if(target.name!=null)
                    {
                        GenesisCore.localdata ldp = this.clientdata.getlocaldata(this.predicting);
                        // The Prophet learns only whether the target is a Werewolf.
                        if(target.r==GenesisCore.role.Werewolf)
                        {
                            txtReceived.AppendText("       ");
                            RtfAppender.AddRTF(this.txtReceived, this.predicting,ldp.R,ldp.G,ldp.B);
                            RtfAppender.AddRTF(this.txtReceived, " 님의 정체는 늑대인간입니다!!!\r\n");
                        }
                        else
                        {
                            txtReceived.AppendText("       ");
                            RtfAppender.AddRTF(this.txtReceived, this.predicting,ldp.R,ldp.G,ldp.B);
                            RtfAppender.AddRTF(this.txtReceived, " 님은 늑대인간이 아닙니다.\r\n");
                        }
                        autoclearstack++;
                    }
                    // A Rat named as the prophet's target moves to the minichat, as on the other
                    // death paths.
                    if(this.pd.r==GenesisCore.role.Rat && this.predicting==this.txtNickName.Text)
                    {
                        MinichatOn();
                    }
                    
                    // The Medium's lookup uses getdata, where the other roles use getalivedata.
                    if(pd.r==GenesisCore.role.Medium)
                        target = this.clientdata.getdata(this.corpse);
                    else
                        target = new GenesisCore.playerdata(null,GenesisCore.state.Observing,GenesisCore.role.None);
                    if(target.name!=null)
                    {
                        GenesisCore.localdata ldp = this.clientdata.getlocaldata(this.corpse);
                        txtReceived.AppendText("       ");
                        RtfAppender.AddRTF(this.txtReceived, this.corpse,ldp.R,ldp.G,ldp.B);
                        // Without medium_A the Medium learns only werewolf or not. With it,
                        // prophet/bodyguard is also told apart from plain villager.
                        if(!medium_A)
                        {
                            if(target.r==GenesisCore.role.Werewolf)
                            {
                                RtfAppender.AddRTF(this.txtReceived, " 님은 늑대인간으로 판명되었습니다.\r\n");
                            }
                            else
                            {
                                RtfAppender.AddRTF(this.txtReceived, " 님은 늑대인간이 아닌것으로 판명되었습니다.\r\n");
                            }
                        }
                        else
                        {
                            if(target.r==GenesisCore.role.Werewolf)
                            {
                                RtfAppender.AddRTF(this.txtReceived, " 님은 늑대인간으로 판명되었습니다.\r\n");
                            }
                            else if(target.r==GenesisCore.role.Prophet || target.r==GenesisCore.role.Bodyguard)
                            {
                                RtfAppender.AddRTF(this.txtReceived, " 님은 예언자 또는 보디가드로 판명되었습니다.\r\n");
                            }
                            else
                            {
                                RtfAppender.AddRTF(this.txtReceived, " 님은 마을사람으로 판명되었습니다.\r\n");
                            }
                        }
                        autoclearstack++;
                    }
                    // The Watcher's check is for the Possessed role.
                    if(this.pd.r==GenesisCore.role.Watcher)
                        target = this.clientdata.getalivedata(this.watching);
                    else
                        target = new GenesisCore.playerdata(null,GenesisCore.state.Observing,GenesisCore.role.None);
                    if(target.name!=null)
                    {
                        GenesisCore.localdata ldp = this.clientdata.getlocaldata(this.watching);
                        txtReceived.AppendText("       ");
                        RtfAppender.AddRTF(this.txtReceived, this.watching,ldp.R,ldp.G,ldp.B);
                        if(target.r==GenesisCore.role.Possessed)
                        {
                            RtfAppender.AddRTF(this.txtReceived, " 님은 똘마니로 판명되었습니다!\r\n");
                        }
                        else
                        {
                            RtfAppender.AddRTF(this.txtReceived, " 님은 똘마니가 아닌것으로 판명되었습니다.\r\n");
                        }
                        autoclearstack++;
                    }
                    // A Possessed with a target looks it up among the living.
                    if(this.pd.r==GenesisCore.role.Possessed && this.checkwolf!=null)
                        target = this.clientdata.getalivedata(this.checkwolf);
                    else
                        target = new GenesisCore.playerdata(null,GenesisCore.state.Observing,GenesisCore.role.None);
                    if(target.name!=null)
                    {
                        GenesisCore.localdata ldp = this.clientdata.getlocaldata(this.checkwolf);
                        if(target.r==GenesisCore.role.Werewolf)
                        {
                            txtReceived.AppendText("       ");
                            RtfAppender.AddRTF(this.txtReceived, this.checkwolf,ldp.R,ldp.G,ldp.B);
                            RtfAppender.AddRTF(this.txtReceived, " 님은 늑대인간이 맞습니다! 이제 // 명령어로 늑대들과 메세지를 주고 받을 수 있습니다.\r\n");
                            this.con_possesed = this.txtNickName.Text; // 진짜 늑대임을 확인할 경우, 늑대만 들을 수 있게 바꿔준다.
                            // The server is told too, and the werewolves' "pc" handler sets
                            // con_possesed, which opens the shared channel in both directions.
                            this.m_ServerConn.SendUnreliableCommand(0,"pc",new string[]{this.txtNickName.Text});
                        }
                        else
                        {
                            txtReceived.AppendText("       ");
                            RtfAppender.AddRTF(this.txtReceived, this.checkwolf,ldp.R,ldp.G,ldp.B);
                            RtfAppender.AddRTF(this.txtReceived, " 님은 늑대인간이 아닙니다.\r\n");
                        }
                        autoclearstack++;
                    }
                    // The Shaman's check is for Prophet or Bodyguard.
                    if(this.pd.r==GenesisCore.role.Shaman)
                        target = this.clientdata.getalivedata(this.shamaning);
                    else
                        target = new GenesisCore.playerdata(null,GenesisCore.state.Observing,GenesisCore.role.None);
                    if(target.name!=null)
                    {
                        GenesisCore.localdata ldp = this.clientdata.getlocaldata(this.shamaning);
                        txtReceived.AppendText("       ");
                        RtfAppender.AddRTF(this.txtReceived, this.shamaning,ldp.R,ldp.G,ldp.B);
                        if(target.r==GenesisCore.role.Prophet)
                        {
                            RtfAppender.AddRTF(this.txtReceived, " 님은 예언자로 판명되었습니다.\r\n");
                        }
                        else if(target.r==GenesisCore.role.Bodyguard)
                        {
                            RtfAppender.AddRTF(this.txtReceived, " 님은 보디가드로 판명되었습니다.\r\n");
                        }
                        else
                        {
                            RtfAppender.AddRTF(this.txtReceived, " 님은 예언자도, 보디가드도 아닙니다.\r\n");
                        }
                        autoclearstack++;
                    }

                    // Targets are cleared so each result is shown only once.
                    this.predicting = null;
                    this.corpse = null;
                    this.checkwolf = null;
                    this.watching = null;
                    this.shamaning = null;
                }

                // "sc" carries players' custom colours, which later getlocaldata lookups return.
                if(e.SentCommand.OPCode == "sc")
                {
                    clientdata.decodinglocal(e.SentCommand.Fields);
                }

                // "vm" shows one vote as voter -> target, e.g. "a -> b".
                if(e.SentCommand.OPCode == "vm")
                {
                    GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[0]);

                    txtReceived.AppendText("       ");
                    RtfAppender.AddRTF(this.txtReceived,e.SentCommand.Fields[0],ld.R,ld.G,ld.B);
                    RtfAppender.AddRTF(this.txtReceived," -> ");
                    // ld is reused for the target's colour.
                    ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);
                    RtfAppender.AddRTF(this.txtReceived,e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                    RtfAppender.AddRTF(this.txtReceived,"\r\n");
                    
                    autoclearstack++;

                    AutoScrollNew();
                    
                }

                if(e.SentCommand.OPCode == "nv")
                {
                    // Kept for the next "vl" report as the invalid-vote count.
                    this.notvoted = Convert.ToInt32(e.SentCommand.Fields[0]);
                }

                // "vl" reports the vote tally.
                if(e.SentCommand.OPCode == "vl")
                {
                    int i;
                    // Null Fields means nobody voted.
                    if(e.SentCommand.Fields==null)
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** 아무도 투표하지 않았습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        autoclearstack++;
                        return;
                    }

                    RtfAppender.AddRTF(this.txtReceived, "   *** 투표 결과",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");

                    for(i=0;i<e.SentCommand.Fields.Length;i++)
                    {
                        // Each field is read as "<name> <count>", e.g. "alice 3" gives tally[0]
                        // "alice" and tally[1] "3".
                        string[] tally = e.SentCommand.Fields[i].Split(' ');
                        GenesisCore.localdata ld = clientdata.getlocaldata(tally[0]);

                        txtReceived.AppendText("       ");
                        RtfAppender.AddRTF(this.txtReceived, tally[0],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, " 님의 득표수 " + tally[1] + " 개.\r\n");
                        
                        autoclearstack++;
                    }

                    txtReceived.AppendText("       무효표 - " + this.notvoted + " 개.\r\n");
                    autoclearstack++;
                    AutoScrollNew();
                    
                    // Vote-end sound, index 3.
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[3],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                }

                // "vn" ends the first round. With fields, it also names the Owlman's choice.
                if(e.SentCommand.OPCode == "vn")
                {
                    // 2 lets /v request the second round.
                    voteprocess = 2;
                    if(e.SentCommand.Fields!=null)
                    {
                        txtReceived.AppendText("       올빼미 인간의 지목은 " + e.SentCommand.Fields[0] + " 님 입니다.\r\n");
                        AutoScrollNew();
                        autoclearstack++;
                    }
                }

                // "vd" reports a rejected vote.
                if(e.SentCommand.OPCode == "vd")
                {
                    // A rejected first vote reopens the day (0). A rejected second vote returns to
                    // 2 and counts toward dice execution.
                    if(voteprocess==1) voteprocess = 0;
                    else if(voteprocess==3) { votedown++; voteprocess = 2; }
                    RtfAppender.AddRTF(this.txtReceived, "   *** 투표가 부결되었습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    AutoScrollNew();
                    autoclearstack++;
                    // When the count reaches the rule, only the master sends "rk". Example: with
                    // votedown 2, the second rejected second vote triggers it. 255 means disabled.
                    if(this.gamerule.votedown==votedown)
                    {
                        votedown = 0;
                        if(master==this.txtNickName.Text)
                        {
                            this.m_ServerConn.SendUnreliableCommand(0,"rk",null);
                        }
                    }
                }

                // "v1" opens the first vote.
                if(e.SentCommand.OPCode == "v1")
                {
                    // 1 marks the first round as running, which blocks both /n and /v.
                    voteprocess = 1;
                    RtfAppender.AddRTF(this.txtReceived, "   *** 1차 투표가 시작되었습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[2],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    
                    // Dead players vote in the first round only under ghostvote.
                    if(!gamerule.ghostvote && pd.st!=GenesisCore.state.Playing) return;
                    // Under ghostvote, Playing and Death clients vote, and every other state
                    // returns.
                    if( gamerule.ghostvote && pd.st!=GenesisCore.state.Playing && pd.st!=GenesisCore.state.Death) return;

                    // Code 1 picker over the candidates in Fields.
                    this.flist = new frmList(1,this.m_ServerConn,this,e.SentCommand.Fields);
                    
                    flist.Show();
                    flist.Top = this.Top + 70;
                    flist.Left = this.Left + 35;
                    flist.Focus();

                    // Countdown for the first round, in seconds.
                    this.votesecond = this.gamerule.vote1st;
                    this.timer_voting.Enabled = true;
                }

                // "v2" opens the second vote among the candidates in Fields.
                if(e.SentCommand.OPCode == "v2")
                {
                    int i;
                    // 3 marks the second round as running.
                    this.voteprocess = 3;
                    RtfAppender.AddRTF(this.txtReceived, "   *** 2차 투표가 시작되었습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                    RtfAppender.AddRTF(this.txtReceived, "\r\n");

                    this.list2size = e.SentCommand.Fields.Length;

                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[2],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);

                    // In the second round only Playing clients that are not candidates themselves
                    // vote.
                    if(pd.st!=GenesisCore.state.Playing) return;

                    // Example: with candidates a and b, client a returns before any picker opens.
                    for(i=0;i<e.SentCommand.Fields.Length;i++)
                    {
                        if(e.SentCommand.Fields[i]==this.txtNickName.Text)
                            return;
                    }
                    
                    // Code 2 picker over the same candidates.
                    flist = new frmList(2,this.m_ServerConn,this,e.SentCommand.Fields);
                    
                    flist.Show();
                    flist.Top = this.Top + 70;
                    flist.Left = this.Left + 35;
                    flist.Focus();

                    this.votesecond = this.gamerule.vote2nd;
                    this.timer_voting.Enabled = true;
                }

                // "vf" names the executed player in Fields[0].
                if(e.SentCommand.OPCode == "vf")
                {
                    GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[0]);
                    // 4 is set even for a spared King, so /n can still end the day.
                    this.voteprocess = 4;

                    // The role decides between the spared path and the executed path.
                    GenesisCore.playerdata p = clientdata.getdata(e.SentCommand.Fields[0]);
                    // A King is announced as spared, and this command does nothing else.
                    if(p.r==GenesisCore.role.King)
                    {
                        txtReceived.AppendText("       ");
                        RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[0],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, " 님은 고귀한 귀족의 신분이므로 처형당하지 않습니다.\r\n");
                        AutoScrollNew();
                        autoclearstack++;
                        if(this.usesoundeffect)
                            PlaySound(frmClient.soundpath[4],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                        return;
                    }

                    // The executed client moves to the minichat.
                    if(e.SentCommand.Fields[0] == this.txtNickName.Text)
                        MinichatOn();
                    txtReceived.AppendText("       ");
                    RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[0],ld.R,ld.G,ld.B);
                    RtfAppender.AddRTF(this.txtReceived, "님이 처형되었습니다.\r\n");
                    AutoScrollNew();
                    autoclearstack++;
                    // Execute sound, index 7.
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[7],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    
                    // With possesed_A, a Playing Possessed learns each executed player's role.
                    if(pd.r==GenesisCore.role.Possessed && pd.st==GenesisCore.state.Playing && possesed_A) // 똘마니 메인 이펙트
                    {
                        ld = clientdata.getlocaldata(e.SentCommand.Fields[0]);
                        txtReceived.AppendText("       죽은 ");
                        RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[0],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, "님의 정체는 " + printname[Convert.ToByte(p.r)] + "입니다.\r\n");
                        autoclearstack++;
                        AutoScrollNew();
                    }
                }
                // "rk" is the dice execution. The master sends "rk" from the "vd" handler when the
                // rejection count reaches the rule.
                if(e.SentCommand.OPCode == "rk")
                {
                    GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[0]);
                    // 4 marks the execution, as in "vf".
                    this.voteprocess = 4;
                    
                    if(e.SentCommand.Fields[0] == this.txtNickName.Text)
                        MinichatOn();
                    txtReceived.AppendText("       ");
                    RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[0],ld.R,ld.G,ld.B);
                    RtfAppender.AddRTF(this.txtReceived, "님이 처형되었습니다. (주사위 굴림)\r\n");
                    AutoScrollNew();
                    autoclearstack++;
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[7],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    if(pd.r==GenesisCore.role.Possessed && pd.st==GenesisCore.state.Playing && possesed_A)
                    {
                        GenesisCore.playerdata p = clientdata.getdata(e.SentCommand.Fields[0]);
                        ld = clientdata.getlocaldata(e.SentCommand.Fields[0]);
                        txtReceived.AppendText("       죽은 ");
                        RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[0],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, "님의 정체는 " + printname[Convert.ToByte(p.r)] + "입니다.\r\n");
                        autoclearstack++;
                        AutoScrollNew();
                    }
                }
                // "sM" is a channel message: Fields[0] is the channel code, Fields[1] the sender
                // and Fields[2] the text. The sender's own copy is skipped.
                if(e.SentCommand.OPCode == "sM" && txtNickName.Text!=e.SentCommand.Fields[1])
                {
                    GenesisCore.role r = GenesisCore.role.None;
                    GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);

                    // Maps the channel code back to a role, as set in SendCommandtoServer.
                    if(e.SentCommand.Fields[0]=="0") r = GenesisCore.role.Werewolf;
                    else if(e.SentCommand.Fields[0]=="1") r = GenesisCore.role.FreeMason;
                    else if(e.SentCommand.Fields[0]=="2") r = GenesisCore.role.Prophet;
                    
                    // Shown to players of the same role, and to a Possessed on the werewolf
                    // channel once con_possesed is set.
                    if(this.pd.r==r || (pd.r==GenesisCore.role.Possessed && r==GenesisCore.role.Werewolf && this.con_possesed!=null))
                    {
                        txtReceived.AppendText("(msg) ");
                        RtfAppender.AddRTF(this.txtReceived,e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived,"> ");
                        
                        txtReceived.AppendText(e.SentCommand.Fields[2] + "\r\n");
                        
                        this.AutoScrollNew();
                        autoclearstack++;
                    }
                }

                // "ab" confirms an ability choice: Fields[0] is the code and Fields[1] the target.
                if(e.SentCommand.OPCode == "ab")
                {
                    if(e.SentCommand.Fields[0]=="9" && this.pd.r==GenesisCore.role.Werewolf) // 단순 표시(확인사살 권리자)
                    {
                        GenesisCore.localdata ld; 
                        ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);
                        this.victim = e.SentCommand.Fields[1];

                        // The server confirmed the choice, so the picker is hidden.
                        this.flist.Hide();
                        txtReceived.AppendText("       오늘밤의 참살대상은 ");
                        RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, "님으로 결정되었습니다.\r\n");
                        autoclearstack++;
                    }
                    // Code 10, the nightly kill, sets the same victim field as the slay, so /slay
                    // is blocked until the night timer clears it.
                    if(e.SentCommand.Fields[0]=="10" && this.pd.r==GenesisCore.role.Werewolf)
                    {
                        GenesisCore.localdata ld;
                        ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);
                        this.victim = e.SentCommand.Fields[1];

                        this.flist.Hide();
                        txtReceived.AppendText("       오늘밤의 살해대상은 ");
                        RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, "님으로 결정되었습니다.\r\n");
                        autoclearstack++;
                    }
                    // The Prophet's pick is kept for the "ds" report.
                    if(e.SentCommand.Fields[0]=="11" && this.pd.r==GenesisCore.role.Prophet)
                    {
                        GenesisCore.localdata ld;
                        ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);
                        this.predicting = e.SentCommand.Fields[1];
                        this.flist.Hide();
                        txtReceived.AppendText("       오늘밤에 예언할 사람은 ");
                        RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, "님으로 결정되었습니다.\r\n");
                        autoclearstack++;
                    }
                    else if(e.SentCommand.Fields[0]=="11" && e.SentCommand.Fields[1]==this.txtNickName.Text && this.pd.r==GenesisCore.role.Rat)
                    {
                        // A Rat learns it was the prophet's target; "ds" acts on this.
                        this.predicting = this.txtNickName.Text;
                    }
                    this.AutoScrollNew();
                }

                // "rs" announces an ability's result: Fields[0] is the code, and Fields[1] usually
                // names a player.
                if(e.SentCommand.OPCode == "rs")
                {
                    if(e.SentCommand.Fields[0]=="9") // 단순 표시(확인사살 권리자)
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[1] + "님이 늑대인간에게 참살당하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        
                        autoclearstack++;
                        
                        // Slay sound, index 9.
                        if(this.usesoundeffect)
                            PlaySound(frmClient.soundpath[9],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);

                        if(pd.r==GenesisCore.role.Possessed && pd.st==GenesisCore.state.Playing && possesed_A)
                        {
                            GenesisCore.playerdata p = clientdata.getdata(e.SentCommand.Fields[1]);
                            GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);
                            txtReceived.AppendText("       죽은 ");
                            RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                            RtfAppender.AddRTF(this.txtReceived, "님의 정체는 " + printname[Convert.ToByte(p.r)] + "입니다.\r\n");
                            autoclearstack++;
                        }
                        
                        AutoScrollNew();

                        // The slain client moves to the minichat.
                        if(txtNickName.Text == e.SentCommand.Fields[1])
                        {
                            MinichatOn();
                        }
                    }
                    // Code 10 is the werewolves' nightly kill.
                    if(e.SentCommand.Fields[0]=="10")
                    {
                        // A new Random is made for each kill, seeded by its default constructor.
                        System.Random rd = new System.Random();
                        RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[1] + "님이 늑대인간에게 살해당하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        
                        autoclearstack++;

                        // Next(0,6) returns 0..5, one of the six soundpathdeath files.
                        if(this.usesoundeffect)
                            PlaySound(frmClient.soundpathdeath[rd.Next(0,6)],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);

                        if(pd.r==GenesisCore.role.Possessed && pd.st==GenesisCore.state.Playing && possesed_A)
                        {
                            GenesisCore.playerdata p = clientdata.getdata(e.SentCommand.Fields[1]);
                            GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);
                            txtReceived.AppendText("       죽은 ");
                            RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                            RtfAppender.AddRTF(this.txtReceived, "님의 정체는 " + printname[Convert.ToByte(p.r)] + "입니다.\r\n");
                            autoclearstack++;
                        }

                        AutoScrollNew();
                        if(txtNickName.Text == e.SentCommand.Fields[1])
                        {
                            MinichatOn();
                        }
                    }
                    // Code 12 is the bodyguard's save, announced without a name.
                    if(e.SentCommand.Fields[0]=="12")
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** 보디가드가 늑대인간의 공격으로부터 누군가를 지켜냈습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        autoclearstack++;

                        AutoScrollNew();

                        // Bodyguard sound, index 5.
                        if(this.usesoundeffect)
                            PlaySound(frmClient.soundpath[5],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    }
                    // mythomaniac has held this client's name since "gs". getdata returns the role
                    // taken after the night.
                    if(e.SentCommand.Fields[0]=="15" && this.mythomaniac!=null && this.pd.st==GenesisCore.state.Playing) // 과대망상
                    {
                        GenesisCore.playerdata p =  clientdata.getdata(this.mythomaniac);
                        RtfAppender.AddRTF(this.txtReceived, "   *** 당신의 새 역할은 " + printname[Convert.ToByte(p.r)] + "입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        autoclearstack++;
                    }
                    // Code 20 is handled only by the inheriting client named in Fields[1].
                    if(e.SentCommand.Fields[0]=="20" && this.pd.st==GenesisCore.state.Playing && e.SentCommand.Fields[1]==this.txtNickName.Text)
                    {
                        // The new role is read from clientdata under this client's name.
                        GenesisCore.playerdata p = clientdata.getdata(this.txtNickName.Text);
                        // A Bewitched role gained through inheritance gets its ability back.
                        if(p.r == GenesisCore.role.Bewitched)
                            abflag = 1;
                        RtfAppender.AddRTF(this.txtReceived, "   *** 당신의 새 역할은 " + printname[Convert.ToByte(p.r)] + "입니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        autoclearstack++;
                        AutoScrollNew();
                    }
                    // Code 16 is the WereKiller's tracking result.
                    if(e.SentCommand.Fields[0]=="16" && this.pd.r==GenesisCore.role.WereKiller && this.pd.st==GenesisCore.state.Playing)
                    {
                        // Two fields mean a werewolf was found; one means the tracking failed.
                        if(e.SentCommand.Fields.Length==2)
                        {
                            GenesisCore.localdata ld = clientdata.getlocaldata(e.SentCommand.Fields[1]);
                            txtReceived.AppendText("       밤 사이에 흔적 추적 결과 ");
                            RtfAppender.AddRTF(this.txtReceived, e.SentCommand.Fields[1],ld.R,ld.G,ld.B);
                            RtfAppender.AddRTF(this.txtReceived, "님이 늑대인간으로 확인되었습니다.\r\n");
                            autoclearstack++;
                        }
                        else
                        {
                            RtfAppender.AddRTF(this.txtReceived, "       흔적을 추적하는데 실패하였습니다.\r\n");
                            autoclearstack++;
                        }
                        AutoScrollNew();

                    }
                    // Code 22 is the PsychicKiller's scan, encoded in Fields[1].
                    if(e.SentCommand.Fields[0]=="22" && this.pd.r==GenesisCore.role.PsychicKiller && this.pd.st==GenesisCore.state.Playing)
                    {
                        // Built with null, then filled by decoding Fields[1].
                        GenesisCore.psychicscan ps = new GenesisCore.psychicscan(null);
                        ps.decoding(e.SentCommand.Fields[1]);

                        GenesisCore.localdata ld = clientdata.getlocaldata(ps.gettarget());
                        txtReceived.AppendText("       밤 사이에 ");
                        RtfAppender.AddRTF(this.txtReceived, ps.gettarget(),ld.R,ld.G,ld.B);
                        RtfAppender.AddRTF(this.txtReceived, " 님에게 초능력을 사용한 결과...\r\n");
                        autoclearstack++;
                        // 0 means no ability was detected on the target.
                        if(ps.getresult()==0)
                        {
                            txtReceived.AppendText("       능력의 사용이 감지되지 않았습니다.\r\n");
                            autoclearstack++;
                        }
                        else
                        {
                            // getresult() is a bit set: 1 Prophet, 2 Bodyguard, 4 WereKiller, 8
                            // Watcher. For example, 5 reports Prophet and WereKiller.
                            if((ps.getresult() & 1) == 1) // Prophet
                            {
                                txtReceived.AppendText("       예언자의 능력이 감지되었습니다.\r\n");
                                autoclearstack++;
                            }
                            if((ps.getresult() & 2) == 2) // BodyGuard
                            {
                                txtReceived.AppendText("       보디가드의 능력이 감지되었습니다.\r\n");
                                autoclearstack++;
                            }
                            if((ps.getresult() & 4) == 4) // WereKiller
                            {
                                txtReceived.AppendText("       늑대사냥꾼의 능력이 감지되었습니다.\r\n");
                                autoclearstack++;
                            }
                            if((ps.getresult() & 8) == 8) // Watcher
                            {
                                txtReceived.AppendText("       감시자의 능력이 감지되었습니다.\r\n");
                                autoclearstack++;
                            }
                        }
                        AutoScrollNew();
                    }
                }

                if(e.SentCommand.OPCode == "DS") // 마녀 주사위 굴림
                {
                    // Set when this client is among the victims.
                    bool me = false;
                    // Fields lists every victim of the spell. The minichat opens once, after the
                    // loop, if this client is among them.
                    for(int i=0;i<e.SentCommand.Fields.Length;i++)
                    {
                        RtfAppender.AddRTF(this.txtReceived, "   *** " + e.SentCommand.Fields[i] + "님이 마녀의 치명적 주문에 당해 사망하였습니다.",0,128,255,11,System.Drawing.FontStyle.Bold);
                        RtfAppender.AddRTF(this.txtReceived, "\r\n");
                        
                        autoclearstack++;
                        if(this.txtNickName.Text==e.SentCommand.Fields[i])
                            me = true;
                    }
                    // Deadly-spell sound, index 11.
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[11],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                    if(me)
                        MinichatOn();
                }

                // "pc" tells the werewolves that a Possessed has confirmed them.
                if(e.SentCommand.OPCode == "pc" && this.pd.r == GenesisCore.role.Werewolf)
                {
                    // Werewolves learn which Possessed confirmed them.
                    this.con_possesed = e.SentCommand.Fields[0];
                }
                // The master built FreeRules locally, so the master ignores its own "fr".
                if(e.SentCommand.OPCode == "fr" && this.txtNickName.Text != this.master)
                {
                    // A new rule set replaces any earlier one.
                    this.FreeRules = new GenesisCore.freeruleset();
                    this.FreeRules.decoding(e.SentCommand.Fields[0]);
                    // The role lines that /rule prints under Free.
                    this.freerule_msg = this.FreeRules.getrolemsg();
                }
                // "sa" tells only the attacked client that one more attack will kill it.
                if(e.SentCommand.OPCode == "sa" && this.txtNickName.Text == e.SentCommand.Fields[0])
                {
                    RtfAppender.AddRTF(this.txtReceived, "       늑대인간에게 습격을 당했습니다. 한번 더 습격을 당하면 죽게 됩니다.\r\n");
                    autoclearstack++;
                }
            }
        #endregion
        #region Extended UI - Mini Chat
            /// <summary>
            /// Opens the minichat over this window. It is called when this client is executed or
            /// killed, is not Playing at a game start or "sd", or is not Playing when "rd" arrives.
            /// </summary>
            private void MinichatOn()
            {
                    // init runs on every call, so the minichat always gets the current connection
                    // and player data.
                    this.minichat.init(this.txtNickName.Text,this.m_ServerConn,this.clientdata);
                    // Enabled is what the "mc", "rd" and "ge" handlers test to see whether the
                    // minichat is open.
                    this.minichat.Enabled = true;
                    this.minichat.Show();
                    // Same offset as the pickers.
                    this.minichat.Top = this.Top + 70;
                    this.minichat.Left = this.Left + 35;
                    this.minichat.Focus();
            }
        #endregion
        #region Extended UI - Rule Apply Button
        /// <summary>
        /// Builds a rule from the options tab and sends it with "sr". gamerule itself changes only
        /// when "sr" or "sR" comes back.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            GenesisCore.rule ruleset = new GenesisCore.rule();

            // The first checked radio button in this order wins.
            if(this.radiobtn_classic.Checked == true)
                ruleset.gametype = 0;
            else if(this.radiobtn_advanced.Checked == true)
                ruleset.gametype = 1;
            else if(this.radioButton_compact.Checked == true)
                ruleset.gametype = 2;
            else if(this.radioButton_free.Checked == true && this.FreeRules!=null)
            {
                // A Free rule set is sent only when FreeRules exists. With no game type chosen,
                // nothing is sent.
                this.m_ServerConn.SendUnreliableCommand(0,"fr",
                                                        new string[]{this.FreeRules.encoding()});
                // The master keeps its own copy of the role lines, since it ignores its own "fr".
                this.freerule_msg = FreeRules.getrolemsg();
                ruleset.gametype = 3;
            }
            else
                return;

            // The control ranges keep these within a byte: times 12..45 s, skip and votedown 0..4.
            ruleset.timenight = Convert.ToByte(this.numericUpDown_night.Value);
            ruleset.vote1st = Convert.ToByte(this.numericUpDown_vote1.Value);
            ruleset.vote2nd = Convert.ToByte(this.numericUpDown_vote2.Value);
            ruleset.skip = Convert.ToByte(this.numericUpDown_skip.Value);
            ruleset.votedown = Convert.ToByte(this.numericUpDown_votedown.Value);
            // 0 on the control means no dice execution and is sent as 255.
            if(ruleset.votedown==0)
                ruleset.votedown = 255;
            ruleset.masterplays = this.checkBox_masterplays.Checked;
            ruleset.guardself = this.checkBox_guardself.Checked;
            ruleset.cankillwolf = this.checkBox_cankillwolf.Checked;
            ruleset.publicvote = this.checkBox_publicvote.Checked;
            ruleset.ghostvote = this.checkBox_ghostvote.Checked;
            ruleset.mustkill = this.checkBox_mustkill.Checked;

            // ruleset.encoding() supplies the command fields.
            this.m_ServerConn.SendUnreliableCommand(0,"sr",
                                                    ruleset.encoding());
            // Confirms the send, not the server's acceptance.
            MessageBox.Show("룰이 적용되었습니다.");
        }
        #endregion
        #region Extended UI - Night Timer
        /// <summary>
        /// Runs every second while the night lasts, with warnings at 10 and 5 seconds left.
        /// </summary>
        private void timer_night_Tick(object sender, System.EventArgs e)
        {
            // The counter is decremented before the compare, so the warnings fall on the ticks
            // that leave 10 and 5 seconds. Example: timenight 15 → the 10-second warning on tick
            // 5, and the timer stops on tick 16.
            if(this.nightsecond > 0)
            {
                nightsecond--;
                if(nightsecond == 10)
                {
                    txtReceived.AppendText("       밤 - " + nightsecond + " 초 남았습니다.\r\n");
                    AutoScrollNew();
                    autoclearstack++;
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[8],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                }
                else if(nightsecond == 5)
                {
                    txtReceived.AppendText("       밤 - " + nightsecond + " 초 남았습니다.\r\n");
                    AutoScrollNew();
                    autoclearstack++;
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[8],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                }
            }
            else
            {
                // The timer stops itself on the first tick that finds zero.
                timer_night.Enabled = false;
                // Night is over: close any open picker and forget the chosen victim so /slay works
                // the next night.
                if(flist!=null)
                {
                    flist.Dispose();
                    flist = null;
                }
                if(this.victim!=null)
                {
                    this.victim = null;
                }
            }
        }
        #endregion
        #region Extended UI - Day Skip Timer
        private void timer_dayskip_Tick(object sender, System.EventArgs e)
        {
            // dayskipsecond 5 counts down over five ticks, and the sixth tick ends it, about 6 s
            // in all. Only the master sends "ns", so the server gets a single request.
            if(this.dayskipsecond > 0)
            {
                dayskipsecond--;
            }
            else
            {
                timer_dayskip.Enabled = false;
                if(this.txtNickName.Text==this.master)
                    this.m_ServerConn.SendUnreliableCommand(0,"ns",null);
            }
        }
        #endregion
        #region Extended UI - Local Apply Button
        /// <summary>
        /// Applies the personal settings: local flags first, then "ap" and the optional "sc" to the
        /// server, then the auto-clear threshold.
        /// </summary>
        private void btn_localset_Click(object sender, System.EventArgs e)
        {
            // Pushes auto-prepare and the custom colour ("sc") to the server. This needs
            // m_ServerConn, which is why the button is enabled only while connected.
            this.autoprepare = this.checkBox_ap.Checked;
            // The only place where usesoundeffect changes.
            this.usesoundeffect = this.checkBox_sound.Checked;
            // "ap" carries the nickname and "1" or "0".
            if(this.checkBox_ap.Checked)
            {
                this.m_ServerConn.SendUnreliableCommand(0,"ap",
                                                        new string[]{this.txtNickName.Text,"1"});
            }
            else
            {
                this.m_ServerConn.SendUnreliableCommand(0,"ap",
                                                        new string[]{this.txtNickName.Text,"0"});
            }
            if (this.checkBox_nickcolor.Checked)
            {
                // The colour is sent in localdata's encoded form.
                GenesisCore.localdata ldata = new GenesisCore.localdata();
                ldata.R = Convert.ToByte(this.numericUpDown_colorR.Value);
                ldata.G = Convert.ToByte(this.numericUpDown_colorG.Value);
                ldata.B = Convert.ToByte(this.numericUpDown_colorB.Value);
                this.m_ServerConn.SendUnreliableCommand(0, "sc",
                                                        new string[] { this.txtNickName.Text, ldata.encoding() });
            }
            // A null e marks the automatic call from OnAuthFeedback, which shows no box.
            if(e!=null) MessageBox.Show("개인 설정이 적용되었습니다.");
            // Unchecked stores 0, which the "21" handler reads as auto-clear off.
            if(this.checkBox_autoclear.Checked)
                this.autoclear = Convert.ToInt32(this.numericUpDown_autoclear.Value);
            else
                this.autoclear = 0;
        }
        #endregion
        #region Extended UI - Autoprepare Message
        /// <summary>
        /// Only warns; the box stays checked.
        /// </summary>
        private void checkBox_ap_CheckedChanged(object sender, System.EventArgs e)
        {
            // Example: the master checks auto-prepare while masterplays is false.
            if(this.master==this.txtNickName.Text && this.checkBox_ap.Checked && !gamerule.masterplays)
            {
                MessageBox.Show("현재 룰에선 마스터가 플레이 할 수 없습니다. 그러므로 효과가 없을 것입니다.");
            }
        }
        #endregion
        #region Extended UI - Nickname Custom Color
        /// <summary>
        /// The colour boxes can be edited only while custom colour is on.
        /// </summary>
        private void checkBox_nickcolor_CheckedChanged(object sender, System.EventArgs e)
        {
            if(checkBox_nickcolor.Checked)
            {
                groupBox_nickcolor.Enabled = true;
            }
            else
            {
                groupBox_nickcolor.Enabled = false;
            }
        }
        #endregion
        #region Extended UI - Voting Timer
        /// <summary>
        /// Same countdown scheme as timer_night_Tick: vote1st 15 warns on ticks 5 and 10 and stops
        /// on tick 16.
        /// </summary>
        private void timer_voting_Tick(object sender, System.EventArgs e)
        {
            if(this.votesecond > 0)
            {
                votesecond--;
                if(votesecond == 10)
                {
                    txtReceived.AppendText("       투표 - " + votesecond + " 초 남았습니다.\r\n");
                    AutoScrollNew();
                    autoclearstack++;
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[8],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                }
                else if(votesecond == 5)
                {
                    txtReceived.AppendText("       투표 - " + votesecond + " 초 남았습니다.\r\n");
                    AutoScrollNew();
                    autoclearstack++;
                    if(this.usesoundeffect)
                        PlaySound(frmClient.soundpath[8],IntPtr.Zero,frmClient.SoundFlags.SND_ASYNC | frmClient.SoundFlags.SND_FILENAME);
                }
            }
            else
            {
                timer_voting.Enabled = false;
                // Time is up, so the vote picker closes.
                flist.Dispose();
                flist = null;
            }
        }
        #endregion
        #region Extended UI - Auto chat clean check
        /// <summary>
        /// The threshold box can be edited only while auto-clear is on.
        /// </summary>
        private void checkBox_autoclear_CheckedChanged(object sender, System.EventArgs e)
        {
            if(this.checkBox_autoclear.Checked)
            {
                this.numericUpDown_autoclear.Enabled = true;
            }
            else
            {
                this.numericUpDown_autoclear.Enabled = false;
            }
        }
        #endregion
        #region Extended UI - XP windows moving problem
        /// <summary>
        /// Lays the chat tab out again at once with the other margin set.
        /// </summary>
        private void checkBox_xpwindow_CheckedChanged(object sender, System.EventArgs e)
        {
            frmClient_Resize(sender,e);
        }
        #endregion
        #region Extended UI - Free Rule
        /// <summary>
        /// Each switch to Free opens a new frmFree with this form, and switching away does nothing.
        /// </summary>
        private void radioButton_free_CheckedChanged(object sender, System.EventArgs e)
        {
            if(radioButton_free.Checked)
            {
                frmFree f = new frmFree(this);
                f.Show();
            }
        }

        private void txtNickName_TextChanged(object sender, System.EventArgs e)
        {
            // Keeps nickname in step for frmClient_Disposing.
            this.nickname = txtNickName.Text;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout: three tabs, the status bar and three 1000 ms timers. The form's Load,
        /// SizeChanged, Closed and Disposed handlers are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClient));
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpSettings = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtServerPW = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.txtServerPort = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtServerIP = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtNickName = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbIPAddress = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpChat = new System.Windows.Forms.TabPage();
            this.listview_client = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.txtReceived = new System.Windows.Forms.RichTextBox();
            this.txtSend = new System.Windows.Forms.TextBox();
            this.tpOption = new System.Windows.Forms.TabPage();
            this.checkBox_xpwindow = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.numericUpDown_autoclear = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.checkBox_autoclear = new System.Windows.Forms.CheckBox();
            this.checkBox_nickcolor = new System.Windows.Forms.CheckBox();
            this.checkBox_ap = new System.Windows.Forms.CheckBox();
            this.groupBox_nickcolor = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.numericUpDown_colorB = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_colorG = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_colorR = new System.Windows.Forms.NumericUpDown();
            this.checkBox_sound = new System.Windows.Forms.CheckBox();
            this.btn_localset = new System.Windows.Forms.Button();
            this.checkBox_gui = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkBox_mustkill = new System.Windows.Forms.CheckBox();
            this.checkBox_ghostvote = new System.Windows.Forms.CheckBox();
            this.label13 = new System.Windows.Forms.Label();
            this.numericUpDown_votedown = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_skip = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.checkBox_publicvote = new System.Windows.Forms.CheckBox();
            this.checkBox_guardself = new System.Windows.Forms.CheckBox();
            this.checkBox_cankillwolf = new System.Windows.Forms.CheckBox();
            this.checkBox_masterplays = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.numericUpDown_vote2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_vote1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_night = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton_free = new System.Windows.Forms.RadioButton();
            this.radioButton_compact = new System.Windows.Forms.RadioButton();
            this.radiobtn_advanced = new System.Windows.Forms.RadioButton();
            this.radiobtn_classic = new System.Windows.Forms.RadioButton();
            this.sbStatus = new System.Windows.Forms.StatusBar();
            this.spState = new System.Windows.Forms.StatusBarPanel();
            this.timer_night = new System.Windows.Forms.Timer(this.components);
            this.timer_dayskip = new System.Windows.Forms.Timer(this.components);
            this.timer_voting = new System.Windows.Forms.Timer(this.components);
            this.tcMain.SuspendLayout();
            this.tpSettings.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tpChat.SuspendLayout();
            this.tpOption.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_autoclear)).BeginInit();
            this.groupBox_nickcolor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_colorB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_colorG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_colorR)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_votedown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_skip)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_vote2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_vote1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_night)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spState)).BeginInit();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Controls.Add(this.tpSettings);
            this.tcMain.Controls.Add(this.tpChat);
            this.tcMain.Controls.Add(this.tpOption);
            this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcMain.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tcMain.ItemSize = new System.Drawing.Size(150, 18);
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(694, 380);
            this.tcMain.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tcMain.TabIndex = 0;
            // 
            // tpSettings
            // 
            this.tpSettings.Controls.Add(this.groupBox2);
            this.tpSettings.Controls.Add(this.groupBox1);
            this.tpSettings.Location = new System.Drawing.Point(4, 22);
            this.tpSettings.Name = "tpSettings";
            this.tpSettings.Size = new System.Drawing.Size(686, 354);
            this.tpSettings.TabIndex = 0;
            this.tpSettings.Text = "접속";
            this.tpSettings.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtServerPW);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.btnConnect);
            this.groupBox2.Controls.Add(this.txtServerPort);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtServerIP);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.groupBox2.Location = new System.Drawing.Point(13, 149);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(430, 120);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "서버 설정";
            // 
            // txtServerPW
            // 
            this.txtServerPW.Location = new System.Drawing.Point(6, 81);
            this.txtServerPW.Name = "txtServerPW";
            this.txtServerPW.PasswordChar = '*';
            this.txtServerPW.Size = new System.Drawing.Size(136, 21);
            this.txtServerPW.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 65);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 16);
            this.label5.TabIndex = 8;
            this.label5.Text = "서버 암호";
            // 
            // btnConnect
            // 
            this.btnConnect.Enabled = false;
            this.btnConnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnConnect.Location = new System.Drawing.Point(270, 31);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(136, 24);
            this.btnConnect.TabIndex = 7;
            this.btnConnect.Text = "서버에 접속";
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // txtServerPort
            // 
            this.txtServerPort.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.txtServerPort.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtServerPort.Location = new System.Drawing.Point(158, 31);
            this.txtServerPort.Name = "txtServerPort";
            this.txtServerPort.ReadOnly = true;
            this.txtServerPort.Size = new System.Drawing.Size(72, 21);
            this.txtServerPort.TabIndex = 6;
            this.txtServerPort.Text = "27000";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(158, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "서버 포트";
            // 
            // txtServerIP
            // 
            this.txtServerIP.Location = new System.Drawing.Point(6, 33);
            this.txtServerIP.Name = "txtServerIP";
            this.txtServerIP.Size = new System.Drawing.Size(136, 21);
            this.txtServerIP.TabIndex = 4;
            this.txtServerIP.Text = "0.0.0.0";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(6, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 0;
            this.label3.Text = "서버 IP 주소";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtNickName);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.btnStop);
            this.groupBox1.Controls.Add(this.btnStart);
            this.groupBox1.Controls.Add(this.txtPort);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cmbIPAddress);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.groupBox1.Location = new System.Drawing.Point(13, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(430, 120);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "클라이언트 설정";
            // 
            // txtNickName
            // 
            this.txtNickName.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNickName.Location = new System.Drawing.Point(6, 81);
            this.txtNickName.Name = "txtNickName";
            this.txtNickName.Size = new System.Drawing.Size(136, 21);
            this.txtNickName.TabIndex = 7;
            this.txtNickName.TextChanged += new System.EventHandler(this.txtNickName_TextChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(6, 65);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 16);
            this.label6.TabIndex = 6;
            this.label6.Text = "닉네임";
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStop.Location = new System.Drawing.Point(270, 78);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(136, 24);
            this.btnStop.TabIndex = 5;
            this.btnStop.Text = "클라이언트 종료";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnStart
            // 
            this.btnStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStart.Location = new System.Drawing.Point(270, 33);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(136, 24);
            this.btnStart.TabIndex = 4;
            this.btnStart.Text = "클라이언트 시작";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // txtPort
            // 
            this.txtPort.BackColor = System.Drawing.SystemColors.Window;
            this.txtPort.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtPort.Location = new System.Drawing.Point(158, 33);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(72, 21);
            this.txtPort.TabIndex = 3;
            this.txtPort.Text = "27001";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(158, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "포트";
            // 
            // cmbIPAddress
            // 
            this.cmbIPAddress.Location = new System.Drawing.Point(6, 33);
            this.cmbIPAddress.Name = "cmbIPAddress";
            this.cmbIPAddress.Size = new System.Drawing.Size(136, 20);
            this.cmbIPAddress.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP 주소";
            // 
            // tpChat
            // 
            this.tpChat.Controls.Add(this.listview_client);
            this.tpChat.Controls.Add(this.txtReceived);
            this.tpChat.Controls.Add(this.txtSend);
            this.tpChat.Location = new System.Drawing.Point(4, 22);
            this.tpChat.Name = "tpChat";
            this.tpChat.Size = new System.Drawing.Size(686, 354);
            this.tpChat.TabIndex = 1;
            this.tpChat.Text = "메인";
            this.tpChat.UseVisualStyleBackColor = true;
            // 
            // listview_client
            // 
            this.listview_client.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listview_client.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.listview_client.FullRowSelect = true;
            this.listview_client.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listview_client.Location = new System.Drawing.Point(452, 0);
            this.listview_client.MultiSelect = false;
            this.listview_client.Name = "listview_client";
            this.listview_client.Size = new System.Drawing.Size(234, 327);
            this.listview_client.SmallImageList = this.imageList1;
            this.listview_client.TabIndex = 7;
            this.listview_client.UseCompatibleStateImageBehavior = false;
            this.listview_client.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "닉네임";
            this.columnHeader1.Width = 180;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "상태";
            this.columnHeader2.Width = 50;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "blank.gif");
            this.imageList1.Images.SetKeyName(1, "master.gif");
            // 
            // txtReceived
            // 
            this.txtReceived.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtReceived.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.txtReceived.Location = new System.Drawing.Point(-1, 0);
            this.txtReceived.Name = "txtReceived";
            this.txtReceived.ReadOnly = true;
            this.txtReceived.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.txtReceived.Size = new System.Drawing.Size(453, 307);
            this.txtReceived.TabIndex = 0;
            this.txtReceived.Text = "";
            // 
            // txtSend
            // 
            this.txtSend.AcceptsReturn = true;
            this.txtSend.Enabled = false;
            this.txtSend.Font = new System.Drawing.Font("굴림체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.txtSend.Location = new System.Drawing.Point(0, 307);
            this.txtSend.MaxLength = 150;
            this.txtSend.Name = "txtSend";
            this.txtSend.Size = new System.Drawing.Size(452, 21);
            this.txtSend.TabIndex = 1;
            this.txtSend.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSend_KeyDown);
            // 
            // tpOption
            // 
            this.tpOption.Controls.Add(this.checkBox_xpwindow);
            this.tpOption.Controls.Add(this.groupBox6);
            this.tpOption.Controls.Add(this.label7);
            this.tpOption.Controls.Add(this.groupBox5);
            this.tpOption.Controls.Add(this.btnApply);
            this.tpOption.Controls.Add(this.groupBox4);
            this.tpOption.Controls.Add(this.groupBox3);
            this.tpOption.Location = new System.Drawing.Point(4, 22);
            this.tpOption.Name = "tpOption";
            this.tpOption.Size = new System.Drawing.Size(686, 354);
            this.tpOption.TabIndex = 2;
            this.tpOption.Text = "옵션";
            this.tpOption.UseVisualStyleBackColor = true;
            // 
            // checkBox_xpwindow
            // 
            this.checkBox_xpwindow.AutoSize = true;
            this.checkBox_xpwindow.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBox_xpwindow.Location = new System.Drawing.Point(18, 12);
            this.checkBox_xpwindow.Name = "checkBox_xpwindow";
            this.checkBox_xpwindow.Size = new System.Drawing.Size(156, 16);
            this.checkBox_xpwindow.TabIndex = 7;
            this.checkBox_xpwindow.Text = "채팅창 밀려들어감 보정";
            this.checkBox_xpwindow.UseVisualStyleBackColor = true;
            this.checkBox_xpwindow.CheckedChanged += new System.EventHandler(this.checkBox_xpwindow_CheckedChanged);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.numericUpDown_autoclear);
            this.groupBox6.Controls.Add(this.label14);
            this.groupBox6.Controls.Add(this.checkBox_autoclear);
            this.groupBox6.Controls.Add(this.checkBox_nickcolor);
            this.groupBox6.Controls.Add(this.checkBox_ap);
            this.groupBox6.Controls.Add(this.groupBox_nickcolor);
            this.groupBox6.Controls.Add(this.checkBox_sound);
            this.groupBox6.Controls.Add(this.btn_localset);
            this.groupBox6.Controls.Add(this.checkBox_gui);
            this.groupBox6.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox6.Location = new System.Drawing.Point(12, 34);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(286, 288);
            this.groupBox6.TabIndex = 6;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "개인 설정";
            // 
            // numericUpDown_autoclear
            // 
            this.numericUpDown_autoclear.Enabled = false;
            this.numericUpDown_autoclear.Location = new System.Drawing.Point(30, 102);
            this.numericUpDown_autoclear.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown_autoclear.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDown_autoclear.Name = "numericUpDown_autoclear";
            this.numericUpDown_autoclear.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_autoclear.TabIndex = 10;
            this.numericUpDown_autoclear.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 106);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(179, 12);
            this.label14.TabIndex = 9;
            this.label14.Text = "매         줄마다 자동 클리어";
            // 
            // checkBox_autoclear
            // 
            this.checkBox_autoclear.AutoSize = true;
            this.checkBox_autoclear.Location = new System.Drawing.Point(6, 85);
            this.checkBox_autoclear.Name = "checkBox_autoclear";
            this.checkBox_autoclear.Size = new System.Drawing.Size(132, 16);
            this.checkBox_autoclear.TabIndex = 7;
            this.checkBox_autoclear.Text = "자동 대화창 클리어";
            this.checkBox_autoclear.UseVisualStyleBackColor = true;
            this.checkBox_autoclear.CheckedChanged += new System.EventHandler(this.checkBox_autoclear_CheckedChanged);
            // 
            // checkBox_nickcolor
            // 
            this.checkBox_nickcolor.AutoSize = true;
            this.checkBox_nickcolor.Location = new System.Drawing.Point(6, 156);
            this.checkBox_nickcolor.Name = "checkBox_nickcolor";
            this.checkBox_nickcolor.Size = new System.Drawing.Size(180, 16);
            this.checkBox_nickcolor.TabIndex = 6;
            this.checkBox_nickcolor.Text = "사용자 정의 닉네임 색 사용";
            this.checkBox_nickcolor.UseVisualStyleBackColor = true;
            this.checkBox_nickcolor.CheckedChanged += new System.EventHandler(this.checkBox_nickcolor_CheckedChanged);
            // 
            // checkBox_ap
            // 
            this.checkBox_ap.AutoSize = true;
            this.checkBox_ap.Location = new System.Drawing.Point(6, 21);
            this.checkBox_ap.Name = "checkBox_ap";
            this.checkBox_ap.Size = new System.Drawing.Size(78, 16);
            this.checkBox_ap.TabIndex = 5;
            this.checkBox_ap.Text = "자동 준비";
            this.checkBox_ap.UseVisualStyleBackColor = true;
            this.checkBox_ap.CheckedChanged += new System.EventHandler(this.checkBox_ap_CheckedChanged);
            // 
            // groupBox_nickcolor
            // 
            this.groupBox_nickcolor.Controls.Add(this.label15);
            this.groupBox_nickcolor.Controls.Add(this.numericUpDown_colorB);
            this.groupBox_nickcolor.Controls.Add(this.numericUpDown_colorG);
            this.groupBox_nickcolor.Controls.Add(this.numericUpDown_colorR);
            this.groupBox_nickcolor.Enabled = false;
            this.groupBox_nickcolor.Location = new System.Drawing.Point(8, 177);
            this.groupBox_nickcolor.Name = "groupBox_nickcolor";
            this.groupBox_nickcolor.Size = new System.Drawing.Size(149, 69);
            this.groupBox_nickcolor.TabIndex = 4;
            this.groupBox_nickcolor.TabStop = false;
            this.groupBox_nickcolor.Text = "사용자 정의 닉네임 색";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(9, 19);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(125, 12);
            this.label15.TabIndex = 3;
            this.label15.Text = " Red    Green   Blue";
            // 
            // numericUpDown_colorB
            // 
            this.numericUpDown_colorB.Location = new System.Drawing.Point(100, 37);
            this.numericUpDown_colorB.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDown_colorB.Name = "numericUpDown_colorB";
            this.numericUpDown_colorB.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_colorB.TabIndex = 2;
            // 
            // numericUpDown_colorG
            // 
            this.numericUpDown_colorG.Location = new System.Drawing.Point(54, 37);
            this.numericUpDown_colorG.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDown_colorG.Name = "numericUpDown_colorG";
            this.numericUpDown_colorG.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_colorG.TabIndex = 1;
            // 
            // numericUpDown_colorR
            // 
            this.numericUpDown_colorR.Location = new System.Drawing.Point(8, 37);
            this.numericUpDown_colorR.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDown_colorR.Name = "numericUpDown_colorR";
            this.numericUpDown_colorR.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_colorR.TabIndex = 0;
            // 
            // checkBox_sound
            // 
            this.checkBox_sound.AutoSize = true;
            this.checkBox_sound.Location = new System.Drawing.Point(6, 63);
            this.checkBox_sound.Name = "checkBox_sound";
            this.checkBox_sound.Size = new System.Drawing.Size(120, 16);
            this.checkBox_sound.TabIndex = 3;
            this.checkBox_sound.Text = "사운드 효과 사용";
            this.checkBox_sound.UseVisualStyleBackColor = true;
            // 
            // btn_localset
            // 
            this.btn_localset.Enabled = false;
            this.btn_localset.Location = new System.Drawing.Point(6, 259);
            this.btn_localset.Name = "btn_localset";
            this.btn_localset.Size = new System.Drawing.Size(273, 23);
            this.btn_localset.TabIndex = 1;
            this.btn_localset.Text = "개인 설정 적용";
            this.btn_localset.UseVisualStyleBackColor = true;
            this.btn_localset.Click += new System.EventHandler(this.btn_localset_Click);
            // 
            // checkBox_gui
            // 
            this.checkBox_gui.AutoSize = true;
            this.checkBox_gui.Enabled = false;
            this.checkBox_gui.Location = new System.Drawing.Point(6, 42);
            this.checkBox_gui.Name = "checkBox_gui";
            this.checkBox_gui.Size = new System.Drawing.Size(96, 16);
            this.checkBox_gui.TabIndex = 0;
            this.checkBox_gui.Text = "명령 창 사용";
            this.checkBox_gui.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(322, 13);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(131, 12);
            this.label7.TabIndex = 5;
            this.label7.Text = "룰 설정 (마스터 전용)";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.checkBox_mustkill);
            this.groupBox5.Controls.Add(this.checkBox_ghostvote);
            this.groupBox5.Controls.Add(this.label13);
            this.groupBox5.Controls.Add(this.numericUpDown_votedown);
            this.groupBox5.Controls.Add(this.numericUpDown_skip);
            this.groupBox5.Controls.Add(this.label12);
            this.groupBox5.Controls.Add(this.checkBox_publicvote);
            this.groupBox5.Controls.Add(this.checkBox_guardself);
            this.groupBox5.Controls.Add(this.checkBox_cankillwolf);
            this.groupBox5.Controls.Add(this.checkBox_masterplays);
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox5.Location = new System.Drawing.Point(473, 34);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(200, 252);
            this.groupBox5.TabIndex = 3;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "기타";
            // 
            // checkBox_mustkill
            // 
            this.checkBox_mustkill.AutoSize = true;
            this.checkBox_mustkill.Location = new System.Drawing.Point(13, 224);
            this.checkBox_mustkill.Name = "checkBox_mustkill";
            this.checkBox_mustkill.Size = new System.Drawing.Size(174, 16);
            this.checkBox_mustkill.TabIndex = 15;
            this.checkBox_mustkill.Text = "하루에 한명을 반드시 죽임";
            this.checkBox_mustkill.UseVisualStyleBackColor = true;
            // 
            // checkBox_ghostvote
            // 
            this.checkBox_ghostvote.AutoSize = true;
            this.checkBox_ghostvote.Location = new System.Drawing.Point(13, 203);
            this.checkBox_ghostvote.Name = "checkBox_ghostvote";
            this.checkBox_ghostvote.Size = new System.Drawing.Size(162, 16);
            this.checkBox_ghostvote.TabIndex = 14;
            this.checkBox_ghostvote.Text = "사망자도 1차투표에 참여";
            this.checkBox_ghostvote.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 85);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(119, 12);
            this.label13.TabIndex = 13;
            this.label13.Text = "* 사용하지 않기 = 0";
            // 
            // numericUpDown_votedown
            // 
            this.numericUpDown_votedown.Location = new System.Drawing.Point(57, 39);
            this.numericUpDown_votedown.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericUpDown_votedown.Name = "numericUpDown_votedown";
            this.numericUpDown_votedown.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_votedown.TabIndex = 12;
            this.numericUpDown_votedown.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // numericUpDown_skip
            // 
            this.numericUpDown_skip.Location = new System.Drawing.Point(76, 15);
            this.numericUpDown_skip.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericUpDown_skip.Name = "numericUpDown_skip";
            this.numericUpDown_skip.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_skip.TabIndex = 11;
            this.numericUpDown_skip.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 43);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(149, 36);
            this.label12.TabIndex = 6;
            this.label12.Text = "투표가         회 부결시\r\n\r\n주사위를 굴려 처형\r\n";
            // 
            // checkBox_publicvote
            // 
            this.checkBox_publicvote.AutoSize = true;
            this.checkBox_publicvote.Location = new System.Drawing.Point(13, 182);
            this.checkBox_publicvote.Name = "checkBox_publicvote";
            this.checkBox_publicvote.Size = new System.Drawing.Size(78, 16);
            this.checkBox_publicvote.TabIndex = 5;
            this.checkBox_publicvote.Text = "공개 투표";
            this.checkBox_publicvote.UseVisualStyleBackColor = true;
            // 
            // checkBox_guardself
            // 
            this.checkBox_guardself.AutoSize = true;
            this.checkBox_guardself.Location = new System.Drawing.Point(13, 161);
            this.checkBox_guardself.Name = "checkBox_guardself";
            this.checkBox_guardself.Size = new System.Drawing.Size(162, 16);
            this.checkBox_guardself.TabIndex = 4;
            this.checkBox_guardself.Text = "보디가드 자기 보호 가능";
            this.checkBox_guardself.UseVisualStyleBackColor = true;
            // 
            // checkBox_cankillwolf
            // 
            this.checkBox_cankillwolf.AutoSize = true;
            this.checkBox_cankillwolf.Location = new System.Drawing.Point(13, 140);
            this.checkBox_cankillwolf.Name = "checkBox_cankillwolf";
            this.checkBox_cankillwolf.Size = new System.Drawing.Size(162, 16);
            this.checkBox_cankillwolf.TabIndex = 3;
            this.checkBox_cankillwolf.Text = "늑대가 늑대를 습격 가능";
            this.checkBox_cankillwolf.UseVisualStyleBackColor = true;
            // 
            // checkBox_masterplays
            // 
            this.checkBox_masterplays.AutoSize = true;
            this.checkBox_masterplays.Location = new System.Drawing.Point(13, 119);
            this.checkBox_masterplays.Name = "checkBox_masterplays";
            this.checkBox_masterplays.Size = new System.Drawing.Size(120, 16);
            this.checkBox_masterplays.TabIndex = 2;
            this.checkBox_masterplays.Text = "마스터 게임 참여";
            this.checkBox_masterplays.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(125, 12);
            this.label11.TabIndex = 0;
            this.label11.Text = "턴 넘기기         회";
            // 
            // btnApply
            // 
            this.btnApply.Enabled = false;
            this.btnApply.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.Location = new System.Drawing.Point(315, 293);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(358, 23);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "룰 적용";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.numericUpDown_vote2);
            this.groupBox4.Controls.Add(this.numericUpDown_vote1);
            this.groupBox4.Controls.Add(this.numericUpDown_night);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox4.Location = new System.Drawing.Point(315, 153);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(152, 133);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "시간";
            // 
            // numericUpDown_vote2
            // 
            this.numericUpDown_vote2.Location = new System.Drawing.Point(64, 98);
            this.numericUpDown_vote2.Maximum = new decimal(new int[] {
            45,
            0,
            0,
            0});
            this.numericUpDown_vote2.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.numericUpDown_vote2.Name = "numericUpDown_vote2";
            this.numericUpDown_vote2.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_vote2.TabIndex = 10;
            this.numericUpDown_vote2.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // numericUpDown_vote1
            // 
            this.numericUpDown_vote1.Location = new System.Drawing.Point(64, 72);
            this.numericUpDown_vote1.Maximum = new decimal(new int[] {
            45,
            0,
            0,
            0});
            this.numericUpDown_vote1.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.numericUpDown_vote1.Name = "numericUpDown_vote1";
            this.numericUpDown_vote1.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_vote1.TabIndex = 9;
            this.numericUpDown_vote1.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // numericUpDown_night
            // 
            this.numericUpDown_night.Location = new System.Drawing.Point(64, 19);
            this.numericUpDown_night.Maximum = new decimal(new int[] {
            45,
            0,
            0,
            0});
            this.numericUpDown_night.Minimum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.numericUpDown_night.Name = "numericUpDown_night";
            this.numericUpDown_night.Size = new System.Drawing.Size(40, 21);
            this.numericUpDown_night.TabIndex = 8;
            this.numericUpDown_night.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 102);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(119, 12);
            this.label10.TabIndex = 4;
            this.label10.Text = "2차투표          초";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 76);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(119, 12);
            this.label9.TabIndex = 2;
            this.label9.Text = "1차투표          초";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 23);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(119, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "밤               초";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton_free);
            this.groupBox3.Controls.Add(this.radioButton_compact);
            this.groupBox3.Controls.Add(this.radiobtn_advanced);
            this.groupBox3.Controls.Add(this.radiobtn_classic);
            this.groupBox3.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(315, 34);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(152, 113);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "룰";
            // 
            // radioButton_free
            // 
            this.radioButton_free.AutoSize = true;
            this.radioButton_free.Location = new System.Drawing.Point(9, 83);
            this.radioButton_free.Name = "radioButton_free";
            this.radioButton_free.Size = new System.Drawing.Size(47, 16);
            this.radioButton_free.TabIndex = 3;
            this.radioButton_free.TabStop = true;
            this.radioButton_free.Text = "Free";
            this.radioButton_free.UseVisualStyleBackColor = true;
            this.radioButton_free.CheckedChanged += new System.EventHandler(this.radioButton_free_CheckedChanged);
            // 
            // radioButton_compact
            // 
            this.radioButton_compact.AutoSize = true;
            this.radioButton_compact.Location = new System.Drawing.Point(9, 62);
            this.radioButton_compact.Name = "radioButton_compact";
            this.radioButton_compact.Size = new System.Drawing.Size(65, 16);
            this.radioButton_compact.TabIndex = 2;
            this.radioButton_compact.TabStop = true;
            this.radioButton_compact.Text = "Compact";
            this.radioButton_compact.UseVisualStyleBackColor = true;
            // 
            // radiobtn_advanced
            // 
            this.radiobtn_advanced.AutoSize = true;
            this.radiobtn_advanced.Location = new System.Drawing.Point(9, 41);
            this.radiobtn_advanced.Name = "radiobtn_advanced";
            this.radiobtn_advanced.Size = new System.Drawing.Size(71, 16);
            this.radiobtn_advanced.TabIndex = 1;
            this.radiobtn_advanced.TabStop = true;
            this.radiobtn_advanced.Text = "Advanced";
            this.radiobtn_advanced.UseVisualStyleBackColor = true;
            // 
            // radiobtn_classic
            // 
            this.radiobtn_classic.AutoSize = true;
            this.radiobtn_classic.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radiobtn_classic.Location = new System.Drawing.Point(9, 20);
            this.radiobtn_classic.Name = "radiobtn_classic";
            this.radiobtn_classic.Size = new System.Drawing.Size(65, 16);
            this.radiobtn_classic.TabIndex = 0;
            this.radiobtn_classic.TabStop = true;
            this.radiobtn_classic.Text = "Classic";
            this.radiobtn_classic.UseVisualStyleBackColor = true;
            // 
            // sbStatus
            // 
            this.sbStatus.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbStatus.Location = new System.Drawing.Point(0, 356);
            this.sbStatus.Name = "sbStatus";
            this.sbStatus.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.spState});
            this.sbStatus.ShowPanels = true;
            this.sbStatus.Size = new System.Drawing.Size(694, 24);
            this.sbStatus.SizingGrip = false;
            this.sbStatus.TabIndex = 1;
            // 
            // spState
            // 
            this.spState.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.spState.Name = "spState";
            this.spState.Text = "Application loaded.";
            this.spState.Width = 694;
            // 
            // timer_night
            // 
            this.timer_night.Interval = 1000;
            this.timer_night.Tick += new System.EventHandler(this.timer_night_Tick);
            // 
            // timer_dayskip
            // 
            this.timer_dayskip.Interval = 1000;
            this.timer_dayskip.Tick += new System.EventHandler(this.timer_dayskip_Tick);
            // 
            // timer_voting
            // 
            this.timer_voting.Interval = 1000;
            this.timer_voting.Tick += new System.EventHandler(this.timer_voting_Tick);
            // 
            // frmClient
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(694, 380);
            this.Controls.Add(this.sbStatus);
            this.Controls.Add(this.tcMain);
            this.Font = new System.Drawing.Font("돋움체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(702, 408);
            this.Name = "frmClient";
            this.Text = "Lupus in Tabula - Network";
            this.Load += new System.EventHandler(this.frmClient_Load);
            this.SizeChanged += new System.EventHandler(this.frmClient_Resize);
            this.Closed += new System.EventHandler(this.frmClient_Closed);
            this.Disposed += new System.EventHandler(this.frmClient_Disposing);
            this.tcMain.ResumeLayout(false);
            this.tpSettings.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tpChat.ResumeLayout(false);
            this.tpChat.PerformLayout();
            this.tpOption.ResumeLayout(false);
            this.tpOption.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_autoclear)).EndInit();
            this.groupBox_nickcolor.ResumeLayout(false);
            this.groupBox_nickcolor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_colorB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_colorG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_colorR)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_votedown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_skip)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_vote2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_vote1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_night)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spState)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
