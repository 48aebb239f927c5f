/*
 * Runs a small-screen city map client. It loads a city XML file and a map image, then draws
 * building, flag, team-member and own-position icons over a map picture box that can be dragged
 * and zoomed, and it exchanges short text commands with a server. Every icon position comes from
 * mapObjectLocationCalculater, which writes objectLocationX and objectLocationY for the caller to
 * read at once, so each redraw pass is a call followed by a bounds test against the 240 by 292
 * view. Form2 collects user input and calls back through the PassControl delegates wired in
 * Form1_Load, which must run before any other handler because it creates the icon arrays, the
 * network objects and the background threads. Server replies arrive through
 * tcplisten_MessageHandle, a second inbound channel runs in listenFunction on port 3500, and GPS
 * fixes arrive through gpsDataHandler_gpsHandler; while traffic is being sent or handled,
 * isTCPreadmode makes the map mouse handlers do nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Net.Sockets;
using JalroZa.RSSParser;
using EvvaNia.Properties;


namespace JalroZa
{
    /// <summary>
    /// The main window of the client. The view bounds hard-coded throughout (240 wide, 292 high,
    /// centre at 120,150) match the 240 by 294 client area set in InitializeComponent, so resizing
    /// the form means changing those numbers in every handler as well.
    /// </summary>
    public class Form1 : Form
    {
        private Button bStatusBar;
        private Button bMap;
        private Button bTeam;
        private PictureBox pStar;
        private PictureBox pEmergency;
        private PictureBox toolbar;
        private Panel weatherpopup;
        private Label currenttext;
        private Label tomorrowtext;
        private Label todaytext;
        private PictureBox weatherbox;
        private XmlDocument xmldoc;
        private PictureBox settingsbutton;
        private Button bLanguage;
        private Panel settingsPopup;
        private Panel panel1;
        private PictureBox bMark;
        private PictureBox bZoomin;
        private PictureBox bPath;
        private Panel panel2;
        private PictureBox bExplore;
        private PictureBox bZoomout;
        private PictureBox bCurrency;
        private Panel currencyPopup;
        private Label currencyText;
        private PictureBox bPdapos;
        private PictureBox messagePicture;
        /// <summary>
        /// Holds the whole city map and is much larger than the window. Panning changes its
        /// Location and zooming changes its Size, so every icon position is recomputed from
        /// mapbox.Location and mapbox.Size after either happens.
        /// </summary>
        private PictureBox mapbox;

        /// <summary>
        /// Seconds a popup has been open. MenuPopupHandlerFunction raises it once per second while
        /// isMenuOpened is set, and every handler that opens a popup resets it to 0, so the timeout
        /// restarts on each opening.
        /// </summary>
        private int menuVisibleTime;
        /// <summary>
        /// Created with the form. Form1_Load stores callbacks in its delegate fields, and Form2
        /// calls them to hand back what the user typed or picked.
        /// </summary>
        private Form2 form2 = new Form2();
        /// <summary>
        /// Count of stored messages and index of the newest one in messageStack. getMessage raises
        /// it before writing, with a cap of 19, so slot 0 is never filled by it;
        /// messagePicture_Click lowers it after showing a message.
        /// </summary>
        private int messageNumber = 0;
        /// <summary>
        /// Sends one-letter-prefixed commands to the server: e for emergency, l for login, m for
        /// message and p for own position.
        /// </summary>
        private ClientDataSender tcpsender;
        /// <summary>
        /// Raises MessageHandle with a type character for each server reply. Listening starts only
        /// when the password arrives in PassDataPassword.
        /// </summary>
        private ClientListener tcplisten;
        /// <summary>
        /// True while a command is being sent or a reply handled. The three mapbox mouse handlers
        /// and the click handler return at once while it is set, so map clicks during a one-second
        /// wait after sending are dropped.
        /// </summary>
        private bool isTCPreadmode;
        /// <summary>
        /// Team members from the last successful login reply. Index 0 is filled like the others,
        /// but the drawing and position loops start at 1.
        /// </summary>
        private userGroup[] users;
        /// <summary>
        /// Twenty member icons and labels, created in Form1_Load and kept at matching indexes with
        /// users.
        /// </summary>
        private PictureBox[] userspicture;
        /// <summary>
        /// Thirty-one flag icons and their slot state. In usersFlagMask, true means the slot is
        /// free and skipped by redraws, and false means a placed flag lives there.
        /// </summary>
        private PictureBox[] usersFlag;
        private bool[] usersFlagMask;
        private Label[] userslabel;
        /// <summary>
        /// Loop condition of both background threads. Clearing it lets MenuPopupHandlerFunction end
        /// after its current sleep and lets listenFunction leave its accept loop.
        /// </summary>
        private bool systemon;
        /// <summary>
        /// Second inbound TCP endpoint on port 3500, served by listenFunction.
        /// </summary>
        private System.Net.Sockets.TcpListener TCPc;
        private Thread listenthread;
        private bool isMenuOpened;
        /// <summary>
        /// 1 after bPdapos is clicked. GPS updates then re-centre the map whenever the own icon
        /// nears an edge. Zoom, explore and mark all reset it to 0.
        /// </summary>
        private int lockMode = 0;
        private Thread menuControlThread;
        /// <summary>
        /// What a press on the map does: 0 drags the map, 1 zooms and 2 places a flag.
        /// </summary>
        private int mouseMode;
        /// <summary>
        /// Zoom direction used when mouseMode is 1: 1 zooms in by a dragged rectangle or a click, 2
        /// zooms out by a factor of 0.9 per click.
        /// </summary>
        private int mouseZoomMode;
        /// <summary>
        /// Usernames from every login reply, appended one after another and never reset.
        /// </summary>
        private string usersString;
        /// <summary>
        /// Number of leading well-formed records in the last login reply; every loop over users
        /// stops here.
        /// </summary>
        private int usersNumber;
        private string messageComeFrom;
        private string userUsername;
        private string userPassword;

        /// <summary>
        /// The currency pair shown by currencySetup. Form2 changes these through PassDataFrom and
        /// PassDataTo.
        /// </summary>
        private string currencyFromString = "Dollar";
        private string currencyToString = "YTL";

        /// <summary>
        /// Parallel arrays indexed by building position in the XML: icon, name, info text, type
        /// label, the two coordinates and the type index.
        /// </summary>
        private PictureBox[] buildingpic;
        private string[] buildingname;
        private Label BuildingInfoBox;
        private Panel BuildingPopUp;
        private Label BuildingNameBox;
        private Label BuildingTypeNameBox;
        private string[] buildinginfo;
        private string[] flagInfo;
        private string[] buildingtypename;
        /// <summary>
        /// Output of mapObjectLocationCalculater, in form pixels. Each caller reads them right
        /// after its call, before any other call overwrites them.
        /// </summary>
        private int objectLocationX;
        private int objectLocationY;
        /// <summary>
        /// Source of GPS fixes. Its gpsHandler event calls gpsDataHandler_gpsHandler, and clearing
        /// its alive field is part of shutdown.
        /// </summary>
        private gpsData gpsDataHandler;
        /// <summary>
        /// Own position in map coordinates. It is passed as the x and y values to
        /// mapObjectLocationCalculater and is set first to a fixed start point in Form1_Load.
        /// </summary>
        private int myGPSLocationX;
        private int myGPSLocationY;
        /// <summary>
        /// Corners of the map image in map coordinates, read from the MapBorderCoordinates element.
        /// X values come from longitude attributes and Y values from latitude attributes.
        /// </summary>
        private int mapLeftUpPointX;
        private int mapLeftUpPointY;
        private int mapRightDownPointX;
        private int mapRightDownPointY;
        private int[] buildingLat;
        private int[] buildingLon;
        /// <summary>
        /// Map coordinates of each flag slot, filled when a flag is placed in pictureBox2_Click_1.
        /// </summary>
        private int[] flagLat;
        private int[] flagLon;
        /// <summary>
        /// Flag slot placed most recently; PassFlagInfo stores the text typed for it here.
        /// </summary>
        private int whichFlag = 0;

        /// <summary>
        /// One received message: the sender's username (null if the id was not in users) and the
        /// text.
        /// </summary>
        private struct myStack
        {
            public string messageOwner;
            public string messageText;
        };

        /// <summary>
        /// Twenty message slots used as a stack, newest on top at messageNumber.
        /// </summary>
        private myStack[] messageStack;

        /// <summary>
        /// Visibility switch per building type: 1 shows that type's icons and anything else hides
        /// them. It has 20 entries, enough for type indexes 0 to 17. SetMap fills it with 1, and
        /// Form2 rewrites it in place before PassFilter runs.
        /// </summary>
        public int[] filterTypeArray;

        /// <summary>
        /// Type index (0 to 17) of each building, used to index filterTypeArray and to pick icons
        /// in restoreMapIcon. It holds one entry more than there are buildings.
        /// </summary>
        private int[] buildingType;

        /// <summary>
        /// Counts how many of the two message parts have arrived from Form2. Whichever of
        /// PassDataMessage or PassDataMessageUser raises it to 2 sends the message, so the two can
        /// come in either order.
        /// </summary>
        private int messageFlag = 0;
        private Panel messagePopUp;
        private Label flagMessage;
        private Button clearButton;
        private Button button1;
        private Button button2;
        public string searchBuildingString;
        /// <summary>
        /// Type index picked by name in PassNearest.
        /// </summary>
        private int nearestElementTypeForSearch;

        /// <summary>
        /// Text and recipient id of the outgoing message, held until both have arrived.
        /// </summary>
        private string messageForSend;
        private int messageUserIdForSend;
        /// <summary>
        /// Last cursor position seen while dragging. Its start values 120 and 150 are the centre of
        /// the view.
        /// </summary>
        private int mouseX = 120;
        private int mouseY = 150;
        /// <summary>
        /// Cursor position read in the current MouseMove; its difference from mouseX and mouseY is
        /// the drag step.
        /// </summary>
        private int currentMouseX;
        private int currentMouseY;
        /// <summary>
        /// Set to 1 by a click in drag mode so that the next MouseMove only resyncs mouseX and
        /// mouseY without moving the map. The MouseMove handler then puts it back to 0.
        /// </summary>
        private int controlFlag = 0;
        /// <summary>
        /// Last received message text, written by both listenFunction and getMessage.
        /// </summary>
        private string gTextMessage;

        /// <summary>
        /// Flag slot whose popup is open, so clearButton_Click knows which slot to free.
        /// </summary>
        private int clickedFlag;

        /// <summary>
        /// Start and end of a zoom drag in form coordinates, that is the mouse offset inside mapbox
        /// plus mapbox.Location.
        /// </summary>
        private int g_mouseX_Start;
        private int g_mouseY_Start;
        private int g_mouseX_End;
        private int g_mouseY_End;
        /// <summary>
        /// The same points as raw offsets inside mapbox. MouseDown sets the start pair, which both
        /// the rectangle zoom and flag placement convert.
        /// </summary>
        private int g_mouseX_Start_pixel_bazinda;
        private int g_mouseY_Start_pixel_bazinda;
        private int g_mouseX_End_pixel_bazinda;
        private int g_mouseY_End_pixel_bazinda;
        /// <summary>
        /// Index of the building found by the last search, or -1 when that search failed;
        /// restoreMapIcon does nothing at -1.
        /// </summary>
        private int searchedBuilding=0;
        /// <summary>
        /// True while the found building shows the star image. buildings_clicked then treats a
        /// click on that icon specially.
        /// </summary>
        private bool isSearchedBuildingMarked = false;

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the form is disposed, including the explicit Dispose call in CloseSystem. The
        /// TCPc check skips the network teardown when Form1_Load never ran, because that method
        /// creates TCPc, gpsDataHandler and tcplisten together.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Whether the window is closed or closeSystem runs, the worker threads end and
            // ports 3000 and 3500 are freed.
            if (disposing && TCPc != null)
            {
                // Cleared before TCPc.Stop so that the exception this causes in AcceptTcpClient is
                // treated in listenFunction as shutdown and ends the loop, instead of being
                // rethrown.
                systemon = false;
                gpsDataHandler.alive = false;
                tcplisten.stopListen();
                TCPc.Stop();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls for a 240 by 294 client area. The toolbar strip sits at
        /// the bottom near y 270, the popups start hidden, and mapbox is placed at (-687,-623) at
        /// 1040 by 1160, so only part of the map shows. Controls added later sit lower in the
        /// WinForms z-order, so mapbox, added last, is behind everything else.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.pEmergency = new System.Windows.Forms.PictureBox();
            this.bStatusBar = new System.Windows.Forms.Button();
            this.bMap = new System.Windows.Forms.Button();
            this.bTeam = new System.Windows.Forms.Button();
            this.pStar = new System.Windows.Forms.PictureBox();
            this.toolbar = new System.Windows.Forms.PictureBox();
            this.weatherpopup = new System.Windows.Forms.Panel();
            this.tomorrowtext = new System.Windows.Forms.Label();
            this.todaytext = new System.Windows.Forms.Label();
            this.currenttext = new System.Windows.Forms.Label();
            this.weatherbox = new System.Windows.Forms.PictureBox();
            this.settingsbutton = new System.Windows.Forms.PictureBox();
            this.bLanguage = new System.Windows.Forms.Button();
            this.settingsPopup = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bMark = new System.Windows.Forms.PictureBox();
            this.bZoomin = new System.Windows.Forms.PictureBox();
            this.bPath = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.bExplore = new System.Windows.Forms.PictureBox();
            this.bZoomout = new System.Windows.Forms.PictureBox();
            this.bCurrency = new System.Windows.Forms.PictureBox();
            this.currencyPopup = new System.Windows.Forms.Panel();
            this.currencyText = new System.Windows.Forms.Label();
            this.bPdapos = new System.Windows.Forms.PictureBox();
            this.messagePicture = new System.Windows.Forms.PictureBox();
            this.mapbox = new System.Windows.Forms.PictureBox();
            this.BuildingInfoBox = new System.Windows.Forms.Label();
            this.BuildingPopUp = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.BuildingTypeNameBox = new System.Windows.Forms.Label();
            this.BuildingNameBox = new System.Windows.Forms.Label();
            this.messagePopUp = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.flagMessage = new System.Windows.Forms.Label();

            this.pEmergency.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pEmergency.Image = ((System.Drawing.Image)(resources.GetObject("pEmergency.Image")));
            this.pEmergency.Location = new System.Drawing.Point(37, 273);
            this.pEmergency.Size = new System.Drawing.Size(23, 23);
            this.pEmergency.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pEmergency.Click += new System.EventHandler(this.pEmergency_Click);

            this.bStatusBar.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.bStatusBar.Location = new System.Drawing.Point(0, 25);
            this.bStatusBar.Size = new System.Drawing.Size(121, 29);
            this.bStatusBar.Text = "Status Bar Settings";
            this.bStatusBar.Click += new System.EventHandler(this.bStatusBar_Click);

            this.bMap.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.bMap.Location = new System.Drawing.Point(0, 53);
            this.bMap.Size = new System.Drawing.Size(121, 29);
            this.bMap.Text = "Map Settings";
            this.bMap.Click += new System.EventHandler(this.bMap_Click);

            this.bTeam.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.bTeam.Location = new System.Drawing.Point(0, 81);
            this.bTeam.Size = new System.Drawing.Size(121, 29);
            this.bTeam.Text = "Team Operations";
            this.bTeam.Click += new System.EventHandler(this.bTeam_Click);

            this.pStar.Image = ((System.Drawing.Image)(resources.GetObject("pStar.Image")));
            this.pStar.Location = new System.Drawing.Point(99, 23);
            this.pStar.Size = new System.Drawing.Size(16, 16);
            this.pStar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pStar.Click += new System.EventHandler(this.pStar_Click);

            this.toolbar.Image = ((System.Drawing.Image)(resources.GetObject("toolbar.Image")));
            this.toolbar.Location = new System.Drawing.Point(-7, 270);
            this.toolbar.Size = new System.Drawing.Size(259, 26);

            this.weatherpopup.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.weatherpopup.Controls.Add(this.tomorrowtext);
            this.weatherpopup.Controls.Add(this.todaytext);
            this.weatherpopup.Controls.Add(this.currenttext);
            this.weatherpopup.Location = new System.Drawing.Point(215, 3);
            this.weatherpopup.Size = new System.Drawing.Size(196, 55);
            this.weatherpopup.Visible = false;

            this.tomorrowtext.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.tomorrowtext.Location = new System.Drawing.Point(0, 37);
            this.tomorrowtext.Size = new System.Drawing.Size(194, 20);
            this.tomorrowtext.Text = "text";

            this.todaytext.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.todaytext.Location = new System.Drawing.Point(0, 20);
            this.todaytext.Size = new System.Drawing.Size(196, 20);
            this.todaytext.Text = "text";

            this.currenttext.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.currenttext.Location = new System.Drawing.Point(0, 3);
            this.currenttext.Size = new System.Drawing.Size(191, 20);
            this.currenttext.Text = "text";

            this.weatherbox.Location = new System.Drawing.Point(187, 273);
            this.weatherbox.Size = new System.Drawing.Size(23, 22);
            this.weatherbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.weatherbox.Click += new System.EventHandler(this.weatherBox_Click);

            this.settingsbutton.Image = ((System.Drawing.Image)(resources.GetObject("settingsbutton.Image")));
            this.settingsbutton.Location = new System.Drawing.Point(215, 273);
            this.settingsbutton.Size = new System.Drawing.Size(23, 23);
            this.settingsbutton.Click += new System.EventHandler(this.settingsbutton_Click);

            this.bLanguage.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.bLanguage.Location = new System.Drawing.Point(0, -3);
            this.bLanguage.Size = new System.Drawing.Size(121, 29);
            this.bLanguage.Text = "Language Settings";
            this.bLanguage.Click += new System.EventHandler(this.bLanguage_Click_1);

            this.settingsPopup.BackColor = System.Drawing.SystemColors.Control;
            this.settingsPopup.Controls.Add(this.bLanguage);
            this.settingsPopup.Controls.Add(this.bMap);
            this.settingsPopup.Controls.Add(this.bStatusBar);
            this.settingsPopup.Controls.Add(this.bTeam);
            this.settingsPopup.Location = new System.Drawing.Point(215, 59);
            this.settingsPopup.Size = new System.Drawing.Size(121, 109);
            this.settingsPopup.Visible = false;

            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(182, 271);
            this.panel1.Size = new System.Drawing.Size(1, 24);

            this.bMark.Image = ((System.Drawing.Image)(resources.GetObject("bMark.Image")));
            this.bMark.Location = new System.Drawing.Point(154, 273);
            this.bMark.Size = new System.Drawing.Size(23, 23);
            this.bMark.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bMark.Click += new System.EventHandler(this.bMark_Click);

            this.bZoomin.Image = ((System.Drawing.Image)(resources.GetObject("bZoomin.Image")));
            this.bZoomin.Location = new System.Drawing.Point(99, 273);
            this.bZoomin.Size = new System.Drawing.Size(23, 23);
            this.bZoomin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bZoomin.Click += new System.EventHandler(this.bZoomin_Click);

            this.bPath.Image = ((System.Drawing.Image)(resources.GetObject("bPath.Image")));
            this.bPath.Location = new System.Drawing.Point(73, 273);
            this.bPath.Size = new System.Drawing.Size(23, 23);
            this.bPath.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bPath.Click += new System.EventHandler(this.bPath_Click);

            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.Location = new System.Drawing.Point(66, 270);
            this.panel2.Size = new System.Drawing.Size(1, 24);

            this.bExplore.Image = ((System.Drawing.Image)(resources.GetObject("bExplore.Image")));
            this.bExplore.Location = new System.Drawing.Point(126, 273);
            this.bExplore.Size = new System.Drawing.Size(23, 23);
            this.bExplore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bExplore.Click += new System.EventHandler(this.bExplore_Click);

            this.bZoomout.Image = ((System.Drawing.Image)(resources.GetObject("bZoomout.Image")));
            this.bZoomout.Location = new System.Drawing.Point(99, 251);
            this.bZoomout.Size = new System.Drawing.Size(23, 23);
            this.bZoomout.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bZoomout.Visible = false;
            this.bZoomout.Click += new System.EventHandler(this.bZoomout_Click);

            this.bCurrency.BackColor = System.Drawing.SystemColors.ControlDark;
            this.bCurrency.Image = ((System.Drawing.Image)(resources.GetObject("bCurrency.Image")));
            this.bCurrency.Location = new System.Drawing.Point(5, 273);
            this.bCurrency.Size = new System.Drawing.Size(23, 23);
            this.bCurrency.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bCurrency.Click += new System.EventHandler(this.bCurrency_Click);

            this.currencyPopup.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.currencyPopup.Controls.Add(this.currencyText);
            this.currencyPopup.Location = new System.Drawing.Point(13, 59);
            this.currencyPopup.Size = new System.Drawing.Size(130, 20);
            this.currencyPopup.Visible = false;

            this.currencyText.Location = new System.Drawing.Point(0, 3);
            this.currencyText.Size = new System.Drawing.Size(130, 20);
            this.currencyText.Text = "1 YTL = 1.34$";

            this.bPdapos.Image = ((System.Drawing.Image)(resources.GetObject("bPdapos.Image")));
            this.bPdapos.Location = new System.Drawing.Point(126, 251);
            this.bPdapos.Size = new System.Drawing.Size(23, 23);
            this.bPdapos.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.bPdapos.Visible = false;
            this.bPdapos.Click += new System.EventHandler(this.bPdapos_Click);

            this.messagePicture.Image = ((System.Drawing.Image)(resources.GetObject("messagePicture.Image")));
            this.messagePicture.Location = new System.Drawing.Point(215, 248);
            this.messagePicture.Size = new System.Drawing.Size(23, 23);
            this.messagePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.messagePicture.Click += new System.EventHandler(this.messagePicture_Click);

            this.mapbox.Location = new System.Drawing.Point(-687, -623);
            this.mapbox.Size = new System.Drawing.Size(1040, 1160);
            this.mapbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.mapbox.Click += new System.EventHandler(this.pictureBox2_Click_1);
            this.mapbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox2_MouseDown);
            this.mapbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox2_MouseMove);
            this.mapbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox2_MouseUp);

            this.BuildingInfoBox.Location = new System.Drawing.Point(1, 70);
            this.BuildingInfoBox.Size = new System.Drawing.Size(122, 68);
            this.BuildingInfoBox.Text = "Jane Doe";

            this.BuildingPopUp.BackColor = System.Drawing.Color.LightSteelBlue;
            this.BuildingPopUp.Controls.Add(this.button2);
            this.BuildingPopUp.Controls.Add(this.BuildingTypeNameBox);
            this.BuildingPopUp.Controls.Add(this.BuildingNameBox);
            this.BuildingPopUp.Controls.Add(this.BuildingInfoBox);
            this.BuildingPopUp.Location = new System.Drawing.Point(66, 85);
            this.BuildingPopUp.Size = new System.Drawing.Size(126, 147);
            this.BuildingPopUp.Click += new System.EventHandler(this.BuildingPopUp_Click);

            this.button2.BackColor = System.Drawing.Color.LightSteelBlue;
            this.button2.Location = new System.Drawing.Point(103, -1);
            this.button2.Size = new System.Drawing.Size(23, 13);
            this.button2.Text = "X";
            this.button2.Click += new System.EventHandler(this.button2_Click);

            this.BuildingTypeNameBox.ForeColor = System.Drawing.SystemColors.InfoText;
            this.BuildingTypeNameBox.Location = new System.Drawing.Point(1, 1);
            this.BuildingTypeNameBox.Size = new System.Drawing.Size(96, 20);
            this.BuildingTypeNameBox.Text = "Museum";

            this.BuildingNameBox.ForeColor = System.Drawing.SystemColors.InfoText;
            this.BuildingNameBox.Location = new System.Drawing.Point(0, 27);
            this.BuildingNameBox.Size = new System.Drawing.Size(126, 36);
            this.BuildingNameBox.Text = "janedoe";

            this.messagePopUp.BackColor = System.Drawing.Color.LightSteelBlue;
            this.messagePopUp.Controls.Add(this.button1);
            this.messagePopUp.Controls.Add(this.clearButton);
            this.messagePopUp.Controls.Add(this.flagMessage);
            this.messagePopUp.Location = new System.Drawing.Point(36, 87);
            this.messagePopUp.Size = new System.Drawing.Size(112, 144);
            this.messagePopUp.Click += new System.EventHandler(this.messagePopUp_Click);

            this.button1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.button1.Location = new System.Drawing.Point(90, -1);
            this.button1.Size = new System.Drawing.Size(23, 13);
            this.button1.Text = "X";
            this.button1.Click += new System.EventHandler(this.button1_Click);

            this.clearButton.BackColor = System.Drawing.Color.SlateGray;
            this.clearButton.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.clearButton.Location = new System.Drawing.Point(19, 124);
            this.clearButton.Size = new System.Drawing.Size(76, 18);
            this.clearButton.Text = "Remove Flag";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);

            this.flagMessage.Location = new System.Drawing.Point(10, 17);
            this.flagMessage.Size = new System.Drawing.Size(96, 106);
            this.flagMessage.Text = "alex";

            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.messagePopUp);
            this.Controls.Add(this.pStar);
            this.Controls.Add(this.BuildingPopUp);
            this.Controls.Add(this.bPath);
            this.Controls.Add(this.pEmergency);
            this.Controls.Add(this.messagePicture);
            this.Controls.Add(this.bPdapos);
            this.Controls.Add(this.currencyPopup);
            this.Controls.Add(this.bCurrency);
            this.Controls.Add(this.bZoomout);
            this.Controls.Add(this.bExplore);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.bZoomin);
            this.Controls.Add(this.bMark);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.settingsPopup);
            this.Controls.Add(this.settingsbutton);
            this.Controls.Add(this.weatherbox);
            this.Controls.Add(this.weatherpopup);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.mapbox);
            this.Text = "JalroZa";
            this.Load += new System.EventHandler(this.Form1_Load);
        }

        /// <summary>
        /// Entry point; it runs the message loop until the main form closes.
        /// </summary>
        static void Main()
        {
            Application.Run(new Form1());
        }
      
        private void pPolice_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Asks for confirmation and, on Yes, sends e followed by the own X and Y separated by ';'.
        /// Map input is blocked during the dialog and for one more second, and that second's
        /// Thread.Sleep runs on the UI thread, so the window freezes briefly.
        /// </summary>
        private void pEmergency_Click(object sender, EventArgs e)
        {
            isTCPreadmode = true;
            if (MessageBox.Show("Do you want to send emergency message to Police? ", "Emergency", MessageBoxButtons.YesNo, MessageBoxIcon.Information,
                     MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                tcpsender.sendMessage("e" + myGPSLocationX.ToString() + ";" + myGPSLocationY.ToString());
            }
            Thread.Sleep(1000);
            isTCPreadmode = false;
        }
        private void pAmbulance_Click(object sender, EventArgs e)
        {
        }
        private void pTeamLead_Click(object sender, EventArgs e)
        {
        }
        private void pictureBox1_Click(object sender, EventArgs e)
        {
        }
        private void pMause_Click(object sender, EventArgs e)
        {
        }
        private void bLanguage_Click(object sender, EventArgs e)
        {
        }
        private void bStatusBar_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Form2 callback that stores the chosen source currency without refreshing; the label
        /// changes only when PassDataTo runs and calls currencySetup.
        /// </summary>
        private void PassDataFrom(object sender)
        {
            currencyFromString = ((ComboBox)sender).Text;
        }
        /// <summary>
        /// Form2 callback that stores the target currency and at once reloads rates and rewrites
        /// the label with both stored names.
        /// </summary>
        private void PassDataTo(object sender)
        {
            currencyToString = ((ComboBox)sender).Text;
            currencySetup();
        }
        /// <summary>
        /// Form2 callback that stores the username for the login sent later by PassDataPassword.
        /// </summary>
        private void PassDataUsername(object sender)
        {
            userUsername = ((TextBox)sender).Text;
        }
        /// <summary>
        /// Form2 callback that completes a login. The listener is started before the l command is
        /// sent, so the reply can be caught. The username from PassDataUsername must already be
        /// stored or an empty name is sent.
        /// </summary>
        private void PassDataPassword(object sender)
        {
            userPassword = ((TextBox)sender).Text;
            tcplisten.startListen();
            tcpsender.sendMessage("l" + userUsername + ";" + userPassword);
        }
        /// <summary>
        /// Form2 callback: Form2 writes its choices into the shared filterTypeArray, then every
        /// building icon's visibility is reset from it.
        /// </summary>
        private void PassFilter(object sender)
        {
            form2.fillFilterArray(filterTypeArray);
            applyFilter();
        }
        /// <summary>
        /// Form2 callback for a search by exact building name; it centres and stars the building,
        /// or shows a not-found box.
        /// </summary>
        private void PassSearh(object sender)
        {
            searchBuildingString = ((TextBox)sender).Text;
            identifyAndGetCenterBuilding(searchBuildingString);
        }
        /// <summary>
        /// Form2 callback for finding the nearest building of a type. The type is made visible
        /// before the search so the centred result can be seen. A name findType does not know
        /// becomes index 0. The search starts from the own position, and the map centres only when
        /// an index is returned.
        /// </summary>
        private void PassNearest(object sender)
        {
            nearestElementTypeForSearch = findType(((ComboBox)sender).Text);
            filterTypeArray[nearestElementTypeForSearch] = 1;
            applyFilter();
            int stop;
            stop=searchNearestBuilding(nearestElementTypeForSearch, myGPSLocationX, myGPSLocationY);
            if (stop > -1)
                centerBuilding(stop);
        }
        /// <summary>
        /// Form2 callback storing the note typed for the flag placed last.
        /// </summary>
        private void PassFlagInfo(object sender)
        {
            flagInfo[whichFlag] = ((TextBox)sender).Text;
        }
        /// <summary>
        /// Form2 callback for the message text. The message is sent as m, recipient id, ';', text,
        /// once the recipient is also known, and the counter then starts again at 0.
        /// </summary>
        private void PassDataMessage(object sender)
        {
            messageForSend = ((TextBox)sender).Text;
            messageFlag++;
            if (messageFlag == 2)
            {
                isTCPreadmode = true;
                tcpsender.sendMessage("m" + messageUserIdForSend.ToString() + ";" + messageForSend);
                messageFlag = 0;
                Thread.Sleep(1000);
                isTCPreadmode = false;
            }
        }
        /// <summary>
        /// Form2 callback for the recipient. The name becomes an id through findUserID, so an
        /// unknown name is sent as id 0.
        /// </summary>
        private void PassDataMessageUser(object sender)
        {
            messageUserIdForSend = findUserID(((TextBox)sender).Text);
            messageFlag++;
            if (messageFlag == 2)
            {
                isTCPreadmode = true;
                tcpsender.sendMessage("m" + messageUserIdForSend.ToString() + ";" + messageForSend);
                messageFlag = 0;
                Thread.Sleep(1000);
                isTCPreadmode = false;
            }
        }
        /// <summary>
        /// Linear search over the known members by exact username; returns 0 when none matches.
        /// </summary>
        private int findUserID(string st)
        {
            for (int i = 0; i < usersNumber; i++)
            {
                if (st == users[i].username)
                    return users[i].userID;
            }
            return 0;
        }
        /// <summary>
        /// Linear search over the known members by id; returns null when none matches, and
        /// getMessage stores that null as the sender.
        /// </summary>
        private string findUserName(int us)
        {
            for (int i = 0; i < usersNumber; i++)
            {
                if (us == users[i].userID)
                    return users[i].username;
            }
            return null;
        }
        private void bTeam_Click(object sender, EventArgs e)
        {
        }
        private void bMap_Click(object sender, EventArgs e)
        {
        }
        private void pStar_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Click on the map. Popups are closed first in every mode. In drag mode the click only
        /// sets controlFlag. In zoom-out mode it shrinks the map around the cursor, and in flag
        /// mode it places a flag at the point recorded in MouseDown, which WinForms raises before
        /// Click.
        /// </summary>
        private void pictureBox2_Click_1(object sender, EventArgs e)
        {
            if (!isTCPreadmode)
            {
                isMenuOpened = false;
                closePopupMenus();
                int mcx = 0;
                int mcy = 0;
                if (mouseMode == 0)
                {
                    controlFlag = 1;
                }

                else if (mouseMode == 1)
                {
                    // Zoom-out branch; zoom-in is handled in pictureBox2_MouseUp because it needs
                    // both ends of a drag.
                    if (mouseZoomMode == 2)
                    {
                        // Cursor.Position is in screen coordinates and is compared with the view
                        // centre 120,150.
                        mcx = System.Windows.Forms.Cursor.Position.X;
                        mcy = System.Windows.Forms.Cursor.Position.Y;
                        // The map is first shifted so the clicked point moves to the centre, then
                        // everything is scaled by 0.9. Example: map at (-600,-500), size 1040 by
                        // 1160, click at (100,100) gives size 936 by 1044 and location
                        // (-522,-405).
                        int width = (int)(mapbox.Width * 0.9);
                        int height = (int)(mapbox.Height * 0.9);
                        int mbx2 = (int)(0.9 * (mapbox.Location.X + (120 - mcx)));
                        int mby2 = (int)(0.9 * (mapbox.Location.Y + (150 - mcy)));
                        // The new map must still cover the whole 240 by 292 view, or the zoom is
                        // skipped; the icons below are redrawn either way.
                        if (mbx2 + width > 240 && mbx2 < 0 && mby2 + height > 292 && mby2 < 0)
                        {
                            mapbox.Width = width;
                            mapbox.Height = height;
                            mapbox.Location = new Point(mbx2, mby2);
                            controlMapBorders();
                        }

                        // The own icon size steps with map width: under 850 gives 10, 851 to 999
                        // gives 12 and over 1000 gives 15. A width of exactly 850 or 1000 keeps
                        // the previous size.
                        mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, myGPSLocationX, myGPSLocationY, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                        if (mapbox.Width < 850)
                            pStar.Size = new Size(10, 10);
                        else if (mapbox.Width < 1000 && mapbox.Width > 850)
                            pStar.Size = new Size(12, 12);
                        else if (mapbox.Width > 1000)
                            pStar.Size = new Size(15, 15);
                        pStar.Location = new Point(objectLocationX, objectLocationY);
                        // Icons on screen are hidden first; then only those whose new position
                        // falls in the view, with a 10-pixel margin at top and left, are moved and
                        // shown again.
                        clearImagesInTheScreen();
                        int q;
                        // Only flag slots in use (mask false) among the first 30 are redrawn.
                        for (q = 0; q < 30; q++)
                        {
                            if (!usersFlagMask[q])
                            {
                                mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, flagLat[q], flagLon[q], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                                if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                                {
                                    if (mapbox.Width < 850)
                                        usersFlag[q].Size = new Size(10, 10);
                                    else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                        usersFlag[q].Size = new Size(12, 12);
                                    else if (mapbox.Width > 1000)
                                        usersFlag[q].Size = new Size(15, 15);
                                    usersFlag[q].Location = new Point(objectLocationX, objectLocationY);
                                    usersFlag[q].Visible = true;
                                }
                            }
                        }
                        int k;
                        for (k = 0; k < buildingLat.Length; k++)
                        {
                            mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, buildingLat[k], buildingLon[k], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                            if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                            {
                                if(mapbox.Width<850)
                                    buildingpic[k].Size= new Size(10, 10);
                                else if(mapbox.Width<1000 && mapbox.Width>850)
                                    buildingpic[k].Size = new Size(12, 12);
                                else if (mapbox.Width>1000)
                                    buildingpic[k].Size = new Size(15, 15);
                                buildingpic[k].Location = new Point(objectLocationX, objectLocationY);
                                // A building inside the view is still hidden when its type is
                                // filtered out.
                                if (filterTypeArray[buildingType[k]] == 1)
                                    buildingpic[k].Visible = true;
                                else
                                    buildingpic[k].Visible = false;
                                // Each icon shown costs a 10 ms sleep on the UI thread, so redraw
                                // time grows with the number of visible icons.
                                Thread.Sleep(10);
                            }
                        }
                        int i;
                        // Members start at index 1, so users[0] never gets an icon here.
                        for (i = 1; i < usersNumber; i++)
                        {

                            mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, users[i].userLat, users[i].userLong, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                            if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                            {
                                if (mapbox.Width < 850)
                                    userspicture[i].Size = new Size(10, 10);
                                else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                    userspicture[i].Size = new Size(12, 12);
                                else if (mapbox.Width > 1000)
                                    userspicture[i].Size = new Size(12, 12);
                                userspicture[i].Location = new Point(objectLocationX, objectLocationY);
                                userslabel[i].Location = new Point(objectLocationX - 10, objectLocationY - 10);
                                userspicture[i].Visible = true;
                                userslabel[i].Visible = true;
                                Thread.Sleep(10);
                            }
                        }
                    }
                }
                else if (mouseMode == 2)
                {
                    // Turns the MouseDown offset inside mapbox into map coordinates by linear
                    // scaling; integer multiplication comes before division. Example: corners
                    // 100000 and 120000, width 1000, offset 250 gives 105000.
                    int xx = (mapRightDownPointX - mapLeftUpPointX) * g_mouseX_Start_pixel_bazinda / mapbox.Width + mapLeftUpPointX;
                    // Y runs the other way, from the top value down. Example: top 150000, bottom
                    // 140000, height 1160, offset 580 gives 145000.
                    int yy = mapLeftUpPointY - (mapLeftUpPointY - mapRightDownPointY) * g_mouseY_Start_pixel_bazinda / mapbox.Height;
                    mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, xx, yy, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                    int i;
                    // Takes the first free slot among 0 to 29. If all are in use the loop ends at
                    // 30, which still exists in the 31-entry arrays, but the redraw loops cover
                    // only 0 to 29.
                    for (i = 0; i < 30; i++)
                    {
                        if (usersFlagMask[i])
                            break;
                    }
                    if (mapbox.Width < 850)
                        usersFlag[i].Size = new Size(10, 10);
                    else if (mapbox.Width < 1000 && mapbox.Width > 850)
                        usersFlag[i].Size = new Size(12, 12);
                    else if (mapbox.Width > 1000)
                        usersFlag[i].Size = new Size(15, 15);
                    // Marking the slot as used makes later redraws include it.
                    usersFlagMask[i]=false;
                    flagLat[i] = xx;
                    flagLon[i] = yy;
                    usersFlag[i].Location = new Point(objectLocationX, objectLocationY);
                    usersFlag[i].Visible = true;
                    usersFlag[i].BringToFront();
                    setMapPanelToFront();
                    // Form2's flag panel then sends its text back through PassFlagInfo into this
                    // slot.
                    whichFlag = i;
                    form2.Show();
                    form2.makeFlagPanelVisible();
                }
            }
        }

        /// <summary>
        /// Mouse move over the map. In drag mode it moves the map by the cursor's step since the
        /// last event, but only while the left button is held and no click was just seen. In every
        /// mode it then re-places the own icon.
        /// </summary>
        private void pictureBox2_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isTCPreadmode)
            {
                if (mouseMode == 0)
                {
                    // Cursor.Position is used rather than e.X and e.Y because e is relative to
                    // mapbox, which itself moves while dragging.
                    currentMouseX = System.Windows.Forms.Cursor.Position.X;
                    currentMouseY = System.Windows.Forms.Cursor.Position.Y;
                    if (controlFlag == 0 && e.Button == MouseButtons.Left)
                        mapbox.Location = new Point(mapbox.Location.X + (currentMouseX - mouseX), mapbox.Location.Y + (currentMouseY - mouseY));
                    controlFlag = 0;
                    // The last position is updated even when the map did not move, so the next
                    // step is measured from here.
                    mouseX = currentMouseX;
                    mouseY = currentMouseY;
                    controlMapBorders();
                }
                
                mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, myGPSLocationX, myGPSLocationY, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                pStar.Location = new Point(objectLocationX, objectLocationY);
            }

        }
        /// <summary>
        /// Clamps mapbox so it covers the whole 240 by 292 view: no gap at the left or top, and its
        /// right and bottom edges not inside the view. Example: width 1040 at X -900 ends at 140,
        /// so X becomes 240 - 1040 = -800.
        /// </summary>
        private void controlMapBorders()
        {
            if (mapbox.Location.X > 0)
                mapbox.Location = new Point(0, mapbox.Location.Y);
            if (mapbox.Location.Y > 0)
                mapbox.Location = new Point(mapbox.Location.X, 0);
            if (mapbox.Location.Y + mapbox.Height < 292)
                mapbox.Location = new Point(mapbox.Location.X, 292 - mapbox.Height);
            if (mapbox.Location.X + mapbox.Width < 240)
                mapbox.Location = new Point(240 - mapbox.Width, mapbox.Location.Y);
        }
        /// <summary>
        /// Raises the toolbar and then each button. Each BringToFront puts its control on top, so
        /// the buttons end above the toolbar image and above the map icons.
        /// </summary>
        private void setMapObjectsFront()
        {
            toolbar.BringToFront();
            bCurrency.BringToFront();
            
            pEmergency.BringToFront();
            bPath.BringToFront();
            bZoomin.BringToFront();
            bZoomout.BringToFront();
            bExplore.BringToFront();
            bPdapos.BringToFront();
            bMark.BringToFront();
            weatherbox.BringToFront();
            settingsbutton.BringToFront();
        }
        /// <summary>
        /// Sets up the whole client in a fixed order. Form2 callbacks and data come first, then the
        /// map file, the map corners, the GPS source, the port 3500 listener and the threads, then
        /// weather, currency, building and flag icons, and member icons. Other handlers depend on
        /// arrays made here, so none of them may run earlier.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            messageStack = new myStack[20];
            tcpsender = new ClientDataSender();
            tcplisten = new ClientListener();
            tcplisten.MessageHandle += new MessageEventHandler(tcplisten_MessageHandle);
            isTCPreadmode = false;
            systemon = true;
            // Both threads are background threads, so they do not keep the process alive after the
            // form closes; they start only after TCPc is listening.
            listenthread = new Thread(new ThreadStart(listenFunction)) { IsBackground = true };
            menuControlThread = new Thread(new ThreadStart(MenuPopupHandlerFunction)) { IsBackground = true };
            // Fixed start position used until the first GPS fix arrives.
            myGPSLocationX = 118001;
            myGPSLocationY = 143630;
            form2.passControlFrom = new Form2.PassControl(PassDataFrom);
            form2.passControlTo = new Form2.PassControl(PassDataTo);
            form2.passControlUsername = new Form2.PassControl(PassDataUsername);
            form2.passControlPassword = new Form2.PassControl(PassDataPassword);
            form2.passControlMessage = new Form2.PassControl(PassDataMessage);
            form2.passControlMessageUser = new Form2.PassControl(PassDataMessageUser);
            form2.passFilter = new Form2.PassControl(PassFilter);
            form2.passSearch = new Form2.PassControl(PassSearh);
            form2.passNearest = new Form2.PassControl(PassNearest);
            form2.passFlagInfo = new Form2.PassControl(PassFlagInfo);
            form2.closeSystem = new Form2.PassControl(CloseSystem);
            isSearchedBuildingMarked = false;

            xmldoc = new XmlDocument();
            // Both data files are opened by relative path, so they are found only when the working
            // directory holds that folder.
            xmldoc.Load("Program Files\\JalroZa\\CityData\\CityData.xml");
            // The image bytes are read into memory first, and the Bitmap is built from that memory
            // stream.
            Bitmap mapImage = new Bitmap(new System.IO.MemoryStream(System.IO.File.ReadAllBytes("Program Files\\JalroZa\\CityData\\CityMap.jpg")));
            mapbox.Image = mapImage;
            // Waits half a second on the UI thread before reading the map data.
            Thread.Sleep(500);
            XmlNode xmlmapnode = xmldoc.GetElementsByTagName("MapBorderCoordinates")[0];
            // The first child of MapBorderCoordinates gives the top-left corner and the last child
            // the bottom-right corner.
            mapLeftUpPointX = Convert.ToInt32(xmlmapnode.FirstChild.Attributes["longitude"].Value);
            mapLeftUpPointY = Convert.ToInt32(xmlmapnode.FirstChild.Attributes["latitude"].Value);
            mapRightDownPointX = Convert.ToInt32(xmlmapnode.LastChild.Attributes["longitude"].Value);
            mapRightDownPointY = Convert.ToInt32(xmlmapnode.LastChild.Attributes["latitude"].Value);

            mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, myGPSLocationX, myGPSLocationY, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
            pStar.Location = new Point(objectLocationX, objectLocationY);


            // The map is then moved to a fixed place and the own icon parked at (300,300), outside
            // the 240-wide view, until the first redraw places it.
            mapbox.Location = new Point(-680, -620);
            pStar.Location = new Point(300, 300);
            controlMapBorders();
            
            gpsDataHandler = new gpsData();
            gpsDataHandler.gpsHandler += new gpsEventHandler(gpsDataHandler_gpsHandler);
            // TCPc must be listening before listenthread starts, because listenFunction blocks on
            // TCPc.AcceptTcpClient.
            TCPc = new System.Net.Sockets.TcpListener(3500);
            TCPc.Start();
            listenthread.Start();
            menuControlThread.Start();
            // Weather and currency are both fetched while the form loads, so a slow network delays
            // the first display.
            weatherSetup();
            currencySetup();
            mouseMode = 0;
            mouseZoomMode = 1;
            messagePicture.Visible = false;
            BuildingPopUp.Visible = false;
            messagePopUp.Visible = false;
            // Must exist before SetMap, which fills it with 1 so every building type starts
            // visible.
            filterTypeArray = new int[20];
            SetMap();

            // Member icons start at (-50,-50), outside the band clearImagesInTheScreen touches,
            // and move into view only when a position arrives.
            userspicture = new PictureBox[20];
            userslabel = new Label[20];
            for (int i = 0; i < 20; i++)
            {
                userspicture[i] = new PictureBox();
                userslabel[i] = new Label();
                userspicture[i].Location = new Point(-50, -50);
                userslabel[i].Location = new Point(-50, -50);
                userspicture[i].Image = global::EvvaNia.Properties.Resources.others_img;
                userspicture[i].Size = new System.Drawing.Size(15, 15);
                userspicture[i].SizeMode = PictureBoxSizeMode.StretchImage;
                userspicture[i].Click+=new EventHandler(user_pic_Click);
                userslabel[i].Font = new Font("Tahoma", 6, FontStyle.Regular);
                userslabel[i].Size = new System.Drawing.Size(30, 10);
                userslabel[i].TextAlign = ContentAlignment.TopCenter;
                this.Controls.Add(userspicture[i]);
                this.Controls.Add(userslabel[i]);
                userspicture[i].BringToFront();
                userslabel[i].BringToFront();
            }
            
            // The toolbar and buttons are raised over the member icons just added, then the own
            // icon, then the popups.
            setMapObjectsFront();
            pStar.BringToFront();
            setMapPanelToFront();
        }
        /// <summary>
        /// Shows the given username in a message box; the id and type are ignored.
        /// </summary>
        private void uptr_fnc(int id, string username, int usertype)
        {
            MessageBox.Show(username);
        }
        /// <summary>
        /// Handles a GPS fix. It reports the fix to the server as p, lat, ',', lon, stores it as
        /// the own position and moves the own icon. In lock mode, an icon within 10 pixels of the
        /// view edge (x below 10 or above 230, y below 10 or above 280) triggers a re-centre.
        /// </summary>
        private void gpsDataHandler_gpsHandler(int lat, int lon)
        {
            isTCPreadmode = true;
            tcpsender.sendMessage("p" + System.Convert.ToString(lat) + "," + System.Convert.ToString(lon));
            myGPSLocationX = lat;
            myGPSLocationY = lon;
            mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, myGPSLocationX, myGPSLocationY, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
            pStar.Location = new Point(objectLocationX, objectLocationY);
            if (lockMode == 1)
                if (objectLocationX < 10 || objectLocationX > 230 || objectLocationY < 10 || objectLocationY > 280)
                    setMyIconToCenter();
            isTCPreadmode = false;
        }
        /// <summary>
        /// Background loop that closes popups left open. It counts to 5 one second at a time and
        /// closes on the following tick, so a popup lasts about six seconds. Closing goes through
        /// BeginInvoke because the controls belong to the UI thread.
        /// </summary>
        private void MenuPopupHandlerFunction()
        {
            while (systemon)
            {
                if (isMenuOpened)
                {
                    if (menuVisibleTime < 5)
                        menuVisibleTime++;
                    else
                    {
                        menuVisibleTime = 0;
                        isMenuOpened = false;
                        BeginInvoke(new MethodInvoker(closePopupMenus));
                    }
                }
                Thread.Sleep(1000);
            }
        }
        /// <summary>
        /// Serves port 3500 one connection at a time. Each read takes up to 256 bytes as ASCII, and
        /// each chunk is handled alone by its first character: p moves the own icon and m stores a
        /// message. A read error ends that connection, and the client is closed in every case.
        /// </summary>
        private void listenFunction()
        {
            Byte[] bytes = new Byte[256];
            string data = null;
            char[] prefix;
            char[] separator = { ':' };
            int i;
            while (systemon)
            {
                TcpClient client;
                // An accept failure is rethrown while the system runs; after shutdown it ends the
                // loop.
                try { client = TCPc.AcceptTcpClient(); }
                catch (Exception) { if (systemon) throw; break; }
                data = null;
                NetworkStream stream = client.GetStream();

                try
                {
                    while ((i = stream.Read(bytes, 0, bytes.Length)) != 0)
                    {
                        data = System.Text.Encoding.ASCII.GetString(bytes, 0, i);
                        prefix = data.ToCharArray();
                        String[] words = data.Split(separator);
                        // For data p12;:34; the parts are p12; and 34;. Dropping the first and
                        // last character of the first part and the last character of the second
                        // gives 12 and 34, which are then offset by the map location.
                        if (prefix[0] == 'p' && words.Length > 1 && words[0].Length > 1 && words[1].Length > 0)
                            pStar.Location = new Point((Convert.ToInt32(words[0].Substring(1, words[0].Length - 2)) + mapbox.Location.X), (Convert.ToInt32(words[1].Substring(0, words[1].Length - 1)) + mapbox.Location.Y));
                        else if (prefix[0] == 'm')
                        {
                            // Unlike getMessage, this path does not push onto messageStack; it
                            // only stores the text and shows the message icon.
                            gTextMessage = data.Substring(1);
                            messagePicture.Visible = true;
                        }

                    }
                }
                catch (System.IO.IOException) { }
                finally { client.Close(); }
                Thread.Sleep(0);
            }
        }
        /// <summary>
        /// Downloads the weather feed through WeatherRssParser and writes the current, today and
        /// tomorrow lines and the toolbar icon. It runs once, during load.
        /// </summary>
        private void weatherSetup()
        {
            WeatherRssParser weather = new WeatherRssParser("http://xml.weather.yahoo.com/forecastrss?p=TUXX0002&u=c");
            currenttext.Text = "Current : " + weather.currentCondition + " ( " + weather.currentTemperature + "°)";
            todaytext.Text = "Today   : " + weather.todayCondition + " ( " + weather.todayTemperature + "° )";
            tomorrowtext.Text = "Tomorrow: " + weather.tomorrowCondition + " ( " + weather.tomorrowTemperature + "° )";
            showWeatherIcon(weather.currentImgCode);
        }
        /// <summary>
        /// Picks the toolbar weather image from the parser's code: 1 to 5 map to sun, sun with
        /// cloud, cloud, rain and snow, and any other value shows the unknown image.
        /// </summary>
        private void showWeatherIcon(int weathercode)
        {
            weatherbox.Visible = true;
            weatherbox.Location = new System.Drawing.Point(187, 273);
            switch (weathercode)
            {
                case 1:
                    weatherbox.Image = weatherimages.weathersun;
                    break;
                case 2:
                    weatherbox.Image = weatherimages.weathersuncloud;
                    break;
                case 3:
                    weatherbox.Image = weatherimages.weathercloud;
                    break;
                case 4:
                    weatherbox.Image = weatherimages.weatherrain;
                    break;
                case 5:
                    weatherbox.Image = weatherimages.weathersnow;
                    break;
                default:
                    weatherbox.Image = weatherimages.weatherUnknown;
                    break;
            }
        }
        /// <summary>
        /// Hides the weather, currency and lock popups and the zoom button that is currently the
        /// alternative choice, which is bZoomout in zoom-in mode and bZoomin in zoom-out mode.
        /// </summary>
        private void closePopupMenus()
        {
            weatherpopup.Visible = false;
            currencyPopup.Visible = false;
            bPdapos.Visible = false;
            if (mouseZoomMode == 1)
                bZoomout.Visible = false;
            else
                bZoomin.Visible = false;
        }
        private void weatherBox_Click(object sender, System.EventArgs e)
        {
            weathericon_Click(sender, e);
        }
        /// <summary>
        /// Toggles the weather popup. Opening it closes the other popups, restarts the timeout and
        /// places it at (46,218), just above the toolbar, not at its designer position.
        /// </summary>
        private void weathericon_Click(object sender, EventArgs e)
        {
            if (!weatherpopup.Visible)
            {
                closePopupMenus();
                menuVisibleTime = 0;
                weatherpopup.Location = new Point(46, 218);
                weatherpopup.Visible = true;
                isMenuOpened = true;
            }
            else
            {
                weatherpopup.Visible = false;
                isMenuOpened = false;
            }
        }
        /// <summary>
        /// Opens Form2's search panel and first gives the previously found building its normal icon
        /// back.
        /// </summary>
        private void settingsbutton_Click(object sender, EventArgs e)
        {
            form2.Show();
            form2.ShowSearchPanel();
            restoreMapIcon();
        }
        /// <summary>
        /// The two zoom buttons share one toolbar slot, with the inactive one shown just above it
        /// as a popup. In zoom-in mode this click toggles that popup. Otherwise bZoomin is the
        /// popup; this click swaps the two positions back and switches to zoom-in. Either way map
        /// clicks now zoom and lock mode ends.
        /// </summary>
        private void bZoomin_Click(object sender, EventArgs e)
        {
            mouseMode = 1;
            lockMode = 0;
            if (mouseZoomMode == 1)
            {
                if (!bZoomout.Visible)
                {
                    closePopupMenus();
                    menuVisibleTime = 0;
                    bZoomout.Visible = true;
                    isMenuOpened = true;
                }
                else
                {
                    bZoomout.Visible = false;
                    isMenuOpened = false;
                }
            }
            else
            {
                Point temp = bZoomout.Location;
                bZoomout.Location = bZoomin.Location;
                bZoomin.Location = temp;
                bZoomout.Visible = false;
                bZoomin.Visible = true;
                isMenuOpened = false;
                mouseZoomMode = 1;
            }
        }
        /// <summary>
        /// Mirror of bZoomin_Click. In zoom-out mode it toggles bZoomin as the popup; otherwise it
        /// swaps the buttons so bZoomout takes the toolbar slot and switches to zoom-out.
        /// </summary>
        private void bZoomout_Click(object sender, EventArgs e)
        {
            mouseMode = 1;
            lockMode = 0;
            if (mouseZoomMode == 2)
            {
                if (!bZoomin.Visible)
                {
                    closePopupMenus();
                    menuVisibleTime = 0;
                    bZoomin.Visible = true;
                    isMenuOpened = true;
                }
                else
                {
                    bZoomin.Visible = false;
                    isMenuOpened = false;
                }
            }
            else
            {
                Point temp = bZoomout.Location;
                bZoomout.Location = bZoomin.Location;
                bZoomin.Location = temp;
                bZoomin.Visible = false;
                bZoomout.Visible = true;
                isMenuOpened = false;
                mouseZoomMode = 2;
            }
        }
        /// <summary>
        /// Toggles the currency popup at (5,247), just above the toolbar. Opening it closes the
        /// other popups and restarts the timeout.
        /// </summary>
        private void bCurrency_Click(object sender, EventArgs e)
        {
            if (!currencyPopup.Visible)
            {
                closePopupMenus();
                menuVisibleTime = 0;
                currencyPopup.Location = new Point(5, 247);
                currencyPopup.Visible = true;
                isMenuOpened = true;
            }
            else
            {
                currencyPopup.Visible = false;
                isMenuOpened = false;
            }
        }
        /// <summary>
        /// Downloads the USD feed on every call and writes one rate line for the stored pair.
        /// Twelve ordered pairs of Dollar, Euro, Pound and YTL are covered; a same-currency pair or
        /// an unknown name leaves the label unchanged.
        /// </summary>
        private void currencySetup()
        {
            CurrencyRssParser currency = new CurrencyRssParser("http://currencysource.com/RSS/USD.xml");
            if (currencyFromString == "Dollar" && currencyToString == "YTL")
                currencyText.Text = "1 USD = " + currency.USD_to_YTL + " YTL";
            if (currencyFromString == "Dollar" && currencyToString == "Euro")
                currencyText.Text = "1 USD = " + currency.USD_to_EUR + " EUR";
            if (currencyFromString == "Dollar" && currencyToString == "Pound")
                currencyText.Text = "1 USD = " + currency.USD_to_GBP + " GBP";
            if (currencyFromString == "Euro" && currencyToString == "Dollar")
                currencyText.Text = "1 EUR = " + currency.EUR_to_USD + " USD";
            if (currencyFromString == "Euro" && currencyToString == "Pound")
                currencyText.Text = "1 EUR = " + currency.EUR_to_GBP + " GBP";
            if (currencyFromString == "Euro" && currencyToString == "YTL")
                currencyText.Text = "1 EUR = " + currency.EUR_to_YTL + " YTL";
            if (currencyFromString == "Pound" && currencyToString == "Dollar")
                currencyText.Text = "1 GBP = " + currency.GBP_to_USD + " USD";
            if (currencyFromString == "Pound" && currencyToString == "Euro")
                currencyText.Text = "1 GBP = " + currency.GBP_to_EUR + " EUR";
            if (currencyFromString == "Pound" && currencyToString == "YTL")
                currencyText.Text = "1 GBP = " + currency.GBP_to_YTL + " YTL";
            if (currencyFromString == "YTL" && currencyToString == "Dollar")
                currencyText.Text = "1 YTL = " + currency.YTL_to_USD + " USD";
            if (currencyFromString == "YTL" && currencyToString == "Euro")
                currencyText.Text = "1 YTL = " + currency.YTL_to_EUR + " EUR";
            if (currencyFromString == "YTL" && currencyToString == "Pound")
                currencyText.Text = "1 YTL = " + currency.YTL_to_GBP + " GBP";

        }
        /// <summary>
        /// Switches map presses to dragging, ends lock mode and toggles the lock button popup.
        /// </summary>
        private void bExplore_Click(object sender, EventArgs e)
        {
            mouseMode = 0;
            lockMode = 0;
            if (!bPdapos.Visible)
            {
                closePopupMenus();
                menuVisibleTime = 0;
                bPdapos.Visible = true;
                isMenuOpened = true;
            }
            else
            {
                bPdapos.Visible = false;
                isMenuOpened = false;
            }
        }
        /// <summary>
        /// Turns on lock mode and centres the map on the own icon at once.
        /// </summary>
        private void bPdapos_Click(object sender, EventArgs e)
        {
            bPdapos.Visible = false;
            isMenuOpened = false;
            lockMode = 1;
            setMyIconToCenter();
        }
        /// <summary>
        /// Moves the map by the offset that would bring the own icon to the centre (120,150), then
        /// clamps it and redraws the icons. Example: icon at (200,90) gives a shift of (-80,60).
        /// Near the map edges the clamp stops the shift, so the icon may not end centred.
        /// </summary>
        private void setMyIconToCenter()
        {

            int mbx = 120 - pStar.Location.X;
            int mby = 150 - pStar.Location.Y;
            mapbox.Location = new Point(mapbox.Location.X + mbx, mapbox.Location.Y + mby);
            pStar.Location = new Point(pStar.Location.X + mbx, pStar.Location.Y + mby);
            controlMapBorders();
            // The icon redraw below follows the same steps as in the click handler: hide on-screen
            // icons, then place and show those that now fall in the view.
            clearImagesInTheScreen();
            int q;
            for (q = 0; q < 30; q++)
            {
                if (!usersFlagMask[q])
                {
                    mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, flagLat[q], flagLon[q], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                    if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                    {
                        if (mapbox.Width < 850)
                            usersFlag[q].Size = new Size(10, 10);
                        else if (mapbox.Width < 1000 && mapbox.Width > 850)
                            usersFlag[q].Size = new Size(12, 12);
                        else if (mapbox.Width > 1000)
                            usersFlag[q].Size = new Size(15, 15);
                        usersFlag[q].Location = new Point(objectLocationX, objectLocationY);
                        usersFlag[q].Visible = true;
                    }
                }
            }
            int k;
            for (k = 0; k < buildingLat.Length; k++)
            {
                mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, buildingLat[k], buildingLon[k], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                {
                    if (mapbox.Width < 850)
                        buildingpic[k].Size = new Size(10, 10);
                    else if (mapbox.Width < 1000 && mapbox.Width > 850)
                        buildingpic[k].Size = new Size(12, 12);
                    else if (mapbox.Width > 1000)
                        buildingpic[k].Size = new Size(15, 15);
                    buildingpic[k].Location = new Point(objectLocationX, objectLocationY);
                    if (filterTypeArray[buildingType[k]] == 1)
                        buildingpic[k].Visible = true;
                    else
                        buildingpic[k].Visible = false;
                    Thread.Sleep(10);
                }
            }
            int i;
            for (i = 1; i < usersNumber; i++)
            {

                mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, users[i].userLat, users[i].userLong, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                {
                    if (mapbox.Width < 850)
                        userspicture[i].Size = new Size(10, 10);
                    else if (mapbox.Width < 1000 && mapbox.Width > 850)
                        userspicture[i].Size = new Size(12, 12);
                    else if (mapbox.Width > 1000)
                        userspicture[i].Size = new Size(15, 15);
                    userspicture[i].Location = new Point(objectLocationX, objectLocationY);
                    userslabel[i].Location = new Point(objectLocationX - 10, objectLocationY - 10);
                    userspicture[i].Visible = true;
                    userslabel[i].Visible = true;
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Shows the newest message with a reply choice. Yes opens Form2's message panel with the
        /// sender filled in. The message is then popped, and the icon stays only while messages
        /// remain. Map input is blocked during the dialog and one second after.
        /// </summary>
        private void messagePicture_Click(object sender, EventArgs e)
        {
            isTCPreadmode = true;
            if (MessageBox.Show(messageStack[messageNumber].messageText + "\nDo you want to reply", "Message from " + messageStack[messageNumber].messageOwner, MessageBoxButtons.YesNo, MessageBoxIcon.Information,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                form2.setMessageUsername(messageStack[messageNumber].messageOwner);
                form2.ShowMessagePanel();
                form2.Show();
            }
            if (messageNumber > 0)
                messageNumber--;
            if (messageNumber > 0)
                messagePicture.Visible = true;
            else
                messagePicture.Visible = false;
            Thread.Sleep(1000);
            isTCPreadmode = false;
        }
        private void messageSend_Click(object sender, EventArgs e)
        {
        }

        private void bLanguage_Click_1(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Dispatches a reply from tcplisten by its type character: l is a login reply, m a message
        /// and p team positions; others are ignored. Map input is allowed again afterwards.
        /// </summary>
        private void tcplisten_MessageHandle(string mes, char type)
        {
            switch (type)
            {
                case 'l':
                    //authenticate
                    authenticateUser(mes);
                    break;
                case 'm':
                    //message
                    getMessage(mes);
                    break;
                case 'p':
                    //position
                    getPosition(mes);
                    break;
                default:
                    break;

            }
            isTCPreadmode = false;
        }
        /// <summary>
        /// A reply starting with t means the login succeeded. The text after its first two
        /// characters holds '|'-separated records of id, name and type. At most 20 records are
        /// read, matching the number of member icons, and reading stops at the first bad record.
        /// Example: t:5,u1,1|7,u2,2 gives two members.
        /// </summary>
        public void authenticateUser(string mes)
        {
            if (mes.Length > 1 && mes.Substring(0, 1) == "t")
            {
                char[] layer1 = { '|' };
                char[] layer2 = { ',' };
                string[] parcala, parcala2;
                parcala = mes.Substring(2).Split(layer1);
                int count = Math.Min(parcala.Length, userspicture.Length);
                users = new userGroup[count];
                int valid = 0;
                for (int i = 0; i < count; i++)
                {
                    parcala2 = parcala[i].Split(layer2);
                    int id, type;
                    if (parcala2.Length < 3 || !int.TryParse(parcala2[0], out id) || !int.TryParse(parcala2[2], out type))
                        break;
                    users[i] = new userGroup(id, parcala2[1], type, 0, 0);
                    usersString += parcala2[1];
                    valid++;
                }
                // Only the leading run of good records counts; array entries after it are left
                // unset, and no loop goes past usersNumber.
                usersNumber = valid;

            }
            else
                MessageBox.Show("Incorrect Username or Password", "Error");

        }
        /// <summary>
        /// Takes a message as sender id, ';', text, and pushes it on messageStack. Only the part
        /// between the first and second ';' is kept as text. A bad reply is dropped. Once the stack
        /// is at 19, each new message overwrites slot 19.
        /// </summary>
        public void getMessage(string mes)
        {
            char[] layer1 = { ';' };
            string[] messagesplit;
            messagesplit = mes.Split(layer1);
            int senderId;
            if (messagesplit.Length < 2 || !int.TryParse(messagesplit[0], out senderId))
                return;
            gTextMessage = messagesplit[1];
            messageComeFrom = findUserName(senderId);
            if(messageNumber<19)
                messageNumber++;
            messageStack[messageNumber].messageOwner = messageComeFrom;
            messageStack[messageNumber].messageText = gTextMessage;
            messagePicture.Visible = true;
        }
        /// <summary>
        /// The first character is dropped, then each '|'-separated record of id, lat and lon moves
        /// the matching member's icon and label; bad records are skipped. Visibility is left
        /// unchanged, so an icon hidden by a redraw stays hidden until the next one.
        /// </summary>
        public void getPosition(string mes)
        {
            char[] layer1 = { '|' };
            char[] layer2 = { ',' };
            string[] parcala2;
            string[] temp;
            temp = mes.Substring(1).Split(layer1);
            foreach (String tempString in temp)
            {
                parcala2 = tempString.Split(layer2);
                int id, lat, lon;
                if (parcala2.Length < 3 || !int.TryParse(parcala2[0], out id) || !int.TryParse(parcala2[1], out lat) || !int.TryParse(parcala2[2], out lon))
                    continue;
                for (int i = 1; i < usersNumber; i++)
                {
                    if (users[i].userID == id)
                    {
                       users[i].userLat = lat;
                       users[i].userLong = lon;
                       userslabel[i].Text = users[i].username;
                       mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, users[i].userLat, users[i].userLong, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                       userspicture[i].Location = new Point(objectLocationX, objectLocationY);
                       userslabel[i].Location = new Point(objectLocationX - 10, objectLocationY - 10);
                       Thread.Sleep(10);
                    }
                }
            }
        }
        /// <summary>
        /// All member icons share this handler, so the clicked one is found by its location, and
        /// the first icon at that spot wins. Its index then picks the member whose name Form2's
        /// message panel is opened with.
        /// </summary>
        private void user_pic_Click(object sender, EventArgs e)
        {
            int stop = 0;
            for (stop = 0; stop < 20; stop++)
            {
                if (userspicture[stop].Location == ((PictureBox)sender).Location)
                {
                    break;
                }
            }
            form2.setMessageUsername(users[stop].username);
            form2.ShowMessagePanel();
            form2.Show();
        }

        /// <summary>
        /// Creates the 31 flag slots, all free, and one icon per building element in the XML. Each
        /// building element's children are read by position: type, then name, then coordinates,
        /// then info text, so the XML must keep that order. Icon positions use the map location
        /// current at load time.
        /// </summary>
        private void SetMap()
        {
            usersFlag = new PictureBox[31];
            usersFlagMask = new bool[31];
            flagLat = new int[31];
            flagLon = new int[31];
            flagInfo = new string[31];
            int h; 
            for (h = 0; h < 31; h++)
            {
                flagLat[h] = 0;
                flagLon[h] = 0;

                usersFlag[h] = new PictureBox();
                usersFlagMask[h] = false;
                usersFlag[h].Image = global::EvvaNia.Properties.Resources.flag;
                usersFlag[h].Size = new System.Drawing.Size(15, 15);
                // The earlier false is overwritten here; every slot starts free.
                usersFlagMask[h] = true;
                this.Controls.Add(usersFlag[h]);
                usersFlag[h].Click += new EventHandler(flagClicked);
            
            }
            XmlNodeList nodes = xmldoc.GetElementsByTagName("building");
            int number = nodes.Count;
            buildingpic = new PictureBox[number];
            buildingname = new string[number];
            buildinginfo = new string[number];
            buildingtypename = new string[number];
            buildingLat = new int[number];
            buildingLon = new int[number];
            buildingType = new int[number + 1];
            for (int a = 0; a < 20; a++)
                filterTypeArray[a] = 1;
            // Each type name maps to an icon and a type index from 0 to 17; Dormitory and
            // Residential share the home image but keep their own indexes.
            for (int i = 0; i < number; i++)
            {
                XmlNode currNode = nodes.Item(i);
                buildingpic[i] = new PictureBox();
                buildingpic[i].SizeMode = PictureBoxSizeMode.StretchImage;
                buildingpic[i].Size = new System.Drawing.Size(15, 15);
                currNode = currNode.FirstChild;
                XmlAttributeCollection attributes = currNode.Attributes;
                string typeCode = attributes.GetNamedItem("value").InnerText;
                if (typeCode == "Museum")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.museum;
                    buildingType[i] = 0;
                }
                else if (typeCode == "Bank")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.bank;
                    buildingType[i] = 1;
                }
                else if (typeCode == "Bus Stop")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.busstop;
                    buildingType[i] = 2;
                }
                else if (typeCode == "Cinema")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.cinema;
                    buildingType[i] = 3;
                }
                else if (typeCode == "Gas Station")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.gasstation;
                    buildingType[i] = 4;
                }
                else if (typeCode == "Library")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.library;
                    buildingType[i] = 5;
                }
                else if (typeCode == "Post Office")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.postoffice;
                    buildingType[i] = 6;
                }
                else if (typeCode == "Restaurant")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.restaurant;
                    buildingType[i] = 7;
                }
                else if (typeCode == "Theatre")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.theatre;
                    buildingType[i] = 8;
                }
                else if (typeCode == "Airport")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.airport;
                    buildingType[i] = 9;
                }
                else if (typeCode == "Social")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.social;
                    buildingType[i] = 10;
                }
                else if (typeCode == "Sports")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.sport;
                    buildingType[i] = 11;
                }
                else if (typeCode == "Academic")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.academic;
                    buildingType[i] = 12;
                }
                else if (typeCode == "Dormitory")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.home;
                    buildingType[i] = 13;
                }
                else if (typeCode == "Residential")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.home;
                    buildingType[i] = 14;
                }
                else if (typeCode == "Market")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.market;
                    buildingType[i] = 15;
                }
                else if (typeCode == "Education")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.education;
                    buildingType[i] = 16;
                }
                else if (typeCode == "Hospital")
                {
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.hospital;
                    buildingType[i] = 17;
                }
                else
                {
                    // Unknown types get the education image but type index 9. restoreMapIcon later
                    // gives index 9 the airport image.
                    buildingpic[i].Image = global::EvvaNia.Properties.Resources.education;
                    buildingType[i] = 9;
                }
                buildingtypename[i] = typeCode;
                currNode = currNode.NextSibling;
                attributes = currNode.Attributes;
                buildingname[i] = attributes.GetNamedItem("value").InnerText;
                currNode = currNode.NextSibling;
                attributes = currNode.Attributes;
                buildingLat[i] = Convert.ToInt32(attributes.GetNamedItem("latitude").InnerText);
                buildingLon[i] = Convert.ToInt32(attributes.GetNamedItem("longitude").InnerText);
                mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, buildingLat[i], buildingLon[i], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                buildingpic[i].Location = new Point(objectLocationX, objectLocationY);
                currNode = currNode.NextSibling;
                buildinginfo[i] = currNode.InnerText.Trim();
                buildingpic[i].Click += new EventHandler(buildings_clicked);
                this.Controls.Add(buildingpic[i]);
                buildingpic[i].BringToFront();
            }
            
        }
        /// <summary>
        /// All building icons share this handler, so the clicked one is found by matching its
        /// location. Its name, info and type fill the info popup. When the clicked icon is the
        /// starred search result, its normal image comes back before its details are shown.
        /// </summary>
        private void buildings_clicked(object sender, EventArgs e)
        {
            if (!isSearchedBuildingMarked)
            {
                int i = buildingpic.Length;
                for (int index = 0; index < i; index++)
                {
                    if (buildingpic[index].Location == ((PictureBox)sender).Location)
                    {
                        BuildingNameBox.Text = "Name : " + buildingname[index];
                        BuildingInfoBox.Text = buildinginfo[index];
                        BuildingTypeNameBox.Text = buildingtypename[index];
                        BuildingPopUp.BringToFront();
                        BuildingPopUp.Visible = true;
                        break;
                    }
                }
            }
            else
            {
                if (buildingpic[searchedBuilding].Location != ((PictureBox)sender).Location)
                {
                    int i = buildingpic.Length;
                    for (int index = 0; index < i; index++)
                    {
                        if (buildingpic[index].Location == ((PictureBox)sender).Location)
                        {
                            BuildingNameBox.Text = "Name : " + buildingname[index];
                            BuildingInfoBox.Text = buildinginfo[index];
                            BuildingTypeNameBox.Text = buildingtypename[index];
                            BuildingPopUp.BringToFront();
                            BuildingPopUp.Visible = true;
                            break;
                        }
                    }
                }
                else
                {
                    if (buildingpic[searchedBuilding].Location == ((PictureBox)sender).Location)
                        restoreMapIcon();
                    BuildingNameBox.Text = "Name : " + buildingname[searchedBuilding];
                    BuildingInfoBox.Text = buildinginfo[searchedBuilding];
                    BuildingTypeNameBox.Text = buildingtypename[searchedBuilding];
                    BuildingPopUp.BringToFront();
                    BuildingPopUp.Visible = true;
                }
            }
        }
        /// <summary>
        /// Gives the last searched building the image for its type again, mirroring the choices in
        /// SetMap; -1 means no building was found and nothing changes.
        /// </summary>
        private void restoreMapIcon()
        {
            if (searchedBuilding > -1)
            {
                int i2 = buildingType[searchedBuilding];
                if (i2 == 0)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.museum;
                else if (i2 == 1)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.bank;
                else if (i2 == 2)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.busstop;
                else if (i2 == 3)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.cinema;
                else if (i2 == 4)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.gasstation;
                else if (i2 == 5)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.library;
                else if (i2 == 6)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.postoffice;
                else if (i2 == 7)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.restaurant;
                else if (i2 == 8)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.theatre;
                else if (i2 == 9)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.airport;
                else if (i2 == 10)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.social;
                else if (i2 == 11)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.sport;
                else if (i2 == 12)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.academic;
                else if (i2 == 13)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.home;
                else if (i2 == 14)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.home;
                else if (i2 == 15)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.market;
                else if (i2 == 16)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.education;
                else if (i2 == 17)
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.hospital;
                else
                    buildingpic[searchedBuilding].Image = global::EvvaNia.Properties.Resources.airport;
            }
        }

        /// <summary>
        /// Finds the clicked flag among slots 0 to 29 by location. Its note goes into the popup,
        /// and its slot is remembered for clearButton_Click.
        /// </summary>
        private void flagClicked(object sender, EventArgs e)
        {
            for (int hedef = 0; hedef < 30; hedef++)
            {
                if (usersFlag[hedef].Location == ((PictureBox)sender).Location)
                {
                    clickedFlag = hedef;
                    flagMessage.Text = flagInfo[hedef];
                    messagePopUp.BringToFront();
                    messagePopUp.Visible = true;
                    break;
                }
            }
        }

        private void BuildingPopUp_Click(object sender, EventArgs e)
        {
            BuildingPopUp.Visible = false;
        }
        /// <summary>
        /// Maps a point from map coordinates to form pixels by linear scaling between the map
        /// corners and the picture box's on-screen edges. Negative offsets are made positive, so a
        /// point outside the corner range on the left folds back inside. The results are truncated
        /// into objectLocationX and objectLocationY.
        /// </summary>
        private void mapObjectLocationCalculater(double xMin, double yMin, double xMax, double yMax, double x, double y, double posx_upper, double posy_upper, double posx_bottom, double posy_bottom)
        {
            // Fraction across from left to right. Example: corners 100000 and 120000 with x 105000
            // give 0.25; a map at left -600 and 1040 wide then gives X = -600 + 260 = -340.
            double a = (x - xMin) / (xMax - xMin);
            // Fraction measured from the bottom value up, later turned into a distance from the
            // top. Example: top 150000, bottom 140000, y 147500 gives 0.75; with height 1160 and
            // top -500, Y = -500 + (1160 - 870) = -210.
            double b = (y - yMax) / (yMin - yMax);
            double diffX = (posx_bottom - posx_upper) * (a);
            if (diffX < 0)
                diffX = diffX * -1;
            double diffY;
            diffY = (posy_upper - posy_bottom) * (b);
            if (diffY < 0)
                diffY = diffY * -1;
            double diffYTotal;
            diffYTotal = (posy_upper - posy_bottom);
            if (diffYTotal < 0)
                diffYTotal = diffYTotal * -1;
            diffY = diffYTotal - diffY;
            objectLocationX = (int)(diffX + posx_upper);
            objectLocationY = (int)(diffY + posy_upper);
        }

        /// <summary>
        /// On release. In drag mode it places again the own icon, flags, buildings and members,
        /// which MouseDown hid. In zoom-in mode it zooms either to the dragged rectangle or, for a
        /// short drag or plain click, by 1.1 around the press point, then redraws every icon.
        /// </summary>
        private void pictureBox2_MouseUp(object sender, MouseEventArgs e)
        {
            if (!isTCPreadmode)
            {
                if (mouseMode == 0)
                {
                    mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, myGPSLocationX, myGPSLocationY, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                    pStar.Location = new Point(objectLocationX, objectLocationY);
                    int i;
                    for (i = 0; i < 30; i++)
                    {
                        if (!usersFlagMask[i])
                        {
                            mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, flagLat[i], flagLon[i], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                            if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                            {
                                if (mapbox.Width < 850)
                                    usersFlag[i].Size = new Size(10, 10);
                                else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                    usersFlag[i].Size = new Size(12, 12);
                                else if (mapbox.Width > 1000)
                                    usersFlag[i].Size = new Size(15, 15);
                                usersFlag[i].Location = new Point(objectLocationX, objectLocationY);
                                usersFlag[i].Visible = true;
                            }
                        }
                    }
                    int que;
                    for (que = 0; que < buildingLat.Length; que++)
                    {
                        mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, buildingLat[que], buildingLon[que], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                        if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                        {
                            // In this pass a filtered-out building keeps its old position and is
                            // only hidden.
                            if(filterTypeArray[buildingType[que]]==1)
                            {
                                buildingpic[que].Location = new Point(objectLocationX, objectLocationY);
                                buildingpic[que].Visible = true;
                            }
                            else
                                buildingpic[que].Visible = false;
                            if (mapbox.Width < 850)
                                buildingpic[que].Size = new Size(10, 10);
                            else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                buildingpic[que].Size = new Size(12, 12);
                            else if (mapbox.Width > 1000)
                                buildingpic[que].Size = new Size(15, 15);

                            Thread.Sleep(10);
                        }
                    }
                    for (i = 1; i < usersNumber; i++)
                    {

                        mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, users[i].userLat, users[i].userLong, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                        if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                        {
                            if (mapbox.Width < 850)
                                userspicture[i].Size = new Size(10, 10);
                            else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                userspicture[i].Size = new Size(12, 12);
                            else if (mapbox.Width > 1000)
                                userspicture[i].Size = new Size(15, 15);
                            userspicture[i].Location = new Point(objectLocationX, objectLocationY);
                            userslabel[i].Location = new Point(objectLocationX - 10, objectLocationY - 10);
                            userspicture[i].Visible = true;
                            userslabel[i].Visible = true;
                            Thread.Sleep(10);
                        }
                    }
                }
                else if (mouseMode == 1 && mouseZoomMode == 1)
                {
                    int differenceX = 0;
                    int differenceY = 0;
                    float ratioX = 0;
                    float ratioY = 0;
                    float last;
                    // End point in the same form coordinates as the start recorded in MouseDown.
                    g_mouseX_End = e.X + mapbox.Location.X;
                    g_mouseY_End = e.Y + mapbox.Location.Y;
                    g_mouseX_End_pixel_bazinda = e.X;
                    g_mouseY_End_pixel_bazinda = e.Y;
                    // Drag toward lower left. Of the four branches, this one, like the others,
                    // first trims the rectangle to the view's 240 by 270 shape using the smaller
                    // ratio. Example: a drag 100 left and 150 down gives ratios 0.42 and 0.56, so
                    // the height is cut to 100 × 270 / 240 = 112.
                    if (g_mouseX_End < g_mouseX_Start && g_mouseY_End > g_mouseY_Start)
                    {
                        differenceX = g_mouseX_Start - g_mouseX_End;
                        differenceY = g_mouseY_End - g_mouseY_Start;
                        ratioX = (float)(differenceX / 240.0);
                        ratioY = (float)(differenceY / 270.0);
                        if (ratioX < ratioY)
                            g_mouseY_End = (int)(g_mouseY_Start + ratioX * 270.0);
                        else
                            g_mouseX_End = (int)(g_mouseX_Start - ratioY * 240.0);

                        // Both sides must exceed 20 pixels, and again after trimming. If the
                        // trimmed side falls to 20 or less, nothing is zoomed.
                        if (differenceX > 20 && differenceY > 20)
                        {
                            differenceX = g_mouseX_Start - g_mouseX_End;
                            differenceY = g_mouseY_End - g_mouseY_Start;
                            if (differenceX > 20 && differenceY > 20)
                            {
                                // Scale factors that stretch the rectangle to 240 by 270; the map
                                // and the press offset inside it are scaled by them.
                                ratioX = (float)(240.0 / differenceX);
                                ratioY = (float)(270.0 / differenceY);
                                last = mapbox.Width * ratioX;
                                int width = (int)last;
                                last = mapbox.Height * ratioY;
                                int height = (int)last;
                                mapbox.Width = width;
                                mapbox.Height = height;
                                g_mouseX_Start_pixel_bazinda = (int)(g_mouseX_Start_pixel_bazinda * ratioX);
                                g_mouseY_Start_pixel_bazinda = (int)(g_mouseY_Start_pixel_bazinda * ratioY);
                                // Here the press point is the rectangle's top-right corner, so it
                                // is placed at the view's right edge and top. No border clamp
                                // follows this placement.
                                mapbox.Location = new Point(g_mouseX_Start_pixel_bazinda * -1 + 240, (g_mouseY_Start_pixel_bazinda * -1));
                            }
                        }
                        else
                        {
                            // Short drag: grow by 1.1 around the press point, which is moved
                            // toward the centre first. Example: map at (-600,-500), 1040 by 1160,
                            // press at (120,150) gives size 1144 by 1276 at (-660,-550). The step
                            // is skipped if the view would not stay covered.
                            int width = (int)(mapbox.Width * 1.1);
                            int height = (int)(mapbox.Height * 1.1);

                            int mbx2 = (int)(1.1 * (mapbox.Location.X + (120 - g_mouseX_Start)));
                            int mby2 = (int)(1.1 * (mapbox.Location.Y + (150 - g_mouseY_Start)));

                            if (mbx2 + width > 240 && mbx2 < 0 && mby2 + height > 292 && mby2 < 0)
                            {
                                mapbox.Width = width;
                                mapbox.Height = height;
                                mapbox.Location = new Point(mbx2, mby2);
                                controlMapBorders();
                            }
                        }
                    }
                    else if (g_mouseX_End > g_mouseX_Start && g_mouseY_End < g_mouseY_Start)
                    {
                        differenceX = g_mouseX_End - g_mouseX_Start;
                        differenceY = g_mouseY_Start - g_mouseY_End;
                        ratioX = (float)(differenceX / 240.0);
                        ratioY = (float)(differenceY / 270.0);
                        if (ratioX < ratioY)
                            g_mouseY_End = (int)(g_mouseY_Start - ratioX * 270.0);
                        else
                            g_mouseX_End = (int)(g_mouseX_Start + ratioY * 240.0);

                        if (differenceX > 20 && differenceY > 20)
                        {
                            differenceX = g_mouseX_End - g_mouseX_Start;
                            differenceY = g_mouseY_Start - g_mouseY_End;
                            if (differenceX > 20 && differenceY > 20)
                            {
                                ratioX = (float)(240.0 / differenceX);
                                ratioY = (float)(270.0 / differenceY);
                                last = mapbox.Width * ratioX;
                                int width = (int)last;
                                last = mapbox.Height * ratioY;
                                int height = (int)last;
                                mapbox.Width = width;
                                mapbox.Height = height;
                                g_mouseX_Start_pixel_bazinda = (int)(g_mouseX_Start_pixel_bazinda * ratioX);
                                g_mouseY_Start_pixel_bazinda = (int)(g_mouseY_Start_pixel_bazinda * ratioY);
                                // The press point lands at the left edge and at y 270.
                                mapbox.Location = new Point(g_mouseX_Start_pixel_bazinda * -1, g_mouseY_Start_pixel_bazinda * -1 + 270);
                            }
                        }
                        else
                        {
                            int width = (int)(mapbox.Width * 1.1);
                            int height = (int)(mapbox.Height * 1.1);

                            int mbx2 = (int)(1.1 * (mapbox.Location.X + (120 - g_mouseX_Start)));
                            int mby2 = (int)(1.1 * (mapbox.Location.Y + (150 - g_mouseY_Start)));

                            if (mbx2 + width > 240 && mbx2 < 0 && mby2 + height > 292 && mby2 < 0)
                            {
                                mapbox.Width = width;
                                mapbox.Height = height;
                                mapbox.Location = new Point(mbx2, mby2);
                                controlMapBorders();
                            }
                        }
                    }
                    else if (g_mouseX_End < g_mouseX_Start && g_mouseY_End < g_mouseY_Start)
                    {
                        differenceX = g_mouseX_Start - g_mouseX_End;
                        differenceY = g_mouseY_Start - g_mouseY_End;
                        ratioX = (float)(differenceX / 240.0);
                        ratioY = (float)(differenceY / 270.0);
                        if (ratioX < ratioY)
                            g_mouseY_End = (int)(g_mouseY_Start - ratioX * 270.0);
                        else
                            g_mouseX_End = (int)(g_mouseX_Start - ratioY * 240.0);

                        if (differenceX > 20 && differenceY > 20)
                        {
                            differenceX = g_mouseX_Start - g_mouseX_End;
                            differenceY = g_mouseY_Start - g_mouseY_End;
                            if (differenceX > 20 && differenceY > 20)
                            {
                                ratioX = (float)(240.0 / differenceX);
                                ratioY = (float)(270.0 / differenceY);
                                last = mapbox.Width * ratioX;
                                int width = (int)last;
                                last = mapbox.Height * ratioY;
                                int height = (int)last;
                                mapbox.Width = width;
                                mapbox.Height = height;
                                g_mouseX_Start_pixel_bazinda = (int)(g_mouseX_Start_pixel_bazinda * ratioX);
                                g_mouseY_Start_pixel_bazinda = (int)(g_mouseY_Start_pixel_bazinda * ratioY);
                                mapbox.Location = new Point((g_mouseX_Start_pixel_bazinda * -1) + 240, (g_mouseY_Start_pixel_bazinda * -1) + 270);
                            }
                        }
                        else
                        {
                            int width = (int)(mapbox.Width * 1.1);
                            int height = (int)(mapbox.Height * 1.1);

                            int mbx2 = (int)(1.1 * (mapbox.Location.X + (120 - g_mouseX_Start)));
                            int mby2 = (int)(1.1 * (mapbox.Location.Y + (150 - g_mouseY_Start)));

                            if (mbx2 + width > 240 && mbx2 < 0 && mby2 + height > 292 && mby2 < 0)
                            {
                                mapbox.Width = width;
                                mapbox.Height = height;
                                mapbox.Location = new Point(mbx2, mby2);
                                controlMapBorders();
                            }
                        }
                    }
                    else
                    {
                        differenceX = g_mouseX_End - g_mouseX_Start;
                        differenceY = g_mouseY_End - g_mouseY_Start;
                        ratioX = (float)(differenceX / 240.0);
                        ratioY = (float)(differenceY / 270.0);
                        if (ratioX < ratioY)
                            g_mouseY_End = (int)(g_mouseY_Start + ratioX * 270.0);
                        else
                            g_mouseX_End = (int)(g_mouseX_Start + ratioY * 240.0);
                        if (differenceX > 20 && differenceY > 20)
                        {
                            differenceX = g_mouseX_End - g_mouseX_Start;
                            differenceY = g_mouseY_End - g_mouseY_Start;
                            if (differenceX > 20 && differenceY > 20)
                            {
                                ratioX = (float)(240.0 / differenceX);
                                ratioY = (float)(270.0 / differenceY);
                                last = mapbox.Width * ratioX;
                                int width = (int)last;
                                last = mapbox.Height * ratioY;
                                int height = (int)last;
                                mapbox.Width = width;
                                mapbox.Height = height;
                                g_mouseX_Start_pixel_bazinda = (int)(g_mouseX_Start_pixel_bazinda * ratioX);
                                g_mouseY_Start_pixel_bazinda = (int)(g_mouseY_Start_pixel_bazinda * ratioY);
                                // The press point is the top-left corner and lands at the view's
                                // origin.
                                mapbox.Location = new Point(g_mouseX_Start_pixel_bazinda * -1, (g_mouseY_Start_pixel_bazinda * -1));
                            }
                        }
                        else
                        {
                            int width = (int)(mapbox.Width * 1.1);
                            int height = (int)(mapbox.Height * 1.1);

                            int mbx2 = (int)(1.1 * (mapbox.Location.X + (120 - g_mouseX_Start)));
                            int mby2 = (int)(1.1 * (mapbox.Location.Y + (150 - g_mouseY_Start)));

                            if (mbx2 + width > 240 && mbx2 < 0 && mby2 + height > 292 && mby2 < 0)
                            {
                                mapbox.Width = width;
                                mapbox.Height = height;
                                mapbox.Location = new Point(mbx2, mby2);
                                controlMapBorders();
                            }
                        }
                    }
                    // After any zoom, the own icon and all other icons are resized by the same
                    // width steps and placed again.
                    mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, myGPSLocationX, myGPSLocationY, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                    if (mapbox.Width < 850)
                        pStar.Size = new Size(10, 10);
                    else if (mapbox.Width < 1000 && mapbox.Width > 850)
                        pStar.Size = new Size(12, 12);
                    else if (mapbox.Width > 1000)
                        pStar.Size = new Size(15, 15);
                    pStar.Location = new Point(objectLocationX, objectLocationY);
                    clearImagesInTheScreen();
                    int q;
                    for (q = 0; q < 30; q++)
                    {
                        if (!usersFlagMask[q])
                        {
                            mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, flagLat[q], flagLon[q], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                            if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                            {
                                if (mapbox.Width < 850)
                                    usersFlag[q].Size = new Size(10, 10);
                                else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                    usersFlag[q].Size = new Size(12, 12);
                                else if (mapbox.Width > 1000)
                                    usersFlag[q].Size = new Size(15, 15);
                                usersFlag[q].Location = new Point(objectLocationX, objectLocationY);
                                usersFlag[q].Visible = true;
                            }
                        }
                    }
                    int k2;
                    for (k2 = 0; k2 < buildingLat.Length; k2++)
                    {
                        mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, buildingLat[k2], buildingLon[k2], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                        if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                        {
                            if (mapbox.Width < 850)
                                buildingpic[k2].Size = new Size(10, 10);
                            else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                buildingpic[k2].Size = new Size(12, 12);
                            else if (mapbox.Width > 1000)
                                buildingpic[k2].Size = new Size(15, 15);
                            if (filterTypeArray[buildingType[k2]] == 1)
                            {
                                buildingpic[k2].Location = new Point(objectLocationX, objectLocationY);
                                buildingpic[k2].Visible = true;
                            }
                            else
                                buildingpic[k2].Visible = false;
              
                            Thread.Sleep(10);
                        }
                    }
                    int i;
                    for (i = 1; i < usersNumber; i++)
                    {

                        mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, users[i].userLat, users[i].userLong, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                        if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                        {
                            if (mapbox.Width < 850)
                                userspicture[i].Size = new Size(10, 10);
                            else if (mapbox.Width < 1000 && mapbox.Width > 850)
                                userspicture[i].Size = new Size(12, 12);
                            else if (mapbox.Width > 1000)
                                userspicture[i].Size = new Size(15, 15);
                            userspicture[i].Location = new Point(objectLocationX, objectLocationY);
                            userslabel[i].Location = new Point(objectLocationX - 10, objectLocationY - 10);
                            userspicture[i].Visible = true;
                            userslabel[i].Visible = true;
                            Thread.Sleep(10);
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Records where a press starts. In drag mode it hides the on-screen icons so they need not
        /// follow the map during the drag. In zoom-in mode it stores the start in form and mapbox
        /// coordinates, and in flag mode the mapbox offset that Click then converts.
        /// </summary>
        private void pictureBox2_MouseDown(object sender, MouseEventArgs e)
        {
            if (!isTCPreadmode)
            {
                if (mouseMode == 0)
                    clearImagesInTheScreen();
                else if (mouseMode == 1 && mouseZoomMode == 1)
                {
                    g_mouseX_Start = e.X + mapbox.Location.X;
                    g_mouseX_Start_pixel_bazinda = e.X;
                    g_mouseY_Start = e.Y + mapbox.Location.Y;
                    g_mouseY_Start_pixel_bazinda = e.Y;
                }
                else if (mouseMode == 2)
                {
                    g_mouseX_Start_pixel_bazinda = e.X;
                    g_mouseY_Start_pixel_bazinda = e.Y;
                }
            }
        }
        /// <summary>
        /// Hides building, member and flag icons whose location lies strictly inside a band 20
        /// pixels larger than the view at top and left; icons further out, such as members parked
        /// at (-50,-50), are left as they are.
        /// </summary>
        private void clearImagesInTheScreen()
        {
            int p;
            for (p = 0; p < buildingLat.Length; p++)
            {
                if (buildingpic[p].Location.X > -20)
                    if (buildingpic[p].Location.X < 240)
                        if (buildingpic[p].Location.Y > -20)
                            if (buildingpic[p].Location.Y < 292)
                                buildingpic[p].Visible = false;
            }
            for (p = 0; p < usersNumber; p++)
            {
                if (userspicture[p].Location.X > -20)
                    if (userspicture[p].Location.X < 240)
                        if (userspicture[p].Location.Y > -20)
                            if (userspicture[p].Location.Y < 292)
                            {
                                userspicture[p].Visible = false;
                                userslabel[p].Visible = false;
                            }
            }
            for (p = 0; p < 30; p++)
            {
                if (usersFlag[p].Location.X > -20)
                    if (usersFlag[p].Location.X < 240)
                        if (usersFlag[p].Location.Y > -20)
                            if (usersFlag[p].Location.Y < 292)
                                usersFlag[p].Visible = false;
            }

        }
        /// <summary>
        /// Sets every building icon's visibility from its type's filter entry, wherever the icon
        /// is; unlike the redraw passes it does not check the view.
        /// </summary>
        private void applyFilter()
        {
            for (int i = 0; i < buildingLat.Length; i++)
            {
                if (filterTypeArray[buildingType[i]] == 1)
                    buildingpic[i].Visible = true;
                else
                    buildingpic[i].Visible = false;
            }
        }
        /// <summary>
        /// Returns the first building whose name equals the text exactly, with case, after making
        /// its type visible; returns -1 when none matches.
        /// </summary>
        private int searchBuilding(string text)
        {
            for (int i = 0; i < buildingLat.Length; i++)
            {
                if (buildingname[i] == text)
                {
                    filterTypeArray[buildingType[i]] = 1;
                    applyFilter();
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Returns the building of the given type with the smallest squared distance to the given
        /// point, or -1. The starting minimum of 9999999 means a building is chosen only if its
        /// squared distance is below that. Example: offsets 1000 and 2000 give 5,000,000, which
        /// qualifies.
        /// </summary>
        private int searchNearestBuilding(int type, int gpsLat, int gpsLon)
        {
            uint minsofar = 9999999;
            int minIndex = -1;
            int diffX=0, diffY=0;
            uint diffLength=0;
            for (int i = 0; i < buildingLat.Length; i++)
            {
                if (buildingType[i]==type)
                {
                    diffX = buildingLat[i] - gpsLat;
                    diffY = buildingLon[i] - gpsLon;
                    diffLength = Convert.ToUInt32(diffX * diffX) + Convert.ToUInt32(diffY * diffY);
                    if (diffLength < minsofar)
                    {
                        minIndex = i;
                        minsofar = diffLength;
                    }
                }
            }
            return minIndex;
        }
        /// <summary>
        /// Moves the map so the given building sits at the view centre (120,150), clamps the map
        /// and redraws all icons. It also closes the lock popup without turning lock mode on.
        /// </summary>
        private void centerBuilding(int foundIndex)
        {
            bPdapos.Visible = false;
            isMenuOpened = false;
            mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, buildingLat[foundIndex], buildingLon[foundIndex], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
            buildingpic[foundIndex].Location = new Point(objectLocationX, objectLocationY);
            int mbx = 120 - buildingpic[foundIndex].Location.X;
            int mby = 150 - buildingpic[foundIndex].Location.Y;
            mapbox.Location = new Point(mapbox.Location.X + mbx, mapbox.Location.Y + mby);
            controlMapBorders();
            clearImagesInTheScreen();
            int q;
            for (q = 0; q < 30; q++)
            {
                if (!usersFlagMask[q])
                {
                    mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, flagLat[q], flagLon[q], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                    if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                    {
                        if (mapbox.Width < 850)
                            usersFlag[q].Size = new Size(10, 10);
                        else if (mapbox.Width < 1000 && mapbox.Width > 850)
                            usersFlag[q].Size = new Size(12, 12);
                        else if (mapbox.Width > 1000)
                            usersFlag[q].Size = new Size(15, 15);
                        usersFlag[q].Location = new Point(objectLocationX, objectLocationY);
                        usersFlag[q].Visible = true;
                    }
                }
            }
            int k;
            for (k = 0; k < buildingLat.Length; k++)
            {
                mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, buildingLat[k], buildingLon[k], mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                {
                    if (mapbox.Width < 850)
                        buildingpic[k].Size = new Size(10, 10);
                    else if (mapbox.Width < 1000 && mapbox.Width > 850)
                        buildingpic[k].Size = new Size(12, 12);
                    else if (mapbox.Width > 1000)
                        buildingpic[k].Size = new Size(15, 15);
                    buildingpic[k].Location = new Point(objectLocationX, objectLocationY);
                    if (filterTypeArray[buildingType[k]] == 1)
                        buildingpic[k].Visible = true;
                    else
                        buildingpic[k].Visible = false;
                    Thread.Sleep(10);
                }
            }
            int i;
            for (i = 1; i < usersNumber; i++)
            {

                mapObjectLocationCalculater(mapLeftUpPointX, mapLeftUpPointY, mapRightDownPointX, mapRightDownPointY, users[i].userLat, users[i].userLong, mapbox.Location.X, mapbox.Location.Y, mapbox.Location.X + mapbox.Width, mapbox.Location.Y + mapbox.Height);
                if (objectLocationX > -10 && objectLocationX < 240 && objectLocationY > -10 && objectLocationY < 292)
                {
                    if (mapbox.Width < 850)
                        userspicture[i].Size = new Size(10, 10);
                    else if (mapbox.Width < 1000 && mapbox.Width > 850)
                        userspicture[i].Size = new Size(12, 12);
                    else if (mapbox.Width > 1000)
                        userspicture[i].Size = new Size(15, 15);
                    userspicture[i].Location = new Point(objectLocationX, objectLocationY);
                    userslabel[i].Location = new Point(objectLocationX - 10, objectLocationY - 10);
                    userspicture[i].Visible = true;
                    userslabel[i].Visible = true;
                    Thread.Sleep(10);
                }
            }
        }
        /// <summary>
        /// Runs a search and records the result in searchedBuilding even when it is -1. A found
        /// building is centred and then given the star image, which settingsbutton_Click and
        /// buildings_clicked replace later.
        /// </summary>
        private void identifyAndGetCenterBuilding(string text)
        {
            int stop = searchBuilding(text);
            searchedBuilding = stop;
            if (stop > -1)
            {
                isSearchedBuildingMarked = true;
                centerBuilding(stop);
                buildingpic[stop].Image = global::EvvaNia.Properties.Resources.star;
            }
            else
            {
                isSearchedBuildingMarked = false;
                MessageBox.Show("Building is not identified", "Search Info:");
            }
        }

        /// <summary>
        /// Switches map clicks to flag placement and ends lock mode.
        /// </summary>
        private void bMark_Click(object sender, EventArgs e)
        {
            mouseMode = 2;
            lockMode = 0;
        }

        private void messagePopUp_Click(object sender, EventArgs e)
        {
            messagePopUp.Visible = false;
        }

        /// <summary>
        /// Frees the flag slot whose popup is open. The mask makes redraws skip it and lets the
        /// next placement reuse it.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            usersFlagMask[clickedFlag] = true;
            usersFlag[clickedFlag].Visible = false;
            messagePopUp.Visible = false;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            messagePopUp.Visible = false;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            BuildingPopUp.Visible = false;
        }

        /// <summary>
        /// Maps a type name to the index used in filterTypeArray by exact string match; a name that
        /// matches none returns 0.
        /// </summary>
        private int findType(string name)
        {
            if (name == "Museum")
                return 0;
            else if (name == "Bank")
                return 1;
            else if (name == "Bus Stop")
                return 2;
            else if (name == "Cinema")
                return 3;
            else if (name == "Gas Station")
                return 4;
            else if (name == "Library")
                return 5;
            else if (name == "Post Ofice")
                return 6;
            else if (name == "Restaurant")
                return 7;
            else if (name == "Theatre")
                return 8;
            else if (name == "Airport")
                return 9;
            else if (name == "Social")
                return 10;
            else if (name == "Sports")
                return 11;
            else if (name == "Acedemic")
                return 12;
            else if (name == "Dormitory")
                return 13;
            else if (name == "Residental")
                return 14;
            else if (name == "Market")
                return 15;
            else if (name == "Education")
                return 16;
            else if (name == "Hospital")
                return 17;
            else
                return 0;
        }

        /// <summary>
        /// Opens Form2's nearest-building panel; the choice comes back through PassNearest.
        /// </summary>
        private void bPath_Click(object sender, EventArgs e)
        {
            form2.Show();
            form2.showNearestPanel();
        }
        /// <summary>
        /// Raises the popups first and then the toolbar and buttons, so the buttons end on top. The
        /// message icon is raised last, above all of them.
        /// </summary>
        private void setMapPanelToFront()
        {
            currencyPopup.BringToFront();
            weatherpopup.BringToFront();
            toolbar.BringToFront();
            bCurrency.BringToFront();
            pEmergency.BringToFront();
            bPath.BringToFront();
            bZoomin.BringToFront();
            bZoomout.BringToFront();
            bExplore.BringToFront();
            bPdapos.BringToFront();
            bMark.BringToFront();
            weatherbox.BringToFront();
            settingsbutton.BringToFront();
            messagePicture.BringToFront();
        }
        /// <summary>
        /// Form2 callback that shuts the client down. It stops the GPS source and the two loops,
        /// waits 50 ms, then disposes the form, and Dispose runs the network teardown.
        /// </summary>
        private void CloseSystem(object sender)
        {
            gpsDataHandler.alive = false;
            systemon = false;
            Thread.Sleep(50);
            Dispose();
        }
    }
    }
