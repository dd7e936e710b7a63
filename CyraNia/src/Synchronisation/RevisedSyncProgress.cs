/*
 * Shows the status window for an attached USB device and runs its synchronisation. A WMI watcher
 * on its own MTA thread raises DeviceArrived and DeviceRemoved, and Load and a start timer make
 * the same arrival check by hand. The arrival handler starts a background STA thread that takes
 * sdaLock and runs a ProcessSAFT on a further thread, polling its flags until the data is in or
 * time runs out. It then saves each checklist with SaveToPDF.Save into a folder built from the
 * sort-order settings, confirms to the device and may offer to send a new checklist. Progress,
 * text and statistics events come back through UpdateProgress, UpdateSyncStatus and
 * ShowConfiguration, and each of these marshals to the UI thread before touching controls.
 * theConfig and the state passed to UpdateDisplayState together decide what is drawn, and a tray
 * icon gives menu access to settings, export, device naming and exit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TORLANOR.CyraNia.Packets;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Taskbar;
using NLog;
using CyraNia.Editor;
using CyraNia.Properties;

namespace CyraNia.Synchronisation {
    ///<summary>
    ///The synchronisation status form.
    ///</summary>
    public class RevisedSyncProgress : Office2007Form {
        /// <summary>
        /// Assigned once by the static constructor, so it is ready before any instance code logs.
        /// </summary>
        private static readonly Logger Log;
        /// <summary>
        /// Held for writing for the whole of one sync.
        /// </summary>
        private ReaderWriterLockSlim sdaLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Backing field for displayState. It holds Unknown, the enum's zero value, until the
        /// constructor sets NotConnected through the property.
        /// </summary>
        private StateOfDisplay _displayState;
        /// <summary>
        /// Created, stopped and disposed only by InitEventListener on its own thread. It stays null
        /// when building the WMI query fails.
        /// </summary>
        private ManagementEventWatcher eventWatcher;
        /// <summary>
        /// Backing field for Position. Progress writes it from the processing thread and then
        /// passes it to UpdateProgress.
        /// </summary>
        private int position;
        /// <summary>
        /// Set true only after the watcher has started and cleared by Dispose. The listener thread
        /// rereads it once a second to decide whether to keep waiting.
        /// </summary>
        private bool runningEventWatcher;
        /// <summary>
        /// Set while a sync thread handles an arrival. Load skips its own device check while this
        /// is true.
        /// </summary>
        public bool showingForDeviceArrival;
        /// <summary>
        /// Kept from the constructor so timer1_Tick can hide the window once, after Load has run.
        /// </summary>
        private bool startMinimized;
        /// <summary>
        /// Last statistics from the device, null until the first arrive. Every display state reads
        /// this.
        /// </summary>
        private UpdateStatisticsEventArgs theConfig;

        /// <summary>
        /// Holds the timers, tray icon, context menu and bar manager that InitializeComponent
        /// creates with it, so disposing it releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Its range is 0 to 10 from InitializeComponent, and SetProgress writes the value straight
        /// into it.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label checklist1Name;
        private System.Windows.Forms.Label checklist1NoSavedReadings;
        private System.Windows.Forms.Label Checklist1HighAlarmNo;
        private System.Windows.Forms.Label Checklist1LowAlarmNo;
        /// <summary>
        /// One-shot timer. Load enables it and its first tick disables it again.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private DevComponents.DotNetBar.DotNetBarManager dotNetBarManager1;
        private DevComponents.DotNetBar.DockSite dockSite4;
        private DevComponents.DotNetBar.DockSite dockSite1;
        private DevComponents.DotNetBar.DockSite dockSite2;
        private DevComponents.DotNetBar.DockSite dockSite3;
        private DevComponents.DotNetBar.DockSite dockSite5;
        private DevComponents.DotNetBar.DockSite dockSite6;
        private DevComponents.DotNetBar.DockSite dockSite7;
        private DevComponents.DotNetBar.DockSite dockSite8;
        /// <summary>
        /// The tray icon. A left click shows the window, and its context menu carries the About,
        /// Export, Configure, Settings and Exit items.
        /// </summary>
        private System.Windows.Forms.NotifyIcon theNotifyIcon;
        private System.Windows.Forms.ContextMenuStrip notifyToolStrip;
        private System.Windows.Forms.ToolStripMenuItem aboutCyraNiaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportReadingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configureDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        /// <summary>
        /// A 500 ms one-shot timer that the constructor enables only for a minimized start.
        /// </summary>
        private System.Windows.Forms.Timer CheckForDeviceArrivalOnStart;
        /// <summary>
        /// Always just hides the window. DoneSync changes its text to "Keep Existing Checklist",
        /// but the click handler stays the same.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX button1;
        /// <summary>
        /// Hidden in every state except DoneSync. Its text switches between singular and plural in
        /// the Connected case.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX SendNewChecklist;
        private DevComponents.DotNetBar.ButtonX EditExisting;
        private DevComponents.DotNetBar.ButtonX CreateNew;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ToolStripMenuItem settingsContextMenuItem;
        private System.Windows.Forms.Label Checklist1YesNoFailedCount;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label checklist2Name;
        private System.Windows.Forms.Label checklist3Name;
        private System.Windows.Forms.Label checklist4Name;
        private System.Windows.Forms.Label checklist5Name;
        private System.Windows.Forms.Label checklist6Name;
        private System.Windows.Forms.Label checklist7Name;
        private System.Windows.Forms.Label checklist2NoSavedReadings;
        private System.Windows.Forms.Label checklist3NoSavedReadings;
        private System.Windows.Forms.Label checklist4NoSavedReadings;
        private System.Windows.Forms.Label checklist5NoSavedReadings;
        private System.Windows.Forms.Label checklist6NoSavedReadings;
        private System.Windows.Forms.Label checklist7NoSavedReadings;
        private System.Windows.Forms.Label Checklist2HighAlarmNo;
        private System.Windows.Forms.Label Checklist3HighAlarmNo;
        private System.Windows.Forms.Label Checklist4HighAlarmNo;
        private System.Windows.Forms.Label Checklist5HighAlarmNo;
        private System.Windows.Forms.Label Checklist6HighAlarmNo;
        private System.Windows.Forms.Label Checklist7HighAlarmNo;
        private System.Windows.Forms.Label Checklist2LowAlarmNo;
        private System.Windows.Forms.Label Checklist3LowAlarmNo;
        private System.Windows.Forms.Label Checklist4LowAlarmNo;
        private System.Windows.Forms.Label Checklist5LowAlarmNo;
        private System.Windows.Forms.Label Checklist6LowAlarmNo;
        private System.Windows.Forms.Label Checklist7LowAlarmNo;
        private System.Windows.Forms.Label Checklist2YesNoFailedCount;
        private System.Windows.Forms.Label Checklist3YesNoFailedCount;
        private System.Windows.Forms.Label Checklist4YesNoFailedCount;
        private System.Windows.Forms.Label Checklist5YesNoFailedCount;
        private System.Windows.Forms.Label Checklist6YesNoFailedCount;
        private System.Windows.Forms.Label Checklist7YesNoFailedCount;

        ///<summary>
        ///State of the display.
        ///</summary>
        internal enum StateOfDisplay {
            /// <summary>
            /// Unknown
            /// </summary>
            Unknown = 0x0,
            /// <summary>
            /// Not connected to a CyraNia
            /// </summary>
            NotConnected = 0x1,
            /// <summary>
            /// Connected to a CyraNia
            /// </summary>
            Connected = 0x2,
            /// <summary>
            /// Synchronising with a CyraNia
            /// </summary>
            Syncing = 0x3,
            /// <summary>
            /// Done synchronising with a CyraNia
            /// </summary>
            DoneSync = 0x4,
            /// <summary>
            /// Connected with sync disabled for import
            /// </summary>
            ConnectedDisabled = 0x5,
            /// <summary>
            /// Closing application
            /// </summary>
            Closing = 255
        }
        /// <summary>
        /// Runs once before the type is first used, so the instance constructor's first Debug call
        /// already has a logger.
        /// </summary>
        static RevisedSyncProgress() {
            RevisedSyncProgress.Log = LogManager.GetLogger("RevisedSyncProgress");
        }

        /// <summary>
        /// Order matters here. InitializeComponent must run before the icon and displayState are
        /// set, because both touch controls it creates. The listener thread is started before the
        /// handlers are attached.
        /// </summary>
        public RevisedSyncProgress(bool startMinimized) {
            if (startMinimized) {
                Log.Debug("Starting minimized");
            }
            else {
                Log.Debug("Not Starting minimized");
            }
            this.startMinimized = startMinimized;
            InitializeComponent();
            Log.Debug("Created components ok");
            theNotifyIcon.Icon = Resources.saft_deg_f;
            Log.Debug("notify icon changed");
            // No window handle exists yet, so InvokeRequired is false and the NotConnected layout
            // is drawn directly on this thread.
            displayState = StateOfDisplay.NotConnected;
            // The WMI listener gets its own MTA thread so its waiting loop never holds the UI
            // thread.
            var listenerThread = new Thread(InitEventListener);
            listenerThread.SetApartmentState(ApartmentState.MTA);
            listenerThread.Start();
            Log.Debug("event listener started off thread");
            // The WMI thread raises both events, so each handler runs off the UI thread and relies
            // on the marshalling in the methods it calls.
            DeviceArrived += SynchronisationDeviceArrived;
            DeviceRemoved += SynchronisationDeviceRemoved;
            // Only a minimized start enables this one-shot check, which fires after 500 ms.
            CheckForDeviceArrivalOnStart.Enabled = startMinimized;
        }

        /// <summary>
        /// Setting this records the state and redraws. Reading it gives the last state set here,
        /// not one applied by a direct UpdateDisplayState call.
        /// </summary>
        internal StateOfDisplay displayState {
            get => this._displayState;
            set {
                this._displayState = value;
                this.UpdateDisplayState(value);
            }
        }

        #region Windows 7 Specific
        bool SupportsTaskBar => Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 1;


        #endregion Windows 7 Specific

        #region Save to file never sync

        /// <summary>
        /// Whether the readings on the device are kept because saving them failed
        /// </summary>
        internal static bool DoNotEraseOldReadings
        {
            get
            {
                // The getter uses CreateSubKey, so reading creates the settings key if it is
                // missing. A missing value reads as False, and any text that bool.TryParse rejects
                // also gives false.
                using (var rkRead = Registry.CurrentUser.CreateSubKey(@"Software\TORLANOR Ltd\SAFT\Settings"))
                {
                    // A null key falls through to the default of false.
                    if (rkRead != null)
                    {
                        // A missing value returns the default FalseString. Any stored value,
                        // whatever its registry type, is turned into text with ToString before
                        // parsing.
                        var result = rkRead.GetValue("DoNotEraseOldReadings", bool.FalseString).ToString();
                        if (!string.IsNullOrEmpty(result))
                        {
                            if (bool.TryParse(result, out var value))
                            {
                                return value;
                            }

                        }
                    }
                }
                return false;
            }
            set
            {
                // The setter also creates the key when it is missing. A null key skips the write,
                // so the flag simply stays as it was.
                using (var rk = Registry.CurrentUser.CreateSubKey(@"Software\TORLANOR Ltd\SAFT\Settings"))
                {
                    // Stored as the string "True" or "False" so the getter can read it back with
                    // bool.TryParse.
                    rk?.SetValue("DoNotEraseOldReadings", value ? bool.TrueString : bool.FalseString, RegistryValueKind.String);
                }
            }
        }
        #endregion Save to file never sync

        /// <summary>
        /// Last progress step, 0 to 10.
        /// </summary>
        public int Position {
            get => position;
            set => position = value;
        }

        /// <summary>
        /// Callable from any thread. Off the UI thread it queues itself with BeginInvoke and
        /// returns before the display changes. Unknown and Closing leave the display as it is.
        /// </summary>
        private void UpdateDisplayState(StateOfDisplay value) {
            // Before the handle exists InvokeRequired is false, and the switch runs on the calling
            // thread.
            if (InvokeRequired) {
                BeginInvoke(new Action<StateOfDisplay>(UpdateDisplayState), value);
                return;
            }

            // Each case sets every control it relies on, so the states can follow one another in
            // any order without leftovers from the previous one.
            switch (value) {
                // Every cell goes back to the Dash resource. Row heights and the form height are
                // left as the last config set them, so rows opened earlier keep their 20 px.
                case StateOfDisplay.NotConnected:
                    CreateNew.Visible = false;
                    EditExisting.Visible = false;
                    button1.Text = "Close Window";
                    label1.Visible = false;
                    label2.Visible = false;
                    SendNewChecklist.Visible = false;
                    button1.Enabled = true;
                    this.label8.Text = Resources.NewSyncProgress_UpdateDisplayState_Not_Connected;
                    this.checklist1Name.Text = Resources.Dash;
                    this.checklist1NoSavedReadings.Text = Resources.Dash;
                    this.Checklist1HighAlarmNo.Text = Resources.Dash;
                    this.Checklist1LowAlarmNo.Text = Resources.Dash;
                    this.Checklist1YesNoFailedCount.Text = Resources.Dash;
                    this.checklist2Name.Text = Resources.Dash;
                    this.checklist2NoSavedReadings.Text = Resources.Dash;
                    this.Checklist2HighAlarmNo.Text = Resources.Dash;
                    this.Checklist2LowAlarmNo.Text = Resources.Dash;
                    this.Checklist2YesNoFailedCount.Text = Resources.Dash;
                    this.checklist3Name.Text = Resources.Dash;
                    this.checklist3NoSavedReadings.Text = Resources.Dash;
                    this.Checklist3HighAlarmNo.Text = Resources.Dash;
                    this.Checklist3LowAlarmNo.Text = Resources.Dash;
                    this.Checklist3YesNoFailedCount.Text = Resources.Dash;
                    this.checklist4Name.Text = Resources.Dash;
                    this.checklist4NoSavedReadings.Text = Resources.Dash;
                    this.Checklist4HighAlarmNo.Text = Resources.Dash;
                    this.Checklist4LowAlarmNo.Text = Resources.Dash;
                    this.Checklist4YesNoFailedCount.Text = Resources.Dash;
                    this.checklist5Name.Text = Resources.Dash;
                    this.checklist5NoSavedReadings.Text = Resources.Dash;
                    this.Checklist5HighAlarmNo.Text = Resources.Dash;
                    this.Checklist5LowAlarmNo.Text = Resources.Dash;
                    this.Checklist5YesNoFailedCount.Text = Resources.Dash;
                    this.checklist6Name.Text = Resources.Dash;
                    this.checklist6NoSavedReadings.Text = Resources.Dash;
                    this.Checklist6HighAlarmNo.Text = Resources.Dash;
                    this.Checklist6LowAlarmNo.Text = Resources.Dash;
                    this.Checklist6YesNoFailedCount.Text = Resources.Dash;
                    this.checklist7Name.Text = Resources.Dash;
                    this.checklist7NoSavedReadings.Text = Resources.Dash;
                    this.Checklist7HighAlarmNo.Text = Resources.Dash;
                    this.Checklist7LowAlarmNo.Text = Resources.Dash;
                    this.Checklist7YesNoFailedCount.Text = Resources.Dash;
                    label2.Visible = false;
                    // Only Syncing shows the progress bar. Every other drawn state hides it again.
                    progressBar1.Visible = false;
                    SendNewChecklist.Visible = false;
                    break;

                case StateOfDisplay.Connected:
                    // Button texts follow the counts. More than one supported checklist gives the
                    // plural send text, and more than one stored checklist gives the plural edit
                    // text. Nothing changes when there is no config or it supports none.
                    if (theConfig != null && theConfig.NumberOfChecklistsSupported > 0) {
                        SendNewChecklist.Text = theConfig.NumberOfChecklistsSupported > 1
                            ? Resources.RevisedSyncProgress_UpdateDisplayState_Choose_New_Checklists_br___nbsp__nbsp_to_send_to_CyraNia
                            : Resources.RevisedSyncProgress_UpdateDisplayState_Choose_New_Checklist_br___nbsp__nbsp_to_send_to_CyraNia;
                        EditExisting.Text = theConfig.NumberOfChecklists > 1
                            ? Resources.RevisedSyncProgress_UpdateDisplayState_Edit_Existing_Checklists
                            : Resources.RevisedSyncProgress_UpdateDisplayState_Edit_Existing_Checklist;
                    }
                    // The action buttons stay hidden until DoneSync, so create, edit and send
                    // can't be started while a device is only connected.
                    CreateNew.Visible = false;
                    EditExisting.Visible = false;
                    button1.Text = "Close Window";
                    label1.Text = "Connected to:";
                    label1.Visible = true;
                    // With no statistics yet, label8 and the rows keep whatever the previous state
                    // drew. On a first arrival that is the not-connected text.
                    if (theConfig != null) {
                        label8.Text = theConfig.InstrumentName;
                        this.UpdateChecklistFromConfig(theConfig);
                    }
                    label2.Visible = false;
                    progressBar1.Visible = false;
                    SendNewChecklist.Visible = false;
                    break;

                // Shown when the settings disable sync. Unlike Connected, a missing config blanks
                // the name and every row, because the arrival handler reads nothing from the
                // device in this mode.
                case StateOfDisplay.ConnectedDisabled:
                    CreateNew.Visible = false;
                    EditExisting.Visible = false;
                    button1.Text = "Close Window";
                    label1.Text = "Connected, sync disabled for import";
                    label1.Visible = true;
                    if (theConfig != null) {
                        label8.Text = theConfig.InstrumentName;
                        this.UpdateChecklistFromConfig(theConfig);
                    }
                    else {
                        label8.Text = "-";
                        this.checklist1Name.Text = Resources.Dash;
                        this.checklist1NoSavedReadings.Text = Resources.Dash;
                        this.Checklist1HighAlarmNo.Text = Resources.Dash;
                        this.Checklist1LowAlarmNo.Text = Resources.Dash;
                        this.Checklist1YesNoFailedCount.Text = Resources.Dash;
                        this.checklist2Name.Text = Resources.Dash;
                        this.checklist2NoSavedReadings.Text = Resources.Dash;
                        this.Checklist2HighAlarmNo.Text = Resources.Dash;
                        this.Checklist2LowAlarmNo.Text = Resources.Dash;
                        this.Checklist2YesNoFailedCount.Text = Resources.Dash;
                        this.checklist3Name.Text = Resources.Dash;
                        this.checklist3NoSavedReadings.Text = Resources.Dash;
                        this.Checklist3HighAlarmNo.Text = Resources.Dash;
                        this.Checklist3LowAlarmNo.Text = Resources.Dash;
                        this.Checklist3YesNoFailedCount.Text = Resources.Dash;
                        this.checklist4Name.Text = Resources.Dash;
                        this.checklist4NoSavedReadings.Text = Resources.Dash;
                        this.Checklist4HighAlarmNo.Text = Resources.Dash;
                        this.Checklist4LowAlarmNo.Text = Resources.Dash;
                        this.Checklist4YesNoFailedCount.Text = Resources.Dash;
                        this.checklist5Name.Text = Resources.Dash;
                        this.checklist5NoSavedReadings.Text = Resources.Dash;
                        this.Checklist5HighAlarmNo.Text = Resources.Dash;
                        this.Checklist5LowAlarmNo.Text = Resources.Dash;
                        this.Checklist5YesNoFailedCount.Text = Resources.Dash;
                        this.checklist6Name.Text = Resources.Dash;
                        this.checklist6NoSavedReadings.Text = Resources.Dash;
                        this.Checklist6HighAlarmNo.Text = Resources.Dash;
                        this.Checklist6LowAlarmNo.Text = Resources.Dash;
                        this.Checklist6YesNoFailedCount.Text = Resources.Dash;
                        this.checklist7Name.Text = Resources.Dash;
                        this.checklist7NoSavedReadings.Text = Resources.Dash;
                        this.Checklist7HighAlarmNo.Text = Resources.Dash;
                        this.Checklist7LowAlarmNo.Text = Resources.Dash;
                        this.Checklist7YesNoFailedCount.Text = Resources.Dash;
                    }
                    label2.Visible = false;
                    progressBar1.Visible = false;
                    SendNewChecklist.Visible = false;
                    break;

                // UpdateProgress enters this state on every progress step, so each step also
                // redraws all rows from theConfig. Only here are the status line and the progress
                // bar visible.
                case StateOfDisplay.Syncing:
                    CreateNew.Visible = false;
                    EditExisting.Visible = false;
                    label1.Visible = true;
                    button1.Text = "Close Window";
                    if (theConfig != null) {
                        label8.Text = theConfig.InstrumentName;
                        this.UpdateChecklistFromConfig(theConfig);
                    }
                    label2.Visible = true;
                    progressBar1.Visible = true;
                    SendNewChecklist.Visible = false;
                    break;

                // The only state that shows the Create, Edit and Send buttons. SyncDone,
                // ForceUpdate and the sync thread's finally block all lead here.
                case StateOfDisplay.DoneSync:
                    CreateNew.Visible = true;
                    EditExisting.Visible = true;
                    label2.Visible = false;
                    progressBar1.Visible = false;
                    SendNewChecklist.Visible = true;
                    button1.Text = "Keep Existing Checklist";
                    label1.Visible = true;
                    if (theConfig != null) {
                        this.label8.Text = theConfig.InstrumentName;
                        this.UpdateChecklistFromConfig(theConfig);
                    }
                    break;
                case StateOfDisplay.Unknown:
                case StateOfDisplay.Closing:
                    break;
                // Reached only by an undefined value, such as an int cast to the enum. When this
                // method was queued with BeginInvoke, the exception is thrown on the UI thread.
                default:
                    throw new ArgumentOutOfRangeException(nameof(value));
            }
        }

        /// <summary>
        /// Shows one row per checklist, up to seven. Rows for present checklists get 20 px and the
        /// rest 0 px, so they collapse. Every count array in the config must hold at least
        /// NumberOfChecklists entries. High alarms show red and low alarms blue when above zero.
        /// </summary>
        private void UpdateChecklistFromConfig(UpdateStatisticsEventArgs theConfig) {
            // Row n reads array index n-1 and shows only when the count is above n-1. A count of 3
            // fills rows 1 to 3 with indices 0 to 2 and collapses rows 4 to 7.
            if (theConfig.NumberOfChecklists > 0) {
                // The row index is taken from the name label's cell, so the whole row, all five
                // cells, changes height together.
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist1Name)].Height = 20f;
                this.checklist1Name.Text = theConfig.ChecklistName[0];
                this.checklist1NoSavedReadings.Text =
                    theConfig.NumberOfSavedReadings[0].ToString(CultureInfo.InvariantCulture);
                this.Checklist1HighAlarmNo.Text =
                    theConfig.NumberOfHighAlarms[0].ToString(CultureInfo.InvariantCulture);
                this.Checklist1HighAlarmNo.ForeColor = (theConfig.NumberOfHighAlarms[0] > 0)
                    ? Color.Red
                    : Color.Black;
                this.Checklist1LowAlarmNo.Text = theConfig.NumberOfLowAlarms[0].ToString(CultureInfo.InvariantCulture);
                this.Checklist1LowAlarmNo.ForeColor = (theConfig.NumberOfLowAlarms[0] > 0)
                    ? Color.Blue
                    : Color.Black;
                // Counts above 1000 are shown as "0".
                this.Checklist1YesNoFailedCount.Text = this.theConfig.NumberOfNoItems[0] > 1000
                    ? "0"
                    : this.theConfig.NumberOfNoItems[0].ToString(CultureInfo.InvariantCulture);
                // These lines read the field this.theConfig rather than the parameter. Every
                // caller here passes the field, so both are the same object. The colour tests the
                // raw count, so a count of 1500 shows "0" in red.
                this.Checklist1YesNoFailedCount.ForeColor = (this.theConfig.NumberOfNoItems[0] > 0)
                    ? Color.Red
                    : Color.Black;
            }
            else {
                // A missing row collapses to 0 px and shows SyncNoInfoDash, a different resource
                // from the Dash used by the NotConnected state.
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist1Name)].Height = 0f;
                this.checklist1Name.Text = Resources.SyncNoInfoDash;
                this.checklist1NoSavedReadings.Text = Resources.SyncNoInfoDash;
                this.Checklist1HighAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist1LowAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist1YesNoFailedCount.Text = Resources.SyncNoInfoDash;
            }

            // Same pattern as row 1 at index 1. A count of exactly 1 collapses this row and every
            // one below it.
            if (theConfig.NumberOfChecklists > 1) {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist2Name)].Height = 20f;
                this.checklist2Name.Text = theConfig.ChecklistName[1];
                this.checklist2NoSavedReadings.Text =
                    theConfig.NumberOfSavedReadings[1].ToString(CultureInfo.InvariantCulture);
                this.Checklist2HighAlarmNo.Text =
                    theConfig.NumberOfHighAlarms[1].ToString(CultureInfo.InvariantCulture);
                this.Checklist2HighAlarmNo.ForeColor = (theConfig.NumberOfHighAlarms[1] > 0)
                    ? Color.Red
                    : Color.Black;
                this.Checklist2LowAlarmNo.Text = theConfig.NumberOfLowAlarms[1].ToString(CultureInfo.InvariantCulture);
                this.Checklist2LowAlarmNo.ForeColor = (theConfig.NumberOfLowAlarms[1] > 0)
                    ? Color.Blue
                    : Color.Black;
                this.Checklist2YesNoFailedCount.Text = this.theConfig.NumberOfNoItems[1] > 1000
                    ? "0"
                    : this.theConfig.NumberOfNoItems[1].ToString(CultureInfo.InvariantCulture);
                this.Checklist2YesNoFailedCount.ForeColor = (this.theConfig.NumberOfNoItems[1] > 0)
                    ? Color.Red
                    : Color.Black;
            }
            else {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist2Name)].Height = 0f;
                this.checklist2Name.Text = Resources.SyncNoInfoDash;
                this.checklist2NoSavedReadings.Text = Resources.SyncNoInfoDash;
                this.Checklist2HighAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist2LowAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist2YesNoFailedCount.Text = Resources.SyncNoInfoDash;
            }

            if (theConfig.NumberOfChecklists > 2) {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist3Name)].Height = 20f;
                this.checklist3Name.Text = theConfig.ChecklistName[2];
                this.checklist3NoSavedReadings.Text =
                    theConfig.NumberOfSavedReadings[2].ToString(CultureInfo.InvariantCulture);
                this.Checklist3HighAlarmNo.Text =
                    theConfig.NumberOfHighAlarms[2].ToString(CultureInfo.InvariantCulture);
                this.Checklist3HighAlarmNo.ForeColor = (theConfig.NumberOfHighAlarms[2] > 0)
                    ? Color.Red
                    : Color.Black;
                this.Checklist3LowAlarmNo.Text = theConfig.NumberOfLowAlarms[2].ToString(CultureInfo.InvariantCulture);
                this.Checklist3LowAlarmNo.ForeColor = (theConfig.NumberOfLowAlarms[2] > 0)
                    ? Color.Blue
                    : Color.Black;
                this.Checklist3YesNoFailedCount.Text = this.theConfig.NumberOfNoItems[2] > 1000
                    ? "0"
                    : this.theConfig.NumberOfNoItems[2].ToString(CultureInfo.InvariantCulture);
                this.Checklist3YesNoFailedCount.ForeColor = (this.theConfig.NumberOfNoItems[2] > 0)
                    ? Color.Red
                    : Color.Black;
            }
            else {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist3Name)].Height = 0f;
                this.checklist3Name.Text = Resources.SyncNoInfoDash;
                this.checklist3NoSavedReadings.Text = Resources.SyncNoInfoDash;
                this.Checklist3HighAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist3LowAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist3YesNoFailedCount.Text = Resources.SyncNoInfoDash;
            }

            if (theConfig.NumberOfChecklists > 3) {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist4Name)].Height = 20f;
                this.checklist4Name.Text = theConfig.ChecklistName[3];
                this.checklist4NoSavedReadings.Text =
                    theConfig.NumberOfSavedReadings[3].ToString(CultureInfo.InvariantCulture);
                this.Checklist4HighAlarmNo.Text =
                    theConfig.NumberOfHighAlarms[3].ToString(CultureInfo.InvariantCulture);
                this.Checklist4HighAlarmNo.ForeColor = (theConfig.NumberOfHighAlarms[3] > 0)
                    ? Color.Red
                    : Color.Black;
                this.Checklist4LowAlarmNo.Text = theConfig.NumberOfLowAlarms[3].ToString(CultureInfo.InvariantCulture);
                this.Checklist4LowAlarmNo.ForeColor = (theConfig.NumberOfLowAlarms[3] > 0)
                    ? Color.Blue
                    : Color.Black;
                this.Checklist4YesNoFailedCount.Text = this.theConfig.NumberOfNoItems[3] > 1000
                    ? "0"
                    : this.theConfig.NumberOfNoItems[3].ToString(CultureInfo.InvariantCulture);
                this.Checklist4YesNoFailedCount.ForeColor = (this.theConfig.NumberOfNoItems[3] > 0)
                    ? Color.Red
                    : Color.Black;
            }
            else {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist4Name)].Height = 0f;
                this.checklist4Name.Text = Resources.SyncNoInfoDash;
                this.checklist4NoSavedReadings.Text = Resources.SyncNoInfoDash;
                this.Checklist4HighAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist4LowAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist4YesNoFailedCount.Text = Resources.SyncNoInfoDash;
            }

            if (theConfig.NumberOfChecklists > 4) {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist5Name)].Height = 20f;
                this.checklist5Name.Text = theConfig.ChecklistName[4];
                this.checklist5NoSavedReadings.Text =
                    theConfig.NumberOfSavedReadings[4].ToString(CultureInfo.InvariantCulture);
                this.Checklist5HighAlarmNo.Text =
                    theConfig.NumberOfHighAlarms[4].ToString(CultureInfo.InvariantCulture);
                this.Checklist5HighAlarmNo.ForeColor = (theConfig.NumberOfHighAlarms[4] > 0)
                    ? Color.Red
                    : Color.Black;
                this.Checklist5LowAlarmNo.Text = theConfig.NumberOfLowAlarms[4].ToString(CultureInfo.InvariantCulture);
                this.Checklist5LowAlarmNo.ForeColor = (theConfig.NumberOfLowAlarms[4] > 0)
                    ? Color.Blue
                    : Color.Black;
                this.Checklist5YesNoFailedCount.Text = this.theConfig.NumberOfNoItems[4] > 1000
                    ? "0"
                    : this.theConfig.NumberOfNoItems[4].ToString(CultureInfo.InvariantCulture);
                this.Checklist5YesNoFailedCount.ForeColor = (this.theConfig.NumberOfNoItems[4] > 0)
                    ? Color.Red
                    : Color.Black;
            }
            else {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist5Name)].Height = 0f;
                this.checklist5Name.Text = Resources.SyncNoInfoDash;
                this.checklist5NoSavedReadings.Text = Resources.SyncNoInfoDash;
                this.Checklist5HighAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist5LowAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist5YesNoFailedCount.Text = Resources.SyncNoInfoDash;
            }

            if (theConfig.NumberOfChecklists > 5) {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist6Name)].Height = 20f;
                this.checklist6Name.Text = theConfig.ChecklistName[5];
                this.checklist6NoSavedReadings.Text =
                    theConfig.NumberOfSavedReadings[5].ToString(CultureInfo.InvariantCulture);
                this.Checklist6HighAlarmNo.Text =
                    theConfig.NumberOfHighAlarms[5].ToString(CultureInfo.InvariantCulture);
                this.Checklist6HighAlarmNo.ForeColor = (theConfig.NumberOfHighAlarms[5] > 0)
                    ? Color.Red
                    : Color.Black;
                this.Checklist6LowAlarmNo.Text = theConfig.NumberOfLowAlarms[5].ToString(CultureInfo.InvariantCulture);
                this.Checklist6LowAlarmNo.ForeColor = (theConfig.NumberOfLowAlarms[5] > 0)
                    ? Color.Blue
                    : Color.Black;
                this.Checklist6YesNoFailedCount.Text = this.theConfig.NumberOfNoItems[5] > 1000
                    ? "0"
                    : this.theConfig.NumberOfNoItems[5].ToString(CultureInfo.InvariantCulture);
                this.Checklist6YesNoFailedCount.ForeColor = (this.theConfig.NumberOfNoItems[5] > 0)
                    ? Color.Red
                    : Color.Black;
            }
            else {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist6Name)].Height = 0f;
                this.checklist6Name.Text = Resources.SyncNoInfoDash;
                this.checklist6NoSavedReadings.Text = Resources.SyncNoInfoDash;
                this.Checklist6HighAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist6LowAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist6YesNoFailedCount.Text = Resources.SyncNoInfoDash;
            }

            // Row 7 is the last one drawn. A count of 8 still fills only seven rows, but the
            // height line below gives 360.
            if (theConfig.NumberOfChecklists > 6) {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist7Name)].Height = 20f;
                this.checklist7Name.Text = theConfig.ChecklistName[6];
                this.checklist7NoSavedReadings.Text =
                    theConfig.NumberOfSavedReadings[6].ToString(CultureInfo.InvariantCulture);
                this.Checklist7HighAlarmNo.Text =
                    theConfig.NumberOfHighAlarms[6].ToString(CultureInfo.InvariantCulture);
                this.Checklist7HighAlarmNo.ForeColor = (theConfig.NumberOfHighAlarms[6] > 0)
                    ? Color.Red
                    : Color.Black;
                this.Checklist7LowAlarmNo.Text = theConfig.NumberOfLowAlarms[6].ToString(CultureInfo.InvariantCulture);
                this.Checklist7LowAlarmNo.ForeColor = (theConfig.NumberOfLowAlarms[6] > 0)
                    ? Color.Blue
                    : Color.Black;
                this.Checklist7YesNoFailedCount.Text = this.theConfig.NumberOfNoItems[6] > 1000
                    ? "0"
                    : this.theConfig.NumberOfNoItems[6].ToString(CultureInfo.InvariantCulture);
                this.Checklist7YesNoFailedCount.ForeColor = (this.theConfig.NumberOfNoItems[6] > 0)
                    ? Color.Red
                    : Color.Black;
            }
            else {
                this.tableLayoutPanel1.RowStyles[tableLayoutPanel1.GetRow(checklist7Name)].Height = 0f;
                this.checklist7Name.Text = Resources.SyncNoInfoDash;
                this.checklist7NoSavedReadings.Text = Resources.SyncNoInfoDash;
                this.Checklist7HighAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist7LowAlarmNo.Text = Resources.SyncNoInfoDash;
                this.Checklist7YesNoFailedCount.Text = Resources.SyncNoInfoDash;
            }

            // Form height follows the checklist count at 200 plus 20 per checklist, so three
            // checklists give 260 and seven give 340.
            this.Height = 200 + (20 * (int)theConfig.NumberOfChecklists);
        }

        /// <summary>
        /// Runs on whichever thread raised UpdateStats. theConfig is stored before the state
        /// change, so a redraw queued with BeginInvoke reads the new statistics.
        /// </summary>
        internal void ShowConfiguration(UpdateStatisticsEventArgs thePacket) {
            this.theConfig = thePacket;
            displayState = StateOfDisplay.Connected;
        }

        /// <summary>
        /// Position is on the 0 to 10 scale of the progress bar's Maximum. Each call also switches
        /// to Syncing, which redraws every checklist row.
        /// </summary>
        public void UpdateProgress(int position) {
            // SetProgress marshals on its own. Off the UI thread, the bar value and the Syncing
            // redraw are therefore queued as two separate calls.
            SetProgress(this.progressBar1, position);

            // Goes through the property, so _displayState also becomes Syncing on every step.
            this.displayState = StateOfDisplay.Syncing;

            // now set the taskbar progress if we have Windows 7
            if (!TaskbarManager.IsPlatformSupported) return;
            // Taskbar errors are swallowed so they never stop the in-window progress.
            try {
                // hide the taskbar progress once complete
                if (position >= 10) {
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.NoProgress);
                }
                else {
                    // Position 7, for example, shows 7 of 10 on the taskbar button.
                    TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal);
                    TaskbarManager.Instance.SetProgressValue(position, 10);
                }
            }
            catch {
                // ignored
            }

        }

        /// <summary>
        /// Goes through the property, so _displayState is set as well. The sync thread's own
        /// DoneSync call is direct and leaves the field as it was.
        /// </summary>
        public void SyncDone() => this.displayState = StateOfDisplay.DoneSync;

        /// <summary>
        /// Marshals through the bar's own handle, which lives on the same UI thread as the form.
        /// </summary>
        void SetProgress(ProgressBar progressBar, int position) {
            if (progressBar.InvokeRequired) {
                progressBar.BeginInvoke(new Action<ProgressBar, int>(SetProgress), progressBar, position);
                return;
            }

            // Value must stay within 0 to 10, the bar's Minimum and Maximum, or setting it throws.
            progressBar.Value = position;
        }

        /// <summary>
        /// The status line is only visible while Syncing, so text written in any other state stays
        /// hidden until the next progress step.
        /// </summary>
        public void UpdateSyncStatus(string value) {
            if (this.label2.InvokeRequired) {
                this.label2.BeginInvoke(new Action<string>(UpdateSyncStatus), value);
                return;
            }

            this.label2.Text = value;
        }

        private void SynchronisationDeviceRemoved(object sender, EventArgs e) {
            Log.Debug("Hiding sync window as no device connected");
            // Calls UpdateDisplayState directly, so _displayState keeps its previous value.
            UpdateDisplayState(StateOfDisplay.NotConnected);
            // WMI raises this event off the UI thread, so the hide is queued with BeginInvoke. A
            // sync already running on its own thread is not told to stop here.
            this.SetVisible(false);
        }

        /// <summary>
        /// With sync disabled only the display changes. The window isn't shown and nothing is read
        /// from the device.
        /// </summary>
        private void SynchronisationDeviceArrived(object sender, EventArgs e) {
            // Read on whichever thread raised the arrival. The state change goes through the
            // property and is marshalled by UpdateDisplayState.
            if (Settings.DoNotSync) {
                Log.Debug("Doing nothing as sync disabled");
                this.displayState = StateOfDisplay.ConnectedDisabled;
                return;
            }
            Log.Debug("Showing sync window as no device connected");
            // Sync runs on its own background STA thread so the arrival handler returns at once.
            // The message boxes, forms and file dialog shown from this thread need an STA
            // apartment. IsBackground lets the app exit while a sync is in progress.
            Thread sdaThread = new Thread(() => {
                try {
                    // Only one sync at a time holds this write lock. A second arrival waits up to
                    // one second, then shows the retry message and returns without touching the
                    // device. The lock is entered and exited on this same thread, as
                    // ReaderWriterLockSlim requires.
                    if (!this.sdaLock.TryEnterWriteLock(1000)) {
                        MessageBox.Show(
                            "Synchronisation in progress with another CyraNia, retry in 30s");
                        return;
                    }
                    try {
                        // These ids are the same pair the WMI filter matches. Only the first
                        // device found is synced.
                        var activeDevices = HIDPort.GetActiveDevices(0x0483, 0xA07A);
                        if (activeDevices.Count > 0) {
                            Log.Debug($"{activeDevices.Count} CyraNia devices connected");
                            // make a HID port
                            using (IHIDPort activedevice = new HIDPort(activeDevices[0])) {
                                // Set before SetVisible(true). If the window loads for the first
                                // time because of that call, Load sees the flag and starts no
                                // second sync.
                                this.showingForDeviceArrival = true;

                                this.SetVisible(true);

                                // A direct call, so _displayState is unchanged. theConfig may
                                // still hold an earlier device's statistics at this point.
                                this.UpdateDisplayState(StateOfDisplay.Connected);
                                this.UpdateSyncStatus("Connected");

                                // now send some commands
                                var outputReport = new byte[128];
                                // Report 12 is written twice, with first byte 1 before processing
                                // starts and first byte 2 once exports are done or when there were
                                // no readings. The other 127 bytes stay zero.
                                outputReport[0] = 1;
                                activedevice.WriteReport((uint)CyraNiaPacketTypes.SignalPCCommunicating, outputReport);
                                // get all the data
                                using (var process = new ProcessSAFT(new CyraNiaPort(activedevice), true)) {
                                    // The handlers are attached before the thread starts, so no
                                    // early text, progress or statistics event is missed.
                                    process.UpdateText += this.UpdateText;
                                    process.Progress += Progress;
                                    process.UpdateStats += process_UpdateStats;
                                    // process.Process runs on this separate background thread
                                    // while the sync thread only polls its flags below.
                                    var processThread = new Thread(process.Process) {
                                        Name = "Processing for " + activeDevices[0].FriendlyName,
                                        IsBackground = true
                                    };
                                    processThread.Start();

                                    // DateTime.Now is local wall-clock time, so changing the clock
                                    // during the wait shortens or lengthens the 30 seconds.
                                    var timeOutTime = DateTime.Now.AddSeconds(30);

                                    // Waits until the processing thread reports all data, no saved
                                    // readings, or its own timeout, checking every 10 ms. After 30
                                    // seconds by the wall clock the handlers are removed and the
                                    // window hidden. This method then writes nothing more to the
                                    // device.
                                    while (!(process.GotAllData || process.NoSavedReadings || process.timedOut)) {
                                        if (DateTime.Now > timeOutTime) {
                                            Log.Warn($"Timed out communicating with CyraNia");
                                            // UpdateText and Progress are compared with null from
                                            // outside ProcessSAFT. C# allows that only for
                                            // delegate fields or properties, not events.
                                            if (process.UpdateText != null) process.UpdateText -= this.UpdateText;
                                            if (process.Progress != null) process.Progress -= Progress;
                                            process.UpdateStats -= process_UpdateStats;
                                            this.SetVisible(false);
                                            return;
                                        }
                                        // Polls every 10 ms, so a flag being set is noticed within
                                        // about that time.
                                        Thread.Sleep(10);
                                    }

                                    // The low-battery notice is shown before the timeout check, so
                                    // it can appear even when the sync then gives up.
                                    if (process.FlagLowBattery)
                                    {
                                        Log.Info($"CyraNia #{activedevice.SerialNumber} flagged a low battery");
                                        // The dialog is modal on this sync thread, so the timeout
                                        // check and everything after it wait until the user closes
                                        // it.
                                        using (var f = new CyraNiaHasAFlatBattery()) {
                                            f.ShowInTaskbar = true;
                                            f.TopMost = true;
                                            f.ShowDialog();
                                        }
                                    }

                                    // timedOut is the processing object's own flag and is separate
                                    // from the 30 second wall-clock limit above.
                                    if (process.timedOut) {
                                        Log.Warn($"Timed out communicating with CyraNia");
                                        if (process.UpdateText != null) process.UpdateText -= this.UpdateText;
                                        if (process.Progress != null) process.Progress -= Progress;
                                        process.UpdateStats -= process_UpdateStats;
                                        this.SetVisible(false);
                                        return;
                                    }

                                    // Without saved readings nothing is exported, but the same
                                    // confirmation report is still written and the device closed.
                                    if (!process.NoSavedReadings) {
                                        // now export file(s)
                                        var files = new List<string>();
                                        // With seven cases and no default, any index of 7 or more
                                        // leaves checklistPosition at One.
                                        for (var toProcess = 0;
                                             toProcess < process.RetrievedInfo.NumberOfConfigurationsValid;
                                             toProcess++) {
                                            // Loop index 0 to 6 maps to ChecklistPosition One to
                                            // Seven.
                                            var checklistPosition = ChecklistPosition.One;
                                            switch (toProcess) {
                                                case 0:
                                                    checklistPosition = ChecklistPosition.One;
                                                    break;
                                                case 1:
                                                    checklistPosition = ChecklistPosition.Two;
                                                    break;
                                                case 2:
                                                    checklistPosition = ChecklistPosition.Three;
                                                    break;
                                                case 3:
                                                    checklistPosition = ChecklistPosition.Four;
                                                    break;
                                                case 4:
                                                    checklistPosition = ChecklistPosition.Five;
                                                    break;
                                                case 5:
                                                    checklistPosition = ChecklistPosition.Six;
                                                    break;
                                                case 6:
                                                    checklistPosition = ChecklistPosition.Seven;
                                                    break;
                                            }

                                            // if none of the column positions are set, use the defaults
                                            if (process.RetrievedInfo.CheckLists[checklistPosition].ItemColumnPosition == null
                                                && process.RetrievedInfo.CheckLists[checklistPosition].DateTimeColumnPosition == null
                                                && process.RetrievedInfo.CheckLists[checklistPosition].ReadingColumnPosition == null
                                                && process.RetrievedInfo.CheckLists[checklistPosition].HighLimitColumnPosition == null
                                                && process.RetrievedInfo.CheckLists[checklistPosition].LowLimitColumnPosition == null
                                                && process.RetrievedInfo.CheckLists[checklistPosition].UserColumnPosition == null
                                                && process.RetrievedInfo.CheckLists[checklistPosition].NoteColumnPosition == null) {
                                                // Reached only when all seven positions are null. A
                                                // checklist with even one position set keeps the
                                                // others null.
                                                process.RetrievedInfo.CheckLists[checklistPosition].DateTimeColumnPosition = 0x1;
                                                process.RetrievedInfo.CheckLists[checklistPosition].ItemColumnPosition = 0x2;
                                                process.RetrievedInfo.CheckLists[checklistPosition].UserColumnPosition = 0x3;
                                                process.RetrievedInfo.CheckLists[checklistPosition].HighLimitColumnPosition = 0x4;
                                                process.RetrievedInfo.CheckLists[checklistPosition].LowLimitColumnPosition = 0x5;
                                                process.RetrievedInfo.CheckLists[checklistPosition].ReadingColumnPosition = 0x6;
                                                process.RetrievedInfo.CheckLists[checklistPosition].NoteColumnPosition = 0x7;
                                            }
                                            // Starts empty only to satisfy definite assignment.
                                            // The catch below always returns, so the empty value
                                            // is never used as a path.
                                            string target = string.Empty;
                                            try {
                                                // A failure while building the sorted path aborts
                                                // before the confirmation report is written, and the
                                                // keep-readings flag is left as it was.
                                                target = ApplySortOrderToDirectory(Settings.SaveDirectory, process, checklistPosition);
                                            }
                                            catch (Exception exception) {
                                                // A new class logger is fetched here rather than the
                                                // static Log, so these errors go under that logger's
                                                // name.
                                                NLog.LogManager.GetCurrentClassLogger().ErrorException(exception.Message, exception);

                                                MessageBox.Show(
                                                    "Unable to write to your chosen directory, synchronisation aborted... The contents of the CyraNia has not changed",
                                                    "Directory Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error,
                                                    MessageBoxDefaultButton.Button1);

                                                return;
                                            }
                                            if (!Directory.Exists(target)) {
                                                try {
                                                    Directory.CreateDirectory(target);
                                                }
                                                catch (Exception exception) {
                                                    NLog.LogManager.GetCurrentClassLogger().ErrorException(exception.Message, exception);

                                                    MessageBox.Show(
                                                        "Unable to write to your chosen directory, please choose a new save directory",
                                                        "Directory Not Found", MessageBoxButtons.OK,
                                                        MessageBoxIcon.Error,
                                                        MessageBoxDefaultButton.Button1);
                                                    // The user gets one chance to pick a new save
                                                    // directory. The path is rebuilt from the new
                                                    // setting, and a second failure sets the
                                                    // keep-readings flag and aborts.
                                                    using (var settings = new SettingsForm()) {
                                                        settings.ShowDialog();
                                                    }

                                                    // This second build is outside any try. If it
                                                    // throws, the exception leaves the loop and reaches
                                                    // the outer catch, which only logs it before the
                                                    // finally block runs.
                                                    target = ApplySortOrderToDirectory(Settings.SaveDirectory, process, checklistPosition);
                                                    if (!Directory.Exists(target)) {
                                                        try {
                                                            Directory.CreateDirectory(target);
                                                        }
                                                        catch (Exception exception2) {
                                                            NLog.LogManager.GetCurrentClassLogger().ErrorException(exception2.Message, exception2);

                                                            MessageBox.Show(
                                                                "Unable to write to your chosen directory, synchronisation aborted... The contents of the CyraNia has not changed",
                                                                "Directory Not Found", MessageBoxButtons.OK,
                                                                MessageBoxIcon.Error,
                                                                MessageBoxDefaultButton.Button1);
                                                            RevisedSyncProgress.DoNotEraseOldReadings = true;
                                                            return;
                                                        }
                                                    }
                                                }
                                            }

                                            // The sorted path is built again here, so each
                                            // sort-order folder is checked, or created, once more.
                                            var filename = Path.Combine(
                                                ApplySortOrderToDirectory(Settings.SaveDirectory, process, checklistPosition),
                                                process.GenerateFileName(checklistPosition));
                                            // Every attempted path is added, including one whose
                                            // save returned 0. The list goes to NotesForm
                                            // afterwards.
                                            files.Add(filename);
                                            // A return of 0 from the PDF save sets the persisted
                                            // keep-readings flag, and the loop still goes on to
                                            // the remaining checklists.
                                            if (SaveToPDF.Save(process.RetrievedInfo, filename, checklistPosition) == 0) {
                                                RevisedSyncProgress.DoNotEraseOldReadings = true;
                                            }

                                        }

                                        // send confirmation of exports
                                        outputReport[0] = 2;
                                        // Written even when some saves returned 0. The
                                        // keep-readings flag, not this report, decides whether the
                                        // configuration is sent back below.
                                        activedevice.WriteReport((uint)CyraNiaPacketTypes.SignalPCCommunicating, outputReport);

                                        // The configuration is sent back only when the device
                                        // needs no new configuration and the keep-readings flag is
                                        // clear. That flag is read from the registry, so a save
                                        // that failed in an earlier run also blocks this step.
                                        if (!process.Needsconfig && !RevisedSyncProgress.DoNotEraseOldReadings) {
                                            Thread.Sleep(20);
                                            // The statistics sent back are taken fresh from the
                                            // processing object at this moment.
                                            process.SendNewConfigurationToCyraNia(true, string.Empty,
                                                string.Empty, process.GetUpdateStatisticsEventArgs());
                                            Thread.Sleep(20);
                                        }
                                        process.UpdateStatisticsSummary();
                                        // The device is closed before the notes dialog opens, and
                                        // that dialog is modal on this thread.
                                        activedevice.CloseDevice();
                                        // NotesForm gets the exported paths and the same save
                                        // function used above, so it can save with the same call.
                                        using (var n = new NotesForm(process.RetrievedInfo, files.ToArray(), SaveToPDF.Save)) {
                                            n.ShowInTaskbar = true;
                                            n.TopMost = true;
                                            n.ShowDialog();
                                        }
                                        // Handlers are removed only after the notes dialog closes,
                                        // so statistics events during it still reach this window.
                                        process.Progress -= Progress;
                                        process.UpdateText -= this.UpdateText;
                                        process.UpdateStats -= process_UpdateStats;
                                    }
                                    else {
                                        Log.Info("CyraNia had no saved readings");
                                        // we have nothing to tidy up
                                        outputReport[0] = 2;
                                        // The same report with first byte 2 as on the export path,
                                        // written here with nothing exported.
                                        activedevice.WriteReport((uint)CyraNiaPacketTypes.SignalPCCommunicating, outputReport);
                                        activedevice.CloseDevice();

                                        process.Progress -= Progress;
                                        process.UpdateText -= this.UpdateText;
                                        process.UpdateStats -= process_UpdateStats;
                                    }

                                    // Checked after the device is closed on both paths. Choosing
                                    // OK starts the send flow on this thread, which looks the
                                    // device up again by its ids.
                                    if (process.Needsconfig) {
                                        Log.Info("Prompting for needs a new config - Date/Time fail");
                                        // GetThisOnThread fetches the form handle from the UI
                                        // thread, so the form owns this message box even though it
                                        // is shown on the sync thread.
                                        if (MessageBox.Show(this.GetThisOnThread(),
                                            Resources.RevisedSyncProgress_SynchronisationDeviceArrived_After_battery_replacement__the_CyraNia_needs_reconfiguring__Please_choose_a_configuration_in_the_following_window___) == DialogResult.OK) {
                                            // The arrival's sender and args are passed along but
                                            // not used by the handler. This runs while the write
                                            // lock is still held, so another arrival meanwhile
                                            // waits one second and then gets the retry message.
                                            this.SendNewChecklist_Click(sender, e);
                                        }
                                    }
                                    // Not reached after an early return or an exception, so the
                                    // flag then stays true until something else clears it.
                                    showingForDeviceArrival = false;

                                }
                            }
                        }
                    }
                    finally {
                        // Reached only when the lock was taken, including after the early returns
                        // for timeouts and directory failures. The window then shows DoneSync and
                        // statistics are read again from any device still attached.
                        this.sdaLock.ExitWriteLock();
                        // A direct call, so _displayState keeps its previous value even though
                        // DoneSync is drawn.
                        this.UpdateDisplayState(StateOfDisplay.DoneSync);
                        // Opens the device again on this sync thread, and does nothing if it has
                        // been unplugged. An exception here reaches the outer catch below.
                        this.ForceUpdate();
                    }
                }
                catch (Exception exception) {
                    // Catches everything from the sync thread, including the finally block, so no
                    // exception ends the process from here. It is logged and dropped.
                    NLog.LogManager.GetCurrentClassLogger().ErrorException(exception.Message, exception);
                }
            });
            sdaThread.IsBackground = true;
            // The apartment has to be set before Start, because setting it on a started thread
            // throws.
            sdaThread.SetApartmentState(ApartmentState.STA);
            sdaThread.Start();
        }

        /// <summary>
        /// Uses Invoke, not BeginInvoke, so a background thread waits for and receives the form's
        /// handle. The handle is wrapped so dialogs opened from other threads can use the form as
        /// owner.
        /// </summary>
        private IWin32Window GetThisOnThread() {
            // this performs the current action in thread, but allows us to 
            // return a value
            if (this.InvokeRequired)
                return (IWin32Window)this.Invoke(new Func<IWin32Window>(GetThisOnThread));
            // On the UI thread the handle is read directly, and reading Handle creates it if it
            // doesn't exist yet.
            return new Win32InternalWrapper(this.Handle);
        }

        /// <summary>
        /// Raised by the processing thread with new statistics. Stores them and switches to
        /// Connected, which can come between the Syncing redraws from Progress.
        /// </summary>
        private void process_UpdateStats(object sender, UpdateStatisticsEventArgs e) {
            ShowConfiguration(e);
        }

        /// <summary>
        /// Runs on the processing thread and hands the text to UpdateSyncStatus, which marshals it.
        /// </summary>
        void UpdateText(object sender, ProcessSAFT.UpdateTextEventArgs e) {
            UpdateSyncStatus(e.Value);
        }

        void Progress(object sender, ProgressEventArgs e) {
            // Integer division: a raw value of 73 gives step 7, and 100 gives 10, which hides the
            // taskbar progress.
            Position = e.Value / 10;
            // UpdateProgress also switches the window to Syncing, so each progress event redraws
            // the rows.
            this.UpdateProgress(this.Position);
        }

        /// <summary>
        /// Builds the export folder from the save directory plus up to three sort slots, creating
        /// each level as it goes. Slots set to Unknown add nothing. For example, save directory
        /// C:\Readings with slot 1 SAFTDevice, slot 2 Checklist and slot 3 Unknown gives
        /// C:\Readings\&lt;instrument name&gt;\&lt;checklist name&gt;. Names go in unchanged, so a
        /// character not allowed in paths makes CreateDirectory throw, and the callers catch that.
        /// </summary>
        private string ApplySortOrderToDirectory(string saveDirectory, ProcessSAFT process, ChecklistPosition checklistNumber) {
            var sb = new StringBuilder();
            // The base save directory is created first, so an invalid setting throws here before
            // any slot is added.
            if (!Directory.Exists(saveDirectory)) {
                Directory.CreateDirectory(saveDirectory);
            }

            sb.Append(saveDirectory);
            if (Settings.OrderSlot1 != CyraNia.Editor.SettingsUserControl.OrderItem.Unknown) {
                sb.Append(Path.DirectorySeparatorChar);
                sb.Append(GetSortOrderItem(Settings.OrderSlot1, process, checklistNumber));
            }

            // This check runs after every slot, even an Unknown one. The path is then unchanged
            // and the check finds the folder made in the previous step.
            if (!Directory.Exists(sb.ToString())) {
                Directory.CreateDirectory(sb.ToString());
            }

            // Slots are independent. Slot 2 set with slot 1 Unknown still gives the save directory
            // plus one level.
            if (Settings.OrderSlot2 != CyraNia.Editor.SettingsUserControl.OrderItem.Unknown) {
                sb.Append(Path.DirectorySeparatorChar);
                sb.Append(GetSortOrderItem(Settings.OrderSlot2, process, checklistNumber));
            }

            if (!Directory.Exists(sb.ToString())) {
                Directory.CreateDirectory(sb.ToString());
            }

            if (Settings.OrderSlot3 != CyraNia.Editor.SettingsUserControl.OrderItem.Unknown) {
                sb.Append(Path.DirectorySeparatorChar);
                sb.Append(GetSortOrderItem(Settings.OrderSlot3, process, checklistNumber));
            }
            if (!Directory.Exists(sb.ToString())) {
                Directory.CreateDirectory(sb.ToString());
            }

            // The returned path has no trailing separator unless the last name added was empty.
            return sb.ToString();
        }

        /// <summary>
        /// Date parts come from process.Captured and are not zero-padded, so March gives "3" and
        /// hour five gives "5". WeekNumber uses the current clock instead, with weeks starting on
        /// Sunday and week 1 being the first week with four days in the new year.
        /// </summary>
        private string GetSortOrderItem(CyraNia.Editor.SettingsUserControl.OrderItem orderItem, ProcessSAFT process, ChecklistPosition checklistNumber) {
            switch (orderItem) {
                case CyraNia.Editor.SettingsUserControl.OrderItem.Unknown:
                    return string.Empty;
                case CyraNia.Editor.SettingsUserControl.OrderItem.Checklist:
                    return process.RetrievedInfo.CheckLists[checklistNumber].ChecklistName;
                case CyraNia.Editor.SettingsUserControl.OrderItem.SAFTDevice:
                    return process.RetrievedInfo.InstrumentName;
                case CyraNia.Editor.SettingsUserControl.OrderItem.Month:
                    return process.Captured.Month.ToString(CultureInfo.CurrentCulture);
                case CyraNia.Editor.SettingsUserControl.OrderItem.Year:
                    return process.Captured.Year.ToString(CultureInfo.CurrentCulture);
                case CyraNia.Editor.SettingsUserControl.OrderItem.Day:
                    return process.Captured.Day.ToString(CultureInfo.CurrentCulture);
                case CyraNia.Editor.SettingsUserControl.OrderItem.Hour:
                    return process.Captured.Hour.ToString(CultureInfo.CurrentCulture);
                case CyraNia.Editor.SettingsUserControl.OrderItem.WeekNumber:
                    return CultureInfo.CurrentCulture.Calendar
                               .GetWeekOfYear(DateTime.Now, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Sunday)
                               .ToString(CultureInfo.InvariantCulture);
                // Any other value gives an empty name, as Unknown does. Unlike Unknown, though,
                // ApplySortOrderToDirectory still appends a separator for it.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Clearing this flag ends the listener loop, which then stops and disposes the WMI
        /// watcher. The tray icon is disposed with the form however it closes: under Mono it is
        /// not held in components, and one left to its finalizer crashes or holds the process.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
                theNotifyIcon.Dispose();
            }

            // Cleared on both the disposing and the finalizer path, so the listener loop ends
            // either way.
            this.runningEventWatcher = false;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs on the MTA thread started in the constructor. The events it raises reach handlers
        /// off the UI thread, so those handlers marshal themselves.
        /// </summary>
        void InitEventListener() {
            WqlEventQuery query;
            try {
                query = new WqlEventQuery("__InstanceOperationEvent",
                                          new TimeSpan(0, 0, 0, 1), "TargetInstance ISA 'Win32_USBControllerDevice' ");
            }
            catch (NotImplementedException exception) {
                // Without WMI (Mono) the listener ends here. A device is still found at start by
                // the Load check and CheckForDeviceArrivalOnStart, and by ForceUpdate.
                Log.Warn(exception, "No WMI here, so device arrival and removal are not watched");
                return;
            }
            this.eventWatcher = new ManagementEventWatcher(query);
            // Fires for any change in a USB controller association, polled every second. The
            // handler runs on a WMI thread, not the UI thread.
            this.eventWatcher.EventArrived += (sender, e) => {
                // TargetInstance is a Win32_USBControllerDevice, whose Dependent property holds
                // the object path of the attached device.
                var targetInstance = e.NewEvent["TargetInstance"] as ManagementBaseObject;
                // An event without an object as TargetInstance is skipped without raising
                // anything.
                if (targetInstance != null) {
                    // Binding to the path reads nothing yet. The read happens at GetPropertyValue,
                    // which is where a device that has gone fails.
                    using (var usb = new ManagementObject(targetInstance["Dependent"].ToString())) {
                        if (usb != null) {
                            try {
                                if (usb.GetPropertyValue("DeviceID").ToString() != string.Empty) {
                                    // Both creation and modification events pass this check, so
                                    // each readable matching event raises DeviceArrived. Each one
                                    // starts its own sync thread, and these compete for sdaLock.
                                    var deviceId = usb.GetPropertyValue("DeviceID").ToString();
                                    // The DeviceID prefix is compared in lower case. Only a match
                                    // raises DeviceArrived.
                                    if (deviceId.ToLowerInvariant().StartsWith("usb\\vid_0483&pid_a07a"))
                                        this.DeviceArrived?.Invoke(this, new EventArgs());
                                }
                            }
                            catch (ManagementException) {
                                // A device that has gone can no longer be read. A
                                // ManagementException is therefore taken as removal when the
                                // object path names the same vid/pid pair.
                                if (usb.Path.Path.ToLowerInvariant().Contains("vid_0483&pid_a07a") &&
                                    usb.Path.Path.ToLowerInvariant().Contains("usb"))
                                    this.DeviceRemoved?.Invoke(this, new EventArgs());
                            }
                        }
                    }

                }
            };
            // WMI delivers events on its own threads from here on. This thread only waits in the
            // loop below.
            this.eventWatcher.Start();
            this.runningEventWatcher = true;
            // Keeps this thread alive while the watcher runs. Dispose clears the flag, so stopping
            // can lag by up to a second.
            while (this.runningEventWatcher) {
                Thread.Sleep(1000);
            }
            // The watcher is stopped and disposed on the same thread that started it, and the
            // field is cleared afterwards.
            this.eventWatcher.Stop();
            this.eventWatcher.Dispose();
            this.eventWatcher = null;
        }

        ///<summary>
        ///Triggered when the CyraNia device is connected to a USB port on the PC.
        ///</summary>
        public event EventHandler DeviceArrived;

        ///<summary>
        ///Triggered when the CyraNia device is removed from the USB port on the PC.
        ///</summary>
        public event EventHandler DeviceRemoved;



        /// <summary>
        /// Only hides the window. The form and its tray icon stay alive, so closing the window
        /// doesn't end the application.
        /// </summary>
        void button1_Click(object sender, EventArgs e) {
            MakeVisible(false);
        }

        /// <summary>
        /// Internal, so other classes can show or hide the window from any thread. Off the UI
        /// thread the change is queued and happens later.
        /// </summary>
        internal void SetVisible(bool value) {
            if (this.InvokeRequired) {
                this.BeginInvoke(new Action<bool>(SetVisible), value);
                return;
            }
            this.Visible = value;
        }
        /// <summary>
        /// Same body as SetVisible. Used by the handlers in this class.
        /// </summary>
        void MakeVisible(bool value) {
            if (this.InvokeRequired) {
                this.BeginInvoke(new Action<bool>(MakeVisible), value);
                return;
            }

            this.Visible = value;
        }

        /// <summary>
        /// Marshals to the UI thread, closes the form, then ends the message loop.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            if (this.InvokeRequired) {
                this.BeginInvoke(new Action<object, EventArgs>(exitToolStripMenuItem_Click), sender, e);
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
            // Application.Exit asks every message loop to end, including those of modal dialogs
            // still open on the sync thread.
            Application.Exit();
        }

        private void aboutCyraNiaToolStripMenuItem_Click(object sender, EventArgs e) {
            // Menu clicks arrive on the UI thread, so this dialog is modal there and owned by the
            // form.
            using (var sth = new StandaloneHelpWindow())
                sth.ShowDialog(this);
        }

        private void exportReadingsToolStripMenuItem_Click(object sender, EventArgs e) {
            using (var output = new CyraNia.Export.ExportForm()) {
                output.ShowDialog();
            }
        }

        /// <summary>
        /// Naming needs exactly one attached device. More than one shows an error, and none does
        /// nothing.
        /// </summary>
        private void configureDeviceToolStripMenuItem_Click(object sender, EventArgs e) {
            var devices = HIDPort.GetActiveDevices(0x0483, 0xA07A);

            if (devices.Count > 0) {
                if (devices.Count > 1) {
                    MessageBox.Show(Resources.SynchronisationClass_NameDevice_You_must_have_only_one_SAF_T_device_connected_to_set_its_name,
                        Resources.SynchronisationClass_NameDevice_Too_Many_Saf_T_connected, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The dialog gets the device info found here, not an open port.
                using (var cfg = new ConfigureDevice(devices[0])) {
                    cfg.ShowDialog();
                }
            }
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e) {
            using (var output = new SettingsForm()) {
                output.ShowDialog(this);
            }
        }

        private void notifyToolStrip_Opening(object sender, CancelEventArgs e) {
        }

        /// <summary>
        /// When a device is already attached at load and no arrival is being handled, the window is
        /// shown and a sync started; the start check is then stopped, so it starts no second one.
        /// </summary>
        private void NewSyncProgress_Load(object sender, EventArgs e) {
            if (!showingForDeviceArrival) {
                var devices = HIDPort.GetActiveDevices(0x0483, 0xA07A);
                if (devices.Count > 0) {
                    CheckForDeviceArrivalOnStart.Enabled = false;
                    MakeVisible(true);
                    // Called on the UI thread. The handler moves the sync onto its own thread, so
                    // Load returns at once.
                    SynchronisationDeviceArrived(sender, e);
                }

            }
            // Enabled on every Load. With the default 100 ms interval, the minimized hide comes
            // shortly after the form first appears.
            timer1.Enabled = true;

        }

        /// <summary>
        /// Works with the first attached device only, and does nothing when none is attached. It
        /// runs from the sync thread as well as from the button.
        /// </summary>
        private void SendNewChecklist_Click(object sender, EventArgs e) {
            // The device list is read again because this can run long after the list used by the
            // sync was taken.
            var ports = HIDPort.GetActiveDevices(0x0483, 0xA07A);

            if (ports.Count == 0) return;

            // One supported checklist takes a single .saft file. More than one opens the
            // multiple-checklist picker on the UI thread.
            var numberOfChecklistsSupported = GetNumberOfChecklistsSupported(ports[0]);
            if (numberOfChecklistsSupported == 1) {
                using (var open = new OpenFileDialog()) {
                    var directory = Settings.OpenFileDialogLastDirectory;
                    if (string.IsNullOrEmpty(directory)) {
                        directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    open.InitialDirectory = directory;
                    open.DefaultExt = ".saft";
                    open.Filter = Resources.CyraNia_File_Filter;
                    open.AutoUpgradeEnabled = true;
                    open.FilterIndex = 0;
                    open.CheckFileExists = true;
                    open.CheckPathExists = true;
                    open.RestoreDirectory = true;
                    open.Multiselect = false;
                    open.ValidateNames = true;
                    open.DereferenceLinks = true;
                    open.Title = Resources.OpenFileDialogTitle;
                    // Modal on whichever thread called this method, the sync thread or the UI
                    // thread, with the form's handle as owner.
                    if (open.ShowDialog(new Win32InternalWrapper(GetThisOnThread().Handle)) == DialogResult.OK) {
                        if (File.Exists(open.FileName)) {
                            // The chosen folder is saved so the next dialog opens there. An empty
                            // setting falls back to the Personal folder.
                            Settings.OpenFileDialogLastDirectory = Path.GetDirectoryName(open.FileName);
                            CyraNia.Properties.Settings.Default.Save();

                            // Gets the last statistics read, which are null if none have been read
                            // yet. Invoke shows the dialog on the UI thread and blocks this thread
                            // until it closes.
                            using (var csc = new ConfirmSendChecklist(theConfig, open.FileName, string.Empty)) {
                                Action x = new Action(() => csc.ShowDialog(new Win32InternalWrapper(this.GetThisOnThread().Handle)));
                                this.Invoke(x);
                                // Runs on the calling thread after the dialog closes, and reloads
                                // statistics from the device.
                                this.ForceUpdate();
                            }
                        }
                    }
                }
            }
            else {
                // The whole multiple-checklist flow runs inside Invoke on the UI thread, and the
                // caller is blocked until it finishes.
                Action x = new Action(() => {
                    using (var smcl = new SendMultipleCheckLists()) {
                        if (smcl.ShowDialog(this.GetThisOnThread()) == DialogResult.OK) {
                            // Opens the device from the info gathered at the top of the method, so
                            // it is the same device that was counted earlier.
                            using (var process = new ProcessSAFT(new CyraNiaPort(new HIDPort(ports[0])), true)) {
                                using (var mcl = new MultipleChecklistStatus(process, smcl.ChecklistsToSend)) {
                                    mcl.ShowDialog(this);
                                }
                            }
                        }
                    }
                });
                this.Invoke(x);
                this.ForceUpdate();
            }
        }

        /// <summary>
        /// Only protocol version 0x0302 asks the device how many checklists it takes. Every other
        /// version counts as one.
        /// </summary>
        private static int GetNumberOfChecklistsSupported(HIDPortInfo port) {
            int result;
            using (var cyraNiaPort = new CyraNiaPort(new HIDPort(port))) {
                // Any version other than 0x0302 skips the query and gives 1, which sends the
                // caller down the single-file path.
                switch (cyraNiaPort.ProtocolVersion) {
                    case 0x0302:
                        using (var process = new ProcessSAFT(cyraNiaPort, false)) {
                            result = process.GetNumberChecklistsSupported();
                        }
                        break;
                    default:
                        result = 1;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Only a left click shows the window. The context menu is attached to the icon separately.
        /// </summary>
        private void theNotifyIcon_MouseUp(object sender, MouseEventArgs e) {
            // Right clicks fall through to the context menu attached in InitializeComponent.
            if (e.Button.HasFlag(MouseButtons.Left)) {
                MakeVisible(true);
            }
        }

        /// <summary>
        /// Disabled first so later ticks can't start a second sync.
        /// </summary>
        private void CheckForDeviceArrivalOnStart_Tick(object sender, EventArgs e) {
            CheckForDeviceArrivalOnStart.Enabled = false;
            var devices = HIDPort.GetActiveDevices(0x0483, 0xA07A);
            // The flag is set around the check, so a Load triggered by MakeVisible skips its own
            // device check. It is cleared once the arrival handler has handed the sync to its
            // thread, before that thread sets it again.
            this.showingForDeviceArrival = true;
            if (devices.Count > 0) {
                MakeVisible(true);
                SynchronisationDeviceArrived(sender, e);
            }
            this.showingForDeviceArrival = false;

        }

        /// <summary>
        /// One-shot hide for a minimized start, run after the form has loaded.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;
            if (this.startMinimized)
            {
                SetVisible(false);
            }
        }

        /// <summary>
        /// Reads fresh statistics from the first attached device through its own port and shows
        /// DoneSync. With no device nothing changes.
        /// </summary>
        internal void ForceUpdate() {
            var activeDevices = HIDPort.GetActiveDevices(0x0483, 0xA07A);
            if (activeDevices.Count > 0) {
                // Runs on the caller's thread, which after a sync is the sync thread. Only the
                // redraw is marshalled.
                using (IHIDPort activedevice = new HIDPort(activeDevices[0])) {
                    using (var process = new ProcessSAFT(new CyraNiaPort(activedevice), false)) {
                        // theConfig is replaced before the redraw is queued, so DoneSync draws the
                        // new rows.
                        this.theConfig = process.GetUpdateStatisticsEventArgs();
                        // A direct call, so _displayState is not updated.
                        UpdateDisplayState(StateOfDisplay.DoneSync);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the editor modally in import mode. Nothing on this form is refreshed after it
        /// closes.
        /// </summary>
        private void EditExisting_Click(object sender, EventArgs e) {
            using (var editor = new CyraNiaNonRibbon()) {
                editor.InitialAction = CyraNiaNonRibbon.InitialActionType.Import;
                editor.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the editor modally in new-checklist mode. As with edit, the form is not refreshed
        /// afterwards.
        /// </summary>
        private void CreateNew_Click(object sender, EventArgs e) {
            using (var editor = new CyraNiaNonRibbon()) {
                editor.InitialAction = CyraNiaNonRibbon.InitialActionType.New;
                editor.ShowDialog();
            }
        }

        /// <summary>
        /// The same SettingsForm as the other settings handler, but shown without an owner.
        /// </summary>
        private void settingsContextMenuItem_Click(object sender, EventArgs e) {
            using (var settings = new SettingsForm()) {
                settings.ShowDialog();
            }
        }

        /// <summary>
        /// Builds a 14-row table. Rows 4 to 10 are the seven checklist rows, row 4 at 20 px and
        /// rows 5 to 10 at 0 px until UpdateChecklistFromConfig resizes them. Row 12 holds the
        /// status label and row 13 the progress bar with Maximum 10. A nested four-row table on the
        /// right holds the Create, Edit, Send and Close buttons from top to bottom. The tray icon,
        /// its menu and both timers are created inside components, so Dispose releases them.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "CyraNia.Synchronisation.RevisedSyncProgress.#InitializeComponent()")]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RevisedSyncProgress));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label8 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.checklist1Name = new System.Windows.Forms.Label();
            this.checklist1NoSavedReadings = new System.Windows.Forms.Label();
            this.Checklist1HighAlarmNo = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Checklist1YesNoFailedCount = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.Checklist1LowAlarmNo = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.button1 = new DevComponents.DotNetBar.ButtonX();
            this.SendNewChecklist = new DevComponents.DotNetBar.ButtonX();
            this.EditExisting = new DevComponents.DotNetBar.ButtonX();
            this.CreateNew = new DevComponents.DotNetBar.ButtonX();
            this.checklist2Name = new System.Windows.Forms.Label();
            this.checklist3Name = new System.Windows.Forms.Label();
            this.checklist4Name = new System.Windows.Forms.Label();
            this.checklist5Name = new System.Windows.Forms.Label();
            this.checklist6Name = new System.Windows.Forms.Label();
            this.checklist7Name = new System.Windows.Forms.Label();
            this.checklist2NoSavedReadings = new System.Windows.Forms.Label();
            this.checklist3NoSavedReadings = new System.Windows.Forms.Label();
            this.checklist4NoSavedReadings = new System.Windows.Forms.Label();
            this.checklist5NoSavedReadings = new System.Windows.Forms.Label();
            this.checklist6NoSavedReadings = new System.Windows.Forms.Label();
            this.checklist7NoSavedReadings = new System.Windows.Forms.Label();
            this.Checklist2HighAlarmNo = new System.Windows.Forms.Label();
            this.Checklist3HighAlarmNo = new System.Windows.Forms.Label();
            this.Checklist4HighAlarmNo = new System.Windows.Forms.Label();
            this.Checklist5HighAlarmNo = new System.Windows.Forms.Label();
            this.Checklist6HighAlarmNo = new System.Windows.Forms.Label();
            this.Checklist7HighAlarmNo = new System.Windows.Forms.Label();
            this.Checklist2LowAlarmNo = new System.Windows.Forms.Label();
            this.Checklist3LowAlarmNo = new System.Windows.Forms.Label();
            this.Checklist4LowAlarmNo = new System.Windows.Forms.Label();
            this.Checklist5LowAlarmNo = new System.Windows.Forms.Label();
            this.Checklist6LowAlarmNo = new System.Windows.Forms.Label();
            this.Checklist7LowAlarmNo = new System.Windows.Forms.Label();
            this.Checklist2YesNoFailedCount = new System.Windows.Forms.Label();
            this.Checklist3YesNoFailedCount = new System.Windows.Forms.Label();
            this.Checklist4YesNoFailedCount = new System.Windows.Forms.Label();
            this.Checklist5YesNoFailedCount = new System.Windows.Forms.Label();
            this.Checklist6YesNoFailedCount = new System.Windows.Forms.Label();
            this.Checklist7YesNoFailedCount = new System.Windows.Forms.Label();
            this.dotNetBarManager1 = new DevComponents.DotNetBar.DotNetBarManager(this.components);
            this.dockSite4 = new DevComponents.DotNetBar.DockSite();
            this.dockSite1 = new DevComponents.DotNetBar.DockSite();
            this.dockSite2 = new DevComponents.DotNetBar.DockSite();
            this.dockSite8 = new DevComponents.DotNetBar.DockSite();
            this.dockSite5 = new DevComponents.DotNetBar.DockSite();
            this.dockSite6 = new DevComponents.DotNetBar.DockSite();
            this.dockSite7 = new DevComponents.DotNetBar.DockSite();
            this.dockSite3 = new DevComponents.DotNetBar.DockSite();
            this.theNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyToolStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aboutCyraNiaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportReadingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configureDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CheckForDeviceArrivalOnStart = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.notifyToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 5);
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Enabled = false;
            this.label1.Location = new System.Drawing.Point(153, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(308, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Connected to:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 5);
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Enabled = false;
            this.label2.Location = new System.Drawing.Point(153, 140);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(308, 18);
            this.label2.TabIndex = 1;
            this.label2.Text = "status";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label2.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.tableLayoutPanel1.SetRowSpan(this.pictureBox1, 14);
            this.pictureBox1.Size = new System.Drawing.Size(144, 180);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(153, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 25);
            this.label3.TabIndex = 3;
            this.label3.Text = "CyraNia:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Location = new System.Drawing.Point(153, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 35);
            this.label4.TabIndex = 4;
            this.label4.Text = "Checklist";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Location = new System.Drawing.Point(256, 73);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 35);
            this.label5.TabIndex = 5;
            this.label5.Text = "Saved Readings";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label6.Location = new System.Drawing.Point(311, 73);
            this.label6.Margin = new System.Windows.Forms.Padding(0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(46, 35);
            this.label6.TabIndex = 6;
            this.label6.Text = "High";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Location = new System.Drawing.Point(357, 73);
            this.label7.Margin = new System.Windows.Forms.Padding(0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 35);
            this.label7.TabIndex = 7;
            this.label7.Text = "Low";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.progressBar1, 5);
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Enabled = false;
            this.progressBar1.Location = new System.Drawing.Point(153, 161);
            this.progressBar1.Maximum = 10;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(308, 22);
            this.progressBar1.TabIndex = 10;
            this.progressBar1.Visible = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label8, 4);
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Location = new System.Drawing.Point(259, 40);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(202, 25);
            this.label8.TabIndex = 12;
            this.label8.Text = "Not Connected";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.UseMnemonic = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // checklist1Name
            // 
            this.checklist1Name.AutoSize = true;
            this.checklist1Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist1Name.Location = new System.Drawing.Point(153, 108);
            this.checklist1Name.Name = "checklist1Name";
            this.checklist1Name.Size = new System.Drawing.Size(100, 20);
            this.checklist1Name.TabIndex = 13;
            this.checklist1Name.Text = "-";
            this.checklist1Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checklist1Name.UseMnemonic = false;
            // 
            // checklist1NoSavedReadings
            // 
            this.checklist1NoSavedReadings.AutoSize = true;
            this.checklist1NoSavedReadings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist1NoSavedReadings.Location = new System.Drawing.Point(259, 108);
            this.checklist1NoSavedReadings.Name = "checklist1NoSavedReadings";
            this.checklist1NoSavedReadings.Size = new System.Drawing.Size(49, 20);
            this.checklist1NoSavedReadings.TabIndex = 14;
            this.checklist1NoSavedReadings.Text = "-";
            this.checklist1NoSavedReadings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist1HighAlarmNo
            // 
            this.Checklist1HighAlarmNo.AutoSize = true;
            this.Checklist1HighAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist1HighAlarmNo.Location = new System.Drawing.Point(314, 108);
            this.Checklist1HighAlarmNo.Name = "Checklist1HighAlarmNo";
            this.Checklist1HighAlarmNo.Size = new System.Drawing.Size(40, 20);
            this.Checklist1HighAlarmNo.TabIndex = 15;
            this.Checklist1HighAlarmNo.Text = "-";
            this.Checklist1HighAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 46F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 55F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.Checklist1YesNoFailedCount, 5, 4);
            this.tableLayoutPanel1.Controls.Add(this.label13, 5, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 12);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label4, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.label6, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.label7, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.progressBar1, 1, 13);
            this.tableLayoutPanel1.Controls.Add(this.label8, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.checklist1Name, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.checklist1NoSavedReadings, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.Checklist1HighAlarmNo, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.Checklist1LowAlarmNo, 4, 4);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.checklist2Name, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.checklist3Name, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.checklist4Name, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.checklist5Name, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.checklist6Name, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.checklist7Name, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.checklist2NoSavedReadings, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.checklist3NoSavedReadings, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.checklist4NoSavedReadings, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.checklist5NoSavedReadings, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.checklist6NoSavedReadings, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.checklist7NoSavedReadings, 2, 10);
            this.tableLayoutPanel1.Controls.Add(this.Checklist2HighAlarmNo, 3, 5);
            this.tableLayoutPanel1.Controls.Add(this.Checklist3HighAlarmNo, 3, 6);
            this.tableLayoutPanel1.Controls.Add(this.Checklist4HighAlarmNo, 3, 7);
            this.tableLayoutPanel1.Controls.Add(this.Checklist5HighAlarmNo, 3, 8);
            this.tableLayoutPanel1.Controls.Add(this.Checklist6HighAlarmNo, 3, 9);
            this.tableLayoutPanel1.Controls.Add(this.Checklist7HighAlarmNo, 3, 10);
            this.tableLayoutPanel1.Controls.Add(this.Checklist2LowAlarmNo, 4, 5);
            this.tableLayoutPanel1.Controls.Add(this.Checklist3LowAlarmNo, 4, 6);
            this.tableLayoutPanel1.Controls.Add(this.Checklist4LowAlarmNo, 4, 7);
            this.tableLayoutPanel1.Controls.Add(this.Checklist5LowAlarmNo, 4, 8);
            this.tableLayoutPanel1.Controls.Add(this.Checklist6LowAlarmNo, 4, 9);
            this.tableLayoutPanel1.Controls.Add(this.Checklist7LowAlarmNo, 4, 10);
            this.tableLayoutPanel1.Controls.Add(this.Checklist2YesNoFailedCount, 5, 5);
            this.tableLayoutPanel1.Controls.Add(this.Checklist3YesNoFailedCount, 5, 6);
            this.tableLayoutPanel1.Controls.Add(this.Checklist4YesNoFailedCount, 5, 7);
            this.tableLayoutPanel1.Controls.Add(this.Checklist5YesNoFailedCount, 5, 8);
            this.tableLayoutPanel1.Controls.Add(this.Checklist6YesNoFailedCount, 5, 9);
            this.tableLayoutPanel1.Controls.Add(this.Checklist7YesNoFailedCount, 5, 10);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 14;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(638, 186);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // Checklist1YesNoFailedCount
            // 
            this.Checklist1YesNoFailedCount.AutoSize = true;
            this.Checklist1YesNoFailedCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist1YesNoFailedCount.Location = new System.Drawing.Point(412, 108);
            this.Checklist1YesNoFailedCount.Name = "Checklist1YesNoFailedCount";
            this.Checklist1YesNoFailedCount.Size = new System.Drawing.Size(49, 20);
            this.Checklist1YesNoFailedCount.TabIndex = 21;
            this.Checklist1YesNoFailedCount.Text = "-";
            this.Checklist1YesNoFailedCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label13.Location = new System.Drawing.Point(409, 73);
            this.label13.Margin = new System.Windows.Forms.Padding(0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(55, 35);
            this.label13.TabIndex = 20;
            this.label13.Text = "Yes/No Failed";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist1LowAlarmNo
            // 
            this.Checklist1LowAlarmNo.AutoSize = true;
            this.Checklist1LowAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist1LowAlarmNo.Location = new System.Drawing.Point(360, 108);
            this.Checklist1LowAlarmNo.Name = "Checklist1LowAlarmNo";
            this.Checklist1LowAlarmNo.Size = new System.Drawing.Size(46, 20);
            this.Checklist1LowAlarmNo.TabIndex = 16;
            this.Checklist1LowAlarmNo.Text = "-";
            this.Checklist1LowAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.button1, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.SendNewChecklist, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.EditExisting, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.CreateNew, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(467, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 4;
            this.tableLayoutPanel1.SetRowSpan(this.tableLayoutPanel2, 14);
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(168, 180);
            this.tableLayoutPanel2.TabIndex = 19;
            // 
            // button1
            // 
            this.button1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.Location = new System.Drawing.Point(5, 140);
            this.button1.Margin = new System.Windows.Forms.Padding(5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(158, 35);
            this.button1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.button1.TabIndex = 8;
            this.button1.Text = "Close Window";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // SendNewChecklist
            // 
            this.SendNewChecklist.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.SendNewChecklist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SendNewChecklist.Location = new System.Drawing.Point(5, 95);
            this.SendNewChecklist.Margin = new System.Windows.Forms.Padding(5);
            this.SendNewChecklist.Name = "SendNewChecklist";
            this.SendNewChecklist.Size = new System.Drawing.Size(158, 35);
            this.SendNewChecklist.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.SendNewChecklist.TabIndex = 9;
            this.SendNewChecklist.Text = "Choose New Checklist<br/>&nbsp;&nbsp;to send to CyraNia";
            this.SendNewChecklist.Visible = false;
            this.SendNewChecklist.Click += new System.EventHandler(this.SendNewChecklist_Click);
            // 
            // EditExisting
            // 
            this.EditExisting.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.EditExisting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditExisting.Location = new System.Drawing.Point(5, 50);
            this.EditExisting.Margin = new System.Windows.Forms.Padding(5);
            this.EditExisting.Name = "EditExisting";
            this.EditExisting.Size = new System.Drawing.Size(158, 35);
            this.EditExisting.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.EditExisting.TabIndex = 17;
            this.EditExisting.Text = "Edit Existing Checklist";
            this.EditExisting.Click += new System.EventHandler(this.EditExisting_Click);
            // 
            // CreateNew
            // 
            this.CreateNew.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CreateNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CreateNew.Location = new System.Drawing.Point(5, 5);
            this.CreateNew.Margin = new System.Windows.Forms.Padding(5);
            this.CreateNew.Name = "CreateNew";
            this.CreateNew.Size = new System.Drawing.Size(158, 35);
            this.CreateNew.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CreateNew.TabIndex = 18;
            this.CreateNew.Text = "Create New Checklist";
            this.CreateNew.Click += new System.EventHandler(this.CreateNew_Click);
            // 
            // checklist2Name
            // 
            this.checklist2Name.AutoSize = true;
            this.checklist2Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist2Name.Location = new System.Drawing.Point(153, 128);
            this.checklist2Name.Name = "checklist2Name";
            this.checklist2Name.Size = new System.Drawing.Size(100, 1);
            this.checklist2Name.TabIndex = 22;
            this.checklist2Name.Text = "label14";
            this.checklist2Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checklist3Name
            // 
            this.checklist3Name.AutoSize = true;
            this.checklist3Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist3Name.Location = new System.Drawing.Point(153, 128);
            this.checklist3Name.Name = "checklist3Name";
            this.checklist3Name.Size = new System.Drawing.Size(100, 1);
            this.checklist3Name.TabIndex = 23;
            this.checklist3Name.Text = "label15";
            this.checklist3Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checklist4Name
            // 
            this.checklist4Name.AutoSize = true;
            this.checklist4Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist4Name.Location = new System.Drawing.Point(153, 128);
            this.checklist4Name.Name = "checklist4Name";
            this.checklist4Name.Size = new System.Drawing.Size(100, 1);
            this.checklist4Name.TabIndex = 24;
            this.checklist4Name.Text = "label16";
            this.checklist4Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checklist5Name
            // 
            this.checklist5Name.AutoSize = true;
            this.checklist5Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist5Name.Location = new System.Drawing.Point(153, 128);
            this.checklist5Name.Name = "checklist5Name";
            this.checklist5Name.Size = new System.Drawing.Size(100, 1);
            this.checklist5Name.TabIndex = 25;
            this.checklist5Name.Text = "label17";
            this.checklist5Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checklist6Name
            // 
            this.checklist6Name.AutoSize = true;
            this.checklist6Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist6Name.Location = new System.Drawing.Point(153, 128);
            this.checklist6Name.Name = "checklist6Name";
            this.checklist6Name.Size = new System.Drawing.Size(100, 1);
            this.checklist6Name.TabIndex = 26;
            this.checklist6Name.Text = "label18";
            this.checklist6Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checklist7Name
            // 
            this.checklist7Name.AutoSize = true;
            this.checklist7Name.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist7Name.Location = new System.Drawing.Point(153, 128);
            this.checklist7Name.Name = "checklist7Name";
            this.checklist7Name.Size = new System.Drawing.Size(100, 1);
            this.checklist7Name.TabIndex = 27;
            this.checklist7Name.Text = "label19";
            this.checklist7Name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checklist2NoSavedReadings
            // 
            this.checklist2NoSavedReadings.AutoSize = true;
            this.checklist2NoSavedReadings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist2NoSavedReadings.Location = new System.Drawing.Point(259, 128);
            this.checklist2NoSavedReadings.Name = "checklist2NoSavedReadings";
            this.checklist2NoSavedReadings.Size = new System.Drawing.Size(49, 1);
            this.checklist2NoSavedReadings.TabIndex = 28;
            this.checklist2NoSavedReadings.Text = "label9";
            this.checklist2NoSavedReadings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checklist3NoSavedReadings
            // 
            this.checklist3NoSavedReadings.AutoSize = true;
            this.checklist3NoSavedReadings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist3NoSavedReadings.Location = new System.Drawing.Point(259, 128);
            this.checklist3NoSavedReadings.Name = "checklist3NoSavedReadings";
            this.checklist3NoSavedReadings.Size = new System.Drawing.Size(49, 1);
            this.checklist3NoSavedReadings.TabIndex = 29;
            this.checklist3NoSavedReadings.Text = "label14";
            this.checklist3NoSavedReadings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checklist4NoSavedReadings
            // 
            this.checklist4NoSavedReadings.AutoSize = true;
            this.checklist4NoSavedReadings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist4NoSavedReadings.Location = new System.Drawing.Point(259, 128);
            this.checklist4NoSavedReadings.Name = "checklist4NoSavedReadings";
            this.checklist4NoSavedReadings.Size = new System.Drawing.Size(49, 1);
            this.checklist4NoSavedReadings.TabIndex = 30;
            this.checklist4NoSavedReadings.Text = "label15";
            this.checklist4NoSavedReadings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checklist5NoSavedReadings
            // 
            this.checklist5NoSavedReadings.AutoSize = true;
            this.checklist5NoSavedReadings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist5NoSavedReadings.Location = new System.Drawing.Point(259, 128);
            this.checklist5NoSavedReadings.Name = "checklist5NoSavedReadings";
            this.checklist5NoSavedReadings.Size = new System.Drawing.Size(49, 1);
            this.checklist5NoSavedReadings.TabIndex = 31;
            this.checklist5NoSavedReadings.Text = "label16";
            this.checklist5NoSavedReadings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checklist6NoSavedReadings
            // 
            this.checklist6NoSavedReadings.AutoSize = true;
            this.checklist6NoSavedReadings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist6NoSavedReadings.Location = new System.Drawing.Point(259, 128);
            this.checklist6NoSavedReadings.Name = "checklist6NoSavedReadings";
            this.checklist6NoSavedReadings.Size = new System.Drawing.Size(49, 1);
            this.checklist6NoSavedReadings.TabIndex = 32;
            this.checklist6NoSavedReadings.Text = "label17";
            this.checklist6NoSavedReadings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checklist7NoSavedReadings
            // 
            this.checklist7NoSavedReadings.AutoSize = true;
            this.checklist7NoSavedReadings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checklist7NoSavedReadings.Location = new System.Drawing.Point(259, 128);
            this.checklist7NoSavedReadings.Name = "checklist7NoSavedReadings";
            this.checklist7NoSavedReadings.Size = new System.Drawing.Size(49, 1);
            this.checklist7NoSavedReadings.TabIndex = 33;
            this.checklist7NoSavedReadings.Text = "label18";
            this.checklist7NoSavedReadings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist2HighAlarmNo
            // 
            this.Checklist2HighAlarmNo.AutoSize = true;
            this.Checklist2HighAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist2HighAlarmNo.Location = new System.Drawing.Point(314, 128);
            this.Checklist2HighAlarmNo.Name = "Checklist2HighAlarmNo";
            this.Checklist2HighAlarmNo.Size = new System.Drawing.Size(40, 1);
            this.Checklist2HighAlarmNo.TabIndex = 34;
            this.Checklist2HighAlarmNo.Text = "label9";
            this.Checklist2HighAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist3HighAlarmNo
            // 
            this.Checklist3HighAlarmNo.AutoSize = true;
            this.Checklist3HighAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist3HighAlarmNo.Location = new System.Drawing.Point(314, 128);
            this.Checklist3HighAlarmNo.Name = "Checklist3HighAlarmNo";
            this.Checklist3HighAlarmNo.Size = new System.Drawing.Size(40, 1);
            this.Checklist3HighAlarmNo.TabIndex = 35;
            this.Checklist3HighAlarmNo.Text = "label10";
            this.Checklist3HighAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist4HighAlarmNo
            // 
            this.Checklist4HighAlarmNo.AutoSize = true;
            this.Checklist4HighAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist4HighAlarmNo.Location = new System.Drawing.Point(314, 128);
            this.Checklist4HighAlarmNo.Name = "Checklist4HighAlarmNo";
            this.Checklist4HighAlarmNo.Size = new System.Drawing.Size(40, 1);
            this.Checklist4HighAlarmNo.TabIndex = 36;
            this.Checklist4HighAlarmNo.Text = "label14";
            this.Checklist4HighAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist5HighAlarmNo
            // 
            this.Checklist5HighAlarmNo.AutoSize = true;
            this.Checklist5HighAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist5HighAlarmNo.Location = new System.Drawing.Point(314, 128);
            this.Checklist5HighAlarmNo.Name = "Checklist5HighAlarmNo";
            this.Checklist5HighAlarmNo.Size = new System.Drawing.Size(40, 1);
            this.Checklist5HighAlarmNo.TabIndex = 37;
            this.Checklist5HighAlarmNo.Text = "label15";
            this.Checklist5HighAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist6HighAlarmNo
            // 
            this.Checklist6HighAlarmNo.AutoSize = true;
            this.Checklist6HighAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist6HighAlarmNo.Location = new System.Drawing.Point(314, 128);
            this.Checklist6HighAlarmNo.Name = "Checklist6HighAlarmNo";
            this.Checklist6HighAlarmNo.Size = new System.Drawing.Size(40, 1);
            this.Checklist6HighAlarmNo.TabIndex = 38;
            this.Checklist6HighAlarmNo.Text = "label16";
            this.Checklist6HighAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist7HighAlarmNo
            // 
            this.Checklist7HighAlarmNo.AutoSize = true;
            this.Checklist7HighAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist7HighAlarmNo.Location = new System.Drawing.Point(314, 128);
            this.Checklist7HighAlarmNo.Name = "Checklist7HighAlarmNo";
            this.Checklist7HighAlarmNo.Size = new System.Drawing.Size(40, 1);
            this.Checklist7HighAlarmNo.TabIndex = 39;
            this.Checklist7HighAlarmNo.Text = "label17";
            this.Checklist7HighAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist2LowAlarmNo
            // 
            this.Checklist2LowAlarmNo.AutoSize = true;
            this.Checklist2LowAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist2LowAlarmNo.Location = new System.Drawing.Point(360, 128);
            this.Checklist2LowAlarmNo.Name = "Checklist2LowAlarmNo";
            this.Checklist2LowAlarmNo.Size = new System.Drawing.Size(46, 1);
            this.Checklist2LowAlarmNo.TabIndex = 40;
            this.Checklist2LowAlarmNo.Text = "label9";
            this.Checklist2LowAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist3LowAlarmNo
            // 
            this.Checklist3LowAlarmNo.AutoSize = true;
            this.Checklist3LowAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist3LowAlarmNo.Location = new System.Drawing.Point(360, 128);
            this.Checklist3LowAlarmNo.Name = "Checklist3LowAlarmNo";
            this.Checklist3LowAlarmNo.Size = new System.Drawing.Size(46, 1);
            this.Checklist3LowAlarmNo.TabIndex = 41;
            this.Checklist3LowAlarmNo.Text = "label10";
            this.Checklist3LowAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist4LowAlarmNo
            // 
            this.Checklist4LowAlarmNo.AutoSize = true;
            this.Checklist4LowAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist4LowAlarmNo.Location = new System.Drawing.Point(360, 128);
            this.Checklist4LowAlarmNo.Name = "Checklist4LowAlarmNo";
            this.Checklist4LowAlarmNo.Size = new System.Drawing.Size(46, 1);
            this.Checklist4LowAlarmNo.TabIndex = 42;
            this.Checklist4LowAlarmNo.Text = "label11";
            this.Checklist4LowAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist5LowAlarmNo
            // 
            this.Checklist5LowAlarmNo.AutoSize = true;
            this.Checklist5LowAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist5LowAlarmNo.Location = new System.Drawing.Point(360, 128);
            this.Checklist5LowAlarmNo.Name = "Checklist5LowAlarmNo";
            this.Checklist5LowAlarmNo.Size = new System.Drawing.Size(46, 1);
            this.Checklist5LowAlarmNo.TabIndex = 43;
            this.Checklist5LowAlarmNo.Text = "label14";
            this.Checklist5LowAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist6LowAlarmNo
            // 
            this.Checklist6LowAlarmNo.AutoSize = true;
            this.Checklist6LowAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist6LowAlarmNo.Location = new System.Drawing.Point(360, 128);
            this.Checklist6LowAlarmNo.Name = "Checklist6LowAlarmNo";
            this.Checklist6LowAlarmNo.Size = new System.Drawing.Size(46, 1);
            this.Checklist6LowAlarmNo.TabIndex = 44;
            this.Checklist6LowAlarmNo.Text = "label15";
            this.Checklist6LowAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist7LowAlarmNo
            // 
            this.Checklist7LowAlarmNo.AutoSize = true;
            this.Checklist7LowAlarmNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist7LowAlarmNo.Location = new System.Drawing.Point(360, 128);
            this.Checklist7LowAlarmNo.Name = "Checklist7LowAlarmNo";
            this.Checklist7LowAlarmNo.Size = new System.Drawing.Size(46, 1);
            this.Checklist7LowAlarmNo.TabIndex = 45;
            this.Checklist7LowAlarmNo.Text = "label16";
            this.Checklist7LowAlarmNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist2YesNoFailedCount
            // 
            this.Checklist2YesNoFailedCount.AutoSize = true;
            this.Checklist2YesNoFailedCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist2YesNoFailedCount.Location = new System.Drawing.Point(412, 128);
            this.Checklist2YesNoFailedCount.Name = "Checklist2YesNoFailedCount";
            this.Checklist2YesNoFailedCount.Size = new System.Drawing.Size(49, 1);
            this.Checklist2YesNoFailedCount.TabIndex = 46;
            this.Checklist2YesNoFailedCount.Text = "label9";
            this.Checklist2YesNoFailedCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist3YesNoFailedCount
            // 
            this.Checklist3YesNoFailedCount.AutoSize = true;
            this.Checklist3YesNoFailedCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist3YesNoFailedCount.Location = new System.Drawing.Point(412, 128);
            this.Checklist3YesNoFailedCount.Name = "Checklist3YesNoFailedCount";
            this.Checklist3YesNoFailedCount.Size = new System.Drawing.Size(49, 1);
            this.Checklist3YesNoFailedCount.TabIndex = 47;
            this.Checklist3YesNoFailedCount.Text = "label10";
            this.Checklist3YesNoFailedCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist4YesNoFailedCount
            // 
            this.Checklist4YesNoFailedCount.AutoSize = true;
            this.Checklist4YesNoFailedCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist4YesNoFailedCount.Location = new System.Drawing.Point(412, 128);
            this.Checklist4YesNoFailedCount.Name = "Checklist4YesNoFailedCount";
            this.Checklist4YesNoFailedCount.Size = new System.Drawing.Size(49, 1);
            this.Checklist4YesNoFailedCount.TabIndex = 48;
            this.Checklist4YesNoFailedCount.Text = "label11";
            this.Checklist4YesNoFailedCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist5YesNoFailedCount
            // 
            this.Checklist5YesNoFailedCount.AutoSize = true;
            this.Checklist5YesNoFailedCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist5YesNoFailedCount.Location = new System.Drawing.Point(412, 128);
            this.Checklist5YesNoFailedCount.Name = "Checklist5YesNoFailedCount";
            this.Checklist5YesNoFailedCount.Size = new System.Drawing.Size(49, 1);
            this.Checklist5YesNoFailedCount.TabIndex = 49;
            this.Checklist5YesNoFailedCount.Text = "label12";
            this.Checklist5YesNoFailedCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist6YesNoFailedCount
            // 
            this.Checklist6YesNoFailedCount.AutoSize = true;
            this.Checklist6YesNoFailedCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist6YesNoFailedCount.Location = new System.Drawing.Point(412, 128);
            this.Checklist6YesNoFailedCount.Name = "Checklist6YesNoFailedCount";
            this.Checklist6YesNoFailedCount.Size = new System.Drawing.Size(49, 1);
            this.Checklist6YesNoFailedCount.TabIndex = 50;
            this.Checklist6YesNoFailedCount.Text = "label14";
            this.Checklist6YesNoFailedCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Checklist7YesNoFailedCount
            // 
            this.Checklist7YesNoFailedCount.AutoSize = true;
            this.Checklist7YesNoFailedCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Checklist7YesNoFailedCount.Location = new System.Drawing.Point(412, 128);
            this.Checklist7YesNoFailedCount.Name = "Checklist7YesNoFailedCount";
            this.Checklist7YesNoFailedCount.Size = new System.Drawing.Size(49, 1);
            this.Checklist7YesNoFailedCount.TabIndex = 51;
            this.Checklist7YesNoFailedCount.Text = "label15";
            this.Checklist7YesNoFailedCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dotNetBarManager1
            // 
            this.dotNetBarManager1.AutoDispatchShortcuts.AddRange(new DevComponents.DotNetBar.eShortcut[] {
            DevComponents.DotNetBar.eShortcut.F1,
            DevComponents.DotNetBar.eShortcut.CtrlC,
            DevComponents.DotNetBar.eShortcut.CtrlA,
            DevComponents.DotNetBar.eShortcut.CtrlV,
            DevComponents.DotNetBar.eShortcut.CtrlX,
            DevComponents.DotNetBar.eShortcut.CtrlZ,
            DevComponents.DotNetBar.eShortcut.CtrlY,
            DevComponents.DotNetBar.eShortcut.Del,
            DevComponents.DotNetBar.eShortcut.Ins});
            this.dotNetBarManager1.BottomDockSite = this.dockSite4;
            this.dotNetBarManager1.EnableFullSizeDock = false;
            this.dotNetBarManager1.LeftDockSite = this.dockSite1;
            this.dotNetBarManager1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            this.dotNetBarManager1.ParentForm = this;
            this.dotNetBarManager1.RightDockSite = this.dockSite2;
            this.dotNetBarManager1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dotNetBarManager1.ThemeAware = true;
            this.dotNetBarManager1.ToolbarBottomDockSite = this.dockSite8;
            this.dotNetBarManager1.ToolbarLeftDockSite = this.dockSite5;
            this.dotNetBarManager1.ToolbarRightDockSite = this.dockSite6;
            this.dotNetBarManager1.ToolbarTopDockSite = this.dockSite7;
            this.dotNetBarManager1.TopDockSite = this.dockSite3;
            this.dotNetBarManager1.UseGlobalColorScheme = true;
            // 
            // dockSite4
            // 
            this.dockSite4.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite4.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
            this.dockSite4.Location = new System.Drawing.Point(0, 186);
            this.dockSite4.Name = "dockSite4";
            this.dockSite4.Size = new System.Drawing.Size(638, 0);
            this.dockSite4.TabIndex = 5;
            this.dockSite4.TabStop = false;
            // 
            // dockSite1
            // 
            this.dockSite1.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite1.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
            this.dockSite1.Location = new System.Drawing.Point(0, 0);
            this.dockSite1.Name = "dockSite1";
            this.dockSite1.Size = new System.Drawing.Size(0, 186);
            this.dockSite1.TabIndex = 2;
            this.dockSite1.TabStop = false;
            // 
            // dockSite2
            // 
            this.dockSite2.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite2.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite2.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
            this.dockSite2.Location = new System.Drawing.Point(638, 0);
            this.dockSite2.Name = "dockSite2";
            this.dockSite2.Size = new System.Drawing.Size(0, 186);
            this.dockSite2.TabIndex = 3;
            this.dockSite2.TabStop = false;
            // 
            // dockSite8
            // 
            this.dockSite8.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dockSite8.Location = new System.Drawing.Point(0, 186);
            this.dockSite8.Name = "dockSite8";
            this.dockSite8.Size = new System.Drawing.Size(638, 0);
            this.dockSite8.TabIndex = 9;
            this.dockSite8.TabStop = false;
            // 
            // dockSite5
            // 
            this.dockSite5.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite5.Dock = System.Windows.Forms.DockStyle.Left;
            this.dockSite5.Location = new System.Drawing.Point(0, 0);
            this.dockSite5.Name = "dockSite5";
            this.dockSite5.Size = new System.Drawing.Size(0, 186);
            this.dockSite5.TabIndex = 6;
            this.dockSite5.TabStop = false;
            // 
            // dockSite6
            // 
            this.dockSite6.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite6.Dock = System.Windows.Forms.DockStyle.Right;
            this.dockSite6.Location = new System.Drawing.Point(638, 0);
            this.dockSite6.Name = "dockSite6";
            this.dockSite6.Size = new System.Drawing.Size(0, 186);
            this.dockSite6.TabIndex = 7;
            this.dockSite6.TabStop = false;
            // 
            // dockSite7
            // 
            this.dockSite7.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite7.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite7.Location = new System.Drawing.Point(0, 0);
            this.dockSite7.Name = "dockSite7";
            this.dockSite7.Size = new System.Drawing.Size(638, 0);
            this.dockSite7.TabIndex = 8;
            this.dockSite7.TabStop = false;
            // 
            // dockSite3
            // 
            this.dockSite3.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
            this.dockSite3.Dock = System.Windows.Forms.DockStyle.Top;
            this.dockSite3.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
            this.dockSite3.Location = new System.Drawing.Point(0, 0);
            this.dockSite3.Name = "dockSite3";
            this.dockSite3.Size = new System.Drawing.Size(638, 0);
            this.dockSite3.TabIndex = 4;
            this.dockSite3.TabStop = false;
            // 
            // theNotifyIcon
            // 
            this.theNotifyIcon.ContextMenuStrip = this.notifyToolStrip;
            this.theNotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("theNotifyIcon.Icon")));
            this.theNotifyIcon.Text = "CyraNia Synchronisation";
            this.theNotifyIcon.Visible = true;
            this.theNotifyIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(this.theNotifyIcon_MouseUp);
            // 
            // notifyToolStrip
            // 
            this.notifyToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutCyraNiaToolStripMenuItem,
            this.exportReadingsToolStripMenuItem,
            this.configureDeviceToolStripMenuItem,
            this.settingsContextMenuItem,
            this.toolStripMenuItem2,
            this.exitToolStripMenuItem});
            this.notifyToolStrip.Name = "contextMenuStrip1";
            this.notifyToolStrip.Size = new System.Drawing.Size(164, 76);
            this.notifyToolStrip.Opening += new System.ComponentModel.CancelEventHandler(this.notifyToolStrip_Opening);
            // 
            // aboutCyraNiaToolStripMenuItem
            // 
            this.aboutCyraNiaToolStripMenuItem.Name = "aboutCyraNiaToolStripMenuItem";
            this.aboutCyraNiaToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.aboutCyraNiaToolStripMenuItem.Text = "&About CyraNia";
            this.aboutCyraNiaToolStripMenuItem.Click += new System.EventHandler(this.aboutCyraNiaToolStripMenuItem_Click);
            // 
            // exportReadingsToolStripMenuItem
            // 
            this.exportReadingsToolStripMenuItem.Name = "exportReadingsToolStripMenuItem";
            this.exportReadingsToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.exportReadingsToolStripMenuItem.Text = "&Export Readings...";
            this.exportReadingsToolStripMenuItem.Click += new System.EventHandler(this.exportReadingsToolStripMenuItem_Click);
            // 
            // configureDeviceToolStripMenuItem
            // 
            this.configureDeviceToolStripMenuItem.Name = "configureDeviceToolStripMenuItem";
            this.configureDeviceToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.configureDeviceToolStripMenuItem.Text = "&Configure CyraNia...";
            this.configureDeviceToolStripMenuItem.Click += new System.EventHandler(this.configureDeviceToolStripMenuItem_Click);
            // 
            // settingsContextMenuItem
            // 
            this.settingsContextMenuItem.Name = "settingsContextMenuItem";
            this.settingsContextMenuItem.Size = new System.Drawing.Size(163, 22);
            this.settingsContextMenuItem.Text = "Settings...";
            this.settingsContextMenuItem.Click += new System.EventHandler(this.settingsContextMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(160, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // CheckForDeviceArrivalOnStart
            // 
            this.CheckForDeviceArrivalOnStart.Interval = 500;
            this.CheckForDeviceArrivalOnStart.Tick += new System.EventHandler(this.CheckForDeviceArrivalOnStart_Tick);
            // 
            // RevisedSyncProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(638, 186);
            this.ControlBox = false;
            this.Controls.Add(this.dockSite2);
            this.Controls.Add(this.dockSite1);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.dockSite3);
            this.Controls.Add(this.dockSite4);
            this.Controls.Add(this.dockSite5);
            this.Controls.Add(this.dockSite6);
            this.Controls.Add(this.dockSite7);
            this.Controls.Add(this.dockSite8);
            this.DoubleBuffered = true;
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RevisedSyncProgress";
            this.Text = "CyraNia Connect Status";
            this.Load += new System.EventHandler(this.NewSyncProgress_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.notifyToolStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
