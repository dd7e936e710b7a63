namespace CyraNia
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using DevComponents.DotNetBar;

    using FlawlessCode;

    using GemBox.Spreadsheet;

    using Microsoft.Win32;

    using NLog;
    using NLog.Config;
    using NLog.Layouts;
    using NLog.Targets;
    using NLog.Targets.Wrappers;

    using CyraNia.Editor;
    using CyraNia.Export;
    using CyraNia.Properties;
    using CyraNia.Synchronisation;

    /// <summary>
    ///     The program.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Gets the document serializer.
        /// </summary>
        public static XmlSerializer DocumentSerializer
        {
            get
            {
                // Built on first use and then reused, because building an XmlSerializer for a type
                // is costly.
                return _documentSerializer ?? (_documentSerializer = new XmlSerializer(typeof(Document)));
            }
        }

        /// <summary>
        ///     The main method for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // There is no log configured to write logs from previous launch, we need to overcome it writing fake log configuration
            if (LogManager.Configuration == null || LogManager.Configuration.AllTargets.Count == 0)
            {
                LogLevel cmdLnLogLevel = LogLevel.Debug;

                // Read the logging level from the registry
                using (RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(@"Software\TORLANOR Ltd\SAFT\Settings"))
                {
                    if (settingsKey != null)
                    {
                        // If DebugLog is stored as anything other than a DWORD, the cast throws.
                        // That happens before the exception handlers are attached below.
                        cmdLnLogLevel = LogLevel.FromOrdinal((int)settingsKey.GetValue("DebugLog", LogLevel.Info.Ordinal));
                    }
                }

                // CyraNia always logs at Debug level
                cmdLnLogLevel = LogLevel.Debug; 

                // Overriding log configuration with logging levels to file
                var fileLogger = new FileTarget
                {
                    FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CyraNia.log")
                };

                // Targetting an extra debugging target if the program is being debugged
                var splitGroup = new SplitGroupTarget { Targets = { fileLogger } };
                if (Debugger.IsAttached)
                {
                    // Debugging target
                    var debuggerLogger = new DebuggerTarget();
                    splitGroup.Targets.Add(debuggerLogger);
                }

                // ProjectLockerPulse is added only when the product version starts with "0".
                if (Application.ProductVersion.StartsWith("0"))
                {
                    // Logging target
                    splitGroup.Targets.Add(new ProjectLockerPulse());
                }

                // Configure logging with the chosen level
                SimpleConfigurator.ConfigureForTargetLogging(splitGroup, cmdLnLogLevel);

                // The level is forced to Debug above, so this line is always written.
                if (cmdLnLogLevel != LogLevel.Info)
                {
                    LogManager.GetLogger("CyraNia").Log(LogLevel.Info, string.Format(@"Overriden Logging Level to {0}", cmdLnLogLevel));
                }
            }

            // These handlers are attached after logging is set up, so GlobalExceptionHandler can
            // write to the log. ThreadException catches exceptions on the Windows Forms message
            // loop. UnhandledException catches exceptions from other threads, and the process
            // still ends after it.
            Application.ThreadException += ApplicationThreadException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

            // The application is executed from here.
            Logger appLog = LogManager.GetLogger("CyraNia");
            try
            {
                // Baseline log entries
                appLog.Info(@"CyraNia v" + Assembly.GetEntryAssembly().GetName().Version + @" started");
                appLog.Debug(@"Operating System: " + StandaloneHelpWindow.OSName);
                appLog.Debug(@"Operating System Version: " + Environment.OSVersion.VersionString);
                appLog.Debug(@"Operating System Variant: " + (Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit"));
                appLog.Debug(@"Process Running as: " + (Environment.Is64BitProcess ? "64-bit" : "32-bit"));
                appLog.Debug(@"Domain Member: " + StandaloneHelpWindow.IsInDomain());
                appLog.Debug(@"Administrator: " + StandaloneHelpWindow.IsAdministrator());
                appLog.Debug(@"Processor: " + StandaloneHelpWindow.ProcessorString);
                appLog.Debug(@"Memory: " + StandaloneHelpWindow.MakeMemorySizeReadble(StandaloneHelpWindow.TotalMemory));
                appLog.Debug(@".NET Framework: " + RuntimeEnvironment.GetSystemVersion());
                appLog.Debug(@"Locale: " + Thread.CurrentThread.CurrentCulture.Name);

                // Both calls must come before any window is created.
                // SetCompatibleTextRenderingDefault throws once a window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Set licence for doing sheet speedy!
                SpreadsheetInfo.SetLicense("GEMBOX-LICENSE-KEY");

                // Set our visual style depending on Windows version
                var styleManager = new StyleManager
                {
                    ManagerStyle = eStyle.VisualStudio2010Blue
                };
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\TORLANOR Ltd\SAFT\Settings"))
                {
                    if (key != null)
                    {
                        // Create a default file to play with if we've not run the program before
                        // Performed to get a select file, create AutoCreatedDefaultFile key and create a new file when it doesn't exist, or if AutoCreatedDefaultFile
                        // registry key doesn't exist
                        string defaultFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), @"CyraNia\default.saft");

                        // Ensure we at least have a selectedfile entry
                        string selectedFile = (string)key.GetValue(@"SelectedFile", string.Empty);
                        // A SelectedFile the user has already chosen is never overwritten. The
                        // value is only filled in when it is missing or empty.
                        if (string.IsNullOrEmpty(selectedFile))
                        {
                            appLog.Info(@"Created SelectedFile registry key as it didn't exist");
                            key.SetValue(@"SelectedFile", defaultFile);
                        }

                        selectedFile = (string)key.GetValue(@"AutoCreatedDefaultFile", string.Empty);
                        // Once AutoCreatedDefaultFile is set, the starter document is never
                        // recreated, even if the user deletes it.
                        if (string.IsNullOrEmpty(selectedFile))
                        {
                            // Create a new file
                            byte[] defaultDoc = Resources.TORSAVIO_default;

                            string dirPath = Path.GetDirectoryName(defaultFile);
                            if (!string.IsNullOrEmpty(dirPath) && !Directory.Exists(dirPath))
                            {
                                Directory.CreateDirectory(dirPath);
                            }

                            // An existing default.saft is left untouched, but the flag is still
                            // set below.
                            if (!File.Exists(defaultFile))
                            {
                                using (FileStream writeFile = File.Create(defaultFile))
                                {
                                    appLog.Info(@"Created default file as it didn't exist");
                                    writeFile.Write(defaultDoc, 0, defaultDoc.Length);
                                    writeFile.Close();
                                }
                            }

                            key.SetValue(@"AutoCreatedDefaultFile", bool.TrueString, RegistryValueKind.String);
                        }
                    }
                }

                // Element 0 is the executable path, so a length of 1 means no arguments were
                // given.
                String[] arguments = Environment.GetCommandLineArgs();
                if (arguments.Length == 1)
                {
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        styleManager.ManagerStyle = eStyle.Office2007VistaGlass;
                    }

                    appLog.Debug("Running normal start");
                    Settings.DoNotSync = false;

                    Application.Run(new CyraNiaNonRibbon());
                }

                if (arguments.Length > 1)
                {
                    // The first argument is matched with Contains on its lower-case form, so the
                    // order of these checks matters. An argument containing both "open" and "sync"
                    // is treated as open when a file follows it.
                    if (arguments[1].ToLowerInvariant().Contains("resetpassword"))
                    {
                        appLog.Debug("Resetting advanced tools password");
                        // This branch only clears the password and then returns without opening
                        // any window.
                        Settings.AdvancedPassword = string.Empty;
                    }
                    else if (arguments[1].ToLowerInvariant().Contains("open") && arguments.Length > 2)
                    {
                        // "open" needs a second argument, the file. Without one, the checks below
                        // run and, for plain "open", end in the list of valid options.
                        appLog.Debug("Opening " + arguments[2]);
                        if (Environment.OSVersion.Version.Major >= 6)
                        {
                            styleManager.ManagerStyle = eStyle.Office2007VistaGlass;
                        }

                        Settings.DoNotSync = false;
                        var window = new CyraNiaNonRibbon
                        {
                            InitialAction = CyraNiaNonRibbon.InitialActionType.OpenFile,
                            InitialActionFile = arguments[2]
                        };
                        Application.Run(window);
                    }
                    else if (arguments[1].ToLowerInvariant().Contains("sync"))
                    {
                        appLog.Debug("Starting sync app from command line");
                        using (var singleInstance = new SingleInstance(new Guid(@"{7E9340CC-FA71-44BC-887E-66215AE8E93F}")))
                        {
                            // Only the first sync instance shows the form. Later launches fall
                            // through and exit.
                            if (singleInstance.IsFirstInstance)
                            {
                                singleInstance.ArgumentsReceived += SingleInstanceArgumentsReceived;
                                // "hidden" is read from the same argument, so for example
                                // "synchidden" passes true.
                                Application.Run(new RevisedSyncProgress(arguments[1].ToLowerInvariant().Contains("hidden")));
                                singleInstance.ArgumentsReceived -= SingleInstanceArgumentsReceived;
                            }
                        }
                    }
                    else if (arguments[1].ToLowerInvariant().Contains("edit"))
                    {
                        appLog.Debug("Starting edit app from command line");
                        if (Environment.OSVersion.Version.Major >= 6)
                        {
                            styleManager.ManagerStyle = eStyle.Office2007VistaGlass;
                        }

                        Settings.DoNotSync = false;
                        Application.Run(new CyraNiaNonRibbon());
                    }
                    else if (arguments[1].ToLowerInvariant().Contains("export"))
                    {
                        appLog.Debug("Starting export app from command line");
                        Application.Run(new ExportForm());
                    }
                    else
                    {
                        // Any first argument that matches none of the keywords ends here, and the
                        // program exits after the message box.
                        appLog.Debug("Showing invalid command line handler");
                        var sb = new StringBuilder();
                        sb.AppendLine(Resources.CYRANIA_v + Assembly.GetEntryAssembly().GetName().Version);
                        sb.AppendLine(string.Empty);
                        sb.AppendLine(Resources.The_following_options_are_valid_);
                        sb.AppendLine(string.Empty);
                        sb.AppendLine(Resources.Options_Edit);
                        sb.AppendLine(Resources.Options_Sync);
                        sb.AppendLine(Resources.Options_Export);
                        sb.AppendLine(string.Empty);
                        MessageBox.Show(sb.ToString(), Resources.Invalid_Command_Line_Argument, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception err)
            {
                // This catches exceptions raised on the main thread outside the message loop, for
                // example during start-up.
                GlobalExceptionHandler(err);
            }

            // The handlers are detached only after the chosen form's Run call has returned.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainUnhandledException;
            Application.ThreadException -= ApplicationThreadException;
        }

        private static void SingleInstanceArgumentsReceived(object sender, SingleInstance.ArgumentsReceivedEventArgs e)
        {
        }

        /// <summary>
        /// The document serializer.
        /// </summary>
        private static XmlSerializer _documentSerializer;

        /// <summary>
        /// The application thread exception.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void ApplicationThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            GlobalExceptionHandler(e.Exception);
        }

        /// <summary>
        /// The current domain unhandled exception.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            GlobalExceptionHandler((Exception)e.ExceptionObject);
        }

        /// <summary>
        /// The load clipboard.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        private static void DoLoadClipboard(object value)
        {
            // Clipboard calls need an STA thread, which is why this runs on the thread created
            // below.
            Clipboard.SetText(value.ToString());
        }

        /// <summary>
        /// The global exception handler.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        internal static void GlobalExceptionHandler(Exception e)
        {
            var errorMessage = new StringBuilder();
            errorMessage.Append(@"CYRANIA v");
            errorMessage.AppendLine(Assembly.GetEntryAssembly().GetName().Version.ToString());
            errorMessage.AppendLine(string.Empty);

            // Append exceptions
            AppendExceptionInformation(e, errorMessage);

            // Display message about exception having occured giving them a chance to copy it to the clipboard
            Logger logException = LogManager.GetLogger("Global Exception");
            // The error is logged before the dialog is shown, so the record exists whatever the
            // user answers.
            logException.ErrorException(errorMessage.ToString(), e);

            if (
                MessageBox.Show(
                    @"The CyraNia program has encountered an error it is unable to manage." + Environment.NewLine +
                    Environment.NewLine + @"Would you like a detailed description of this error copied to the clipboard?" + errorMessage,
                    @"Saf-T Unhandled Exception",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Error) == DialogResult.Yes)
            {
                try
                {
                    // A separate STA thread is used because this handler may be reached from a
                    // worker thread that is not STA. Join waits until the copy finishes; what the
                    // copy throws there is thrown again here, so the failure message is shown.
                    Exception copyError = null;
                    var thread = new Thread(value =>
                    {
                        try
                        {
                            DoLoadClipboard(value);
                        }
                        catch (Exception err)
                        {
                            copyError = err;
                        }
                    });

                    // Set thread apartment state as STA
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start(errorMessage.ToString());
                    thread.Join();
                    if (copyError != null)
                    {
                        throw copyError;
                    }

                    MessageBox.Show(@"The error message has been successfully copied to the clipboard.");
                }
                catch
                {
                    MessageBox.Show(@"Unable to copy message to clipboard, it is likely another application is using the clipboard");
                }
            }
        }

        /// <summary>
        /// Writes the exception and then its chain of inner exceptions, outermost first. The
        /// recursion goes one level deeper for each inner exception.
        /// </summary>
        private static void AppendExceptionInformation(Exception err, StringBuilder stringBuilder)
        {
            stringBuilder.AppendLine(@"Exception type:" + err.GetType());
            stringBuilder.AppendLine(@"Exception message:" + err.Message);
            stringBuilder.AppendLine(@"Exception stacktrace:" + err.StackTrace);
            stringBuilder.AppendLine(@"Excption source:" + err.Source);

            var innerException = err.InnerException;
            if (innerException != null)
            {
                stringBuilder.AppendLine(string.Empty);
                stringBuilder.AppendLine(@"Inner Exception");
                stringBuilder.AppendLine(@"---------------");
                stringBuilder.AppendLine(string.Empty);
                AppendExceptionInformation(innerException, stringBuilder);
            }
        }
    }
}
