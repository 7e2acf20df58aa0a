/*
 * Builds one Windows Forms dialog that configures and live-monitors an analog-output I/O module
 * reached through a CIO object, and shapes itself to the module ID read from gIO.module. The
 * constructor calls ConfigID, which removes the tab pages a model lacks, creates the per-function
 * controls (AO, AI, DI, DO, watchdog, alarms, DIP switch) and fills the format and type-code
 * combos; Load then selects combo entries from gIO.FF and gIO.TT. The first Activated event starts
 * RunMonitor, a polling loop on the UI thread that refreshes every created control and pumps
 * messages with Application.DoEvents until runFlag is cleared. Combo handlers turn selections into
 * bits of the module format byte through ConfigCtrl.SetFFBit, and btnSetting_Click sends the
 * result to the module. EventCenter events feed the event list, status bar and message boxes while
 * the form is active.
 */
namespace LANNOTRA
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// The activated and frmActivated flags gate the combo handlers, so index changes made while
    /// the form is being built or loaded don't write configuration bits; runFlag decides how long
    /// the monitor loop keeps running.
    /// </summary>
    public class UI_AO : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.TabPage tbEvent;
        private System.Windows.Forms.ListBox lstEvent;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.TabPage tbWDT;
        private System.Windows.Forms.TabPage tbAO;
        private System.Windows.Forms.TabPage tbConfiguration;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.Label lbAddress;
        private System.Windows.Forms.TabControl tabAO;
        private System.Windows.Forms.Label lbDataFormat;
        private System.Windows.Forms.ComboBox cboDataFormat;
        private System.Windows.Forms.Label lbSlewRate;
        private System.Windows.Forms.ComboBox cboSlewRate;
        private System.Windows.Forms.Label lbTypeCode;
        private System.Windows.Forms.ComboBox cboTypeCode;
        private System.Windows.Forms.CheckBox ckLogOption;
        private System.Windows.Forms.Button btnSaveEvent;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.TabPage tbAbout;
        private System.Windows.Forms.ListBox lstAbout;
        private System.Windows.Forms.TabPage tbAI;
        private System.Windows.Forms.TabPage tbAlarm;
        private System.Windows.Forms.TabPage tbDO;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.TabPage tbDI;
        private System.Windows.Forms.Label lbFastMode;
        private System.Windows.Forms.ComboBox cboFastMode;
        private System.Windows.Forms.Label lbBit3;
        private System.Windows.Forms.Label lbBit2;
        private System.Windows.Forms.Label lbBit1;
        private System.Windows.Forms.Label lbBit0;
        /// <summary>
        /// The controls from ao to iniCtrl are created only by ConfigID, and only for the models
        /// that use them; the rest stay null. Most later uses are guarded by a has... flag, an ID
        /// test or a null check. ao and ioConfig are created in every ID branch of ConfigID, and
        /// later code uses them without a check.
        /// </summary>
        private AOCtrl ao;
        private DICntCtrl diCnt;
        private DICtrl di;
        private DILatchCtrl diLatch;
        private AICtrl ai;
        private DOCtrl dout;
        private ConfigCtrl ioConfig;
        private WDTCtrl wdt;
        private MultiAIAlarmCtrl aiAlarm;
        private MultiDOAlarmCtrl alarmDO;
        private aiAlarmCtrl simpleAIAlrm;
        private DOAlarmCtrl simpleDOAlrm;
        private iniComment iniCtrl;

        /// <summary>
        /// Shared connection and module state. The form reads ID, firmware, channel counts, FF and
        /// TT from it. It writes FF in the DIP-switch hardware path and in the remote data-format
        /// handler.
        /// </summary>
        private CIO gIO;

        /// <summary>
        /// Both receive the type code and format returned by ioConfig.GetConfig right after each
        /// ConfigCtrl is constructed.
        /// </summary>
        private byte useTT;
        private byte useFF;
        /// <summary>
        /// These presence flags are set per model in ConfigID. RunMonitor and LoadVer read them to
        /// decide which optional controls to update or list.
        /// </summary>
        private bool hasDILatch;
        private bool hasWDT;
        private bool hasCnt;
        private bool hasAI;
        private bool hasDI;
        private bool hasDO;
        private bool hasFastMode;
        /// <summary>
        /// True means type codes are chosen per channel inside AOCtrl and cboTypeCode is ignored.
        /// False means one module-wide type code taken from cboTypeCode, which is stored in
        /// useAoChannelTypeCode[0].
        /// </summary>
        private bool multiTypeCode;
        /// <summary>
        /// Holds the low two bits of gIO.FF (0 to 3). LoadConfig refreshes it, and so does the
        /// DIP-switch path of RunMonitor.
        /// </summary>
        private short useDataFormat;
        /// <summary>
        /// Both this flag and activated must be true before the combo handlers act. Closing clears
        /// this one first.
        /// </summary>
        private bool frmActivated;
        private bool activated;
        /// <summary>
        /// Keeps RunMonitor looping. Clearing it ends the loop after the pass in progress.
        /// </summary>
        private bool runFlag;
        private bool OfflineFlag;
        /// <summary>
        /// These support flags are passed to the ConfigCtrl constructor, so each ConfigID branch
        /// must give them their final values before ioConfig is created.
        /// </summary>
        private bool supportParity;
        private bool supportDelay;
        private bool supportModbusEngineer;
        private bool supportSafeValue;
        private bool supportModuleTypeCode;
        private byte useSlewRate;
        public string assemName = string.Empty;
        public string assemVer = string.Empty;
        /// <summary>
        /// These 256-entry buffers are only defaults. ConfigID replaces the support arrays with
        /// arrays sized per model. RunMonitor replaces the use arrays with whatever ao.UpdateAO and
        /// ai.UpdateAI return.
        /// </summary>
        private byte[] useAoChannelTypeCode = new byte[256];
        private byte[] supportAoChannelTypeCode = new byte[256];
        private byte[] useAiChannelTypeCode = new byte[256];
        private byte[] supportAiChannelTypeCode = new byte[256];
        /// <summary>
        /// Created only for LC221 under protocol below 1 and for Z2024, ZT-2024, Z2026 and ZT-2026.
        /// hasDipSW makes RunMonitor read it on every pass.
        /// </summary>
        private dipSwCtrl dipSW;
        private bool hasDipSW;
        /// <summary>
        /// These are the outputs of dipSW.UpdateDipSwich: the switch address, whether configuration
        /// comes from the switches, the switch format (1 leads to FF 2) and the switch type code.
        /// </summary>
        private int hardwareAddress;
        private bool hardwareConfig;
        private int hardwareFormat;
        private int hardwareTypeCode;
        /// <summary>
        /// Receives the raw switch states from UpdateDipSwich. For LC221, entries 0 to 3 drive the
        /// four bit labels, and an entry counts as on when it equals 1.
        /// </summary>
        private byte[] dipArray = new byte[16];
        /// <summary>
        /// For Z and LC models, RunMonitor derives hardwareConfig as the negation of this flag.
        /// preSoftwareFlag keeps the previous value so that a toggle is reported as a switch
        /// change.
        /// </summary>
        private bool enableSoftwareConfig;
        private bool preSoftwareFlag;
        private string savePath = string.Empty;

        /// <summary>
        /// Maps the designer labels lbBit0 to lbBit3 by index. Only the LC221 protocol-below-1
        /// branch fills it, so on other models its entries stay null.
        /// </summary>
        private Label[] lbBit = new Label[4];

        /// <summary>
        /// Only the designer's components container is disposed here. Controls still in the form
        /// tree are disposed through the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout with nine tab pages in the order Configuration, AO, AI, AI
        /// Alarm, DO/Alarm Status, DI, Host WDT, Event Log, About. ConfigID depends on this order
        /// because it removes and addresses pages by index. This method also wires the combo and
        /// button handlers and the Load, Activated and Closing events.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UI_AO));
            this.btnExit = new System.Windows.Forms.Button();
            this.tbEvent = new System.Windows.Forms.TabPage();
            this.ckLogOption = new System.Windows.Forms.CheckBox();
            this.btnSaveEvent = new System.Windows.Forms.Button();
            this.lstEvent = new System.Windows.Forms.ListBox();
            this.btnClear = new System.Windows.Forms.Button();
            this.tbWDT = new System.Windows.Forms.TabPage();
            this.tbAO = new System.Windows.Forms.TabPage();
            this.tbConfiguration = new System.Windows.Forms.TabPage();
            this.lbBit3 = new System.Windows.Forms.Label();
            this.lbBit2 = new System.Windows.Forms.Label();
            this.lbBit1 = new System.Windows.Forms.Label();
            this.lbBit0 = new System.Windows.Forms.Label();
            this.lbFastMode = new System.Windows.Forms.Label();
            this.cboFastMode = new System.Windows.Forms.ComboBox();
            this.lbDataFormat = new System.Windows.Forms.Label();
            this.cboDataFormat = new System.Windows.Forms.ComboBox();
            this.lbSlewRate = new System.Windows.Forms.Label();
            this.cboSlewRate = new System.Windows.Forms.ComboBox();
            this.lbTypeCode = new System.Windows.Forms.Label();
            this.cboTypeCode = new System.Windows.Forms.ComboBox();
            this.btnSetting = new System.Windows.Forms.Button();
            this.lbAddress = new System.Windows.Forms.Label();
            this.tabAO = new System.Windows.Forms.TabControl();
            this.tbAI = new System.Windows.Forms.TabPage();
            this.tbAlarm = new System.Windows.Forms.TabPage();
            this.tbDO = new System.Windows.Forms.TabPage();
            this.tbDI = new System.Windows.Forms.TabPage();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.lstAbout = new System.Windows.Forms.ListBox();
            this.imgList = new System.Windows.Forms.ImageList();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.tbEvent.SuspendLayout();
            this.tbConfiguration.SuspendLayout();
            this.tabAO.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(2, 387);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(74, 24);
            this.btnExit.TabIndex = 50;
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // tbEvent
            // 
            this.tbEvent.Controls.Add(this.ckLogOption);
            this.tbEvent.Controls.Add(this.btnSaveEvent);
            this.tbEvent.Controls.Add(this.lstEvent);
            this.tbEvent.Controls.Add(this.btnClear);
            this.tbEvent.Location = new System.Drawing.Point(4, 25);
            this.tbEvent.Name = "tbEvent";
            this.tbEvent.Size = new System.Drawing.Size(737, 317);
            this.tbEvent.Text = "Event Log";
            // 
            // ckLogOption
            // 
            this.ckLogOption.Location = new System.Drawing.Point(321, 286);
            this.ckLogOption.Name = "ckLogOption";
            this.ckLogOption.Size = new System.Drawing.Size(147, 15);
            this.ckLogOption.TabIndex = 114;
            this.ckLogOption.Text = "Log All Commands";
            // 
            // btnSaveEvent
            // 
            this.btnSaveEvent.Location = new System.Drawing.Point(20, 282);
            this.btnSaveEvent.Name = "btnSaveEvent";
            this.btnSaveEvent.Size = new System.Drawing.Size(177, 23);
            this.btnSaveEvent.TabIndex = 113;
            this.btnSaveEvent.Text = "Save to path\\log_report\\";
            this.btnSaveEvent.Click += new System.EventHandler(this.btnSaveEvent_Click);
            // 
            // lstEvent
            // 
            this.lstEvent.Location = new System.Drawing.Point(3, 3);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(731, 274);
            this.lstEvent.TabIndex = 109;
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(203, 282);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(102, 23);
            this.btnClear.TabIndex = 107;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // tbWDT
            // 
            this.tbWDT.Location = new System.Drawing.Point(4, 25);
            this.tbWDT.Name = "tbWDT";
            this.tbWDT.Size = new System.Drawing.Size(737, 317);
            this.tbWDT.Text = "Host WDT";
            // 
            // tbAO
            // 
            this.tbAO.Location = new System.Drawing.Point(4, 25);
            this.tbAO.Name = "tbAO";
            this.tbAO.Size = new System.Drawing.Size(737, 317);
            this.tbAO.Text = "AO";
            // 
            // tbConfiguration
            // 
            this.tbConfiguration.Controls.Add(this.lbBit3);
            this.tbConfiguration.Controls.Add(this.lbBit2);
            this.tbConfiguration.Controls.Add(this.lbBit1);
            this.tbConfiguration.Controls.Add(this.lbBit0);
            this.tbConfiguration.Controls.Add(this.lbFastMode);
            this.tbConfiguration.Controls.Add(this.cboFastMode);
            this.tbConfiguration.Controls.Add(this.lbDataFormat);
            this.tbConfiguration.Controls.Add(this.cboDataFormat);
            this.tbConfiguration.Controls.Add(this.lbSlewRate);
            this.tbConfiguration.Controls.Add(this.cboSlewRate);
            this.tbConfiguration.Controls.Add(this.lbTypeCode);
            this.tbConfiguration.Controls.Add(this.cboTypeCode);
            this.tbConfiguration.Controls.Add(this.btnSetting);
            this.tbConfiguration.Location = new System.Drawing.Point(4, 25);
            this.tbConfiguration.Name = "tbConfiguration";
            this.tbConfiguration.Size = new System.Drawing.Size(737, 348);
            this.tbConfiguration.Text = "Configuration";
            // 
            // lbBit3
            // 
            this.lbBit3.BackColor = System.Drawing.Color.White;
            this.lbBit3.Location = new System.Drawing.Point(451, 124);
            this.lbBit3.Name = "lbBit3";
            this.lbBit3.Size = new System.Drawing.Size(120, 22);
            this.lbBit3.Visible = false;
            // 
            // lbBit2
            // 
            this.lbBit2.BackColor = System.Drawing.Color.White;
            this.lbBit2.Location = new System.Drawing.Point(451, 95);
            this.lbBit2.Name = "lbBit2";
            this.lbBit2.Size = new System.Drawing.Size(120, 22);
            this.lbBit2.Visible = false;
            // 
            // lbBit1
            // 
            this.lbBit1.BackColor = System.Drawing.Color.White;
            this.lbBit1.Location = new System.Drawing.Point(451, 66);
            this.lbBit1.Name = "lbBit1";
            this.lbBit1.Size = new System.Drawing.Size(120, 22);
            this.lbBit1.Visible = false;
            // 
            // lbBit0
            // 
            this.lbBit0.BackColor = System.Drawing.Color.White;
            this.lbBit0.Location = new System.Drawing.Point(451, 37);
            this.lbBit0.Name = "lbBit0";
            this.lbBit0.Size = new System.Drawing.Size(120, 22);
            this.lbBit0.Visible = false;
            // 
            // lbFastMode
            // 
            this.lbFastMode.Location = new System.Drawing.Point(8, 230);
            this.lbFastMode.Name = "lbFastMode";
            this.lbFastMode.Size = new System.Drawing.Size(110, 16);
            this.lbFastMode.Text = "Fast Mode";
            // 
            // cboFastMode
            // 
            this.cboFastMode.Items.Add("Normal Mode");
            this.cboFastMode.Items.Add("Fast Mode");
            this.cboFastMode.Location = new System.Drawing.Point(125, 225);
            this.cboFastMode.Name = "cboFastMode";
            this.cboFastMode.Size = new System.Drawing.Size(124, 23);
            this.cboFastMode.TabIndex = 99;
            this.cboFastMode.SelectedIndexChanged += new System.EventHandler(this.cboFastMode_SelectedIndexChanged);
            // 
            // lbDataFormat
            // 
            this.lbDataFormat.Location = new System.Drawing.Point(8, 142);
            this.lbDataFormat.Name = "lbDataFormat";
            this.lbDataFormat.Size = new System.Drawing.Size(93, 16);
            this.lbDataFormat.Text = "Analog Format";
            // 
            // cboDataFormat
            // 
            this.cboDataFormat.Location = new System.Drawing.Point(125, 138);
            this.cboDataFormat.Name = "cboDataFormat";
            this.cboDataFormat.Size = new System.Drawing.Size(124, 23);
            this.cboDataFormat.TabIndex = 84;
            this.cboDataFormat.SelectedIndexChanged += new System.EventHandler(this.cboDataFormat_SelectedIndexChanged);
            // 
            // lbSlewRate
            // 
            this.lbSlewRate.Location = new System.Drawing.Point(8, 172);
            this.lbSlewRate.Name = "lbSlewRate";
            this.lbSlewRate.Size = new System.Drawing.Size(76, 16);
            this.lbSlewRate.Text = "Slew Rate";
            // 
            // cboSlewRate
            // 
            this.cboSlewRate.Location = new System.Drawing.Point(125, 167);
            this.cboSlewRate.Name = "cboSlewRate";
            this.cboSlewRate.Size = new System.Drawing.Size(124, 23);
            this.cboSlewRate.TabIndex = 83;
            this.cboSlewRate.SelectedIndexChanged += new System.EventHandler(this.cboSlewRate_SelectedIndexChanged);
            // 
            // lbTypeCode
            // 
            this.lbTypeCode.Location = new System.Drawing.Point(8, 201);
            this.lbTypeCode.Name = "lbTypeCode";
            this.lbTypeCode.Size = new System.Drawing.Size(76, 16);
            this.lbTypeCode.Text = "Type Code";
            // 
            // cboTypeCode
            // 
            this.cboTypeCode.Location = new System.Drawing.Point(125, 196);
            this.cboTypeCode.Name = "cboTypeCode";
            this.cboTypeCode.Size = new System.Drawing.Size(124, 23);
            this.cboTypeCode.TabIndex = 82;
            this.cboTypeCode.SelectedIndexChanged += new System.EventHandler(this.cboTypeCode_SelectedIndexChanged);
            // 
            // btnSetting
            // 
            this.btnSetting.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            this.btnSetting.Location = new System.Drawing.Point(313, 243);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(221, 27);
            this.btnSetting.TabIndex = 60;
            this.btnSetting.Text = "Set Module Configurations";
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // lbAddress
            // 
            this.lbAddress.Location = new System.Drawing.Point(8, 43);
            this.lbAddress.Name = "lbAddress";
            this.lbAddress.Size = new System.Drawing.Size(65, 17);
            this.lbAddress.Text = "Address";
            // 
            // tabAO
            // 
            this.tabAO.Controls.Add(this.tbConfiguration);
            this.tabAO.Controls.Add(this.tbAO);
            this.tabAO.Controls.Add(this.tbAI);
            this.tabAO.Controls.Add(this.tbAlarm);
            this.tabAO.Controls.Add(this.tbDO);
            this.tabAO.Controls.Add(this.tbDI);
            this.tabAO.Controls.Add(this.tbWDT);
            this.tabAO.Controls.Add(this.tbEvent);
            this.tabAO.Controls.Add(this.tbAbout);
            this.tabAO.Location = new System.Drawing.Point(2, 4);
            this.tabAO.Name = "tabAO";
            this.tabAO.SelectedIndex = 0;
            this.tabAO.Size = new System.Drawing.Size(745, 377);
            this.tabAO.TabIndex = 51;
            // 
            // tbAI
            // 
            this.tbAI.Location = new System.Drawing.Point(4, 25);
            this.tbAI.Name = "tbAI";
            this.tbAI.Size = new System.Drawing.Size(737, 317);
            this.tbAI.Text = "AI";
            // 
            // tbAlarm
            // 
            this.tbAlarm.Location = new System.Drawing.Point(4, 25);
            this.tbAlarm.Name = "tbAlarm";
            this.tbAlarm.Size = new System.Drawing.Size(737, 317);
            this.tbAlarm.Text = "AI Alarm";
            // 
            // tbDO
            // 
            this.tbDO.Location = new System.Drawing.Point(4, 25);
            this.tbDO.Name = "tbDO";
            this.tbDO.Size = new System.Drawing.Size(737, 317);
            this.tbDO.Text = "DO/Alarm Status";
            // 
            // tbDI
            // 
            this.tbDI.Location = new System.Drawing.Point(4, 25);
            this.tbDI.Name = "tbDI";
            this.tbDI.Size = new System.Drawing.Size(737, 317);
            this.tbDI.Text = "DI";
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.lstAbout);
            this.tbAbout.Location = new System.Drawing.Point(4, 25);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Size = new System.Drawing.Size(737, 317);
            this.tbAbout.Text = "About";
            // 
            // lstAbout
            // 
            this.lstAbout.Location = new System.Drawing.Point(3, 3);
            this.lstAbout.Name = "lstAbout";
            this.lstAbout.Size = new System.Drawing.Size(731, 274);
            this.lstAbout.TabIndex = 0;
            // 
            // imgList
            // 
            this.imgList.Images.Clear();
            this.imgList.Images.Add((System.Drawing.Icon)resources.GetObject("resource"));
            this.imgList.Images.Add((System.Drawing.Icon)resources.GetObject("resource1"));
            this.imgList.Images.Add((System.Drawing.Icon)resources.GetObject("resource2"));
            this.imgList.Images.Add((System.Drawing.Icon)resources.GetObject("resource3"));
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 417);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(750, 24);
            this.statusBar.ParentChanged += new System.EventHandler(this.statusBar_ParentChanged);
            // 
            // UI_AO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(750, 441);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tabAO);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UI_AO";
            this.Text = "frmAO";
            this.Load += new System.EventHandler(this.frmAO_Load);
            this.Activated += new System.EventHandler(this.frmAO_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmAO_Closing);
            this.tbEvent.ResumeLayout(false);
            this.tbConfiguration.ResumeLayout(false);
            this.tabAO.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="io">CIO,用來與模組通訊的類別</param>
        /// <param name="ifOffline">bool,是否為Offline</param>
        public UI_AO(CIO io,bool ifOffline)
        {
            //
            // Windows Form 設計工具支援的必要項
            //
            Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();

            // The assembly name and version are kept in the public fields so that LoadVer can show
            // them in the About list.
            AssemblyName assemName = assem.GetName();
            this.assemName = assemName.Name;
            this.assemVer = assemName.Version.ToString();

            // Must run before ConfigID, which adds controls to the designer's tab pages and
            // removes pages from them.
            InitializeComponent();

            // These subscriptions are removed only at the end of RunMonitor, so they stay live
            // until the monitor loop stops.
            EventCenter.doConfigEvent += new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent+=new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent += new EventCenter.ProtocolChangedHandler(OnProtocolChanged);

            try
            {
                // gIO and OfflineFlag must be set before ConfigID. ConfigID reads the module ID
                // and firmware through gIO and passes both values to each control it creates.
                gIO = io;
                OfflineFlag = ifOffline;
                ConfigID();
                // SaveUILanguage runs after ConfigID, so the English names and texts it stores
                // reflect the surviving tab pages, the renamed DO tab and the relabelled setting
                // button. For any other language, LoadUILanguage then overwrites those texts by
                // control name.
                SaveUILanguage();
                if (Utility.UseLanguage != "English")
                {
                    LoadUILanguage();
                }

                
            }
            catch (Exception exc)
            {
                // A failure anywhere in setup is reported through EventCenter.Raise. The form is
                // still constructed, with whatever controls existed before the exception.
                EventCenter.Raise(exc.Message, "Init UI failed ");
            }
        }

        #region private void frmAO_Load(object sender, System.EventArgs e)
        /// <summary>
        /// LoadVer and LoadConfig rely on ioConfig and the other controls created by ConfigID. If
        /// either throws, the exception is reported and the title is still set below.
        /// </summary>
        private void frmAO_Load(object sender, System.EventArgs e)
        {
            try
            {
                LoadVer();
                
                LoadConfig(gIO);
            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "Exception at FormLoad");
            }

            // Remote modules show the firmware plus the offline tag; local offline modules show
            // only the ID; online modules show the ID and the firmware. Firmware is written as
            // four uppercase hex digits, so firmware 4096 shows as "Firmware[1000]".
            if (gIO.isRemote)
            {
                this.Text = ID + " Firmware[" + string.Format("{0:X4}", Firmware) + "]" + " [Offline Configuration]";
            }
            else if (gIO.isOffline && !gIO.isRemote)
            {
                this.Text = ID + " [Offline Configuration]";
            }
            else
            {
                this.Text = ID + " Firmware[" + string.Format("{0:X4}", Firmware) + "]";
            }
            // Always opens on the first remaining tab, Configuration. Then the ID and the window
            // handle are handed to EventCenter.ActivatedEvent.
            tabAO.SelectedIndex = 0;
            EventCenter.ActivatedEvent(ID, this.Handle);
        }
        #endregion private void frmAO_Load(object sender, System.EventArgs e)

        /// <summary>
        /// Rebuilds the data-format list when the protocol of a remote module changes, using the
        /// same ID tests and branch order as ConfigID. Protocol below 1 gives [format 0, format 1,
        /// format 2], where the index equals FF. Otherwise the list starts with format 2, so index
        /// 0 means FF 2 and index 1 means FF 0. cboDataFormat_SelectedIndexChanged and LoadConfig
        /// both assume this mapping. Local modules are left unchanged.
        /// </summary>
        private void OnProtocolChanged(int protocol)
        {
            if (gIO.isRemote)
            {
                // Clearing also drops the selection. For 7021 and 7021P nothing is added back, so
                // their list stays empty after a protocol change.
                cboDataFormat.Items.Clear();

                if (ID == "LC221" || ID == "tDA1P1R1")
                {
                    if (protocol < 1)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[0]);
                        cboDataFormat.Items.Add(Var.formatString[1]);
                        cboDataFormat.Items.Add(Var.formatString[2]);

                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[2]);
                        cboDataFormat.Items.Add(Var.formatString[0]);

                    }
                }
                else if (ID == "7021")
                {
                }
                else if (ID == "7021P")
                {
                }
                else if (ID == "7021A")
                {
                    if (protocol < 1)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[0]);
                        cboDataFormat.Items.Add(Var.formatString[1]);
                        cboDataFormat.Items.Add(Var.formatString[2]);

                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[2]);
                        cboDataFormat.Items.Add(Var.formatString[0]);

                    }
                }
                else if (ID.IndexOf("22") >= 0 || ID == "87026")
                {
                    // "22" is tested before "24" and "26", so any ID containing "22" is handled
                    // here. 87026 is named explicitly because it contains no "22".
                    if (protocol < 1)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[0]);
                        cboDataFormat.Items.Add(Var.formatString[1]);
                        cboDataFormat.Items.Add(Var.formatString[2]);
                    }
                    else
                    {
                        // Under protocol 1 or above, firmware below 45314 offers only format 2, so
                        // the single entry at index 0 maps to FF 2.
                        if (Firmware >= 45314)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[2]);
                            cboDataFormat.Items.Add(Var.formatString[0]);
                        }
                        else
                        {
                            supportModbusEngineer = false;
                            cboDataFormat.Items.Add(Var.formatString[2]);
                        }
                    }

                }
                else if (ID.IndexOf("24") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0)
                {
                    // This branch excludes 24C and 24U IDs, which fall through to the last branch
                    // with the three-entry list.
                    if (protocol < 1)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[0]);
                    }
                    else
                    {
                        
                        
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[2]);
                    }


                }
                else if (ID.IndexOf("26") >= 0 && ID != "87026")
                {
                    // Here supportModbusEngineer changes only for protocol 1 or above; below 1 it
                    // keeps whatever value it had.
                    if (protocol < 1)
                    {
                        for (int i = 0; i < 3; i++)
                            cboDataFormat.Items.Add(Var.formatString[i]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[2]);
                        cboDataFormat.Items.Add(Var.formatString[0]);
                    }
                }
                else if (ID.IndexOf("28") >= 0)
                {
                    supportModbusEngineer = false;
                    cboDataFormat.Items.Add(Var.formatString[0]);
                    cboDataFormat.Items.Add(Var.formatString[1]);
                    cboDataFormat.Items.Add(Var.formatString[2]);

                }
                else if (ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0)
                {
                    supportModbusEngineer = false;
                    cboDataFormat.Items.Add(Var.formatString[0]);
                    cboDataFormat.Items.Add(Var.formatString[1]);
                    cboDataFormat.Items.Add(Var.formatString[2]);

                }
            }

        }

        #region private void ConfigID()
        /// <summary>
        /// Shapes the form to the module ID with one branch per model family, chosen by exact names
        /// and substrings. Branch order matters, because later substring tests such as "24" or "28"
        /// would also match IDs handled earlier. Each branch removes the tab pages the model lacks
        /// and sets the support flags. It then creates ConfigCtrl with those flags, creates the AO
        /// control, and fills cboDataFormat and in some cases cboTypeCode. After the branches, the
        /// remote ini control, the Event Log tab and the visibility of the mode combos are handled
        /// for all models. An ID that matches no branch leaves ao and ioConfig null.
        /// </summary>
        private void ConfigID()
        {
            bool ifUnKnown = false;
            try
            {
                if (ID == "LC221" || ID == "tDA1P1R1")
                {
                    // Only LC221 under protocol below 1 gets the four-switch DIP control. It is
                    // placed against the right edge of the Configuration tab, 60 pixels shorter
                    // than the tab, and it reveals the four bit labels that RunMonitor fills.
                    if (ID == "LC221" && gIO.useProtocol < 1)
                    {
                        hasDipSW = true;
                        dipSW = new dipSwCtrl(gIO, OfflineFlag, (tbConfiguration.Height - 60), 4,Color.Black);
                        tbConfiguration.Controls.Add(dipSW);
                        dipSW.Left = tbConfiguration.Width - dipSW.Width;
                        lbBit[0] = lbBit0;
                        lbBit[1] = lbBit1;
                        lbBit[2] = lbBit2;
                        lbBit[3] = lbBit3;
                        for (int i = 0; i < 4; i++)
                        {
                            lbBit[i].Visible = true;
                        }
                    }
                    else
                    {
                        hasDipSW = false;
                    }
                    // Don't support module typecode
                    tabAO.TabPages.RemoveAt(2);
                    // Removing index 2 twice drops AI and AI Alarm. That leaves Configuration, AO,
                    // DO/Alarm Status, DI, Host WDT, Event Log and About, so pages 2, 3 and 4
                    // below are DO, DI and WDT.
                    tabAO.TabPages.RemoveAt(2);

                    // AO
                    supportModuleTypeCode = false;
                    supportModbusEngineer = true;
                    hasFastMode = false;
                    multiTypeCode = true;
                    supportDelay = true;
                    supportParity = true;

                    // DO
                    hasDO = true;
                    dout = new DOCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(dout);
                    dout.Location = new System.Drawing.Point(20, 40);
                    dout.Width = 400;
                    // The former DO/Alarm Status page is retitled, and SaveUILanguage later
                    // records this new text.
                    tabAO.TabPages[2].Text = "DO";

                    // DI
                    hasDI = true;
                    di = new DICtrl(gIO, OfflineFlag);
                    tabAO.TabPages[3].Controls.Add(di);
                    di.Location = new System.Drawing.Point(20, 40);
                    hasDILatch = true;
                    diLatch = new DILatchCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[3].Controls.Add(diLatch);
                    // DI, latch and counter are stacked, each 20 pixels below the bottom of the
                    // one before. Each position needs the previous control's height, so each
                    // control is placed only after it is created.
                    diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 20);
                    hasCnt = true;
                    diCnt = new DICntCtrl(gIO, OfflineFlag, false);
                    tabAO.TabPages[3].Controls.Add(diCnt);
                    diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height + 20);

                    // WDT
                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[4].Controls.Add(wdt);

                    // LC221 and tDA1P1R1 accept channel type codes 0, 1, 2 and 4. The loop fills
                    // indices 0 to 2, and index 3 is set separately.
                    supportAoChannelTypeCode = new byte[4];
                    for (byte i = 0; i < 3; i++)
                    {
                        supportAoChannelTypeCode[i] = i;
                    }
                    supportAoChannelTypeCode[3] = 4;
                    // This module flag is also set by the 26 family and by 7024U.
                    gIO.module.hasDIActive = true;
                    // Config
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    // The type code and format are read right after the control is built, into
                    // useTT and useFF.
                    ioConfig.GetConfig(out useTT, out useFF);
                    // The list order depends on the protocol, giving the index-to-FF mapping
                    // described at OnProtocolChanged.
                    if (gIO.useProtocol < 1)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[0]);
                        cboDataFormat.Items.Add(Var.formatString[1]);
                        cboDataFormat.Items.Add(Var.formatString[2]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[2]);
                        cboDataFormat.Items.Add(Var.formatString[0]);
                    }
                    //AO
                    //Init Variable
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if (ID == "7021")
                {
                    // Don't support module typecode
                    tabAO.TabPages.RemoveAt(2);
                    // Four removals at index 2 drop AI, AI Alarm, DO/Alarm Status and DI, so Host
                    // WDT becomes index 2.
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    // AO
                    supportModuleTypeCode = true;
                    hasFastMode = false;
                    multiTypeCode = false;
                    supportDelay = false;
                    supportParity = false;
                    supportModbusEngineer = false;

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);


                    // Config
                    supportAoChannelTypeCode = new byte[3];
                    for (byte i = 0; i < 3; i++)
                    {
                        // 7021 offers type codes 0x30, 0x31 and 0x32. Each combo entry is the code
                        // in brackets followed by its range text, for example "[31] " plus
                        // Var.gsRangeCode[0x31]. LoadConfig and btnSetting_Click parse the two
                        // characters after "[" back as hex.
                        supportAoChannelTypeCode[i] = (byte)(i + 0x30);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        cboTypeCode.Items.Add("[" + Utility.Hex(0x30 + i, 2) + "] " + Var.gsRangeCode[0x30 + i]);
                    }
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(out useTT, out useFF);
                    cboDataFormat.Items.Add(Var.formatString[0]);
                    cboDataFormat.Items.Add(Var.formatString[1]);
                    cboDataFormat.Items.Add(Var.formatString[2]);
                    //AO
                    //Init Variable
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if (ID == "7021P")
                {
                    // Don't support module typecode
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    // AO
                    supportModuleTypeCode = true;
                    hasFastMode = false;
                    multiTypeCode = false;
                    supportDelay = false;
                    supportParity = false;
                    supportModbusEngineer = false;

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);


                    // Config
                    supportAoChannelTypeCode = new byte[3];
                    // Same tab layout, flags and type codes as 7021.
                    for (byte i = 0; i < 3; i++)
                    {
                        supportAoChannelTypeCode[i] = (byte)(i + 0x30);
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        cboTypeCode.Items.Add("[" + Utility.Hex(0x30 + i, 2) + "] " + Var.gsRangeCode[0x30 + i]);
                    }
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(out useTT, out useFF);
                    cboDataFormat.Items.Add(Var.formatString[0]);
                    cboDataFormat.Items.Add(Var.formatString[1]);
                    cboDataFormat.Items.Add(Var.formatString[2]);
                    //AO
                    //Init Variable
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }
                else if (ID == "7021A")
                {
                    // Don't support module typecode
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    // AO
                    supportModuleTypeCode = true;
                    hasFastMode = false;
                    multiTypeCode = false;
                    supportDelay = true;
                    supportParity = true;

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);


                    // Config
                    supportAoChannelTypeCode = new byte[6];
                    // 7021A offers the six codes 0x30 to 0x35. Unlike 7021, it has parity and
                    // delay support and a format list that depends on the protocol.
                    for (byte i = 0; i < 6; i++)
                    {
                        supportAoChannelTypeCode[i] = (byte)(i + 0x30);
                    }
                    for (int i = 0; i < 6; i++)
                    {
                        cboTypeCode.Items.Add("[" + Utility.Hex(0x30 + i, 2) + "] " + Var.gsRangeCode[0x30 + i]);
                    }
                    if (gIO.useProtocol < 1)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[0]);
                        cboDataFormat.Items.Add(Var.formatString[1]);
                        cboDataFormat.Items.Add(Var.formatString[2]);
                    }
                    else
                    {
                        supportModbusEngineer = true;
                        cboDataFormat.Items.Add(Var.formatString[2]);
                        cboDataFormat.Items.Add(Var.formatString[0]);

                    }
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(out useTT, out useFF);
                    //AO
                    //Init Variable
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);
                }

                else if (ID.IndexOf("22") >= 0 || ID == "87026")
                {
                    // Entered for any ID containing "22" and for 87026. The four removals leave
                    // Host WDT at index 2.
                    hasFastMode = false;
                    supportModuleTypeCode = false;
                    // Don't support module typecode
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    // AO
                    multiTypeCode = true;

                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[2].Controls.Add(wdt);
                    // 7022 with firmware 45314 or newer gets codes 0, 1, 2 and 4 plus parity and
                    // delay. 7022A gets codes 0 to 5. Every other ID here gets codes 0 to 2 and no
                    // parity or delay.
                    if (ID == "7022" && Firmware >= 45314)
                    {
                        supportDelay = true;
                        supportParity = true;
                        supportAoChannelTypeCode = new byte[4];
                        for (byte i = 0; i < 3; i++)
                        {
                            supportAoChannelTypeCode[i] = i;
                        }
                        supportAoChannelTypeCode[3] = 4;
                    }
                    else if (ID == "7022A")
                    {
                        supportDelay = true;
                        supportParity = true;
                        supportAoChannelTypeCode = new byte[6];
                        for (byte i = 0; i < 6; i++)
                        {
                            supportAoChannelTypeCode[i] = i;
                        }
                    }
                    else
                    {
                        supportDelay = false;
                        supportParity = false;
                        supportAoChannelTypeCode = new byte[3];
                        for (byte i = 0; i < 3; i++)
                        {
                            supportAoChannelTypeCode[i] = i;
                        }
                    }

                    if (gIO.useProtocol < 1)
                    {
                        supportModbusEngineer = false;
                        cboDataFormat.Items.Add(Var.formatString[0]);
                        cboDataFormat.Items.Add(Var.formatString[1]);
                        cboDataFormat.Items.Add(Var.formatString[2]);
                    }
                    else
                    {
                        // Same firmware threshold as in OnProtocolChanged: below 45314 only format
                        // 2 is listed.
                        if (Firmware >= 45314)
                        {
                            supportModbusEngineer = true;
                            cboDataFormat.Items.Add(Var.formatString[2]);
                            cboDataFormat.Items.Add(Var.formatString[0]);
                        }
                        else
                        {
                            supportModbusEngineer = false;
                            cboDataFormat.Items.Add(Var.formatString[2]);
                        }


                    }
                    // Config
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(out useTT, out useFF);
                    //AO
                    //Init Variable
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);


                }
                else if (ID.IndexOf("24") >= 0 && ID.IndexOf("24C") < 0 && ID.IndexOf("24U") < 0)
                {
                    // Covers IDs containing "24" but neither "24C" nor "24U", such as 7024, 7024R
                    // and the 2024 models. The three removals drop AI, AI Alarm and DO/Alarm
                    // Status, leaving DI at index 2 and Host WDT at index 3.
                    hasFastMode = false;
                    // Don't support module typecode
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);

                    // AO
                    
                    if (ID.IndexOf("2024") >= 0)
                    {
                        // 2024 models list formats for both protocols. The other models offer only
                        // format 0 under protocol below 1. Above that, they offer format 2 alone
                        // unless firmware is 41224 or newer.
                        if (gIO.useProtocol < 1)
                        {
                            supportModbusEngineer = false;
                            
                            // hardwareConfig is still false here, as the switches are read further
                            // down, so the list is always the software one.
                            if (hardwareConfig)
                            {
                                cboDataFormat.Items.Add(Var.formatString[0]);
                                cboDataFormat.Items.Add(Var.formatString[2]);
                            }
                            else
                            {
                                cboDataFormat.Items.Add(Var.formatString[0]);
                                cboDataFormat.Items.Add(Var.formatString[1]);
                                cboDataFormat.Items.Add(Var.formatString[2]);
                            }

                        }
                        else
                        {
                            supportModbusEngineer = true;
                            
                            if (hardwareConfig)
                            {
                                cboDataFormat.Items.Add(Var.formatString[0]);
                                cboDataFormat.Items.Add(Var.formatString[2]);
                            }
                            else
                            {
                                cboDataFormat.Items.Add(Var.formatString[2]);
                                cboDataFormat.Items.Add(Var.formatString[0]);
                            }
                        }
                    }
                    else
                    {
                        if (gIO.useProtocol < 1)
                        {
                            supportModbusEngineer = false;
                            

                            cboDataFormat.Items.Add(Var.formatString[0]);
                        }
                        else
                        {
                            if (Firmware >= 41224)
                            {
                                supportModbusEngineer = true;
                                
                                
                                cboDataFormat.Items.Add(Var.formatString[2]);
                                cboDataFormat.Items.Add(Var.formatString[0]);                                
                                
                            }
                            else
                            {
                                supportModbusEngineer = false;
                                cboDataFormat.Items.Add(Var.formatString[2]);
                            }

                        }
                    }
                    // 7024R keeps the DI page, with DI, latch and counter stacked 5 pixels apart,
                    // and puts the WDT on index 3.
                    if (ID == "7024R")
                    {
                        // Support DI,DO,WDT
                        // DI
                        hasDI = true;
                        di = new DICtrl(gIO, OfflineFlag);
                        tbDI.Controls.Add(di);
                        di.Location = new System.Drawing.Point(20, 0);
                        hasDILatch = true;
                        diLatch = new DILatchCtrl(gIO, OfflineFlag);
                        tbDI.Controls.Add(diLatch);
                        diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 5);
                        hasCnt = true;
                        diCnt = new DICntCtrl(gIO, OfflineFlag, false);
                        tbDI.Controls.Add(diCnt);
                        diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height + 5);

                        // WDT
                        hasWDT = true;
                        wdt = new WDTCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[3].Controls.Add(wdt);
                    }
                    else
                    {
                        // Every other model here drops the DI page, so Host WDT moves to index 2.
                        // A WDT control is created only when hasWDT ends up true, which excludes
                        // 7024 under protocol 1 or above with firmware below 41224.
                        tabAO.TabPages.RemoveAt(2);
                        if (gIO.useProtocol < 1)
                        {
                            hasWDT = true;
                        }
                        else
                        {
                            if (ID == "7024" && Firmware < 41224)
                            {
                                hasWDT = false;
                            }
                            else
                            {
                                hasWDT = true;
                            }
                        }
                        
                        // WDT
                        if (hasWDT == true)
                        {
                            wdt = new WDTCtrl(gIO, OfflineFlag);
                            tabAO.TabPages[2].Controls.Add(wdt);
                        }
                    }
                    // 2024 models use per-channel type codes, without delay or parity. The rest
                    // use one module type code, so cboTypeCode and the slew-rate combo become
                    // visible at the end of ConfigID.
                    if (ID.IndexOf("2024") >= 0)
                    {
                        supportModuleTypeCode = false;
                        supportDelay = false;
                        supportParity = false;
                        multiTypeCode = true;
                    }
                    else
                    {
                        supportModuleTypeCode = true;
                        multiTypeCode = false;
                        // Under protocol below 1, delay needs firmware 41472 or newer, parity
                        // needs 41224 or newer, and safe value is always on. Under protocol 1 or
                        // above, delay is always on, and parity and safe value both follow the
                        // 41224 threshold.
                        if (gIO.useProtocol < 1)
                        {
                            if (Firmware >= 41472)
                            {
                                supportDelay = true;
                            }
                            if (Firmware >= 41224)
                            {
                                supportParity = true;
                            }
                            else
                            {
                                supportParity = false;
                            }
                            
                            
                            supportSafeValue= true;
                        }
                        else
                        {
                            supportDelay = true;
                            if (Firmware >= 41224)
                            {
                                supportParity = true;
                                supportSafeValue = true;
                            }
                            else
                            {
                                supportParity = false;
                                supportSafeValue = false;
                            }
                        }
                    }

                    // Config
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(out useTT, out useFF);
                    //AO
                    //Init Variable
                    supportAoChannelTypeCode = new byte[6];
                    // Z2024 and ZT-2024 use codes 0 to 5 and a 12-switch DIP control drawn in red
                    // at the tab's right edge. The switches are first read here, after the format
                    // list is already built. In hardware mode this read sets gIO.FF, which
                    // LoadConfig later uses to pick the combo entry.
                    if (ID == "Z2024" || ID == "ZT-2024")
                    {
                        for (byte i = 0; i < 6; i++)
                        {
                            supportAoChannelTypeCode[i] = i;
                        }
                        dipSW = new dipSwCtrl(gIO, OfflineFlag, tbConfiguration.Height, 12,Color.Red);
                        tbConfiguration.Controls.Add(dipSW);
                        dipSW.Left = tbConfiguration.Width - dipSW.Width;
                        
                        hasDipSW = true;
                        dipSW.UpdateDipSwich(dipArray, out hardwareAddress, 
                            out hardwareConfig, out hardwareFormat, 
                            out hardwareTypeCode, out ifUnKnown);
                            // Switch format 1 maps to FF 2 and any other format to FF 0;
                            // RunMonitor repeats the same mapping on each pass.
                            if (hardwareConfig == true)
                            {
                                if (hardwareFormat == 1)
                                {
                                    gIO.FF = 2;
                                }
                                else
                                {
                                    gIO.FF = 0;
                                }
                            }
                        
                    }
                    else
                    {
                        // Other IDs in this branch use one module type code from 0x30 to 0x35,
                        // listed in cboTypeCode the same way as for 7021.
                        for (byte i = 0; i < 6; i++)
                        {
                            supportAoChannelTypeCode[i] = (byte)(i + 0x30);
                        }
                        for (int i = 0; i < 6; i++)
                        {
                            cboTypeCode.Items.Add("[" + Utility.Hex(0x30 + i, 2) + "] " + Var.gsRangeCode[0x30 + i]);
                        }
                    }
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);

                }
                else if (ID.IndexOf("26") >= 0 && ID != "87026")
                {
                    // IDs containing "26", except 87026, keep all nine tabs: AI is index 2, AI
                    // Alarm 3, DO/Alarm Status 4, DI 5 and WDT 6. Fast mode takes over the
                    // slew-rate row on the Configuration tab, because slew rate is hidden for
                    // these per-channel models.
                    multiTypeCode = true;
                    hasAI = true;
                    hasFastMode = true;
                    lbFastMode.Location = lbSlewRate.Location;
                    cboFastMode.Location = cboSlewRate.Location;

                    supportModuleTypeCode = false;
                    if (gIO.useProtocol < 1)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            cboDataFormat.Items.Add(Var.formatString[i]);
                        }
                    }
                    else
                    {
                        cboDataFormat.Items.Add(Var.formatString[2]);
                        cboDataFormat.Items.Add(Var.formatString[0]);
                    }

                    multiTypeCode = true;
                    // Z2026 and ZT-2026 get no delay support, and the fast-mode row is hidden.
                    if (ID == "Z2026" || ID == "ZT-2026")
                    {
                        supportDelay = false;
                        hasFastMode = false;// 取消FastMode
                        lbFastMode.Visible = false;
                        cboFastMode.Visible = false;
                    }
                    else
                    {
                        supportDelay = true;
                    }
                    supportParity = true;
                    supportModbusEngineer = true;
                    // Config
                    gIO.module.hasDIActive = true;
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(out useTT, out useFF);
                    //AO
                    //Init Variable
                    supportAoChannelTypeCode = new byte[6];
                    // AO code sets differ by model. 87026P uses 0x30 to 0x35. Z2026 and ZT-2026
                    // put 2, 3, 4 and 5 into indices 0 to 3, leaving the last two at the array's
                    // default 0. 7026 uses 0 to 5. Any other ID in this branch keeps six zeros.
                    if (ID == "87026P")
                    {
                        for (byte i = 0; i < 6; i++)
                        {
                            supportAoChannelTypeCode[i] = (byte)(i + 0x30);
                        }
                    }
                    else if (ID == "Z2026" || ID == "ZT-2026")
                    {
                        // The loop runs i from 2 to 5 and writes index i - 2, so indices 0 to 3
                        // receive the codes 2 to 5.
                        for (byte i = 2; i < 6; i++)
                        {
                            supportAoChannelTypeCode[i - 2] = i;
                        }
                        dipSW = new dipSwCtrl(gIO, OfflineFlag, tbConfiguration.Height, 12,Color.Red);
                        tbConfiguration.Controls.Add(dipSW);
                        dipSW.Left = tbConfiguration.Width - dipSW.Width;
                        
                        hasDipSW = true;
                        // Same first switch read and FF mapping as for Z2024, done before
                        // LoadConfig.
                        dipSW.UpdateDipSwich(dipArray, out hardwareAddress, 
                            out hardwareConfig, out hardwareFormat, 
                            out hardwareTypeCode, out ifUnKnown);
                        if (hardwareConfig == true)
                        {
                            if (hardwareFormat == 1)
                            {
                                gIO.FF = 2;
                            }
                            else
                            {
                                gIO.FF = 0;
                            }
                        }
                    }
                    else if (ID == "7026")
                    {
                        for (byte i = 0; i < 6; i++)
                        {
                            supportAoChannelTypeCode[i] = i;
                        }
                    }
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);

                    // AI
                    supportAiChannelTypeCode = new byte[8];
                    
                    // Indices 0 to 6 receive 7 to 13, and index 7 is then set to 0x1a, giving
                    // eight AI codes. The same array is given to the simple AI alarm control.
                    for (int i = 0; i <= 6; i++)
                    {
                        supportAiChannelTypeCode[i] = (byte)(i + 7);
                    }
                    supportAiChannelTypeCode[7] = 0x1a;
                    ai = new AICtrl(gIO, OfflineFlag, multiTypeCode, supportAiChannelTypeCode,
                        useAiChannelTypeCode);
                    tabAO.TabPages[2].Controls.Add(ai);
                    ai.Top = 0;

                    // For these three IDs, the multi-channel alarms go on their own pages (AI
                    // Alarm at 3, DO/Alarm Status at 4). Other 26 models instead put a simple AI
                    // alarm to the right of the AI control and a DO alarm below it on the AI page,
                    // moving the AI control down 20 pixels.
                    if (ID == "Z2026" || ID == "ZT-2026" || ID == "87026P")
                    {
                        alarmDO = new MultiDOAlarmCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[4].Controls.Add(alarmDO);

                        aiAlarm = new MultiAIAlarmCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[3].Controls.Add(aiAlarm);
                    }
                    else
                    {
                        simpleAIAlrm = new aiAlarmCtrl(gIO, OfflineFlag, supportAiChannelTypeCode);
                        tabAO.TabPages[2].Controls.Add(simpleAIAlrm);
                        simpleAIAlrm.Location = new Point(ai.Left + ai.Width + 10, ai.Top - 5);
                        ai.Top = ai.Top + 20;
                        simpleDOAlrm = new DOAlarmCtrl(gIO, OfflineFlag, gIO.module.doCh);
                        tabAO.TabPages[2].Controls.Add(simpleDOAlrm);
                        simpleDOAlrm.Location = new Point(ai.Left, ai.Top + ai.Height + 10);
                    }

                    // DI
                    hasDI = true;
                    di = new DICtrl(gIO, OfflineFlag);
                    tbDI.Controls.Add(di);
                    hasDILatch = true;
                    diLatch = new DILatchCtrl(gIO, OfflineFlag);
                    tbDI.Controls.Add(diLatch);
                    diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 5);
                    hasCnt = true;
                    diCnt = new DICntCtrl(gIO, OfflineFlag, false);
                    tbDI.Controls.Add(diCnt);
                    diCnt.Location = new System.Drawing.Point(di.Left, diLatch.Top + diLatch.Height + 5);

                    // WDT
                    hasWDT = true;
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    tabAO.TabPages[6].Controls.Add(wdt);
                    wdt.Top = 0;

                    // 7026 then drops indices 3 and 4, AI Alarm and DO/Alarm Status, because its
                    // alarms live on the AI page. The Host WDT page holding wdt moves to index 4.
                    if (ID == "7026")
                    {
                        tabAO.TabPages.RemoveAt(3);
                        tabAO.TabPages.RemoveAt(3);
                    }
                }
                else if (ID.IndexOf("28") >= 0 || ID.IndexOf("24C") >= 0 || ID.IndexOf("24U") >= 0)
                {

                    // Covers IDs containing "28", "24C" or "24U". Two removals leave DO at 2, DI
                    // at 3 and WDT at 4. 7024U keeps those pages; the others remove two more,
                    // putting Host WDT at index 2.
                    tabAO.TabPages.RemoveAt(2);
                    tabAO.TabPages.RemoveAt(2);
                    if (ID == "7024U")
                    {
                        hasDI = true;
                        hasDO = true;
                        gIO.module.hasDIActive = true;
                        // hasDI gates all three DI updates in RunMonitor. hasDILatch and hasCnt
                        // are not set in this branch, so LoadVer lists only the DI version.
                        tabAO.TabPages[2].Text = "DO";
                        dout = new DOCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[2].Controls.Add(dout);
                        di = new DICtrl(gIO, OfflineFlag);
                        di.Top = 0;
                        
                        tabAO.TabPages[3].Controls.Add(di);
                        diLatch = new DILatchCtrl(gIO, OfflineFlag);
                        tabAO.TabPages[3].Controls.Add(diLatch);
                        diLatch.Location = new System.Drawing.Point(di.Left, di.Top + di.Height + 5);
                        diCnt = new DICntCtrl(gIO, OfflineFlag, false);
                        tabAO.TabPages[3].Controls.Add(diCnt);
                        diCnt.Location = new System.Drawing.Point(diLatch.Left, diLatch.Top + diLatch.Height + 5);
                    }
                    else
                    {
                        tabAO.TabPages.RemoveAt(2);
                        tabAO.TabPages.RemoveAt(2);
                    }
                    // WDT
                    hasWDT = true;
                    // The WDT goes on index 4 for 7024U and on index 2 otherwise. Only 7024U gets
                    // supportModbusEngineer in this branch.
                    wdt = new WDTCtrl(gIO, OfflineFlag);
                    if (ID == "7024U")
                    {
                        supportModbusEngineer = true;
                        tabAO.TabPages[4].Controls.Add(wdt);
                    }
                    else
                    {
                        supportModbusEngineer = false;
                        tabAO.TabPages[2].Controls.Add(wdt);
                    }
                    multiTypeCode = true;
                    supportDelay = true;
                    supportParity = true;
                    supportDelay = true;
                    supportModuleTypeCode = false;
                    if (gIO.useProtocol < 1)
                    {
                        for (int i = 0; i < 3; i++)
                            cboDataFormat.Items.Add(Var.formatString[i]);
                    }
                    else
                    {
                        cboDataFormat.Items.Add(Var.formatString[2]);
                        cboDataFormat.Items.Add(Var.formatString[0]);
                    }
                    //AO
                    // Config
                    ioConfig = new ConfigCtrl(gIO, OfflineFlag, supportParity, supportDelay,
                        supportModbusEngineer, supportModuleTypeCode);
                    tabAO.TabPages[0].Controls.Add(ioConfig);
                    ioConfig.GetConfig(out useTT, out useFF);
                    //AO
                    //Init Variable
                    if (ID.IndexOf("C") >= 0)
                    {
                        // The "C" test runs first, so 24C and 28C IDs get codes 0 and 1. IDs
                        // containing "V" get a single code: 0x02 for 87028V, 0x06 for 87028V2, and
                        // 0 for any other. All remaining IDs get 0 to 5.
                        supportAoChannelTypeCode = new byte[2];
                        for (byte i = 0; i < 2; i++)
                        {
                            supportAoChannelTypeCode[i] = i;
                        }
                    }
                    else if (ID.IndexOf("V") >= 0)
                    {
                        supportAoChannelTypeCode = new byte[1];
                        if (ID == "87028V")
                        {
                            supportAoChannelTypeCode[0] = 0x02;
                        }
                        else if (ID == "87028V2")
                        {
                            supportAoChannelTypeCode[0] = 0x06;
                        }
                    }
                    else
                    {
                        supportAoChannelTypeCode = new byte[6];
                        for (byte i = 0; i < 6; i++)
                        {
                            supportAoChannelTypeCode[i] = i;
                        }
                    }
                    ao = new AOCtrl(gIO, OfflineFlag, multiTypeCode, supportAoChannelTypeCode);
                    tabAO.TabPages[1].Controls.Add(ao);

                }
                // Applies to remote modules and modules in a slot, unless module.ru87K is true. An
                // ini-comment control is placed just above btnSetting, the button is widened to
                // match and relabelled, and btnSetting_Click later calls the control's ToRemote.
                if ((gIO.isRemote) || (gIO.slotLocate >= 0))
                {
                    if (gIO.module.ru87K == false)
                    {
                        iniCtrl = new iniComment(gIO);
                        tabAO.TabPages[0].Controls.Add(iniCtrl);
                        iniCtrl.Location = new System.Drawing.Point(btnSetting.Left,
                            btnSetting.Top - btnSetting.Height - 10);
                        btnSetting.Width = iniCtrl.Width;
                        btnSetting.Text = "Write Configurations to I/O Module";
                    }
                }
                // When gIO.ifDebug is 0 the Event Log page is removed. Its index is looked up by
                // name, because the earlier removals shift it by a different amount for each
                // model.
                if (gIO.ifDebug == 0)
                {
                    int cnt = 0;
                    foreach (TabPage aa in tabAO.TabPages)
                    {
                        if (aa.Name == tbEvent.Name)
                        {
                            break;
                        }
                        else
                        {
                            cnt++;
                        }

                    }
                    tabAO.TabPages.RemoveAt(cnt);
                }
                // Fast mode appears only for models that set hasFastMode. Type code and slew rate
                // appear only for models with a module-wide type code.
                cboFastMode.Visible = hasFastMode;
                cboTypeCode.Visible = supportModuleTypeCode;
                lbFastMode.Visible = hasFastMode;
                lbTypeCode.Visible = supportModuleTypeCode;
                lbSlewRate.Visible = supportModuleTypeCode;
                cboSlewRate.Visible = supportModuleTypeCode; ;
                // When the module reports autoConfig and the form is online, all configuration
                // inputs and the setting button are disabled.
                if ((gIO.module.autoConfig == true) && (!gIO.isOffline))
                {
                    cboFastMode.Enabled = false;
                    cboDataFormat.Enabled = false;
                    cboTypeCode.Enabled = false;
                    cboDataFormat.Enabled = false;
                    btnSetting.Enabled = false;
                    cboSlewRate.Enabled = false;
                }
            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "ConfigID failed ");
            }
        }
        #endregion private void ConfigID()

        #region private void RunMonitor()
        /// <summary>
        /// Polling loop that runs on the UI thread, called from frmAO_Activated, until runFlag
        /// turns false. Each pass first reads the DIP switches, if present, and resyncs the format
        /// combo. It then refreshes AI, watchdog with alarms, DI, DO and AO in that order, passing
        /// the AI type codes from ai.UpdateAI into the alarm controls. Application.DoEvents then
        /// lets clicks and Close run between passes. checkStep records progress so that an
        /// exception can be reported with its step, and the first exception stops the loop.
        /// </summary>
        private void RunMonitor()
        {
            // Texts for the four LC221 bit labels. Index i of the two arrays holds the on (1) and
            // off texts for the same switch.
            string[] enableSWString = new string[4];
            string[] disableSWString = new string[4];
           
            enableSWString[0] = "DCON";
            enableSWString[1] = "Software Configure";
            enableSWString[2] = "AA = 64 + Rotoary + 16";
            enableSWString[3] = "INIT True(AA=0)";
            disableSWString[0] = "Modbus RTU";
            disableSWString[1] = "Hardware Configure";
            disableSWString[2] = "AA =64 + Rotoary";
            disableSWString[3] = "INIT False";
            
            int checkStep = 0;
            bool switchChanged = false;
            byte preETntype = 0;
            byte preFF = 0;
            // Starts with the module's DO channel count as its length. On 7026 it is replaced by
            // the array that simpleAIAlrm returns.
            short[] doValue = new short[gIO.module.doCh];
            while (runFlag == true)
            {
                try
                {
                    if (hasDipSW == true)
                    {
                        checkStep = 0;
                        // Refills dipArray and the hardware fields, and reports through
                        // switchChanged whether the switches moved.
                        dipSW.UpdateDipSwich(dipArray, out hardwareAddress, 
                            out hardwareConfig, out hardwareFormat, 
                            out hardwareTypeCode,out switchChanged);
                        checkStep = 1;
                        // For IDs starting with "Z" or "LC", the software-config flag decides and
                        // overrides the hardwareConfig just read from the switches. LC221 does not
                        // query ConfigCtrl, so it keeps the previous enableSoftwareConfig.
                        if ((gIO.module.ID.Substring(0, 1) == "Z") || (gIO.module.ID.Substring(0, 2) == "LC"))
                        {
                            checkStep = 4;
                            if (gIO.module.ID != "LC221")
                            {
                                enableSoftwareConfig = ioConfig.UpdateZTSoftwareConfig(dipArray);
                            }
                            // LC221 labels are not in switch order: switch 0 sets lbBit[3], switch
                            // 1 sets lbBit[1], switch 2 sets lbBit[0] and switch 3 sets lbBit[2],
                            // each with its own on or off text.
                            if (gIO.module.ID == "LC221")
                            {
                                if (dipArray[0]==1)
                                {
                                    lbBit[3].Text = enableSWString[3];
                                }
                                else
                                {
                                    lbBit[3].Text = disableSWString[3];
                                
                                }
                                if (dipArray[1]==1)
                                {
                                    lbBit[1].Text = enableSWString[1];
                                }
                                else
                                {
                                    lbBit[1].Text = disableSWString[1];
                                }
                                if (dipArray[2]==1)
                                {
                                    lbBit[0].Text = enableSWString[0];
                                }
                                else
                                {
                                    lbBit[0].Text = disableSWString[0];
                                
                                }
                                if (dipArray[3]==1)
                                {
                                    lbBit[2].Text = enableSWString[2];
                                }
                                else
                                {
                                    lbBit[2].Text = disableSWString[2];
                                }
                            }
                            // A toggle of the software-config flag counts as a switch change, so
                            // the combo resync in the software path also runs on that pass.
                            if (enableSoftwareConfig != preSoftwareFlag)
                            {
                                switchChanged = true;
                                preSoftwareFlag = enableSoftwareConfig;
                            }
                            hardwareConfig = !enableSoftwareConfig;
                        }

                        if (hardwareConfig == true)
                        {
                            // In hardware mode FF follows the switch format (1: hex, FF = 2), and
                            // the combo is moved to match. Each move raises
                            // cboDataFormat_SelectedIndexChanged when the index changes.
                            gIO.FF = (byte)(hardwareFormat == 1 ? 2 : 0);
                            // Protocol below 1: the index equals FF, so FF 0 selects index 0 and
                            // FF 2 selects index 2.
                            if (gIO.useProtocol < 1)
                            {
                                // For 2024 models ConfigID builds the list before the switches are
                                // read, so it is [format 0, 1, 2] and FF 2 selects index 2.
                                if (ID.IndexOf("2024") >= 0)
                                {
                                    if (hardwareConfig)
                                    {
                                        if (gIO.FF == 0)
                                        {
                                            cboDataFormat.SelectedIndex = 0;
                                        }
                                        else
                                        {
                                            cboDataFormat.SelectedIndex = 2;
                                        }
                                    }
                                    else
                                    {
                                        cboDataFormat.SelectedIndex = gIO.FF & 3;
                                    }
                                }
                                else
                                {
                                    cboDataFormat.SelectedIndex = gIO.FF & 3;
                                }
                                
                            }
                            else
                            {
                                // Protocol 1 or above: FF 0 selects index 1 and FF 2 selects index
                                // 0.
                                if (ID.IndexOf("2024") >= 0)
                                {
                                    // The list is [format 2, format 0], as in software mode.
                                    if (hardwareConfig)
                                    {
                                        if (gIO.FF == 0)
                                        {
                                            cboDataFormat.SelectedIndex = 1;
                                        }
                                        else
                                        {
                                            cboDataFormat.SelectedIndex = 0;
                                        }
                                    }
                                    else
                                    {

                                        if ((gIO.FF & 3) == 0)
                                        {
                                            cboDataFormat.SelectedIndex = 1;
                                        }
                                        else
                                        {
                                            cboDataFormat.SelectedIndex = 0;
                                        }
                                    }
                                }
                                else
                                {

                                    if ((gIO.FF & 3) == 0)
                                    {
                                        cboDataFormat.SelectedIndex = 1;
                                    }
                                    else
                                    {
                                        cboDataFormat.SelectedIndex = 0;
                                    }
                                }
                            }
                        }
                        else if (switchChanged == true)
                        {
                            // In software mode the combo is resynced only after a switch change.
                            // ConfigCtrl is queried first into local values, and the selection
                            // then follows gIO.FF with the same protocol mapping as LoadConfig.
                            checkStep = 2;
                            ioConfig.GetConfig(out preETntype, out preFF);
                            checkStep = 3;
                            if (gIO.useProtocol < 1)
                            {
                                cboDataFormat.SelectedIndex = gIO.FF & 3;
                            }
                            else
                            {

                                if ((gIO.FF & 3) == 0)
                                {
                                    cboDataFormat.SelectedIndex = 1;
                                }
                                else
                                {
                                    cboDataFormat.SelectedIndex = 0;
                                }
                            }
                        }
                        // Models with AI channels, plus Z2024 and ZT-2024, lock the format combo
                        // while the switches rule. They forward the switch values to ao for Z2024
                        // and ZT-2024 and to ai for the rest.
                        if ((AICh > 0) || (ID == "Z2024" || ID == "ZT-2024"))
                        {
                            useDataFormat = (short)(gIO.FF & 3);
                            checkStep = 4;
                            if (hardwareConfig == true)
                            {
                                cboDataFormat.Enabled = false;
                            }
                            else
                            {
                                cboDataFormat.Enabled = true;
                            }
                            if (ID == "Z2024" || ID == "ZT-2024")
                            {
                                ao.UpdateZTDipswitchConfig(true, hardwareAddress, hardwareConfig,
                                    hardwareTypeCode, switchChanged);
                            }
                            else
                            {
                                ai.UpdateZTDipswitchConfig(false, hardwareAddress, hardwareConfig,
                                    hardwareTypeCode, switchChanged);
                            }
                            checkStep = 5;
                        }
                        
                    }
                    checkStep = 6;
                    // ai.UpdateAI returns the current AI type codes, which the alarm controls
                    // below take as input.
                    if (hasAI == true)
                    {
                        useAiChannelTypeCode = ai.UpdateAI();
                    }
                    checkStep = 7;
                    // Alarm updates sit inside the hasWDT block, and every model that creates
                    // alarm controls also sets hasWDT. 87026P and Z/ZT-2026 update the
                    // multi-channel controls. 7026 with DO channels passes the DO values computed
                    // by the simple AI alarm to the simple DO alarm.
                    if (hasWDT == true)
                    {
                        wdt.UpdateWDT();
                        checkStep = 8;
                        if ((ID == "87026P") || (ID == "Z2026") || (ID == "ZT-2026"))
                        {
                            checkStep = 9;
                            alarmDO.UpdateMultiDOAlarmStatus(useAiChannelTypeCode);
                            checkStep = 10;
                            aiAlarm.UpdateAlarmTypeCode(useAiChannelTypeCode);
                            checkStep = 11;
                        }
                        else 
                        {
                            if (ID == "7026")
                            {
                                checkStep = 9;
                                if (DOCh>0)
                                {
                                    doValue = simpleAIAlrm.UpdateUseTypeCode(useAiChannelTypeCode);
                                    simpleDOAlrm.UpdateAlarmDO(doValue);
                                }
                            }
                        }
                    }
                    // Short 2 ms sleeps separate the successive DI, latch and counter reads.
                    if (hasDI == true)
                    {
                        checkStep = 12;
                        di.UpdateDI();
                        Thread.Sleep(2);
                        checkStep = 13;
                        diLatch.UpdateDILatch();
                        checkStep = 14;
                        Thread.Sleep(2);
                        diCnt.UpdateCnt();
                        checkStep = 15;
                        Thread.Sleep(2);
                    }
                    if (hasDO == true)
                    {
                        dout.UpdateDO();
                    }
                    checkStep = 16;
                    // AO is updated on every pass for every model. Its returned per-channel type
                    // codes replace useAoChannelTypeCode.
                    useAoChannelTypeCode = ao.UpdateAO();
                    Thread.Sleep(2);
                    checkStep = 17;

                    Application.DoEvents();
                }
                catch (Exception exc)
                {
                    // A failure shows the step number and stops the loop. The form stays open, but
                    // polling stops.
                    MessageBox.Show(exc.Message, "Exception happened at Step " + checkStep.ToString());
                    runFlag = false;
                }
            }
            // Removing with new delegate instances works because delegates compare equal by target
            // and method.
            EventCenter.doConfigEvent -= new EventCenter.ConfigEventHandler(OnConfigEvent);
            EventCenter.ExceptionEvent -= new EventCenter.ExceptionHandler(OnExceptionMessage);
            EventCenter.ProtocolChangedEvent -= new EventCenter.ProtocolChangedHandler(OnProtocolChanged);
        }
        #endregion private void RunMonitor()

        #region private void LoadVer()
        /// <summary>
        /// Lists the version of this assembly, the shared libraries and each created control on the
        /// About tab. It must run after ConfigID: ioConfig is used unconditionally, and ai is read
        /// whenever the module reports AI channels. Alarm controls are listed only inside the
        /// hasWDT block.
        /// </summary>
        private void LoadVer()
        {
            lstAbout.Items.Add(this.assemName + ".dll Version :" + assemVer);
            lstAbout.Items.Add(IOModule.assemName + ".dll Version :" + IOModule.assemVer);
            lstAbout.Items.Add(Utility.assemName + ".dll Version :" + Utility.assemVer);
            lstAbout.Items.Add(Protocol.assemName + ".dll Version :" + Protocol.assemVer);
            lstAbout.Items.Add(ioConfig.assemName + ".dll Version :" + ioConfig.assemVer);
            if (gIO.module.aiCh > 0)
            {
                lstAbout.Items.Add(ai.assemName + ".dll Version :" + ai.assemVer);
            }
            if (hasWDT)
            {
                if (aiAlarm!=null)
                {
                    lstAbout.Items.Add(aiAlarm.assemName + ".dll Version :" + aiAlarm.assemVer);
                }
                lstAbout.Items.Add(wdt.assemName + ".dll Version :" + wdt.assemVer);
                // IDs containing "2026" and 87026P have alarmDO; 7026 has the simple AI and DO
                // alarm pair instead.
                if ((ID.IndexOf("2026") >= 0) || (ID == "87026P"))
                {
                    lstAbout.Items.Add(alarmDO.assemName + ".dll Version :" + alarmDO.assemVer);
                }
                else
                {
                    if (ID == "7026")
                    {
                        lstAbout.Items.Add(simpleDOAlrm.assemName + ".dll Version :" + simpleDOAlrm.assemVer);
                        lstAbout.Items.Add(simpleAIAlrm.assemName + ".dll Version :" + simpleAIAlrm.assemVer);
                    }
                }
            }
            if (hasDI)
            {
                lstAbout.Items.Add(di.assemName + ".dll Version :" + di.assemVer);
                if (hasCnt)
                {
                    lstAbout.Items.Add(diCnt.assemName + ".dll Version :" + diCnt.assemVer);
                }
                if (hasDILatch)
                {
                    lstAbout.Items.Add(diLatch.assemName + ".dll Version :" + diLatch.assemVer);
                }
            }
            if (gIO.isRemote && iniCtrl != null)
            {

                lstAbout.Items.Add(iniCtrl.assemName + ".dll Version :" + iniCtrl.assemVer);
            }
        }
        #endregion private void LoadVer()

        #region public int Firmware
        /// <summary>
        /// Converts gIO.module.Firmware through Utility.ToFirmware on every read. ConfigID and
        /// OnProtocolChanged compare the result with thresholds such as 41224, 41472 and 45314.
        /// </summary>
        public int Firmware
        {
            get
            {
                return Utility.ToFirmware(gIO.module.Firmware);
            }
        }
        #endregion public int Firmware

        #region public string ID
        /// <summary>
        /// Read live from gIO.module on every access, so all ID tests follow the module object.
        /// </summary>
        public string ID
        {
            get
            {
                return gIO.module.ID;
            }
        }
        #endregion public string ID

        #region public short DOCh
        /// <summary>
        /// The channel counts also come straight from gIO.module. DOCh sizes the 7026 alarm update,
        /// and AICh gates the DIP-switch forwarding in RunMonitor.
        /// </summary>
        public short DOCh
        {
            get
            {
                return gIO.module.doCh;
            }
        }
        #endregion public short DOCh

        #region public short DICh
        public short DICh
        {
            get
            {
                return gIO.module.diCh;
            }
        }
        #endregion  public short DICh

        #region public short AICh
        public short AICh
        {
            get
            {
                return gIO.module.aiCh;
            }
        }
        #endregion public short AICh

        #region private void cboDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        /// <summary>
        /// Turns the selected index into a format value and writes its two low bits through
        /// SetFFBit. Values 0 and 1 set bit 0 to the value and clear bit 1; 2 clears bit 0 and sets
        /// bit 1; 3 sets both. With protocol 1 or above, index 0 means 2 and index 1 means 0;
        /// otherwise the index is the value. The handler is ignored until both activation flags are
        /// set, so LoadConfig's selection during Load writes nothing.
        /// </summary>
        private void cboDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (frmActivated && activated)
            {
                byte value = 0;
                if (gIO.isRemote)
                {
                    // For a remote module with protocol above 0, each AO channel gets Write_AO,
                    // SetPowerOn_AO and SetSafeValue_AO calls with the chosen value, and gIO.FF is
                    // updated. An index other than 0 or 1 leaves the value at 0.
                    if (gIO.remoteProtocol > 0)
                    {
                        int index = cboDataFormat.SelectedIndex;
                        switch (index)
                        {
                            case 0:
                                value = 2;
                                break;

                            case 1:
                                value = 0;
                                break;
                        }
                        for (short ch = 0; ch < gIO.module.aoCh; ch++)
                        {
                            CmdDebug tmpCmdDgb = new CmdDebug("AO " + ch.ToString());
                            AOProtocol.Write_AO(gIO, ref tmpCmdDgb, ch, (short)2, value, 0);
                            AOProtocol.SetPowerOn_AO(gIO, ref tmpCmdDgb, (short)2, ch, (short)value, 0);
                            AOProtocol.SetSafeValue_AO(gIO, ref tmpCmdDgb, (short)2, ch, (short)value, 0);
                            gIO.FF = value;
                        }
                    }
                    else
                    {
                        // Otherwise the index becomes FF directly; for example, index 2 gives FF
                        // 2, so bit 0 is cleared and bit 1 set.
                        value = (byte)cboDataFormat.SelectedIndex;
                        gIO.FF = value;
                    }
                    switch (value)
                    {
                        case 0:
                        case 1:
                            ioConfig.SetFFBit(0, value);
                            ioConfig.SetFFBit(1, (byte)0);
                            break;

                        case 2:
                            ioConfig.SetFFBit(0, (byte)0);
                            ioConfig.SetFFBit(1, (byte)0x1);
                            break;

                        case 3:
                            ioConfig.SetFFBit(0, (byte)0x1);
                            ioConfig.SetFFBit(1, (byte)0x1);
                            break;
                    }
                }
                else
                {
                    // For local modules only the ConfigCtrl bits change; gIO.FF is left as it is.
                    if (gIO.useProtocol > 0)
                    {
                        switch (cboDataFormat.SelectedIndex)
                        {
                            case 0:
                                value = 2;
                                break;

                            case 1:
                                value = 0;
                                break;
                        }
                    }
                    else
                    {
                        value = (byte)cboDataFormat.SelectedIndex;
                    }
                    switch (value)
                    {
                        case 0:
                        case 1:
                            ioConfig.SetFFBit(0, value);
                            ioConfig.SetFFBit(1, (byte)0);
                            break;

                        case 2:
                            ioConfig.SetFFBit(0, (byte)0);
                            ioConfig.SetFFBit(1, (byte)0x1);
                            break;
                    }


                }
            }
        }
        #endregion private void cboDataFormat_SelectedIndexChanged(object sender, System.EventArgs e)

        #region private void cboFastMode_SelectedIndexChanged(object sender, System.EventArgs e)
        /// <summary>
        /// Index 0 (Normal) or 1 (Fast) is written to FF bit 5, which LoadConfig reads back as (FF
        /// &amp; 32) &gt;&gt; 5.
        /// </summary>
        private void cboFastMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (frmActivated && activated)
            {
                byte value = (byte)cboFastMode.SelectedIndex;
                ioConfig.SetFFBit(5, value);
            }
        }
        #endregion private void cboFastMode_SelectedIndexChanged(object sender, System.EventArgs e)

        #region private void cboSlewRate_SelectedIndexChanged(object sender, System.EventArgs e)
        /// <summary>
        /// The index, 0 to 15, is split into four binary digits by Protocol.toBinary and written to
        /// FF bits 2 to 5. LoadConfig reads the index back as (FF &amp; 0x3C) &gt;&gt; 2, so FF
        /// 0x14 gives index 5.
        /// </summary>
        private void cboSlewRate_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (frmActivated && activated)
            {
                byte[] value = new byte[4];
                Protocol.toBinary((uint)cboSlewRate.SelectedIndex, 4, value);
                for (int i = 0; i < 4; i++)
                {
                    ioConfig.SetFFBit(i + 2, value[i]);
                }
            }
        }
        #endregion private void cboSlewRate_SelectedIndexChanged(object sender, System.EventArgs e)

        #region private void btnSetting_Click(object sender, System.EventArgs e)
        /// <summary>
        /// Chooses the type code to send and lets ioConfig write the configuration. On success it
        /// either closes the form or reloads the combos, and for remote modules it then pushes the
        /// ini comments.
        /// </summary>
        private void btnSetting_Click(object sender, System.EventArgs e)
        {
            try
            {
                byte iTT = 0;
                short cmdLen = 256;
                if (multiTypeCode == false)
                {
                    // The two hex characters after "[" become the code, so "[32] ..." gives 0x32.
                    // With no selection, SelectedIndex is -1, the indexer throws and the catch
                    // reports it.
                    string typeCode = (string)cboTypeCode.Items[cboTypeCode.SelectedIndex];
                    iTT = Convert.ToByte(typeCode.Substring(1, 2), 16);
                    useAoChannelTypeCode[0] = iTT;
                }
                else
                {
                    // Per-channel models send 0x3F for IDs containing "28C", "22" or "24C" and for
                    // 87026; the others send 0.
                    if (ID.IndexOf("28C") >= 0 || ID.IndexOf("22") >= 0 || ID == "87026" || ID.IndexOf("24C") >= 0)
                    {
                        iTT = 0x3F;
                    }
                    else
                    {
                        iTT = 0;
                    }
                }
                // A nonzero return stops the monitor and closes the form. Zero reloads the combos
                // through LoadConfig, which now runs with the form active and can therefore raise
                // the combo handlers.
                cmdLen = ioConfig.UpdateModuleConfig(iTT);
                if (cmdLen != 0)
                {
                    runFlag = false;
                    this.Close();
                }
                else
                {
                    LoadConfig(gIO);
                }
                // Runs after either outcome, including after Close.
                if (gIO.isRemote && iniCtrl != null)
                {
                    iniCtrl.ToRemote();
                }
            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "Show type code error");
            }
        }
        #endregion private void btnSetting_Click(object sender, System.EventArgs e)

        #region private void LoadConfig(CIO io)
        /// <summary>
        /// Selects combo entries from the current gIO.FF and gIO.TT. The protocol used is
        /// remoteProtocol for remote modules and useProtocol otherwise. Below 1, the format index
        /// is FF &amp; 3; otherwise FF &amp; 3 equal to 0 selects index 1 and any other value
        /// selects index 0. For example, FF 0x16 with protocol 0 selects index 2, and with protocol
        /// 1 it selects index 0.
        /// </summary>
        private void LoadConfig(CIO io)
        {
            bool find = false;
            gIO = io;
            int temp = 0;
            if (gIO.isRemote)
            {
                temp = gIO.remoteProtocol;
            }
            else
            {
                temp = gIO.useProtocol;
            }
            if (temp < 1)
            {
                    cboDataFormat.SelectedIndex = (gIO.FF) & 3;
                
            }
            else
            {

                if (((gIO.FF) & 3) == 0)
                {
                    cboDataFormat.SelectedIndex = 1;
                }
                else
                {
                    cboDataFormat.SelectedIndex = 0;
                }
            }
            useDataFormat = (short)((gIO.FF) & 3);
            if (hasFastMode)
            {
                cboFastMode.SelectedIndex = ((gIO.FF) & 32) >> 5;
            }

            // For a module-wide type code, the entry whose bracketed hex equals TT is selected,
            // which also raises cboTypeCode_SelectedIndexChanged. The slew-rate list is rebuilt
            // from the current or the voltage table before its index is set from FF bits 2 to 5.
            if (multiTypeCode == false)
            {
                for (int i = 0; i < cboTypeCode.Items.Count; i++)
                {
                    string typeCode = (string)cboTypeCode.Items[i];
                    if (Convert.ToByte(typeCode.Substring(1, 2), 16) == gIO.TT)
                    {
                        useAoChannelTypeCode[0] = (byte)gIO.TT;
                        cboTypeCode.SelectedIndex = i;
                        find = true;
                        cboSlewRate.Items.Clear();
                        // TT 0x31 gives 0x31 % 0x30 = 1, which is below 2, so the current table is
                        // used. TT 0x33 gives 3, so the voltage table is used.
                        if (((byte)gIO.TT % 0x30) < 2)
                        {
                            for (int z = 0; z < 16; z++)
                            {
                                cboSlewRate.Items.Add(Var.gsSlewRate_Current[z]);
                            }
                        }
                        else
                        {
                            for (int z = 0; z < 16; z++)
                            {
                                cboSlewRate.Items.Add(Var.gsSlewRate_Voltage[z]);
                            }
                        }
                        cboSlewRate.SelectedIndex = (gIO.FF & 0x3C) >> 2;
                    }
                }
                // With no matching entry, an error naming the ID and TT in two-digit hex, such as
                // "1Ah", is shown. The existing selections stay as they were.
                if (find == false)
                {
                    MessageBox.Show(gIO.module.ID + "has not type " + string.Format("{0:X2}h", gIO.TT), "Error");
                }
            }
        }
        #endregion private void LoadConfig(CIO io)

        #region private void frmAO_Activated(object sender, System.EventArgs e)
        /// <summary>
        /// Only the first activation starts the loop, because activated stays true until Closing.
        /// RunMonitor does not return until runFlag is false, so this handler runs for the form's
        /// whole active life, with DoEvents handling other events from inside it.
        /// </summary>
        private void frmAO_Activated(object sender, System.EventArgs e)
        {
            if (!activated)
            {
                runFlag = true;
                frmActivated = true;

                activated = true;
                try
                {
                    RunMonitor();
                }
                catch (Exception exc)
                {
                    runFlag = false;
                    EventCenter.Raise(exc.Message, "Run Monitor Error");
                }
            }
        }
        #endregion private void frmAO_Activated(object sender, System.EventArgs e)

        #region private void frmAO_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        /// <summary>
        /// frmActivated is cleared first, so combo events raised while closing write nothing.
        /// </summary>
        private void frmAO_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            frmActivated = false;
            // When protocol logging is on, the service commands are saved under Document.logPath
            // as the ID, an underscore and the four-digit hex firmware, with a .csv extension. The
            // Modbus register support list is then refreshed.
            if (Utility.LogProtocol)
            {
                gIO.SaveServiceCmd(Document.logPath, ID + "_" + Firmware.ToString("X4") + ".csv", ID);
                ModTable.UpdateModbusRegisterSupportModuleList();
            }
            // Clearing runFlag ends RunMonitor after its current pass. Clearing activated silences
            // the EventCenter handlers.
            runFlag = false;
            activated = false;
        }
        #endregion private void frmAO_Closing(object sender, System.ComponentModel.CancelEventArgs e)

        #region private void btnSaveEvent_Click(object sender, System.EventArgs e)
        /// <summary>
        /// Sends each line of the event list, in list order, to Document.TLog under the module ID.
        /// The list itself is kept.
        /// </summary>
        private void btnSaveEvent_Click(object sender, System.EventArgs e)
        {
            try
            {
                for (int i = 0; i < lstEvent.Items.Count; i++)
                {
                    Document.TLog(this.ID, ((object)lstEvent.Items[i]).ToString());
                }
            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "Exception at SaveEventMessage");
            }
        }
        #endregion private void btnSaveEvent_Click(object sender, System.EventArgs e)

        #region private void btnClear_Click(object sender, System.EventArgs e)
        private void btnClear_Click(object sender, System.EventArgs e)
        {
            lstEvent.Items.Clear();
        }
        #endregion private void btnClear_Click(object sender, System.EventArgs e)

        #region private void SaveUILanguage()
        /// <summary>
        /// Collects control names and texts as the English language table for this ID. It looks at
        /// the form's direct controls and, inside the tab control, at each tab page and that page's
        /// direct children only. Combo boxes, text boxes, list boxes, numeric inputs and controls
        /// with empty text are skipped. Names and texts go into two parallel lists whose indices
        /// match.
        /// </summary>
        private void SaveUILanguage()
        {

            string sName = string.Empty;
            string sText = string.Empty;
            ArrayList slName = new ArrayList();
            ArrayList slText = new ArrayList();
            string sValue = string.Empty;
            try
            {
                // Tab pages are recorded even with empty text; other controls only when their text
                // is non-empty.
                foreach (Control ctrl in this.Controls)
                {
                    if (ctrl is ComboBox)
                    {
                    }
                    else if (ctrl is TextBox)
                    {
                    }
                    else if (ctrl is TabControl)
                    {
                        TabControl tbtEach = (TabControl)ctrl;
                        for (int i = 0; i < tbtEach.TabPages.Count; i++)
                        {
                            sName = tbtEach.TabPages[i].Name;
                            sText = tbtEach.TabPages[i].Text;
                            slName.Add(sName);
                            slText.Add(sText);
                            foreach (Control ctrl2 in tbtEach.TabPages[i].Controls)
                            {
                                if ((ctrl2 is ComboBox) || (ctrl2 is TextBox) || (ctrl2 is NumericUpDown) ||
                                    (ctrl2 is ListBox))
                                {
                                }
                                else
                                {
                                    sName = ((object)ctrl2.Name).ToString();
                                    sText = ctrl2.Text;
                                    if (sText != "" && sText != null)
                                    {
                                        slName.Add(sName);
                                        slText.Add(sText);
                                    }
                                }
                            }
                        }
                    }
                    else if (ctrl is ListBox)
                    {
                    }
                    else
                    {
                        sName = ((object)ctrl.Name).ToString();
                        sText = ctrl.Text;
                        if (sText != "" && sText != null)
                        {
                            slName.Add(sName);
                            slText.Add(sText);
                        }
                    }
                }
                Document.SaveUILanguage(ID, "English", slName, slText, false);
            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "Exception at SaveUILanguage");
            }
        }
        #endregion private void SaveUILanguage()

        #region private void LoadUILanguage()
        /// <summary>
        /// Applies the saved table for Utility.UseLanguage when Document.LoadLanguage reports
        /// success. It walks the same controls as SaveUILanguage and sets each control's text from
        /// the first entry with the same name. Controls without a match keep their text.
        /// </summary>
        private void LoadUILanguage()
        {

            ArrayList slName = new ArrayList();
            ArrayList slText = new ArrayList();
            string sValue = string.Empty;
            try
            {
                if (Document.LoadLanguage(ID, Utility.UseLanguage, ref slName, ref slText))
                {
                    foreach (Control ctrl in this.Controls)
                    {
                        if (ctrl is ComboBox)
                        {
                        }
                        else if (ctrl is TabControl)
                        {
                            TabControl tbtEach = (TabControl)ctrl;
                            for (int i = 0; i < tbtEach.TabPages.Count; i++)
                            {
                                for (int j = 0; j < slName.Count; j++)
                                {
                                    if (tbtEach.TabPages[i].Name == (string)slName[j])
                                    {
                                        tbtEach.TabPages[i].Text = (string)slText[j];
                                        break;
                                    }
                                }
                                foreach (Control ctrl2 in tbtEach.TabPages[i].Controls)
                                {
                                    if ((ctrl2 is ComboBox) || (ctrl2 is TextBox) || (ctrl2 is NumericUpDown) ||
                                        (ctrl2 is ListBox))
                                    {
                                    }
                                    else
                                    {
                                        for (int k = 0; k < slName.Count; k++)
                                        {
                                            if (ctrl2.Name == (string)slName[k])
                                            {
                                                ctrl2.Text = (string)slText[k];
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (ctrl is ListBox)
                        {
                        }
                        else
                        {
                            for (int i = 0; i < slName.Count; i++)
                            {
                                if (ctrl.Name == (string)slName[i])
                                {
                                    ctrl.Text = (string)slText[i];
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                EventCenter.Raise(exc.Message, "Exception at LoadUILanguage");
            }
        }
        #endregion private void LoadUILanguage()

        #region private void OnExceptionMessage(string exceptionSource, string msg)
        /// <summary>
        /// Shows exceptionSource as the message text and msg as the caption, and only while the
        /// form is active.
        /// </summary>
        private void OnExceptionMessage(string exceptionSource, string msg)
        {
            if (activated)
            {
                MessageBox.Show(exceptionSource, msg);
            }
        }
        #endregion 

        #region private void OnConfigEvent(int grade, string title, string message)
        /// <summary>
        /// Routes EventCenter messages by grade while the form is active. ErrorNormal and
        /// ErrorToConfig go to the status bar, and ErrorNormal also goes to the event list when
        /// "Log All Commands" is checked. Alert and the name and ZT config grades show a message
        /// box and are logged. ErrorInvalidConfig stops the monitor and closes the form. Other
        /// grades are ignored.
        /// </summary>
        private void OnConfigEvent(int grade, string title, string message)
        {
            if (activated)
            {
                switch (grade)
                {
                    case (int)EventCenter.EventLevel.ErrorNormal:
                    case (int)EventCenter.EventLevel.ErrorToConfig:
                        if ((ckLogOption.Checked == true) && (grade==((int)EventCenter.EventLevel.ErrorNormal)))
                        {
                            lstEvent.Items.Add(title + "==>" + message);
                        }
                        statusBar.Text = title + "==>" + message;
                        break;

                    case (int)EventCenter.EventLevel.Alert:
                        MessageBox.Show(message, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;

                    case (int)EventCenter.EventLevel.ErrorInvalidConfig:
                        if (ckLogOption.Checked == true)
                        {
                            lstEvent.Items.Add(title + "==>" + message);
                        }
                        MessageBox.Show(Var.communicationConfigInfo, message);
                        runFlag = false;
                        this.Close();
                        break;

                    case (int)EventCenter.EventLevel.ErrorNameIsConfiged:
                        
                        lstEvent.Items.Add(title + "==>" + message);
                        MessageBox.Show(Var.communicationConfigError, message);
                        break;

                    case (int)EventCenter.EventLevel.ErrorToNameConfig:
                        MessageBox.Show(Var.possibleInitConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;

                    case (int)EventCenter.EventLevel.ErrorToZTConfig:
                        MessageBox.Show(Var.ZTConfigInfo, title);
                        lstEvent.Items.Add(title + "==>" + message);
                        break;
                }
                // Lets the status bar and list repaint, which matters because these events can
                // arrive while RunMonitor holds the UI thread.
                Application.DoEvents();
            }
        }
        #endregion private void OnConfigEvent(int grade, string title, string message)

        #region private void btnExit_Click(object sender, System.EventArgs e)
        /// <summary>
        /// runFlag is cleared before Close so the loop exits; Closing clears it again.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            runFlag = false;
            this.Close();
        }
        #endregion private void btnExit_Click(object sender, System.EventArgs e)

        #region private void statusBar_ParentChanged(object sender, System.EventArgs e)
        private void statusBar_ParentChanged(object sender, System.EventArgs e)
        {
        }
        #endregion private void statusBar_ParentChanged(object sender, System.EventArgs e)

        #region private void cboTypeCode_SelectedIndexChanged(object sender, System.EventArgs e)
        /// <summary>
        /// For remote modules only, rewrites the stored MODULE_CONFIG command with the newly
        /// selected type code. It is not gated by the activation flags, so it also runs when
        /// LoadConfig selects the entry.
        /// </summary>
        private void cboTypeCode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int dataLength = -1;
            string cmd = string.Empty;
            string msg = string.Empty;
            if (gIO.isRemote)
            {
                byte iTT = 0;
                string typeCode = (string)cboTypeCode.Items[cboTypeCode.SelectedIndex];
                iTT = Convert.ToByte(typeCode.Substring(1, 2), 16);
                cmd = OffLineIO.GetCmd(gIO.slotLocate, "MODULE_CONFIG", out dataLength);
                // A dataLength of -1 means no stored command was found, and nothing is written.
                if (dataLength != -1)
                {
                    // Characters 2 to 9 of the command are taken, their second character pair is
                    // replaced by the type code in hex, and the result is stored through
                    // OffLineIO.SetCmd. For example, "0A1B2C3D" with type code 0x32 becomes
                    // "0A322C3D".
                    string gcfg = cmd.Substring(2, 8);
                    gcfg = gcfg.Substring(0, 2) + iTT.ToString("X2") + gcfg.Substring(4, 4);
                    OffLineIO.SetCmd(gIO, gIO.netAddress, gIO.slotLocate, out dataLength, "25", "MODULE_CONFIG", gcfg);
                }
            }
        }
        #endregion 
    }
}
