/*
 * Builds a small input form whose seven panels sit in the same spot, at (0,45) just under the
 * 43-pixel-high picture box, with only one visible at a time. Menu items and the public Show
 * methods first hide every panel through makeAllPanelInvisible, then move and reveal the one they
 * want. Each panel's button checks its input and passes the control itself to one of the
 * PassControl delegates, then hides the form so it can be shown again. The owner must assign every
 * delegate before the matching button is pressed, because the code calls each delegate without a
 * null check. The Load panel also copies a chosen XML file and JPG image into a fixed CityData
 * folder, then offers to shut down through closeSystem.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace JalroZa
{
	/// <summary>
	/// Summary description for Form2.
	/// </summary>
	public class Form2 : System.Windows.Forms.Form
	{
		/// <summary>
		/// The delegate is handed the control itself, not its text, so the receiver reads whatever
		/// it needs (Text, selection) from the object it gets.
		/// </summary>
		public delegate void PassControl(Object sender);	
		/// <summary>
		/// Each delegate field below is called by exactly one button handler in this form, after
		/// that handler has checked that its input is filled in.
		/// </summary>
		public PassControl passControlFrom;
		public PassControl passControlTo;
		public PassControl passControlUsername;
		public PassControl passControlPassword;
		public PassControl passControlMessage;	  
		public PassControl passControlMessageUser;
		/// <summary>
		/// Receives the Set button of the filter panel, not a checkbox, so the receiver has to call
		/// fillFilterArray to learn which categories are ticked.
		/// </summary>
		public PassControl passFilter;
		public PassControl passSearch;
		public PassControl passNearest;
		public PassControl passFlagInfo;
		/// <summary>
		/// Called with null, and only after the user confirms the restart prompt that follows a map
		/// load.
		/// </summary>
		public PassControl closeSystem;

		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.TextBox messageBox;
		private System.Windows.Forms.Button messageSend;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel messagePanel;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel authenticationPanel;
		private System.Windows.Forms.TextBox username;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox password;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Panel currencyPanel;
		private System.Windows.Forms.ComboBox currencyTo;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button convert;
		private System.Windows.Forms.ComboBox currencyFrom;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox userBox;
		private System.Windows.Forms.Panel filterPanel;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox checkBox5;
		private System.Windows.Forms.CheckBox checkBox4;
		private System.Windows.Forms.CheckBox checkBox3;
		private System.Windows.Forms.CheckBox checkBox2;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.CheckBox checkBox9;
		private System.Windows.Forms.CheckBox checkBox8;
		private System.Windows.Forms.CheckBox checkBox7;
		private System.Windows.Forms.CheckBox checkBox6;
		private System.Windows.Forms.Button bFilter;
		private System.Windows.Forms.CheckBox checkBox18;
		private System.Windows.Forms.CheckBox checkBox17;
		private System.Windows.Forms.CheckBox checkBox16;
		private System.Windows.Forms.CheckBox checkBox15;
		private System.Windows.Forms.CheckBox checkBox14;
		private System.Windows.Forms.CheckBox checkBox13;
		private System.Windows.Forms.CheckBox checkBox12;
		private System.Windows.Forms.CheckBox checkBox11;
		private System.Windows.Forms.CheckBox checkBox10;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.RadioButton radioNone;
		private System.Windows.Forms.RadioButton radioFilter;
		private System.Windows.Forms.RadioButton radioAll;
		private System.Windows.Forms.Panel searchPanel;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.ComboBox cNearest;
		private System.Windows.Forms.Button bNearest;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Button bSearch;
		private System.Windows.Forms.TextBox tSearch;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.Panel loadmappanel;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Button loadmapbutton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.Panel flagPanel;
		private System.Windows.Forms.Button bFlag;
		private System.Windows.Forms.TextBox tFlag;
		private System.Windows.Forms.Label label14;

		private System.Windows.Forms.MainMenu mainMenu1;
		public Form2()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.messageBox = new System.Windows.Forms.TextBox();
			this.messageSend = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.messagePanel = new System.Windows.Forms.Panel();
			this.userBox = new System.Windows.Forms.TextBox();
			this.loadmappanel = new System.Windows.Forms.Panel();
			this.label13 = new System.Windows.Forms.Label();
			this.loadmapbutton = new System.Windows.Forms.Button();
			this.label8 = new System.Windows.Forms.Label();
			this.currencyPanel = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.currencyTo = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.convert = new System.Windows.Forms.Button();
			this.currencyFrom = new System.Windows.Forms.ComboBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.authenticationPanel = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.username = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.password = new System.Windows.Forms.TextBox();
			this.filterPanel = new System.Windows.Forms.Panel();
			this.radioNone = new System.Windows.Forms.RadioButton();
			this.radioFilter = new System.Windows.Forms.RadioButton();
			this.radioAll = new System.Windows.Forms.RadioButton();
			this.checkBox18 = new System.Windows.Forms.CheckBox();
			this.checkBox17 = new System.Windows.Forms.CheckBox();
			this.checkBox16 = new System.Windows.Forms.CheckBox();
			this.checkBox15 = new System.Windows.Forms.CheckBox();
			this.checkBox14 = new System.Windows.Forms.CheckBox();
			this.checkBox13 = new System.Windows.Forms.CheckBox();
			this.checkBox12 = new System.Windows.Forms.CheckBox();
			this.checkBox11 = new System.Windows.Forms.CheckBox();
			this.checkBox10 = new System.Windows.Forms.CheckBox();
			this.bFilter = new System.Windows.Forms.Button();
			this.checkBox9 = new System.Windows.Forms.CheckBox();
			this.checkBox8 = new System.Windows.Forms.CheckBox();
			this.checkBox7 = new System.Windows.Forms.CheckBox();
			this.checkBox6 = new System.Windows.Forms.CheckBox();
			this.checkBox5 = new System.Windows.Forms.CheckBox();
			this.checkBox4 = new System.Windows.Forms.CheckBox();
			this.checkBox3 = new System.Windows.Forms.CheckBox();
			this.checkBox2 = new System.Windows.Forms.CheckBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.label10 = new System.Windows.Forms.Label();
			this.searchPanel = new System.Windows.Forms.Panel();
			this.cNearest = new System.Windows.Forms.ComboBox();
			this.bNearest = new System.Windows.Forms.Button();
			this.label12 = new System.Windows.Forms.Label();
			this.bSearch = new System.Windows.Forms.Button();
			this.tSearch = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.flagPanel = new System.Windows.Forms.Panel();
			this.bFlag = new System.Windows.Forms.Button();
			this.tFlag = new System.Windows.Forms.TextBox();
			this.label14 = new System.Windows.Forms.Label();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.mainMenu1.MenuItems.Add(this.menuItem3);
			this.mainMenu1.MenuItems.Add(this.menuItem4);
			this.mainMenu1.MenuItems.Add(this.menuItem5);
			this.mainMenu1.MenuItems.Add(this.menuItem6);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Auth";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Msg";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Curr";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "Filter";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click_1);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "Search";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "Load";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// messageBox
			// 
			this.messageBox.Location = new System.Drawing.Point(64, 93);
			this.messageBox.Multiline = true;
			this.messageBox.Size = new System.Drawing.Size(128, 50);
			// 
			// messageSend
			// 
			this.messageSend.Location = new System.Drawing.Point(99, 149);
			this.messageSend.Size = new System.Drawing.Size(39, 19);
			this.messageSend.Text = "Send";
			this.messageSend.Click += new System.EventHandler(this.messageSend_Click_1);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(39, 60);
			this.label1.Size = new System.Drawing.Size(23, 20);
			this.label1.Text = "To:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 106);
			this.label2.Size = new System.Drawing.Size(56, 20);
			this.label2.Text = "Message:";
			// 
			// messagePanel
			// 
			this.messagePanel.BackColor = System.Drawing.Color.Silver;
			this.messagePanel.Controls.Add(this.userBox);
			this.messagePanel.Controls.Add(this.label8);
			this.messagePanel.Controls.Add(this.label2);
			this.messagePanel.Controls.Add(this.label1);
			this.messagePanel.Controls.Add(this.messageSend);
			this.messagePanel.Controls.Add(this.messageBox);
			this.messagePanel.Location = new System.Drawing.Point(162, 58);
			this.messagePanel.Size = new System.Drawing.Size(240, 219);
			// 
			// userBox
			// 
			this.userBox.Location = new System.Drawing.Point(65, 60);
			this.userBox.Size = new System.Drawing.Size(126, 21);
			this.userBox.TextChanged += new System.EventHandler(this.userBox_TextChanged);
			// 
			// loadmappanel
			// 
			this.loadmappanel.BackColor = System.Drawing.Color.Silver;
			this.loadmappanel.Controls.Add(this.label13);
			this.loadmappanel.Controls.Add(this.loadmapbutton);
			this.loadmappanel.Location = new System.Drawing.Point(190, 49);
			this.loadmappanel.Size = new System.Drawing.Size(240, 219);
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Tahoma", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label13.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label13.Location = new System.Drawing.Point(55, 61);
			this.label13.Size = new System.Drawing.Size(134, 40);
			this.label13.Text = "Load Map  Screen";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// loadmapbutton
			// 
			this.loadmapbutton.Location = new System.Drawing.Point(99, 117);
			this.loadmapbutton.Size = new System.Drawing.Size(39, 19);
			this.loadmapbutton.Text = "Load";
			this.loadmapbutton.Click += new System.EventHandler(this.loadmapbutton_Click);
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label8.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label8.Location = new System.Drawing.Point(64, 20);
			this.label8.Size = new System.Drawing.Size(134, 28);
			this.label8.Text = "Send Message";
			this.label8.ParentChanged += new System.EventHandler(this.label8_ParentChanged);
			// 
			// currencyPanel
			// 
			this.currencyPanel.BackColor = System.Drawing.Color.Silver;
			this.currencyPanel.Controls.Add(this.label9);
			this.currencyPanel.Controls.Add(this.currencyTo);
			this.currencyPanel.Controls.Add(this.label5);
			this.currencyPanel.Controls.Add(this.label6);
			this.currencyPanel.Controls.Add(this.convert);
			this.currencyPanel.Controls.Add(this.currencyFrom);
			this.currencyPanel.Location = new System.Drawing.Point(114, 83);
			this.currencyPanel.Size = new System.Drawing.Size(240, 219);
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label9.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label9.Location = new System.Drawing.Point(78, 43);
			this.label9.Size = new System.Drawing.Size(88, 28);
			this.label9.Text = "Currency";
			// 
			// currencyTo
			// 
			this.currencyTo.Location = new System.Drawing.Point(133, 93);
			this.currencyTo.Size = new System.Drawing.Size(57, 22);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(53, 72);
			this.label5.Size = new System.Drawing.Size(56, 20);
			this.label5.Text = "From:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(133, 72);
			this.label6.Size = new System.Drawing.Size(23, 20);
			this.label6.Text = "To:";
			// 
			// convert
			// 
			this.convert.Location = new System.Drawing.Point(91, 134);
			this.convert.Size = new System.Drawing.Size(65, 19);
			this.convert.Text = "Set";
			this.convert.Click += new System.EventHandler(this.convert_Click);
			// 
			// currencyFrom
			// 
			this.currencyFrom.Location = new System.Drawing.Point(53, 93);
			this.currencyFrom.Size = new System.Drawing.Size(57, 22);
			this.currencyFrom.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 1);
			this.pictureBox1.Size = new System.Drawing.Size(240, 43);
			// 
			// authenticationPanel
			// 
			this.authenticationPanel.BackColor = System.Drawing.Color.Silver;
			this.authenticationPanel.Controls.Add(this.label7);
			this.authenticationPanel.Controls.Add(this.username);
			this.authenticationPanel.Controls.Add(this.label3);
			this.authenticationPanel.Controls.Add(this.label4);
			this.authenticationPanel.Controls.Add(this.button1);
			this.authenticationPanel.Controls.Add(this.password);
			this.authenticationPanel.Location = new System.Drawing.Point(136, 71);
			this.authenticationPanel.Size = new System.Drawing.Size(240, 219);
			this.authenticationPanel.GotFocus += new System.EventHandler(this.authenticationPanel_GotFocus);
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label7.ForeColor = System.Drawing.SystemColors.Highlight;

			this.label7.Location = new System.Drawing.Point(57, 22);
			this.label7.Size = new System.Drawing.Size(134, 28);
			this.label7.Text = "Authentication";
			this.label7.ParentChanged += new System.EventHandler(this.label7_ParentChanged);
			// 
			// username
			// 
			this.username.Location = new System.Drawing.Point(94, 60);
			this.username.Size = new System.Drawing.Size(97, 21);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(25, 94);
			this.label3.Size = new System.Drawing.Size(63, 20);
			this.label3.Text = "Password:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(23, 62);
			this.label4.Size = new System.Drawing.Size(65, 20);
			this.label4.Text = "Username:";
			this.label4.ParentChanged += new System.EventHandler(this.label4_ParentChanged);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(88, 129);
			this.button1.Size = new System.Drawing.Size(39, 19);
			this.button1.Text = "OK";
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// password
			// 
			this.password.Location = new System.Drawing.Point(94, 93);
			this.password.PasswordChar = '*';
			this.password.Size = new System.Drawing.Size(97, 21);
			// 
			// filterPanel
			// 
			this.filterPanel.BackColor = System.Drawing.SystemColors.ScrollBar;
			this.filterPanel.Controls.Add(this.radioNone);
			this.filterPanel.Controls.Add(this.radioFilter);
			this.filterPanel.Controls.Add(this.radioAll);
			this.filterPanel.Controls.Add(this.checkBox18);
			this.filterPanel.Controls.Add(this.checkBox17);
			this.filterPanel.Controls.Add(this.checkBox16);
			this.filterPanel.Controls.Add(this.checkBox15);
			this.filterPanel.Controls.Add(this.checkBox14);
			this.filterPanel.Controls.Add(this.checkBox13);
			this.filterPanel.Controls.Add(this.checkBox12);
			this.filterPanel.Controls.Add(this.checkBox11);
			this.filterPanel.Controls.Add(this.checkBox10);
			this.filterPanel.Controls.Add(this.bFilter);
			this.filterPanel.Controls.Add(this.checkBox9);
			this.filterPanel.Controls.Add(this.checkBox8);
			this.filterPanel.Controls.Add(this.checkBox7);
			this.filterPanel.Controls.Add(this.checkBox6);
			this.filterPanel.Controls.Add(this.checkBox5);
			this.filterPanel.Controls.Add(this.checkBox4);
			this.filterPanel.Controls.Add(this.checkBox3);
			this.filterPanel.Controls.Add(this.checkBox2);
			this.filterPanel.Controls.Add(this.checkBox1);
			this.filterPanel.Controls.Add(this.label10);
			this.filterPanel.Location = new System.Drawing.Point(40, 118);
			this.filterPanel.Size = new System.Drawing.Size(240, 224);
			this.filterPanel.GotFocus += new System.EventHandler(this.filterPanel_GotFocus);
			// 
			// radioNone
			// 
			this.radioNone.Location = new System.Drawing.Point(155, 26);
			this.radioNone.Size = new System.Drawing.Size(70, 20);
			this.radioNone.Text = "None";
			this.radioNone.CheckedChanged += new System.EventHandler(this.radioNone_CheckedChanged);
			// 
			// radioFilter
			// 
			this.radioFilter.Checked = true;
			this.radioFilter.Location = new System.Drawing.Point(77, 26);
			this.radioFilter.Size = new System.Drawing.Size(56, 20);
			this.radioFilter.Text = "Custom";
			this.radioFilter.CheckedChanged += new System.EventHandler(this.radioFilter_CheckedChanged);
			// 
			// radioAll
			// 
			this.radioAll.Location = new System.Drawing.Point(3, 26);
			this.radioAll.Size = new System.Drawing.Size(48, 20);
			this.radioAll.Text = "All";
			this.radioAll.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// checkBox18
			// 
			this.checkBox18.Checked = true;
			this.checkBox18.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox18.Location = new System.Drawing.Point(109, 184);
			this.checkBox18.Size = new System.Drawing.Size(100, 20);
			this.checkBox18.Text = "Hospital";
			// 
			// checkBox17
			// 
			this.checkBox17.Checked = true;
			this.checkBox17.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox17.Location = new System.Drawing.Point(109, 166);
			this.checkBox17.Size = new System.Drawing.Size(100, 20);
			this.checkBox17.Text = "Education";
			// 
			// checkBox16
			// 
			this.checkBox16.Checked = true;
			this.checkBox16.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox16.Location = new System.Drawing.Point(109, 149);
			this.checkBox16.Size = new System.Drawing.Size(100, 20);
			this.checkBox16.Text = "Market";
			// 
			// checkBox15
			// 
			this.checkBox15.Checked = true;
			this.checkBox15.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox15.Location = new System.Drawing.Point(109, 132);
			this.checkBox15.Size = new System.Drawing.Size(100, 20);
			this.checkBox15.Text = "Residental";
			// 
			// checkBox14
			// 
			this.checkBox14.Checked = true;
			this.checkBox14.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox14.Location = new System.Drawing.Point(109, 115);
			this.checkBox14.Size = new System.Drawing.Size(100, 20);
			this.checkBox14.Text = "Dormitory";
			// 
			// checkBox13
			// 
			this.checkBox13.Checked = true;
			this.checkBox13.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox13.Location = new System.Drawing.Point(109, 98);
			this.checkBox13.Size = new System.Drawing.Size(100, 20);
			this.checkBox13.Text = "Acedemic";
			// 
			// checkBox12
			// 
			this.checkBox12.Checked = true;
			this.checkBox12.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox12.Location = new System.Drawing.Point(109, 81);
			this.checkBox12.Size = new System.Drawing.Size(100, 20);
			this.checkBox12.Text = "Sports";
			this.checkBox12.CheckStateChanged += new System.EventHandler(this.checkBox12_CheckStateChanged);
			// 
			// checkBox11
			// 
			this.checkBox11.Checked = true;
			this.checkBox11.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox11.Location = new System.Drawing.Point(109, 64);
			this.checkBox11.Size = new System.Drawing.Size(100, 20);
			this.checkBox11.Text = "Social";
			// 
			// checkBox10
			// 
			this.checkBox10.Checked = true;
			this.checkBox10.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox10.Location = new System.Drawing.Point(109, 46);
			this.checkBox10.Size = new System.Drawing.Size(100, 20);
			this.checkBox10.Text = "Airport";
			// 
			// bFilter
			// 
			this.bFilter.Location = new System.Drawing.Point(70, 204);
			this.bFilter.Size = new System.Drawing.Size(89, 17);
			this.bFilter.Text = "Set";
			this.bFilter.Click += new System.EventHandler(this.bFilter_Click);
			// 
			// checkBox9
			// 
			this.checkBox9.Checked = true;
			this.checkBox9.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox9.Location = new System.Drawing.Point(3, 184);
			this.checkBox9.Size = new System.Drawing.Size(100, 20);
			this.checkBox9.Text = "Theatre";
			// 
			// checkBox8
			// 
			this.checkBox8.Checked = true;
			this.checkBox8.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox8.Location = new System.Drawing.Point(3, 166);
			this.checkBox8.Size = new System.Drawing.Size(100, 20);
			this.checkBox8.Text = "Restaurant";
			// 
			// checkBox7
			// 
			this.checkBox7.Checked = true;
			this.checkBox7.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox7.Location = new System.Drawing.Point(3, 149);
			this.checkBox7.Size = new System.Drawing.Size(100, 20);
			this.checkBox7.Text = "Post Office";
			// 
			// checkBox6
			// 
			this.checkBox6.Checked = true;
			this.checkBox6.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox6.Location = new System.Drawing.Point(3, 132);
			this.checkBox6.Size = new System.Drawing.Size(100, 20);
			this.checkBox6.Text = "Library";
			// 
			// checkBox5
			// 
			this.checkBox5.Checked = true;
			this.checkBox5.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox5.Location = new System.Drawing.Point(3, 115);
			this.checkBox5.Size = new System.Drawing.Size(100, 20);
			this.checkBox5.Text = "Gas Station";
			// 
			// checkBox4
			// 
			this.checkBox4.Checked = true;
			this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox4.Location = new System.Drawing.Point(3, 98);
			this.checkBox4.Size = new System.Drawing.Size(100, 20);
			this.checkBox4.Text = "Cinema";
			// 
			// checkBox3
			// 
			this.checkBox3.Checked = true;
			this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox3.Location = new System.Drawing.Point(3, 81);
			this.checkBox3.Size = new System.Drawing.Size(100, 20);
			this.checkBox3.Text = "Bus Stop";
			// 
			// checkBox2
			// 
			this.checkBox2.Checked = true;
			this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox2.Location = new System.Drawing.Point(3, 64);
			this.checkBox2.Size = new System.Drawing.Size(100, 20);
			this.checkBox2.Text = "Bank";
			// 
			// checkBox1
			// 
			this.checkBox1.Checked = true;
			this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBox1.Location = new System.Drawing.Point(3, 47);
			this.checkBox1.Size = new System.Drawing.Size(100, 20);
			this.checkBox1.Text = "Museum";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Tahoma", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label10.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label10.Location = new System.Drawing.Point(41, 3);
			this.label10.Size = new System.Drawing.Size(146, 20);
			this.label10.Text = "Search Criteria";
			// 
			// searchPanel
			// 
			this.searchPanel.BackColor = System.Drawing.SystemColors.ScrollBar;
			this.searchPanel.Controls.Add(this.cNearest);
			this.searchPanel.Controls.Add(this.bNearest);
			this.searchPanel.Controls.Add(this.label12);
			this.searchPanel.Controls.Add(this.bSearch);
			this.searchPanel.Controls.Add(this.tSearch);
			this.searchPanel.Controls.Add(this.label11);
			this.searchPanel.Location = new System.Drawing.Point(40, 270);
			this.searchPanel.Size = new System.Drawing.Size(238, 223);
			this.searchPanel.GotFocus += new System.EventHandler(this.searchPanel_GotFocus);
			// 
			// cNearest
			// 
			this.cNearest.Items.Add("Museum");
			this.cNearest.Items.Add("Bank");
			this.cNearest.Items.Add("Bus Stop");
			this.cNearest.Items.Add("Cinema");
			this.cNearest.Items.Add("Gas Station");
			this.cNearest.Items.Add("Library");
			this.cNearest.Items.Add("Post Ofice");
			this.cNearest.Items.Add("Restaurant");
			this.cNearest.Items.Add("Theatre");
			this.cNearest.Items.Add("Airport");
			this.cNearest.Items.Add("Social");
			this.cNearest.Items.Add("Sports");
			this.cNearest.Items.Add("Acedemic");
			this.cNearest.Items.Add("Dormitory");
			this.cNearest.Items.Add("Residental");
			this.cNearest.Items.Add("Market");
			this.cNearest.Items.Add("Education");
			this.cNearest.Items.Add("Hospital");
			this.cNearest.Location = new System.Drawing.Point(62, 151);
			this.cNearest.Size = new System.Drawing.Size(100, 22);
			// 
			// bNearest
			// 
			this.bNearest.Location = new System.Drawing.Point(77, 183);
			this.bNearest.Size = new System.Drawing.Size(68, 18);
			this.bNearest.Text = "Find";
			this.bNearest.Click += new System.EventHandler(this.button3_Click);
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Tahoma", 14F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label12.ForeColor = System.Drawing.Color.Red;
			this.label12.Location = new System.Drawing.Point(37, 118);
			this.label12.Size = new System.Drawing.Size(158, 30);
			this.label12.Text = "  Find Nearest";
			// 
			// bSearch
			// 
			this.bSearch.Location = new System.Drawing.Point(77, 85);
			this.bSearch.Size = new System.Drawing.Size(68, 18);
			this.bSearch.Text = "Search";
			this.bSearch.Click += new System.EventHandler(this.button2_Click);
			// 
			// tSearch
			// 
			this.tSearch.Location = new System.Drawing.Point(62, 53);
			this.tSearch.Size = new System.Drawing.Size(100, 21);
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Tahoma", 14F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label11.ForeColor = System.Drawing.Color.Red;
			this.label11.Location = new System.Drawing.Point(37, 20);
			this.label11.Size = new System.Drawing.Size(158, 30);
			this.label11.Text = "Search Building";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "JalroZa Document|*.mc";
			// 
			// flagPanel
			// 
			this.flagPanel.BackColor = System.Drawing.SystemColors.ScrollBar;
			this.flagPanel.Controls.Add(this.bFlag);
			this.flagPanel.Controls.Add(this.tFlag);
			this.flagPanel.Controls.Add(this.label14);
			this.flagPanel.Location = new System.Drawing.Point(91, 95);
			this.flagPanel.Size = new System.Drawing.Size(237, 225);
			this.flagPanel.GotFocus += new System.EventHandler(this.flagPanel_GotFocus);
			// 
			// bFlag
			// 
			this.bFlag.Location = new System.Drawing.Point(85, 178);
			this.bFlag.Size = new System.Drawing.Size(72, 20);
			this.bFlag.Text = "Set";
			this.bFlag.Click += new System.EventHandler(this.bFlag_Click);
			// 
			// tFlag
			// 
			this.tFlag.Location = new System.Drawing.Point(31, 53);
			this.tFlag.Multiline = true;
			this.tFlag.Size = new System.Drawing.Size(171, 113);
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Tahoma", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.label14.ForeColor = System.Drawing.SystemColors.Highlight;
			this.label14.Location = new System.Drawing.Point(71, 22);
			this.label14.Size = new System.Drawing.Size(81, 20);
			this.label14.Text = "Flag Info";
			// 
			// Form2
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.flagPanel);
			this.Controls.Add(this.searchPanel);
			this.Controls.Add(this.currencyPanel);
			this.Controls.Add(this.authenticationPanel);
			this.Controls.Add(this.loadmappanel);
			this.Controls.Add(this.filterPanel);
			this.Controls.Add(this.messagePanel);
			this.Controls.Add(this.pictureBox1);
			this.Menu = this.mainMenu1;
			this.Text = "Team Operations";
			this.Load += new System.EventHandler(this.Form2_Load);

		}
		#endregion

		/// <summary>
		/// Only four panels are moved here; the search, load and flag panels are moved each time
		/// they are shown. The authentication panel is the first one the user sees. Both currency
		/// lists get the same four entries in the same order, so a given index means the same
		/// currency in either list.
		/// </summary>
		private void Form2_Load(object sender, System.EventArgs e)
		{
			this.messagePanel.Location = new Point(0,45);
			this.authenticationPanel.Location = new Point(0,45);
			this.currencyPanel.Location = new Point(0,45);
			this.filterPanel.Location = new Point(0,45);
			makeAllPanelInvisible();
			this.authenticationPanel.Visible = true;

			this.currencyFrom.Items.Add("Dollar");
			this.currencyFrom.Items.Add("Euro");
			this.currencyFrom.Items.Add("Pound");
			this.currencyFrom.Items.Add("YTL");

			this.currencyTo.Items.Add("Dollar");
			this.currencyTo.Items.Add("Euro");
			this.currencyTo.Items.Add("Pound");
			this.currencyTo.Items.Add("YTL");
		
		}

		private void label1_ParentChanged(object sender, System.EventArgs e)
		{
		
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			
		}

		private void messageSend_Click(object sender, System.EventArgs e)
		{	
		}

		/// <summary>
		/// Both boxes must be non-empty. The recipient is passed before the message text, so the
		/// owner gets them in that order. The form is hidden, not closed, so the same instance can
		/// be shown again.
		/// </summary>
		private void messageSend_Click_1(object sender, System.EventArgs e)
		{
			if(userBox.Text != "" && messageBox.Text != "")
			{
				this.passControlMessageUser(userBox);
				this.passControlMessage(messageBox);
				this.Hide();
			}
			else
				MessageBox.Show("Please fill the boxes","Warning");
		}

		/// <summary>
		/// Clears both fields each time the panel is opened from the menu, so earlier credentials
		/// are not shown again.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			makeAllPanelInvisible();			
			this.authenticationPanel.Location = new Point(0,45);
			this.authenticationPanel.Visible = true;
			username.Text = "";
			password.Text = "";
		}

		/// <summary>
		/// Clearing userBox here drops any name set earlier through setMessageUsername, so a
		/// prefilled recipient only survives when the panel is opened through ShowMessagePanel.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			makeAllPanelInvisible();
			userBox.Text = "";
			this.messagePanel.Location = new Point(0,45);
			this.messagePanel.Visible = true;
			userBox.Text="";
			messageBox.Text = "";
		}

		private void label4_ParentChanged(object sender, System.EventArgs e)
		{
	
		}

		private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			makeAllPanelInvisible();	
			this.currencyPanel.Location = new Point(0,45);
			this.currencyPanel.Visible = true;
		}

		/// <summary>
		/// The check uses each combo's Text, so nothing is passed until both sides show a currency.
		/// The receiver gets the From list first, then the To list.
		/// </summary>
		private void convert_Click(object sender, System.EventArgs e)
		{
			if(currencyFrom.Text != "" && currencyTo.Text != "")
			{
				this.passControlFrom(currencyFrom);
				this.passControlTo(currencyTo);
				this.Hide();
			}
			else
				MessageBox.Show("Please fill the boxes","Warning");
		}

		private void label7_ParentChanged(object sender, System.EventArgs e)
		{
		
		}

		private void label8_ParentChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Username is passed before password, and only when both are non-empty. The password box
		/// masks input with '*', but its Text still holds the plain value the receiver reads.
		/// </summary>
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			if(username.Text != "" && password.Text != "")
			{
				this.passControlUsername(username);
				this.passControlPassword(password);
				this.Hide();
			}
			else
				MessageBox.Show("Please fill the boxes","Warning");	
		}

		private void userBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void authenticationPanel_GotFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Unlike menuItem1_Click, this neither resets the position nor clears the fields. It
		/// relies on the location set in Form2_Load.
		/// </summary>
		public void ShowAuthenticatePanel()
		{
			makeAllPanelInvisible();	
			this.authenticationPanel.Visible = true;
		}

		/// <summary>
		/// Leaves userBox as it is, so a name given to setMessageUsername before or after this call
		/// stays in place.
		/// </summary>
		public void ShowMessagePanel()
		{
			makeAllPanelInvisible();	
			this.messagePanel.Visible = true;
		}

		public void ShowCurrencyPanel()
		{
			makeAllPanelInvisible();	
			this.currencyPanel.Visible = true;
		}

		/// <summary>
		/// Clears neither box, unlike showNearestPanel and menuItem5_Click, so the previous search
		/// text stays.
		/// </summary>
		public void ShowSearchPanel()
		{
			makeAllPanelInvisible();	
			this.searchPanel.Location = new Point(0,45);
			this.searchPanel.Visible = true;
		}

		/// <summary>
		/// Fills in the recipient box of the message panel. The user can still edit it before
		/// pressing Send.
		/// </summary>
		public void setMessageUsername(string name)
		{
			this.userBox.Text = name;
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			this.filterPanel.Show();
		}

		/// <summary>
		/// Wired to the All radio button, and runs whenever its checked state changes. It ticks all
		/// 18 categories and locks them, so fillFilterArray then yields all ones.
		/// </summary>
		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			selectAll();
			disableAll();
		}
		private void selectAll()
		{
			this.checkBox1.Checked = true;
			this.checkBox2.Checked = true;
			this.checkBox3.Checked = true;
			this.checkBox4.Checked = true;
			this.checkBox5.Checked = true;
			this.checkBox6.Checked = true;
			this.checkBox7.Checked = true;
			this.checkBox8.Checked = true;
			this.checkBox9.Checked = true;
			this.checkBox10.Checked = true;
			this.checkBox11.Checked = true;
			this.checkBox12.Checked = true;
			this.checkBox13.Checked = true;
			this.checkBox14.Checked = true;
			this.checkBox15.Checked = true;
			this.checkBox16.Checked = true;
			this.checkBox17.Checked = true;
			this.checkBox18.Checked = true;
		}
		private void selectNone()
		{
			this.checkBox1.Checked = false;
			this.checkBox2.Checked = false;
			this.checkBox3.Checked = false;
			this.checkBox4.Checked = false;
			this.checkBox5.Checked = false;
			this.checkBox6.Checked = false;
			this.checkBox7.Checked = false;
			this.checkBox8.Checked = false;
			this.checkBox9.Checked = false;
			this.checkBox10.Checked = false;
			this.checkBox11.Checked = false;
			this.checkBox12.Checked = false;
			this.checkBox13.Checked = false;
			this.checkBox14.Checked = false;
			this.checkBox15.Checked = false;
			this.checkBox16.Checked = false;
			this.checkBox17.Checked = false;
			this.checkBox18.Checked = false;
		}
		private void disableAll()
		{
			this.checkBox1.Enabled = false;
			this.checkBox2.Enabled = false;
			this.checkBox3.Enabled = false;
			this.checkBox4.Enabled = false;
			this.checkBox5.Enabled = false;
			this.checkBox6.Enabled = false;
			this.checkBox7.Enabled = false;
			this.checkBox8.Enabled = false;
			this.checkBox9.Enabled = false;
			this.checkBox10.Enabled = false;
			this.checkBox11.Enabled = false;
			this.checkBox12.Enabled = false;
			this.checkBox13.Enabled = false;
			this.checkBox14.Enabled = false;
			this.checkBox15.Enabled = false;
			this.checkBox16.Enabled = false;
			this.checkBox17.Enabled = false;
			this.checkBox18.Enabled = false;
		}
		private void enableAll()
		{
			this.checkBox1.Enabled = true;
			this.checkBox2.Enabled = true;
			this.checkBox3.Enabled = true;
			this.checkBox4.Enabled = true;
			this.checkBox5.Enabled = true;
			this.checkBox6.Enabled = true;
			this.checkBox7.Enabled = true;
			this.checkBox8.Enabled = true;
			this.checkBox9.Enabled = true;
			this.checkBox10.Enabled = true;
			this.checkBox11.Enabled = true;
			this.checkBox12.Enabled = true;
			this.checkBox13.Enabled = true;
			this.checkBox14.Enabled = true;
			this.checkBox15.Enabled = true;
			this.checkBox16.Enabled = true;
			this.checkBox17.Enabled = true;
			this.checkBox18.Enabled = true;
		}
		/// <summary>
		/// Clears every category and locks them, so fillFilterArray then yields all zeros until
		/// Custom re-enables the boxes.
		/// </summary>
		private void radioNone_CheckedChanged(object sender, System.EventArgs e)
		{
			selectNone();
			disableAll();
		}

		private void checkBox12_CheckStateChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// The array must hold at least 18 elements. Element i is 1 when checkBox(i+1) is ticked
		/// and 0 otherwise, and the order matches the cNearest list, Museum first and Hospital
		/// last. For example, with only Bank and Hospital ticked, array[1] and array[17] are 1 and
		/// the other 16 are 0.
		/// </summary>
		public void fillFilterArray(int[] array)
		{
			if(checkBox1.Checked)
				array[0] = 1;
			else
				array[0] = 0;
			if(checkBox2.Checked)
				array[1] = 1;
			else
				array[1] = 0;
			if(checkBox3.Checked)
				array[2] = 1;
			else
				array[2] = 0;
			if(checkBox4.Checked)
				array[3] = 1;
			else
				array[3] = 0;
			if(checkBox5.Checked)
				array[4] = 1;
			else
				array[4] = 0;
			if(checkBox6.Checked)
				array[5] = 1;
			else
				array[5] = 0;
			if(checkBox7.Checked)
				array[6] = 1;
			else
				array[6] = 0;
			if(checkBox8.Checked)
				array[7] = 1;
			else
				array[7] = 0;
			if(checkBox9.Checked)
				array[8] = 1;
			else
				array[8] = 0;
			if(checkBox10.Checked)
				array[9] = 1;
			else
				array[9] = 0;
			if(checkBox11.Checked)
				array[10] = 1;
			else
				array[10] = 0;
			if(checkBox12.Checked)
				array[11] = 1;
			else
				array[11] = 0;
			if(checkBox13.Checked)
				array[12] = 1;
			else
				array[12] = 0;
			if(checkBox14.Checked)
				array[13] = 1;
			else
				array[13] = 0;
			if(checkBox15.Checked)
				array[14] = 1;
			else
				array[14] = 0;
			if(checkBox16.Checked)
				array[15] = 1;
			else
				array[15] = 0;
			if(checkBox17.Checked)
				array[16] = 1;
			else
				array[16] = 0;
			if(checkBox18.Checked)
				array[17] = 1;
			else
				array[17] = 0;
		}
		/// <summary>
		/// Only unlocks the boxes and keeps their current states. Switching from None to Custom
		/// therefore starts with everything unticked.
		/// </summary>
		private void radioFilter_CheckedChanged(object sender, System.EventArgs e)
		{
			enableAll();
		}

		private void filterPanel_GotFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// No validation here: any combination, including none ticked, is accepted. The receiver
		/// reads the choices through fillFilterArray.
		/// </summary>
		private void bFilter_Click(object sender, System.EventArgs e)
		{
			this.passFilter(sender);
			this.Hide();
		}

		/// <summary>
		/// Hides all seven panels. Every show path calls this first, which keeps at most one panel
		/// visible.
		/// </summary>
		private void makeAllPanelInvisible()
		{
			this.authenticationPanel.Visible = false;
			this.messagePanel.Visible = false;
			this.currencyPanel.Visible = false;
			this.filterPanel.Visible = false;
			this.searchPanel.Visible = false;
			this.loadmappanel.Visible = false;
			this.flagPanel.Visible = false;
		}

		/// <summary>
		/// Same layout as ShowSearchPanel, but also empties both the search text and the
		/// nearest-category choice.
		/// </summary>
		public void showNearestPanel()
		{
			makeAllPanelInvisible();
			this.searchPanel.Location = new Point(0,45);
			this.searchPanel.Visible = true;
			this.tSearch.Text = "";
			this.cNearest.Text = "";
		}

		private void menuItem4_Click_1(object sender, System.EventArgs e)
		{
			makeAllPanelInvisible();
			this.filterPanel.Location = new Point(0,45);
			this.filterPanel.Visible = true;
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			makeAllPanelInvisible();
			this.searchPanel.Location = new Point(0,45);
			this.searchPanel.Visible = true;
			this.tSearch.Text = "";
			this.cNearest.Text = "";	
		}

		/// <summary>
		/// Only moves and shows the panel. The load itself happens in loadmapbutton_Click.
		/// </summary>
		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			makeAllPanelInvisible();
			this.loadmappanel.Location = new Point(0,45);
			this.loadmappanel.Visible = true;
		}

		/// <summary>
		/// Only an empty string is rejected. The typed text reaches the receiver unchanged through
		/// the TextBox.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			if(this.tSearch.Text != "")
			{
				this.passSearch(this.tSearch);
				this.Hide();
			}
			else
				MessageBox.Show("Please fill the boxes","Warning");	
		}

		/// <summary>
		/// Checks the combo's Text, so a category has to be chosen before the search runs.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			if(this.cNearest.Text != "")
			{
				this.passNearest(this.cNearest);
				this.Hide();
			}
			else
				MessageBox.Show("Please fill the boxes","Warning");	
		}

		private void searchPanel_GotFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Two prompts guard the load: the file dialog (filtered to *.mc) and a Yes/No question
		/// whose default is No. The chosen .mc file only gives the base name. The data comes from
		/// the .xml and .jpg files of the same name beside it.
		/// </summary>
		private void loadmapbutton_Click(object sender, System.EventArgs e)
		{
			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{
				if(MessageBox.Show("All Map Data Will be Load. Are You Sure?", "",MessageBoxButtons.YesNo,MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					// Removes the last three characters, meaning the ".mc" extension. For example,
					// "\\maps\\city.mc" becomes "\\maps\\city", which leads to "\\maps\\city.xml"
					// and "\\maps\\city.jpg".
					string filename = openFileDialog.FileName.Substring(0, openFileDialog.FileName.Length - 3);
					XmlDocument doc = new XmlDocument();
					// With no resolver, loading does not fetch external DTDs or entities that the
					// chosen XML refers to.
					doc.XmlResolver = null;
					FileStream fileIn;
					// Both chosen files are opened before the installed city data is overwritten,
					// so a malformed XML or a missing image leaves it as it was.
					try
					{
						doc.Load(filename + ".xml");
						fileIn = new FileStream(filename + ".jpg", FileMode.Open, FileAccess.Read);
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message, "Error");
						return;
					}
					// The XML is written before the image copy starts. If copying the image then
					// throws, the new XML is already in place next to the old or partly written
					// image.
					doc.Save("Program Files\\JalroZa\\CityData\\CityData.xml");

					using(fileIn)
					using(FileStream fileOut = new FileStream("Program Files\\JalroZa\\CityData\\CityMap.jpg", FileMode.Create, FileAccess.Write))
					{
						// The map image is copied in raw blocks rather than decoded, so its bytes
						// reach CityMap.jpg unchanged.
						BinaryReader br = new BinaryReader(fileIn);
						BinaryWriter bw = new BinaryWriter(fileOut);
	    
						// Uses a 32 KB buffer. readBytes starts at 1 only so the loop body runs
						// once. A 70000-byte image takes reads of 32768, 32768 and 4464 bytes,
						// then a read of 0 that writes nothing and ends the loop.
						byte[] bytes = new byte[32768];
						int readBytes = 1;
						while(readBytes > 0)
						{
							readBytes = br.Read(bytes, 0, bytes.Length);
							bw.Write(bytes, 0, readBytes);
						}

						br.Close();
						bw.Close();

						fileIn.Close();
						fileOut.Close();
					}

					// Choosing No leaves the program running on the old data, because the new
					// files are only read on a later start. Choosing Yes calls closeSystem, which
					// must already be assigned.
					if(MessageBox.Show("In order to changes take place. The System needs restarted. Do you Want to close it know", "",MessageBoxButtons.YesNo,MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						this.closeSystem(null);
				}
			}
		}

		private void pFlag_GotFocus(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Rejects empty text. Otherwise passes the multiline box to the receiver and hides the
		/// form.
		/// </summary>
		private void bFlag_Click(object sender, System.EventArgs e)
		{
			if(this.tFlag.Text != "")
			{
				this.passFlagInfo(this.tFlag);
				this.Hide();
			}
			else
				MessageBox.Show("Please fill the boxes","Warning");
		}
		/// <summary>
		/// The flag panel is only reachable through this method, because no menu item shows it.
		/// </summary>
		public void makeFlagPanelVisible()
		{
			makeAllPanelInvisible();
			this.flagPanel.Location = new Point(0,45);
			this.flagPanel.Visible = true;
		}

		private void flagPanel_GotFocus(object sender, System.EventArgs e)
		{
		
		}
	}
}
