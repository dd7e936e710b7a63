/*
 * Runs one read or write session with an instrument over a CyraNiaPort. Process takes a named
 * mutex and calls Process2, which picks a read routine by port.ProtocolVersion. That routine
 * subscribes to port events, sends one request, and polls the flags and RetrievedInfo that the
 * handlers fill until the data is complete or a deadline passes. RetrieveImageFromCyraNia then
 * takes the header image from Settings.ImageHash, makes a blank one, or downloads it in chunks.
 * For writing, Document XML files are parsed, checked for characters and columns, and split into
 * packets for port.UpdateDeviceWith. Outcomes reach callers through the timedOut, GotAllData,
 * NoSavedReadings, Needsconfig and FlagLowBattery fields and the Progress, UpdateText and
 * UpdateStats events.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using TORLANOR.CyraNia.Packets;
using Microsoft.Win32;
using NLog;
using CyraNia.Properties;

namespace CyraNia.Synchronisation
{
   /// <summary>
   /// Drives one sync session with one probe over a CyraNiaPort. It reads readings, checklists and
   /// the header image for protocols 0x0301 and 0x0302, and sends new checklist configurations. It
   /// holds no disposable resources.
   /// </summary>
   internal class ProcessSAFT : IDisposable
   {
      #region Static Members

      /// <summary>
      /// A single logger is shared by every instance, so log lines from all sessions go to the same
      /// "ProcessSAFT" logger.
      /// </summary>
      private static readonly Logger Log = LogManager.GetLogger("ProcessSAFT");

      #endregion Static Members

      #region Member Variables

      /// <summary>
      /// Holds everything decoded from the device. Port event handlers write into it and the wait
      /// loops read from it. RetrievedInfo returns this same instance, and the
      /// Initialize_For_Protocol_v30x calls reset its layout at the start of each read.
      /// </summary>
      private readonly RetrievedCyraNiaInformation _information =
         new RetrievedCyraNiaInformation();

      /// <summary>
      /// Every request, event subscription and outgoing packet goes through this port. Process2
      /// does nothing at all when it is null.
      /// </summary>
      private readonly CyraNiaPort port;

      /// <summary>
      /// Set to DateTime.Now when a read of the configuration finishes. GenerateFileName builds its
      /// date part from this value.
      /// </summary>
      private DateTime _captured;
      /// <summary>
      /// When true, a reading count of 0 or above 10000 does not end the read early, and the
      /// download goes on as if readings were present.
      /// </summary>
      public bool DoingImport;

      private string fileNote;
      /// <summary>
      /// Becomes true when the reported battery percentage is between 1 and 49. A reported 0 is
      /// treated as unknown and gives false.
      /// </summary>
      internal bool FlagLowBattery;
      /// <summary>
      /// Process2 sets this to true after the image step and to false for a protocol version it
      /// does not recognise. In all other cases the earlier value stays.
      /// </summary>
      internal bool GotAllData;
      /// <summary>
      /// The decoded header image. It comes from the cache, from a blank 32x32 bitmap, or from the
      /// downloaded bytes, and it is null when those bytes fail to decode.
      /// </summary>
      private Image headerImage;
      /// <summary>
      /// One flag per 1019-byte image chunk. port_ImageReportReceived sets the flags, and
      /// RetrieveImageFromCyraNia_300 counts them to decide when the image is complete.
      /// </summary>
      private bool[] headerImagePacket;
      /// <summary>
      /// Each packet handler stamps this. The 0x0301 waits treat three seconds with no new packet
      /// as a timeout, so this works as an inactivity timer and not a fixed deadline.
      /// </summary>
      private DateTime lastPacketReceived;
      /// <summary>
      /// The image hash read from the device at the start of a sync. It is the key used to look up
      /// Settings.ImageHash so that a known image is not downloaded again.
      /// </summary>
      internal byte[] md5HashAsReadAtStart;

      /// <summary>
      /// In the code shown, its only effect is a three-second pause after the summary text in the
      /// 0x0301 read.
      /// </summary>
      private bool newStyleUI;

      /// <summary>
      /// Set when the device clock reports a year before 2010.
      /// </summary>
      internal bool Needsconfig;
      /// <summary>
      /// Set when the device reports 0 readings or more than 10000 while DoingImport is false. The
      /// read then stops before any readings are fetched.
      /// </summary>
      internal bool NoSavedReadings;

      /// <summary>
      /// A public delegate field and not an event. It receives percentages from ReportProgress,
      /// including 101 at the end of a 0x0302 send.
      /// </summary>
      public EventHandler<ProgressEventArgs> Progress;

      private ReaderWriterLockSlim ProcessRWLock = new ReaderWriterLockSlim();
      private ReaderWriterLockSlim rwls = new ReaderWriterLockSlim();
      /// <summary>
      /// Set by every wait that passes its deadline. The method then leaves early by returning
      /// true, returning null or throwing, so callers must check this field to tell a timeout apart
      /// from other early exits.
      /// </summary>
      internal bool timedOut;

      /// <summary>
      /// Receives human-readable status lines, such as the reading summary and the Synchronizing
      /// text.
      /// </summary>
      internal EventHandler<ProcessSAFT.UpdateTextEventArgs> UpdateText;

      #endregion Member Variables

      #region External Methods

      /// <summary>
      /// Only stores its arguments and logs. value is dereferenced for the log line, so it must not
      /// be null here.
      /// </summary>
      internal ProcessSAFT(CyraNiaPort value, bool newStyleUI)
      {
         this.newStyleUI = newStyleUI;
         port = value;
         Log.Info("Beginning sync process on " + value.SerialNumber);
      }

      #endregion External Methods

      #region Public Properties

      /// <summary>
      /// Always returns the same instance, which is created once per session.
      /// </summary>
      internal RetrievedCyraNiaInformation RetrievedInfo
      {
         get { return _information; }
      }

      public DateTime Captured
      {
         get { return _captured; }
         set { _captured = value; }
      }

      public string FileNote
      {
         get { return fileNote; }
         set { fileNote = value; }
      }

      /// <summary>
      /// Reads a per-user registry flag. Missing or unparsable values, and any exception (for
      /// example a non-string value failing the cast), all give false.
      /// </summary>
      public bool SkipNumberCheck
      {
         get
         {
            try
            {
               // CreateSubKey opens the key or creates it, so reading this property can create the
               // key under HKEY_CURRENT_USER.
               using (var rk = Registry.CurrentUser.CreateSubKey(@"Software\TORLANOR Ltd\CyraNia"))
               {
                  if (rk != null)
                  {
                     var val = (string) rk.GetValue("SkipNumberCheck", bool.FalseString);
                     bool ret;
                     // bool.TryParse accepts "True" and "False" in any letter case and rejects
                     // everything else, which falls through to false.
                     if (bool.TryParse(val, out ret))
                     {
                        return ret;
                     }
                  }
               }
            }
            catch (Exception)
            {
               return false;
            }
            return false;
         }
      }

      /// <summary>
      /// The current process ID, sent as the request source on every request this class makes. The
      /// packet builders below set the same value on RequestSourceID directly.
      /// </summary>
      public UInt32 UniqueID
      {
         get { return (UInt32) System.Diagnostics.Process.GetCurrentProcess().Id; }
      }

      #endregion Public Properties

      #region IDisposable Members

      public void Dispose()
      {
         // Nothing to Dispose
      }

      #endregion IDisposable Members

      /// <summary>
      /// Calls the subscribers synchronously on the calling thread. When nobody has subscribed, the
      /// value is logged as a warning and not lost silently.
      /// </summary>
      private void ReportProgress(int value)
      {
         // Copying the delegate first means a subscriber that removes itself between the null test
         // and the call cannot cause a null call.
         var handler = Progress;
         if (handler != null)
         {
            handler(this, new ProgressEventArgs(value));
            return;
         }
         Log.Warn("ReportProgress called, but nothing listenting [" + value + "]");
      }

      /// <summary>
      /// Drops the text when nobody is subscribed. Unlike ReportProgress, it logs nothing.
      /// </summary>
      private void UpdateTextEvent(string value)
      {
         var handler = UpdateText;
         if (handler != null)
         {
            handler(this, new UpdateTextEventArgs(value));
         }
      }

      /// <summary>
      /// Lets only one sync run at a time across processes by using the named mutex "CYRANIASYNC".
      /// If the mutex is not free within one second, a message box is shown and the method returns
      /// with every flag unchanged.
      /// </summary>
      public void Process()
      {
         bool created;
         using (var appCyraNiaOnExclusivityMutex = new Mutex(false, @"CYRANIASYNC", out created))
         {
            // The wait is one second. A second sync started while one is running gets the message
            // almost at once and does not queue.
            var gotMutex = appCyraNiaOnExclusivityMutex.WaitOne(1000, false);
            if (!gotMutex)
            {
               MessageBox.Show(Resources.CyraNiaOnlyOneAtATime, Resources.CyraNia);
               return;
            }
            try
            {
               Process2();
            }
            finally
            {
               // The release runs on the same thread that acquired the mutex, which ReleaseMutex
               // requires. The finally block makes sure it happens even when Process2 throws.
               appCyraNiaOnExclusivityMutex.ReleaseMutex();
            }
         }
      }

      internal event EventHandler<UpdateStatisticsEventArgs> UpdateStats;

      /// <summary>
      /// A read routine returning true means stop now, because of a timeout or no readings. False
      /// means carry on to the image. Any exception is logged and swallowed, so callers learn the
      /// outcome only from the flags.
      /// </summary>
      public void Process2()
      {
         try
         {
            if (port != null)
            {
               // 0x0302 and 0x0301 have read routines. 0x0300 and 0x0200 show a firmware message
               // and fall through to the image step. Any other value clears GotAllData and
               // returns.
               switch (port.ProtocolVersion)
               {
                  case 0x0302:
                     if (Process2_302()) return;
                     break;
                  case 0x0301:
                     if (Process2_301()) return;
                     break;
                  case 0x0300:
                     MessageBox.Show(Resources.Too_Old_Firmware);
                     break;
                  case 0x0200:
                     MessageBox.Show(Resources.Too_Old_Firmware);
                     break;
                  default:
                     GotAllData = false;
                     return;
               }
               // The image step is reported as 40 to 100 percent. RetrieveImageFromCyraNia_300
               // reports the steps in between as chunks arrive.
               ReportProgress(40);
               RetrieveImageFromCyraNia();
               ReportProgress(100);
               GotAllData = true;
               Captured = DateTime.Now;
            }
         }
         catch (Exception ex)
         {
            Log.LogSafTException(ex);
         }
      }

      /// <summary>
      /// Reads the core configuration, up to seven checklists and the saved readings for protocol
      /// 0x0302. There are three phases, each with its own 30-second deadline: header and checklist
      /// packets, checklist item lists, and saved readings. It returns true to stop Process2 and
      /// false when everything has arrived.
      /// </summary>
      private bool Process2_302()
      {
         // Initialize items that will be changing after this update. Most have been init'd in the constructor but some data wants new layout
         bool result = false;
         bool coreConfig = false;

         // One flag for each checklist slot 1 to 7, at index ChecklistNumber minus 1.
         bool[] checklist = new bool[] { false, false, false, false, false, false, false};
         RetrievedInfo.Initialize_For_Protocol_v302();
         var coreConfigHandler = new EventHandler<DataEventArgs<SaftInstrumentCoreConfig>>((s, e) =>
         {
            RetrievedInfo.LoadDataFromPacket(e.Value);
            // The hash of the image already on the device. RetrieveImageFromCyraNia uses it to
            // find a cached copy.
            md5HashAsReadAtStart = e.Value.MD5ImageHash;
            coreConfig = true;
         });
         var checkListHandler =
            new EventHandler<DataEventArgs<SAFTChecklistPacket>>((s, e) =>
            {
               // Checklists numbered above 7 are not loaded and their flags stay unset. Under a
               // debugger the code stops here so the packet can be inspected.
               if (e.Value.ChecklistNumber <= 7)
               {
                  RetrievedInfo.LoadDataFromPacket(e.Value);
                  // The flag is set only after the load, so a wait that sees the flag also sees
                  // the loaded checklist.
                  checklist[e.Value.ChecklistNumber - 1] = true;
               }
               else
               {
                  if (Debugger.IsAttached)
                  {
                     Debugger.Break();
                  }
               }
            });

         // Carries the device items past the first two. The second phase waits for them by
         // comparing Items.Count with NumberItemsValid.
         var checkListAdditionalHandler = new EventHandler<DataEventArgs<SAFTChecklistAdditionalItems>>(
            (s, e) => RetrievedInfo.LoadDataFromPacket(e.Value));
         // Saved readings arrive here. The third phase counts them with CountNonNullSavedItems.
         var packet26SavedItemHandler =
            new EventHandler<DataEventArgs<SAFT26SavedItemList>>(
               (s, e) => RetrievedInfo.LoadDataFromPacket(e.Value));
         // Question the device for Core Configuration and Checklist Configuration
         try
         {
            var deadline = DateTime.Now + new TimeSpan(0, 0, 30);

            // The handlers are attached before the request, so packets sent straight back are not
            // missed. The finally block detaches them on every exit.
            port.InstrumentCoreReceived += coreConfigHandler;
            port.CheckListReceived += checkListHandler;
            port.CheckListAdditionalItems += checkListAdditionalHandler;
            port.Packet26SavedItemsReceived += packet26SavedItemHandler;

            // The only request in this routine. All later phases wait for packets without asking
            // again.
            port.RequestPacket(
               CyraNiaPacketTypes.Request_Part_Of_128K_Of_Ram, 0, 0, 0,
               UniqueID);

            // result is not set in this method, so the loop ends either through the break below,
            // once the core configuration and every expected checklist flag are in, or through the
            // timeout.
            while (!coreConfig || !result)
            {
               if (DateTime.Now > deadline)
               {
                  timedOut = true;
                  return true;
               }

               if (coreConfig )
               {
                  var allConfigsGot = true;
                  // Only the first NumberOfConfigurationsValid flags are checked. With a count of
                  // 2, for example, checklists 1 and 2 are enough and slots 3 to 7 are ignored.
                  // With a count of 0 the loop ends as soon as the core configuration arrives.
                  for (int x = 0; x < RetrievedInfo.NumberOfConfigurationsValid; x++)
                  {
                     if (!checklist[x])
                     {
                        allConfigsGot = false;
                     }
                  }
                  if (allConfigsGot)
                     break;
               }
               Thread.Sleep(100);
            }
            Captured = DateTime.Now;
            // Listeners get the summary before the readings are downloaded, so they can show it
            // early.
            var ev = UpdateStats;
            if (ev != null)
            {
               ev(this,
                  new UpdateStatisticsEventArgs(RetrievedInfo));
            }

            // For example, 35 percent sets the flag, 80 percent clears it, and 0 clears it because
            // it is read as unknown.
            if (RetrievedInfo.BatteryLevelPercentage > 0)
               FlagLowBattery = RetrievedInfo.BatteryLevelPercentage < 50;
            else FlagLowBattery = false;

            // A clock year before 2010 means the device has not been set up. The |= below keeps
            // any true value already set here.
            if (RetrievedInfo.RealTimeClock.Year < 2010) Needsconfig = true;
            // A count of 0 or above 10000 is treated as no usable readings. When not importing,
            // the method returns true, so Process2 skips the image and does not set GotAllData.
            if (RetrievedInfo.NumberOfReadingsStored == 0
                || RetrievedInfo.NumberOfReadingsStored > 10000)
            {
               if (!DoingImport)
               {
                  Needsconfig |= RetrievedInfo.RealTimeClock.Year < 2010;
                  NoSavedReadings = true;
                  return true;
               }
            }

            // Only checklist one's name appears in the summary, even when several checklists are
            // valid.
            var updateTextMessage = new StringBuilder();
            updateTextMessage.Append("SAF-T ");
            updateTextMessage.Append(RetrievedInfo.InstrumentName);
            updateTextMessage.Append(" has ");
            updateTextMessage.Append(RetrievedInfo.NumberOfReadingsStored);
            updateTextMessage.Append(" readings, ");
            updateTextMessage.Append(RetrievedInfo.NumberOfHighAlarmsStored.ToString("0"));
            updateTextMessage.Append(" high alarms, ");
            updateTextMessage.Append(RetrievedInfo.NumberOfLowAlarmsStored.ToString("0"));
            updateTextMessage.Append(" low alarms, for checklist ");
            updateTextMessage.Append(RetrievedInfo.CheckLists[ChecklistPosition.One].ChecklistName);
            updateTextMessage.Append(".");
            UpdateTextEvent(updateTextMessage.ToString());

            UpdateTextEvent(Resources.Synchronizing);
            ReportProgress(10);
            deadline = DateTime.Now + new TimeSpan(0, 0, 30);
            // Maps index 0 to 6 to ChecklistPosition.One to Seven. All checklists share the one
            // 30-second deadline, so time spent waiting for the early ones shortens the time left
            // for later ones.
            for (int x = 0; x < RetrievedInfo.NumberOfConfigurationsValid; x++)
            {
               ChecklistPosition cp = ChecklistPosition.One;
               switch (x)
               {
                  case 0:
                     cp = ChecklistPosition.One;
                     break;
                  case 1:
                     cp = ChecklistPosition.Two;
                     break;
                  case 2:
                     cp = ChecklistPosition.Three;
                     break;
                  case 3:
                     cp = ChecklistPosition.Four;
                     break;
                  case 4:
                     cp = ChecklistPosition.Five;
                     break;
                  case 5:
                     cp = ChecklistPosition.Six;
                     break;
                  case 6:
                     cp = ChecklistPosition.Seven;
                     break;
               }
               // Waits until the checklist's items reach its NumberItemsValid and its own flag has
               // been set.
               while (RetrievedInfo.CheckLists[cp].Items.Count < RetrievedInfo.CheckLists[cp].NumberItemsValid || checklist[x] == false)
               {
                  if (DateTime.Now > deadline)
                  {
                     timedOut = true;
                     return true;
                  }
                  Thread.Sleep(100);
               }
            }

            ReportProgress(30);
            deadline = DateTime.Now + new TimeSpan(0, 0, 30);
            // The configuration reported NumberOfReadingsStored. This waits until that many saved
            // readings have been filled in, or 30 seconds pass.
            while (RetrievedInfo.CountNonNullSavedItems < RetrievedInfo.NumberOfReadingsStored)
            {
               if (DateTime.Now > deadline)
               {
                  timedOut = true;
                  return true;
               }
               Thread.Sleep(100);
            }
            ReportProgress(40);
         }
         finally
         {
            // Detaching stops the handlers, which capture this method's local flags, from writing
            // into RetrievedInfo after the method has returned.
            port.Packet26SavedItemsReceived -= packet26SavedItemHandler;
            port.CheckListReceived -= checkListHandler;
            port.CheckListAdditionalItems -= checkListAdditionalHandler;
            port.InstrumentCoreReceived -= coreConfigHandler;
         }
         return false;
      }

      /// <summary>
      /// Reads one large configuration packet, then the items, users, saved readings and corrective
      /// actions for protocol 0x0301. After the first packet, each wait fails only when no packet
      /// of any subscribed type has arrived for three seconds, so a long but steady transfer does
      /// not time out.
      /// </summary>
      private bool Process2_301()
      {
         SAFTLargeConfigPacket configurationPacket = null;

         // Initialize items that will be changing after this update. Most have been init'd in the constructor but some data wants new layout
         RetrievedInfo.Initialize_For_Protocol_v301();

         var configurationPacketHandler =
            new EventHandler<DataEventArgs<SAFTLargeConfigPacket>>((s, e) =>
            {
               // Every handler below loads into RetrievedInfo and stamps lastPacketReceived. That
               // stamp is what holds off the three-second inactivity timeouts.
               RetrievedInfo.LoadDataFromPacket(e.Value);
               lastPacketReceived = DateTime.Now;
               // Set last: the waits below read what the load has filled in.
               configurationPacket = e.Value;
            });
         var remedialsPacketHandler =
            new EventHandler<DataEventArgs<SAFTRemedialActions>>(
               (s, e) =>
               {
                  RetrievedInfo.LoadDataFromPacket(e.Value);
                  lastPacketReceived = DateTime.Now;
               });
         var itemPacketHandler =
             new EventHandler<DataEventArgs<SAFTLargeItemList>>((s, e) =>
                                                                   {
                                                                      RetrievedInfo.LoadDataFromPacket(e.Value);
                                                                      lastPacketReceived = DateTime.Now;
                                                                   });
         var SavedItemsHandler = new EventHandler<DataEventArgs<SAFTExtendedLargeSavedItemList>>((s, e) =>
         {
            RetrievedInfo.LoadDataFromPacket(e.Value);
            lastPacketReceived = DateTime.Now;
         });
         // Question the device for Core Configuration and Extended configuration
         try
         {
            // This 30-second deadline applies only to the wait for the configuration packet.
            var deadline = DateTime.Now + new TimeSpan(0, 0, 30);

            port.LargeConfigurationReceived += configurationPacketHandler;
            port.LargeItemListReceived += itemPacketHandler;
            port.RemedialsReceived += remedialsPacketHandler;
            port.V2SavedReadingsReceived += SavedItemsHandler;

            port.RequestPacket(
               CyraNiaPacketTypes.Request_Part_Of_128K_Of_Ram, 0, 0, 0,
               UniqueID);

            // The waits after this one read counts from configurationPacket, so none of them
            // starts until this packet has arrived.
            while (configurationPacket == null)
            {
               if (DateTime.Now > deadline)
               {
                  timedOut = true;
                  return true;
               }
               Thread.Sleep(100);
            }

            // Listeners get the inner configuration right away, before the item and reading
            // transfers start.
            var ev = UpdateStats;
            if (ev != null)
            {
               ev(this,
                  new UpdateStatisticsEventArgs(configurationPacket.InnerConfiguration));
            }

            // The hash is copied into a new 16-byte array, which is the MD5 size. Later changes to
            // the packet's array therefore do not affect the stored value.
            md5HashAsReadAtStart = new Byte[16];
            Array.Copy(configurationPacket.MD5Hash, 0, md5HashAsReadAtStart, 0, 16);
            Captured = DateTime.Now;

            // The same battery rule as for 0x0302: 1 to 49 sets the flag, and 0 is unknown.
            if (configurationPacket.BatteryLevel > 0)
               FlagLowBattery = configurationPacket.BatteryLevel < 50;
            else FlagLowBattery = false;

            if (configurationPacket.RealTimeClock.Year < 2010) Needsconfig = true;
            // The same stop rule as for 0x0302. Returning true skips the image download and leaves
            // GotAllData unset.
            if (configurationPacket.NumberOfSavedReadings == 0
                || configurationPacket.NumberOfSavedReadings > 10000)
            {
               if (!DoingImport)
               {
                  Needsconfig |= configurationPacket.RealTimeClock.Year < 2010;
                  NoSavedReadings = true;
                  return true;
               }
            }

            var updateTextMessage = new StringBuilder();
            updateTextMessage.Append("SAF-T ");
            updateTextMessage.Append(configurationPacket.DeviceName);
            updateTextMessage.Append(" has ");
            updateTextMessage.Append(configurationPacket.NumberOfSavedReadings);
            updateTextMessage.Append(" readings, ");
            updateTextMessage.Append(configurationPacket.NumberOfHighAlarms.ToString("0"));
            updateTextMessage.Append(" high alarms, ");
            updateTextMessage.Append(configurationPacket.NumberOfLowAlarms.ToString("0"));
            updateTextMessage.Append(" low alarms, for checklist ");
            updateTextMessage.Append(configurationPacket.ConfigurationName);
            updateTextMessage.Append(".");
            UpdateTextEvent(updateTextMessage.ToString());

            // Gives the summary text three seconds on screen before it is replaced with the
            // Synchronizing text.
            if (newStyleUI)
               Thread.Sleep(3000);

            UpdateTextEvent(Resources.Synchronizing);
            ReportProgress(10);

            // Items arrive into checklist one only. The wait polls every 10 ms and gives up after
            // three seconds without any new packet.
            while (RetrievedInfo.CheckLists[ChecklistPosition.One].Items.Count < configurationPacket.NumberOfItems)
            {
               var delta = DateTime.Now - lastPacketReceived;
               if (delta.TotalSeconds > 3)
               {
                  timedOut = true;
                  return true;
               }
               Thread.Sleep(10);
            }

            ReportProgress(20);

            // Users also arrive into checklist one and share the same inactivity rule.
            while (RetrievedInfo.CheckLists[ChecklistPosition.One].UserNames.Count < configurationPacket.NumberOfUsers)
            {
               var delta = DateTime.Now - lastPacketReceived;
               if (delta.TotalSeconds > 3)
               {
                  timedOut = true;
                  return true;
               }
               Thread.Sleep(10);
            }

            ReportProgress(30);

            // The configuration has made a slot for every reading; a slot is filled when its reading
            // arrives.
            while (RetrievedInfo.MapOfSavedItems.Count(r => r.Reading != null) < configurationPacket.NumberOfSavedReadings)
            {
               // Any subscribed packet type resets this gap, not only saved readings.
               var delta = DateTime.Now - lastPacketReceived;
               if (delta.TotalSeconds > 3)
               {
                  timedOut = true;
                  return true;
               }
               Thread.Sleep(10);
            }

            ReportProgress(35);

            // Only temperature corrective actions are counted here, as they arrive.
            while (RetrievedInfo.CheckLists[ChecklistPosition.One].TemperatureCorrectiveActions.Count(a => a != null) < configurationPacket.NumberOfRemedialItems)
            {
               // Yes/no corrective actions are not counted here, so their number does not affect
               // when the read finishes.
               var delta = DateTime.Now - lastPacketReceived;
               if (delta.TotalSeconds > 3)
               {
                  timedOut = true;
                  return true;
               }
               Thread.Sleep(10);
            }
            ReportProgress(40);
         }
         finally
         {
            // Detached on every exit path, including the early timeout returns above.
            port.LargeConfigurationReceived -= configurationPacketHandler;
            port.LargeItemListReceived -= itemPacketHandler;
            port.RemedialsReceived -= remedialsPacketHandler;
            port.V2SavedReadingsReceived -= SavedItemsHandler;
         }
         return false;
      }

      /// <summary>
      /// Copies one image chunk into RetrievedInfo.HeaderImage at its offset, clipped to the
      /// buffer, and marks that chunk's flag. For example, with a 2500-byte image, a packet at
      /// offset 2038 with length 1019 gives max 3057. That is clipped to 2500, and 462 bytes are
      /// copied. Any exception is swallowed, so a bad packet only leaves its flag unset.
      /// </summary>
      private void port_ImageReportReceived(object sender,
                                            DataEventArgs<SAFTImageReport> e)
      {
         try
         {
            // Stamped before the null test, so a packet that arrives while no buffer exists still
            // counts as activity.
            lastPacketReceived = DateTime.Now;
            var max = e.Value.Offset + e.Value.Length;
            // With no buffer allocated, the chunk is dropped and its flag is not set.
            if (RetrievedInfo.HeaderImage == null) return;
            if (max > RetrievedInfo.HeaderImage.Length) max = RetrievedInfo.HeaderImage.Length;
            max -= e.Value.Offset;

            e.Value.RetrieveBytesFromPacketToArray(RetrievedInfo.HeaderImage, e.Value.Offset,
                                                   max);

            // This lazily allocates 255 flags only when none were prepared.
            // RetrieveImageFromCyraNia normally sizes the array to the image.
            if (headerImagePacket == null) headerImagePacket = new bool[255];
            // Offset divided by 1019 picks the flag. For example, offset 2038 marks flag 2.
            if (headerImagePacket != null)
               headerImagePacket[e.Value.Offset/1019] = true;
         }
         catch (Exception)
         {
         }
      }

      /// <summary>
      /// Downloads the image for the protocol versions it is called for. It makes up to three
      /// attempts, each with a fresh buffer of ReportedImageSize, one request and a 30-second
      /// window. It returns once every chunk flag is set. headerImagePacket must already be
      /// allocated, which RetrieveImageFromCyraNia does before calling.
      /// </summary>
      private void RetrieveImageFromCyraNia_300()
      {
         var retryCount = 0;
         decimal lastPercentage = 0;
         // The flags are cleared once, before the first attempt, and not again between retries.
         for (var k = 0; k < headerImagePacket.Length; k++)
         {
            headerImagePacket[k] = false;
         }
         // Removing the handler with a new delegate instance in the finally block works, because
         // delegates with the same target and method compare equal.
         port.ImageReportReceived +=
            new EventHandler<DataEventArgs<SAFTImageReport>>(port_ImageReportReceived);
         try
         {
            while (retryCount < 3)
            {
               var deadline = DateTime.Now + new TimeSpan(0, 0, 30);
               lastPacketReceived = DateTime.Now;
               // Each attempt replaces the buffer, so bytes copied during an earlier attempt are
               // discarded.
               RetrievedInfo.HeaderImage = new Byte[RetrievedInfo.ReportedImageSize];
               port.RequestPacket(
                  CyraNiaPacketTypes.Request_Image_Report, 0, 0, 0, UniqueID);
               do
               {
                  var receivedCount = headerImagePacket.Count(r => r);
                  // For example, 2 of 3 flags gives about 66.7 percent. Each 20-point threshold is
                  // reported only on the poll where it is first crossed from below, using
                  // lastPercentage from the previous poll.
                  var currentPercent = (Decimal) receivedCount/headerImagePacket.Length*100.0M;
                  if (currentPercent > 80.0M && lastPercentage < 80.0M)
                  {
                     ReportProgress(100);
                  }
                  if (currentPercent > 60.0M && lastPercentage < 60.0M)
                  {
                     ReportProgress(90);
                  }
                  if (currentPercent > 40.0M && lastPercentage < 40.0M)
                  {
                     ReportProgress(80);
                  }
                  if (currentPercent > 20.0M && lastPercentage < 20.0M)
                  {
                     ReportProgress(70);
                  }
                  // The 60 step appears only when a poll jumps from under 1 percent straight past
                  // 60. When one poll crosses several thresholds, they are reported from highest
                  // to lowest.
                  if (lastPercentage < 1.0M && currentPercent > 60.0M && lastPercentage < 60.0M)
                  {
                     ReportProgress(60);
                  }
                  lastPercentage = currentPercent;
                  // Over 99.9 percent means every flag is set, for example 3 of 3. The buffer is
                  // then decoded once and the method returns.
                  if (currentPercent > 99.9M)
                  {
                     using (var stream = new MemoryStream(RetrievedInfo.HeaderImage))
                     {
                        #region Try To Make Image From What Was Retrieved

                        try
                        {
                           headerImage = Image.FromStream(stream);
                        }
                        catch (Exception)
                        {
                           // A decode failure leaves headerImage null but keeps the downloaded
                           // bytes in RetrievedInfo.HeaderImage, which the caller then hashes and
                           // caches.
                           headerImage = null;
                        }
                        return;

                        #endregion
                     }
                  }
               }
               while (DateTime.Now < deadline);
               // After three 30-second windows without completing, the method returns with
               // whatever chunks arrived.
               retryCount++;
            }
         }
         finally
         {
            port.ImageReportReceived -=
               new EventHandler<DataEventArgs<SAFTImageReport>>(port_ImageReportReceived);
         }

      }

      /// <summary>
      /// Resolves the header image in this order: the cache by start hash, then a blank image when
      /// the reported size is under 1, then a download when the size is under 65535. A downloaded
      /// or otherwise reached image is hashed and added to Settings.ImageHash for later syncs.
      /// </summary>
      private void RetrieveImageFromCyraNia()
      {
         // Convert.ToBase64String throws on null, so md5HashAsReadAtStart must already be set by
         // the read routine before this runs.
         Log.Debug("Old Image Hash: " + Convert.ToBase64String(md5HashAsReadAtStart));
         if (Settings.ImageHash.ContainsKey(md5HashAsReadAtStart))
         {
            Log.Info("Retrieving Image from ImageHash");
            try
            {
               // On a decode failure, the catch logs a warning and the method falls through to the
               // size checks and the download path.
               using (var stream = new MemoryStream(Settings.ImageHash[RetrievedInfo.MD5ImageHash]))
               {
                  headerImage = Image.FromStream(stream);
                  // MemoryStream.ToArray returns a copy of the cached bytes, so
                  // RetrievedInfo.HeaderImage does not share the cached array.
                  RetrievedInfo.HeaderImage = stream.ToArray();
               }
               return;
            }
            catch (Exception)
            {
               Log.Warn("Corrupt image in imagehash");
            }
         }

         // A size below 1 is replaced with a blank 32x32 PNG, so later serialisation always has
         // bytes to encode. The method returns before hashing, so the blank image is never cached.
         if (RetrievedInfo.ReportedImageSize < 1)
         {
            Log.Debug("Generating blank header image");
            headerImage = new Bitmap(32, 32);
            using (var stream = new MemoryStream())
            {
               headerImage.Save(stream, ImageFormat.Png);
               RetrievedInfo.HeaderImage = stream.ToArray();
            }
            return;
         }

         // Sizes of 65535 and above skip the download but still reach the hashing step below.
         if (RetrievedInfo.ReportedImageSize < 65535)
         {
            Log.Debug(@"Retrieving Image from Saf-T" +
                      RetrievedInfo.ReportedImageSize.ToString(CultureInfo.InvariantCulture));
            // One flag per 1019-byte chunk. For example, a 2500-byte image needs 3 flags, for
            // offsets 0, 1019 and 2038, and a 2038-byte image 2.
            headerImagePacket = new bool[(RetrievedInfo.ReportedImageSize + 1018)/1019];
            // All three listed versions share one download routine. Any other version returns
            // before anything is cached.
            switch (port.ProtocolVersion)
            {
               case 0x0302:
                  RetrieveImageFromCyraNia_300();
                  break;
               case 0x0301:
                  RetrieveImageFromCyraNia_300();
                  break;
               case 0x0300:
                  RetrieveImageFromCyraNia_300();
                  break;
               default:
                  return;
            }
         }
         // Caching under the hash of the bytes actually received lets a later sync of the same
         // image take the cache path.
         using (var md5 = MD5.Create())
         {
            var hash = md5.ComputeHash(RetrievedInfo.HeaderImage);
            Log.Debug("Retrieve Image Hash: " + Convert.ToBase64String(hash));
            Settings.ImageHash.Add(hash, RetrievedInfo.HeaderImage);
         }
      }

      /// <summary>
      /// Serialises the dictionary from GetDictionaryForm as DataContract XML and returns the
      /// bytes. Reading it back needs the same dictionary type.
      /// </summary>
      internal static byte[] GetSerializableForm(IProcessSAFT value, ChecklistPosition checklist)
      {
         var d = GetDictionaryForm(value, checklist);
         var serializer = new DataContractSerializer(d.GetType());
         using (var stream = new MemoryStream())
         {
            serializer.WriteObject(stream, d);
            return stream.ToArray();
         }
      }

      /// <summary>
      /// Flattens one checklist and its saved readings into strings under a "Version" of "1".
      /// Numbers and dates use the invariant culture, so the decimal separator is always '.'.
      /// </summary>
      [Localizable(false)]
      internal static ConcurrentDictionary<string, string> GetDictionaryForm(IProcessSAFT value, ChecklistPosition checklist)
      {
         // Every value is a string. Numbers and OLE dates are formatted with the invariant
         // culture, and binary data is stored as Base64.
         var d = new ConcurrentDictionary<string, string>();
         d["Version"] = "1";
         var i = 0;
         // Each reading becomes "Reading<n>", numbered from 0 in map order. Its fields are high,
         // low, reading, item, user, notes, time and remedial action, joined by "|~|". For example:
         // "C8|~|C0|~|C4.5|~|<item>|~|<user>|~|<notes>|~|<OA date>|~|<remedial>".
         foreach (var item in value.MapOfSavedItems)
         {
            // Empty slots, meaning readings not received, and readings of other checklists are
            // skipped. Because i counts only kept readings, the keys run Reading0 to Reading(i-1)
            // with no gaps.
            if (item == null || item.ChecklistNumber != checklist) continue;
            var sb = new StringBuilder();
            sb.Append(MakeTemperatureString(item.HighLimit));
            sb.Append("|~|");

            sb.Append(MakeTemperatureString(item.LowLimit));
            sb.Append("|~|");

            sb.Append(MakeTemperatureString(item.Reading));
            sb.Append("|~|");

            sb.Append(item.Item);
            sb.Append("|~|");

            sb.Append(item.User);
            sb.Append("|~|");

            sb.Append(item.Notes);
            sb.Append("|~|");

            // ToOADate gives days since 30 December 1899 as a double, with the time of day as the
            // fraction. Noon is .5, for example.
            sb.Append(item.TakenAt.ToOADate().ToString(CultureInfo.InvariantCulture));
            sb.Append("|~|");

            sb.Append(item.RemedialChosen);

            d["Reading" + i] = sb.ToString();
            ++i;
         }
         d["Captured"] = value.Captured.ToOADate().ToString(CultureInfo.InvariantCulture);
         // The checklist must have at least four header lines, or the indexing here throws.
         d["HeaderLine1"] = value.Checklists[checklist].HeaderLines[0];
         d["HeaderLine2"] = value.Checklists[checklist].HeaderLines[1];
         d["HeaderLine3"] = value.Checklists[checklist].HeaderLines[2];
         d["HeaderLine4"] = value.Checklists[checklist].HeaderLines[3];
         // HeaderImage must not be null here, because Convert.ToBase64String throws on null.
         // RetrieveImageFromCyraNia supplies a blank image when the device reports none.
         d["Image"] = Convert.ToBase64String(value.HeaderImage);
         d["BatteryLevel"] = value.BatteryLevelPercentage.ToString(CultureInfo.InvariantCulture);
         d["CompanyName"] = value.Checklists[checklist].Company.ToString(CultureInfo.InvariantCulture);
         d["ConfigurationName"] = value.Checklists[checklist].ChecklistName.ToString(CultureInfo.InvariantCulture);
         d["DateColumnPosition"] = value.Checklists[checklist].DateTimeColumnPosition.ToString();
         d["DeviceName"] = value.InstrumentName.ToString(CultureInfo.InvariantCulture);
         d["DeviceVersion"] = value.InstrumentFirmwareVersion.ToString();
         d["FormatOfDate"] = value.DateFormat.ToString();
         d["FormatOfTime"] = value.TimeFormat.ToString();
         d["GenerateExceptionReport"] = value.Checklists[checklist].GenerateExceptionReport.ToString();
         d["HighLimitColumnPosition"] = value.Checklists[checklist].HighLimitColumnPosition.ToString();
         d["ItemColumnPosition"] = value.Checklists[checklist].ItemColumnPosition.ToString();
         d["ItemDelay"] = value.Checklists[checklist].GlobalItemDelay.ToString();
         d["Location"] = value.Checklists[checklist].Location.ToString(CultureInfo.InvariantCulture);
         d["LowLimitColumnPosition"] = value.Checklists[checklist].LowLimitColumnPosition.ToString();
         d["MD5Hash"] = Convert.ToBase64String(value.MD5ImageHash);
         d["NoteLimitColumnPosition"] = value.Checklists[checklist].NoteColumnPosition.ToString();
         // This is the device's checklist count. NumberOfSavedReadings below is only this
         // checklist's count.
         d["NumberOfChecklists"] = value.NumberOfConfigurationsValid.ToString(CultureInfo.InvariantCulture);
         d["NumberOfHighAlarms"] = value.NumberOfHighAlarmsStored.ToString(CultureInfo.InvariantCulture);
         d["NumberOfItems"] = value.Checklists[checklist].NumberItemsValid.ToString(CultureInfo.InvariantCulture);
         d["NumberOfLowAlarms"] = value.NumberOfLowAlarmsStored.ToString(CultureInfo.InvariantCulture);
         d["NumberOfRemedialItems"] = value.Checklists[checklist].NumberTemperatureCorrectiveItemsValid.ToString(CultureInfo.InvariantCulture);
         d["NumberOfYesNoRemedialItems"] = value.Checklists[checklist].NumberYesNoCorrectiveItemsValid.ToString(CultureInfo.InvariantCulture);
         // i is the number of Reading keys written above, not the device's total reading count.
         d["NumberOfSavedReadings"] = i.ToString(CultureInfo.InvariantCulture);
         d["NumberOfUsers"] = value.Checklists[checklist].NumberUsersValid.ToString(CultureInfo.InvariantCulture);
         d["PCVersion"] = value.PCSoftwareVersion.ToString();
         d["PCVersionBuild"] = value.PCSoftwareVersion.Build.ToString(CultureInfo.InvariantCulture);
         d["PCVersionMajor"] = value.PCSoftwareVersion.Major.ToString(CultureInfo.InvariantCulture);
         d["PCVersionMinor"] = value.PCSoftwareVersion.Minor.ToString(CultureInfo.InvariantCulture);
         d["PCVersionRevision"] = value.PCSoftwareVersion.Revision.ToString(CultureInfo.InvariantCulture);
         d["ReadingColumnPosition"] = value.Checklists[checklist].ReadingColumnPosition.ToString();
         d["RealTimeClock"] = value.RealTimeClock.ToOADate().ToString(CultureInfo.InvariantCulture);
         d["SpareLimitColumnPosition"] = value.Checklists[checklist].SpareColumnPosition.ToString();
         d["Trim"] = value.InstrumentTrim.ToString(CultureInfo.InvariantCulture);
         d["Units"] = value.MeasurementUnits.ToString();
         d["UserColumnPosition"] = value.Checklists[checklist].UserColumnPosition.ToString();
         // FileNote is a per-checklist map. A null map or a missing entry gives an empty string.
         d["FileNote"] = value.FileNote != null && value.FileNote.ContainsKey(checklist) ? value.FileNote[checklist] : string.Empty;
         return d;
      }

      /// <summary>
      /// The unit letter is prefixed to the value, so 4.5 °C gives "C4.5" and 40.1 °F gives
      /// "F40.1". Yes/no answers and items give YES, NO or YES/NO; error readings give the Error
      /// resource text.
      /// </summary>
      private static string MakeTemperatureString(SAFTTemperature value)
      {
         // Yes/no values are tested first, so a value that is both yes/no and an error is written
         // as its yes/no text.
         if (value.isYes || value.isNo || value.IsYesNo)
         {
            return value.ToString();
         }
         if (value.IsError)
         {
            return Resources.Error;
         }
         if (value.Units == SAFTconfigPacket.UnitsType.Celsius)
         {
            // A char added to a string concatenates them, so 'C' plus "4.5" gives "C4.5" and not a
            // number.
            return 'C' + value.ToDecimal().ToString(CultureInfo.InvariantCulture);
         }
         return 'F' + value.ToDecimal().ToString(CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Prefers the executable's file description and falls back to the process name. Reading
      /// MainModule can throw for processes that cannot be inspected, and nothing here catches
      /// that.
      /// </summary>
      private string GetPrettyNameIfPossible(System.Diagnostics.Process p)
      {
         if (p.MainModule != null && p.MainModule.FileVersionInfo != null && !String.IsNullOrEmpty(p.MainModule.FileVersionInfo.FileDescription))
         {
            return p.MainModule.FileVersionInfo.FileDescription;
         }
         return p.ProcessName;
      }

      /// <summary>
      /// Asks the Windows Restart Manager which processes hold any of the given files. It starts a
      /// session, registers the files, reads the list in two calls, and always ends the session.
      /// Processes that have exited by the time they are looked up are skipped. Any nonzero result
      /// other than the sizing case throws a Win32Exception.
      /// </summary>
      public static IList<System.Diagnostics.Process> GetProcessesUsingFiles(IList<string> filePaths)
      {
         var processes = new List<System.Diagnostics.Process>();

         uint handle;
         // A fresh GUID in "N" format (32 hex digits) gives each call its own session key.
         var result = NativeMethods.RmStartSession(out handle, 0, Guid.NewGuid().ToString("N"));
         if (result != 0) throw new Win32Exception();

         try
         {
            var arrFilesToRegister = new string[filePaths.Count];
            filePaths.CopyTo(arrFilesToRegister, 0);
            // Only files are registered. The application and service arrays are passed as empty.
            result = NativeMethods.RmRegisterResources(handle, (UInt32) arrFilesToRegister.Length,
                                                       arrFilesToRegister, 0, null, 0, null);
            if (result != 0) throw new Win32Exception();
            uint pnProcInfoNeeded;
            uint pnProcInfo = 0;
            uint lpdwRebootReasons = NativeMethods.RmRebootReasonNone;

            // The first call passes no buffer and a count of 0. The count it needs comes back in
            // pnProcInfoNeeded.
            result = NativeMethods.RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo, null,
                                             ref lpdwRebootReasons);

            // On result 234, a buffer of the needed size is allocated and the list is requested
            // again. A result of 0 here means no process holds the files, and an empty list is
            // returned.
            if (result == 234)
            {
               var processInfo =
                  new NativeMethods.RM_PROCESS_INFO[pnProcInfoNeeded];
               // Get the list
               pnProcInfo = (UInt32) processInfo.Length;
               result = NativeMethods.RmGetList(handle, out pnProcInfoNeeded, ref pnProcInfo,
                                                processInfo,
                                                ref lpdwRebootReasons);
               if (result == 0)
               {
                  // pnProcInfo now holds the number of entries actually filled, which can be fewer
                  // than the buffer length.
                  for (int i = 0; i < pnProcInfo; i++)
                  {
                     try
                     {
                        // GetProcessById throws ArgumentException when the process has already
                        // exited. The catch drops that entry.
                        processes.Add(
                           System.Diagnostics.Process.GetProcessById(processInfo[i].Process.dwProcessId));
                     }
                     catch (ArgumentException) { }
                  }
               }
               else
               {
                  throw new Win32Exception();
               }
            }
            else if (result != 0) throw new Win32Exception();
         }
         finally
         {
            // The session is ended even when registration or listing throws.
            NativeMethods.RmEndSession(handle);
         }

         // The returned Process objects are disposable, and the caller owns them.
         return processes;
      }


      /// <summary>
      /// kernel32 imports for looking up a process's session and the active console session. The
      /// bool return uses the default Win32 BOOL marshaling.
      /// </summary>
      [Localizable(false)]
      internal class SafeNativeMethods
      {
         [DllImport("kernel32.dll")]
         internal static extern bool ProcessIdToSessionId(UInt32 dwProcessId,
                                                          out UInt32 pSessionId);

         [DllImport("kernel32.dll")]
         internal static extern UInt32 WTSGetActiveConsoleSessionId();
      }

      /// <summary>
      /// Path.GetRandomFileName returns a random name of eight characters, a dot and three
      /// characters.
      /// </summary>
      private string GenerateRandomPassword()
      {
         return Path.GetRandomFileName();
      }

      /// <summary>
      /// Sends one Document XML file as checklist 1, or only resets the device when dontChange is
      /// set. The checklist name is the file name without extension, unless overrideName is given.
      /// An empty name part sends nothing. Exceptions are logged and swallowed, and the abort
      /// result from the inner method is ignored.
      /// </summary>
      internal void SendNewConfigurationToCyraNia(bool dontChange, string filename, string overrideName, UpdateStatisticsEventArgs ue)
      {
         try
         {
            Log.Info("Beginning sending " + filename + " to the Device");
            Thread.Sleep(20);
            if (dontChange)
            {
               if (port != null)
                  port.ResetDevice();
               Log.Info("Just doing a reset");
               return;
            }

            var checkListName = Path.GetFileNameWithoutExtension(filename);

            if (!String.IsNullOrEmpty(checkListName))
            {
               if (!String.IsNullOrEmpty(overrideName))
               {
                  checkListName = overrideName;
               }
               Document d = new Document();
               XmlSerializer xs = Program.DocumentSerializer;
               // Column claims start empty. Positions 0 to 9 can be tracked.
               var columnNos = new int[10];

               using (var streamReader = new StreamReader(filename))
               {
                  // SanityCheck removes NUL character references before parsing and turns off DTD
                  // processing.
                  d = (Document)xs.Deserialize(SanityCheck(streamReader));
               }
               
               InnerSendNewConfigurationToCyraNia(ue, d, checkListName, columnNos);
            }
         }
         catch (Exception ex)
         {
            Log.LogSafTException(ex);
         }
      }

      /// <summary>
      /// Checks and sends a parsed document. It returns true when the user aborts, when items or
      /// users are missing, or when the firmware is not supported. It returns false after sending
      /// and resetting. columnNos records which column positions are claimed and is changed in
      /// place.
      /// </summary>
      internal bool InnerSendNewConfigurationToCyraNia(UpdateStatisticsEventArgs ue, Document d, string ChecklistName, int[] columnNos)
      {
         // CheckCanMap returns the characters the device's display encoding cannot show. A
         // character that fails in several strings is listed once for each string.
         var checker = new ST7032Encoding();

         var unmappableCharacters = new List<char>();
         unmappableCharacters.AddRange(checker.CheckCanMap(d.CompanyName));
         unmappableCharacters.AddRange(checker.CheckCanMap(ChecklistName));
         foreach (var userName in d.Users)
         {
            unmappableCharacters.AddRange(checker.CheckCanMap(userName));
         }
         foreach (var item in d.Items)
         {
            unmappableCharacters.AddRange(checker.CheckCanMap(item.Name));
         }
         foreach (var action in d.RemedialActions)
         {
            unmappableCharacters.AddRange(checker.CheckCanMap(action));
         }
         if (unmappableCharacters.Count > 0)
         {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine(Resources.ProcessSAFT_SendNewConfigurationToCyraNia_The_following_characters_are_not_supported_on_the_CyraNia_and_will_not_be_displayed_correctly_);
            stringBuilder.AppendLine(String.Empty);
            var first = true;
            foreach (var character in unmappableCharacters)
            {
               if (first)
               {
                  first = false;
               }
               else
               {
                  stringBuilder.Append(Resources.CommaSpaceItemSeperator);
               }
               stringBuilder.Append(character);
            }
            stringBuilder.AppendLine(Resources.FullStop);
            stringBuilder.AppendLine(String.Empty);
            stringBuilder.AppendLine(Resources.Do_you_want_to_continue_);
            // The default button is No (Button2), so pressing Enter aborts the send.
            if (MessageBox.Show(
               stringBuilder.ToString(),
               Resources.
                  ProcessSAFT_SendNewConfigurationToCyraNia_Can_t_show_characters,
               MessageBoxButtons.YesNo, MessageBoxIcon.Error,
               MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
               Log.Warn("Aborted due to unmappable characters");
               return true;
            }
         }

         // Columns claim positions in this order, and the first claimant keeps a contested
         // position. For example, if High and Reading both ask for 3, High gets 3 and Reading
         // falls back to its default 4 when free. Low's default is also 4, so Low then gets -1
         // unless it asked for a free position.
         d.HighLimitColumnNo = CheckColumnIsntDuplicated(d.HighLimitColumnNo, 3, ref columnNos);
         d.NotesColumnNo = CheckColumnIsntDuplicated(d.NotesColumnNo, 5, ref columnNos);
         d.ReadingColumnNo = CheckColumnIsntDuplicated(d.ReadingColumnNo, 4, ref columnNos);
         d.UserColumnNo = CheckColumnIsntDuplicated(d.UserColumnNo, 2, ref columnNos);
         d.DateTimeColumnNo = CheckColumnIsntDuplicated(d.DateTimeColumnNo, 0, ref columnNos);
         d.ItemColumnNo = CheckColumnIsntDuplicated(d.ItemColumnNo, 1, ref columnNos);
         d.LowLimitColumnNo = CheckColumnIsntDuplicated(d.LowLimitColumnNo, 4, ref columnNos);
         // A reading column left at -1, whether hidden by choice or squeezed out, takes the first
         // free position from 0 to 6. With 0 to 3 claimed, for example, Reading becomes 4. A null
         // reading column is left null.
         if (d.ReadingColumnNo == -1 && d.ReadingColumnNo.HasValue)
         {
            for (var j = 0; j < 7; j++)
            {
               if (columnNos[j] == 0)
               {
                  d.ReadingColumnNo = j;
                  columnNos[j] = 1;
                  break;

               }
            }


         }


         // The image hash is sent to the device and used as the cache key. ComputeHash throws on a
         // null image, which the outer catch logs.
         byte[] hash;
         using (var md5 = MD5.Create())
         {
            hash = md5.ComputeHash(d.HeaderImage);
         }

         // Unless the registry flag allows it, a document needs at least one item and one user
         // before anything is sent.
         if (!SkipNumberCheck)
         {
            if (d.Items.Count < 1 || d.Users.Count < 1)
            {
               MessageBox.Show(Resources.Selected_Config_No_Users_Items);
               return true;
            }
         }

         // X4 formats the version as four hex digits. 0x0302 logs "0302", for example.
         Log.Debug("Claimed FW Version 0x" + port.ProtocolVersion.ToString("X4"));
         switch (port.ProtocolVersion)
         {
            case 0x0302:
               // A single document is sent as checklist 1 of 1, so the core configuration and the
               // image go with it. Name, units and trim come from the statistics read earlier.
               SendConfigToSaft_Version_0x302(d, ChecklistName, hash,
                                                 1, ue.InstrumentName,
                                                 ue.InstrumentUnits,
                                                 ue.InstrumentTrim, ue.InstrumentTrimmedAt, 1);
               break;
            case 0x0301:
               SendConfigToSaft_Version_0x301(d, ChecklistName, hash,
                                                 1, ue.InstrumentName,
                                                 ue.InstrumentUnits,
                                                 ue.InstrumentTrim);
               break;
            default:
               // Versions below 0x0301 get the longer warning and unknown newer ones the shorter
               // one. Both return true without resetting the device.
               if (port.ProtocolVersion < 0x0301)
               {
                  MessageBox.Show(Resources.Sync_Unsupported_Firmware_Warning, Resources.Unsupported_Cyrania_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                  return true;
               }
               MessageBox.Show(Resources.Sync_UnSupported_Firmware_Shorter, Resources.Unsupported_Cyrania_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
               return true;

         }

         // The reset is the last step of a successful send, after all packets have gone.
         if (port != null)
            port.ResetDevice();
         Log.Debug("Sent Items");
         return false;
      }

      /// <summary>
      /// Document limits are converted from Celsius only when the target is Fahrenheit. For
      /// example, 5 becomes 5 × 1.8 + 32 = 41 °F. Decimal.MaxValue and Decimal.MinValue mark a
      /// yes/no limit.
      /// </summary>
      private SAFTTemperature CastFromDocumentToSAFTTemperature(decimal value, bool unitsInF)
      {
         if (value == Decimal.MaxValue)
            return SAFTTemperature.YesNoItem;
         if (value == Decimal.MinValue)
            return SAFTTemperature.YesNoItem;
         if (!unitsInF)
            return new SAFTTemperature(value, SAFTconfigPacket.UnitsType.Celsius);
         return new SAFTTemperature(value*1.8M + 32.0M, SAFTconfigPacket.UnitsType.Farenheit);
      }

      /// <summary>
      /// Builds the 0x0302 packets for one checklist and sends them in this order: a reset, the
      /// core configuration (checklist 1 only), the checklist packet with the first two device
      /// items, further items 42 at a time, then the image in 960-byte slices (checklist 1 only).
      /// Progress is an estimate based on progressMax.
      /// </summary>
      private void SendConfigToSaft_Version_0x302(Document d, string fileNameWithoutExtension,
                                                 byte[] hash, int checklistNumber, string oldDeviceName, SAFTconfigPacket.UnitsType oldUnits, decimal oldTrim, DateTime instrumentTrimmedAt, int totalNumberOfDocuments)
      {
         // This code asserts that the limits are set, whether configured to or not
         var progressMax = 0;

         int progressNow = 0;

         
         // Maps each document item index to the index of its first device item, because long names
         // take two device items.
         var dict = new Dictionary<int,int>();
         var outputList = new List<SAFTitemList.Item>();
         // With no items, the method returns before the reset and sends nothing.
         if (d.Items.Count < 1)
            return;
         for (int i = 0; i < d.Items.Count; i++)
         {
            DocumentItem di = d.Items[i];
            // A name longer than 16 characters becomes two device items. The first holds
            // characters 0 to 15 with the low limit and a NameExtension high. The second holds
            // characters 16 to 31 with the high limit and a NameExtension low. Characters past 32
            // are dropped. For example, a 20-character name becomes a 16-character item and a
            // 4-character item.
            if (di.Name.Length > 16)
            {
               SAFTitemList.Item itemlowlimitpart = new SAFTitemList.Item();
               SAFTitemList.Item itemhighlimitpart = new SAFTitemList.Item();
               itemlowlimitpart.HighLimit = SAFTTemperature.NameExtension;
               itemlowlimitpart.LowLimit = CastFromDocumentToSAFTTemperature(di.LowLimit, d.UnitsInF);
               itemlowlimitpart.Name = SafeSubString(di.Name, 0, 16);
               itemhighlimitpart.HighLimit = CastFromDocumentToSAFTTemperature(di.HighLimit, d.UnitsInF);
               itemhighlimitpart.LowLimit = SAFTTemperature.NameExtension;
               itemhighlimitpart.Name = SafeSubString(di.Name, 16, 16);
               outputList.Add(itemlowlimitpart);
               outputList.Add(itemhighlimitpart);
               dict[i] = outputList.Count - 2;
            }
            else
            {
               var item = new SAFTitemList.Item();
               // Both sentinels together make a yes/no item. With only one sentinel,
               // CastFromDocumentToSAFTTemperature still turns that single limit into YesNoItem.
               if (di.HighLimit == Decimal.MaxValue && di.LowLimit == Decimal.MinValue)
               {
                  item.HighLimit = SAFTTemperature.YesNoItem;
                  item.LowLimit = SAFTTemperature.YesNoItem;
               }
               else
               {
                  item.HighLimit = CastFromDocumentToSAFTTemperature(di.HighLimit, d.UnitsInF);
                  item.LowLimit = CastFromDocumentToSAFTTemperature(di.LowLimit, d.UnitsInF);
               }
               item.Name = di.Name;
               outputList.Add(item);
               dict[i] = outputList.Count - 1;
            }

         }
         // Counts 24 per device item after the first two, then adds the header blocks. With 10
         // device items on checklist 1 and a 3000-byte image, for example, progressMax is 8 × 24 +
         // 1024 + 1024 + 3000 = 5240.
         progressMax = ((outputList.Count - 2)*24);

         
         // This 1024 block is the header packets.
         progressMax += 1024;

         if (checklistNumber == 1)
         {
            progressMax += 1024; // Two packets, one for the Core Config and one for the 284 Config, so they fit into one of the memory blocks.
            progressMax += d.HeaderImage.Length;
         }

         // The reset comes before the new configuration. For later checklists in a multi-send it
         // runs again before each one.
         port.ResetDevice();

         var checklistPacket = new SAFTChecklistPacket
            {
               CompanyName = d.CompanyName,
               ChecklistName = fileNameWithoutExtension,
               ChecklistNumber = (byte)checklistNumber,
               DateColumnPosition = d.DateTimeColumnNo,
               GenerateExceptionReport = d.GenerateExceptionReport,
               // The instrument counts the delay in tens of seconds.
               GlobalItemDelay = (byte)(d.GlobalItemDelay.TotalSeconds / 10),
               HeaderLine =
                  {
                     [0] = d.HeaderLine1,
                     [1] = d.HeaderLine2,
                     [2] = d.HeaderLine3,
                     [3] = d.HeaderLine4
                  },
               HighLimitColumnPosition = d.HighLimitColumnNo
            };
         // Each document item's delay flag goes on its first device item, using the indices held
         // in dict.
         for (int i = 0; i < d.Items.Count; i++)
         {
            // For example, if item 0 has a 20-character name and item 1 a short one, dict holds
            // {0:0, 1:2}, so item 1's flag goes on device item 2.
            checklistPacket.SetItemDelay(dict[i], d.Items[i].ApplyGlobalDelayFlag);
         }
         // The first two device items travel inside the checklist packet itself. The rest go in
         // the additional packets from index 2 onward.
         if (outputList.Count > 0)
         {
            if (checklistPacket.Item0 == null)
               checklistPacket.Item0 = new SAFTitemList.Item();
            checklistPacket.Item0 = outputList[0];
         }
         if (outputList.Count > 1)
         {
            if (checklistPacket.Item1 == null)
               checklistPacket.Item1 = new SAFTitemList.Item();
            checklistPacket.Item1 = outputList[1];
         }
         checklistPacket.ItemColumnPosition = d.ItemColumnNo;

         checklistPacket.Location = d.Location;
         checklistPacket.LowLimitColumnPosition = d.LowLimitColumnNo;

         checklistPacket.NoteLimitColumnPosition = d.NotesColumnNo;

         // This is the device item count after long names are split, not the document's item
         // count.
         checklistPacket.NumberOfItems = (UInt32)(outputList.Count);
         checklistPacket.NumberOfTemperatureCorrectiveActions = (UInt32) d.RemedialActions.Count;
         checklistPacket.NumberOfYesNoCorrectiveActions = (UInt32) d.YesNoRemedialActions.Count;
         checklistPacket.NumberOfUsers = (UInt32)d.Users.Count;
         checklistPacket.ReadingColumnPosition = d.ReadingColumnNo;
            

         // Corrective actions and users are copied by position into the packet's arrays, starting
         // at 0.
         var loopStart = 0;
         foreach (var action in d.RemedialActions)
         {
            checklistPacket.TemperatureCorrectiveActions[loopStart++] = action;
         }
         loopStart = 0;
         foreach (var action in d.YesNoRemedialActions)
         {
            checklistPacket.YesNoCorrectiveActions[loopStart++] = action;
         }
         checklistPacket.RequestSourceID = (UInt32)System.Diagnostics.Process.GetCurrentProcess().Id;
         // The spare column is always hidden in this protocol's packets.
         checklistPacket.SpareLimitColumnPosition = -1;

         checklistPacket.Units = d.UnitsInF
            ? SAFTconfigPacket.UnitsType.Farenheit
            : SAFTconfigPacket.UnitsType.Celsius;

         checklistPacket.UserColumnPosition = d.UserColumnNo;
         loopStart = 0;
         foreach (var user in d.Users)
         {
            checklistPacket.Users[loopStart++] = user;
         }

         
         // The core configuration goes only with checklist 1. It sets the device clock to the PC
         // time, the number of valid checklists, and the image length and hash. The device name
         // is passed through from the value read earlier, the trim too but in the new units, and
         // the selected checklist, item and user are reset to 0.
         if (checklistNumber == 1)
         {
            // The trim read from the device is rescaled when the document's units differ from the
            // device's current units.
            var trim = MouldTrim(oldTrim, checklistPacket.Units, oldUnits);


            var coreConfig = new SaftInstrumentCoreConfig
            {
               // This is actually now the Core Device Configuration
               DateFormat = d.DateFormatIsUS ? SAFTconfigPacket.DateFormat.US : SAFTconfigPacket.DateFormat.UK,
               DeviceName = oldDeviceName,
               ImageLength = (uint)d.HeaderImage.Length,
               InstrumentTrim = trim,
               InstrumentTrimmedAt = instrumentTrimmedAt,
               MD5ImageHash = hash,
               MeasurementUnits = d.UnitsInF
                                     ? SAFTconfigPacket.UnitsType.Farenheit
                                     : SAFTconfigPacket.UnitsType.Celsius,
               NumberOfConfigurationsValid = (byte) totalNumberOfDocuments,
               PCSoftwareVersion = Assembly.GetExecutingAssembly().GetName().Version,
               RealTimeClock = DateTime.Now,
               RequestSourceID = (uint)System.Diagnostics.Process.GetCurrentProcess().Id,
               SelectedChecklist = 0,
               SelectedItem = 0,
               SelectedUser = 0,
               TimeFormat = d.TimeFormatIs24 ? SAFTconfigPacket.TimeFormat.Mode24 : SAFTconfigPacket.TimeFormat.Mode12,
               Trim = trim
            };

            
            // The core configuration goes before the checklist packet, so the device gets the new
            // units, clock and checklist count first.
            port.UpdateDeviceWith(coreConfig);
                  
            progressNow += 1024;
            ReportProgress((int)(((double)progressNow / (double)progressMax) * 100.0));
           
         }



         port.UpdateDeviceWith(checklistPacket);

         progressNow += 1024;
         ReportProgress((int)(((double)progressNow / (double)progressMax) * 100.0));
         // Sends device items 2 onward in batches of up to 42. For example, 100 device items go as
         // 42 from index 2, 42 from 44, and 14 from 86.
         var iterator = 2;
         while (iterator < outputList.Count)
         {
            var newPacket = new SAFTChecklistAdditionalItems();
            int itemCount = outputList.Count - iterator;

            if (itemCount > 42)
               itemCount = 42;
            newPacket.NumberOfItemsInPacket = (byte)itemCount;
            newPacket.FirstItemNumber = (ushort)iterator;

            newPacket.MeasurementUnits = d.UnitsInF
                                      ? SAFTconfigPacket.UnitsType.Farenheit
                                      : SAFTconfigPacket.UnitsType.Celsius;
            newPacket.RequestSourceID = (UInt32)System.Diagnostics.Process.GetCurrentProcess().Id;
            
            newPacket.ChecklistNumber = (byte) checklistNumber;

            newPacket.Items = new SAFTitemList.Item[itemCount];
            for (int i = 0; i < itemCount; i++)
            {
               newPacket.Items[i] = new SAFTitemList.Item();
               newPacket.Items[i] = outputList[iterator + i];

            }
            port.UpdateDeviceWith(newPacket);

            iterator += itemCount;
            progressNow += 1024;
            ReportProgress((int)(((double)progressNow / (double)progressMax) * 100.0));
         }
         // The image is cached under its hash before sending, so a later sync of this device finds
         // it. An entry that already exists is left as it is.
         if (hash != null)
         {
            if (!Settings.ImageHash.ContainsKey(hash))
            {
               Settings.ImageHash[hash] = d.HeaderImage;
            }
         }

         // The Image does not need to be sent on every new checklist, only the first, therefore only send on checklist1.

         if (checklistNumber == 1)
         {
            var imageSend = new SAFTImageReport();
            ushort i = 0;
            // Slices of up to 960 bytes are sent with their offsets. A 2500-byte image, for
            // example, goes as 960 at 0, 960 at 960 and 580 at 1920. The offset is a ushort.
            while (i < d.HeaderImage.Length)
            {
               ushort length = (ushort) (d.HeaderImage.Length - i);
               if (length > 960) length = 960;
               imageSend.CopyBytesFromArrayToPacket(d.HeaderImage, i, length);
               imageSend.Offset = i;
               if (port != null)
               {
                  port.UpdateDeviceWith(imageSend);

                  progressNow += 1024;
                  ReportProgress((int)(((double)progressNow / (double)progressMax) * 100.0));
                  i += length;
               }
            }
         }
         // 101 marks the end of a send for progress listeners.
         ReportProgress(101);
      }

      /// <summary>
      /// Returns up to length characters from start, or fewer near the end of the string. For
      /// example, a 20-character value with (16, 16) gives its last 4 characters. A start equal to
      /// or past the end gives an empty string.
      /// </summary>
      private static string SafeSubString(string value, int start, int length)
      {
         if (value.Length > start + length)
            return value.Substring(start, length);
         else
         {
            if (value.Length < start)
               return String.Empty;
            else
            {
               return value.Substring(start, value.Length - start);

            }
         }
      }

      /// <summary>
      /// Sends one checklist in the 0x0301 format, in this order: the configuration, users five at
      /// a time, items five at a time, corrective actions, header lines, then the image in 960-byte
      /// slices. Short sleeps between groups and 200 ms between image slices space out the packets.
      /// The device counts are fixed at one checklist, and the alarm and reading counts at 0.
      /// </summary>
      private void SendConfigToSaft_Version_0x301(Document d, string fileNameWithoutExtension,
                                                 byte[] hash, int checklistNumber, string oldDeviceName, SAFTconfigPacket.UnitsType oldUnits, decimal oldTrim)
      {
         // This code asserts that the limits are set, whether configured to or not
         var progressMax = 0;

         int progressNow = 0;
         var configPacket = new SAFTconfigPacket
                       {
                          Location = d.Location,
                          CompanyName = d.CompanyName,
                          ConfigurationName = fileNameWithoutExtension,
                          DeviceName = oldDeviceName,
                          // Unavailable
                          NumberOfHighAlarms = 0,
                          // Unavailable
                          NumberOfLowAlarms = 0,
                          // Unavailable
                          NumberOfSavedReadings = 0,
                          GenerateExceptionReport = d.GenerateExceptionReport,
                          NumberOfItems = (uint)d.Items.Count,
                          NumberOfUsers = (uint) d.Users.Count,
                          PCVersion = Assembly.GetExecutingAssembly().GetName().Version,
                          Units = d.UnitsInF
                                     ? SAFTconfigPacket.UnitsType.Farenheit
                                     : SAFTconfigPacket.UnitsType.Celsius,
                          CommandType = SAFTconfigPacket.WhatToDoWithPacket.Configuration,
                          FormatOfDate = d.DateFormatIsUS
                                            ? SAFTconfigPacket.DateFormat.US
                                            : SAFTconfigPacket.DateFormat.UK,
                          FormatOfTime = d.TimeFormatIs24
                                            ? SAFTconfigPacket.TimeFormat.Mode24
                                            : SAFTconfigPacket.TimeFormat.Mode12,
                          RealTimeClock = DateTime.Now,
                          MD5Hash = hash,
                          Trim = MouldTrim(oldTrim, d.UnitsInF ? SAFTconfigPacket.UnitsType.Farenheit : SAFTconfigPacket.UnitsType.Celsius, oldUnits),
                          ItemColumnPosition = d.ItemColumnNo,
                          DateColumnPosition = d.DateTimeColumnNo,
                          ReadingColumnPosition = d.ReadingColumnNo,
                          HighLimitColumnPosition = d.HighLimitColumnNo,
                          LowLimitColumnPosition = d.LowLimitColumnNo,
                          UserColumnPosition = d.UserColumnNo,
                          NoteLimitColumnPosition = d.NotesColumnNo,
                          NumberOfRemedialItems = (byte)d.RemedialActions.Count,
                          ItemDelay = d.GlobalItemDelay,
                          NumberOfChecklists = 1
                       };

         // Logic to auto renumber columns. Required to make any Configuration Work on a 301
         if (configPacket.ItemColumnPosition == null && configPacket.DateColumnPosition == null
             && configPacket.ReadingColumnPosition == null
             && configPacket.HighLimitColumnPosition == null && configPacket.LowLimitColumnPosition == null
             && configPacket.UserColumnPosition == null && configPacket.NoteLimitColumnPosition == null)
         {
            // The default layout applies only when all seven columns are null. If any one is set,
            // the null columns stay null.
            configPacket.DateColumnPosition = 0;
            configPacket.ItemColumnPosition = 1;
            configPacket.UserColumnPosition = 2;
            configPacket.HighLimitColumnPosition = 3;
            configPacket.LowLimitColumnPosition = 4;
            configPacket.ReadingColumnPosition = 5;
            configPacket.NoteLimitColumnPosition = 6;
         }


         // This 1024 block is the header packets.
         progressMax = 128 + (d.Users.Count/5*128) + (d.Items.Count/5*128) + 1024 + 128 +
                       d.HeaderImage.Length;

         if (port != null)
         {
            // Marks the configuration as using corrective actions and item delay, so it is sent
            // with those extensions.
            configPacket.FirmwareSupport = SAFTconfigPacket.CyraNiaExtendedSupport.RemedialsAndItemDelay;
            port.UpdateDeviceWith(configPacket);
            progressNow += 128;
            ReportProgress((int) (((double) progressNow/(double) progressMax)*100.0));
         }
         Thread.Sleep(100);

         var pointInList = 0;
         // For example, 12 users go as packets starting at 0 (5 users), 5 (5) and 10 (2).
         while (pointInList < d.Users.Count)
         {
            var newPacket = new SAFTuserList
                            {
                               CommandType = SAFTconfigPacket.WhatToDoWithPacket.Configuration,
                               IndexOfFirstUser = (byte) pointInList,
                               NumberOfUsersInPacket = (byte) (d.Users.Count - pointInList)
                            };
            if (newPacket.NumberOfUsersInPacket > 5)
               newPacket.NumberOfUsersInPacket = 5;
            for (int i = 0; i < newPacket.NumberOfUsersInPacket; i++)
            {
               var firstUserInPacket = newPacket.IndexOfFirstUser;
               newPacket.Users[i] = d.Users[firstUserInPacket + i];
            }
            if (port != null)
            {
               port.UpdateDeviceWith(newPacket);
               progressNow += 128;
               ReportProgress(
                  (int) (((double) progressNow/(double) progressMax)*100.0));
            }
            pointInList += newPacket.NumberOfUsersInPacket;
         }
         Log.Debug("Sent Users");
         Thread.Sleep(100);
         var iterator = 0;
         // Items are sent five at a time until NumberOfItems is reached. 12 items, for example, go
         // as 5 at 0, 5 at 5 and 2 at 10. Each item is converted with the document's unit flag,
         // and its own delay flag travels beside it.
         while (iterator <=
                d.Items.Count)
         {
            if (iterator >= configPacket.NumberOfItems) break;
            int pointsInPacket = d.Items.Count - iterator;
            if (pointsInPacket > 5)
               pointsInPacket = 5;

            var newPacket = new SAFTitemList
                            { 
                               CommandType = SAFTconfigPacket.WhatToDoWithPacket.Configuration,
                               IndexOfFirstItem = iterator,
                               NumberOfItemsInPacket = (byte)pointsInPacket

                            };
            for (int i = 0; i < newPacket.NumberOfItemsInPacket; i++)
            {
               int iPosition = newPacket.IndexOfFirstItem;
               newPacket.ListOfItems[i] = new SAFTitemList.Item(d.Items[iPosition + i], d.UnitsInF);
               newPacket.ItemHasDelayEnabled[i] = d.Items[iPosition + i].ApplyGlobalDelayFlag;
            }
            if (port != null)
            {
               port.UpdateDeviceWith(newPacket);

               progressNow += 128;
               ReportProgress(
                  (int) (((double) progressNow/(double) progressMax)*100.0));
            }
            iterator += newPacket.NumberOfItemsInPacket;
         }
         Log.Debug("Sent Items");
         Thread.Sleep(20);
         // All temperature corrective actions go in one packet for checklist 1.
         var remedialAction = new SAFTRemedialActions {CheckListNumber = 1};
         for (int i = 0; i < d.RemedialActions.Count; i++)
         {
            remedialAction.Items[i] = d.RemedialActions[i];
         }
         if (port != null)
         {
            port.UpdateDeviceWith(remedialAction);
            progressNow += 1024;
            ReportProgress(
               (int) (((double) progressNow/(double) progressMax)*100.0));
         }
         Log.Debug("Sent Remedial Actions");
         Thread.Sleep(20);
         // The header packet gives the device the image size before the image slices follow.
         var packetHeaderInfoPacket = new SAFTHeaderInfo
                                      {
                                         HeaderLine1 = d.HeaderLine1,
                                         HeaderLine2 = d.HeaderLine2, 
                                         HeaderLine3 = d.HeaderLine3, 
                                         HeaderLine4 = d.HeaderLine4, 
                                         ImageSize = (ushort) d.HeaderImage.Length,
                                      };

         if (port != null)
         {
            port.UpdateDeviceWith(packetHeaderInfoPacket);
            progressNow += 128;
            ReportProgress(
               (int) (((double) progressNow/(double) progressMax)*100.0));
            Thread.Sleep(100);
         }

         Log.Debug("Sent Headers");
         Log.Debug("New Image Hash: " + Convert.ToBase64String(hash));
         // A send from the editor has read no hash from the device.
         Log.Debug("Old Image Hash: " + Convert.ToBase64String(md5HashAsReadAtStart ?? new byte[0]));
         // Caches the new image under its hash, keeping any entry that already exists, as in the
         // 0x0302 path.
         if (!Settings.ImageHash.ContainsKey(hash))
         {
            Settings.ImageHash[hash] = d.HeaderImage;
         }
         var imageSend = new SAFTImageReport();
         ushort imageOffset = 0;
         // Same 960-byte slicing as the 0x0302 send, with a 200 ms pause after each slice.
         while (imageOffset < d.HeaderImage.Length)
         {
            var length = (ushort) (d.HeaderImage.Length - imageOffset);
            if (length > 960) length = 960;
            imageSend.CopyBytesFromArrayToPacket(d.HeaderImage, imageOffset, length);
            imageSend.Offset = imageOffset;
            if (port != null)
            {
               port.UpdateDeviceWith(imageSend);

               progressNow += 1024;
               ReportProgress(
                  (int) (((double) progressNow/(double) progressMax)*100.0));
               imageOffset += length;
               Thread.Sleep(200);
            }
         }
      }


      /// <summary>
      /// Rescales the trim by 1.8 only, with no 32 offset, so it is treated as a temperature
      /// difference. 2 in Celsius becomes 3.6 in Fahrenheit, and 3.6 going back becomes 2. Equal
      /// units return the value unchanged.
      /// </summary>
      internal static decimal MouldTrim(decimal value, SAFTconfigPacket.UnitsType newUnits, SAFTconfigPacket.UnitsType oldUnits)
      {
         if (newUnits == oldUnits) return value;
         if (oldUnits == SAFTconfigPacket.UnitsType.Celsius)
            return value * 1.8M;
         return value / 1.8M;
      }

      
      /// <summary>
      /// Reads the whole file into memory, removes the exact text "&amp;#x0;" (a NUL character
      /// reference that XML parsing rejects), and returns a reader with DTD processing prohibited
      /// and no resolver.
      /// </summary>
      private XmlReader SanityCheck(StreamReader streamReader)
      {
         var file = streamReader.ReadToEnd();
         file = file.Replace("&#x0;", String.Empty);
         return XmlReader.Create(new StringReader(file),
                                 new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
      }

      /// <summary>
      /// Assigns a column position without clashes. Null stays null, any negative becomes -1 and
      /// claims nothing, a free position is claimed, and a taken one falls back to defaultPosition
      /// if that is free, or to -1 otherwise. pos must be below the array length, 10 from both
      /// callers, or the index throws.
      /// </summary>
      private static int? CheckColumnIsntDuplicated(int? pos, int defaultPosition,
                                                ref int[] columnNos)
      {
         if (!pos.HasValue) return null;
         
 
         if (pos.Value < 0)
         {
            return -1;
         }
         if (columnNos[pos.Value] == 0)
         {
            columnNos[pos.Value] = 1;
         }
         else if (columnNos[defaultPosition] == 0)
         {
            pos = defaultPosition;
            columnNos[defaultPosition] = 1;
         }
         else
         {
            pos = -1;
         }
         return pos;
      }


      /// <summary>
      /// Formats a timestamp in the device's date and time style, or returns the Error resource
      /// text for years before 2010. UK order is day then month, and any other format is month then
      /// day. split puts the time on a new line. With 12-hour time, 14:05 becomes 2:05, midnight
      /// becomes 12, and noon stays 12.
      /// </summary>
      internal static string MakeDateString(IProcessSAFT info, DateTime dateTime,
                                                  bool split = false)
      {
         var result = new StringBuilder();
         if (dateTime.Year < 2010) return Resources.Error;

         if (info.DateFormat == SAFTconfigPacket.DateFormat.UK)
         {
            result.Append(dateTime.Day.ToString("00"));
            result.Append(Resources.DashDateSeperator);
            result.Append(dateTime.Month.ToString("00"));
         }
         else
         {
            result.Append(dateTime.Month.ToString("00"));
            result.Append(Resources.DashDateSeperator);
            result.Append(dateTime.Day.ToString("00"));
         }
         result.Append(Resources.DashDateSeperator);
         result.Append(dateTime.Year.ToString("0000"));
         result.Append(Resources.SingleSpace);

         if (split)
            result.Append(Environment.NewLine);

         if (info.TimeFormat == SAFTconfigPacket.TimeFormat.Mode12)
         {
            var hourValue = dateTime.Hour;
            if (hourValue > 12)
            {
               hourValue = (hourValue - 12);
            }
            if (hourValue == 0)
            {
               hourValue = 12;
            }
            // "#0" writes the hour with no leading zero, so 9 o'clock gives "9" and not "09".
            result.Append(hourValue.ToString("#0"));
         }
         else
         {
            result.Append(dateTime.Hour.ToString("00"));
         }
         result.Append(Resources.ColonDateSeperator);
         result.Append(dateTime.Minute.ToString("00"));
         result.Append(Resources.ColonDateSeperator);
         result.Append(dateTime.Second.ToString("00"));
         if (info.TimeFormat == SAFTconfigPacket.TimeFormat.Mode12)
         {
            result.Append(Resources.SingleSpace);
            // "tt" uses the current culture's AM/PM designator, which can be empty in cultures
            // that do not have one.
            result.Append(dateTime.ToString("tt"));
         }
         return result.ToString();
      }

      /// <summary>
      /// Builds a PDF file name from the instrument name, the checklist name and the captured date.
      /// Trailing and leading NUL padding is trimmed from the names, and any backslash or colon in
      /// the date becomes a dash so the result can be used as a file name.
      /// </summary>
      internal string GenerateFileName(ChecklistPosition checklistNumber)
      {
         char[] trimChars = new[] { '\0' };
         var description = new StringBuilder();
         description.Append(RetrievedInfo.InstrumentName.Trim(trimChars));
         description.Append(Resources.SpaceDashSpace);
         description.Append(RetrievedInfo.CheckLists[checklistNumber].ChecklistName.Trim(trimChars));
         description.Append(Resources.SpaceDashSpace);
         description.Append(MakeDateString(RetrievedInfo, Captured).Replace('\\', '-').Replace(
            ':', '-'));
         description.Append(Resources.DotPDFFileExtension);
         return description.ToString();
      }

      /// <summary>
      /// Blocks for one second, queries the device again, and raises UpdateStats only when the
      /// query returned data, not after a timeout.
      /// </summary>
      internal void UpdateStatisticsSummary()
      {
         Thread.Sleep(1000);
         UpdateStatisticsEventArgs SummaryDataObtained = GetUpdateStatisticsEventArgs();
         var handler = UpdateStats;
         if (SummaryDataObtained != null)
         {
            if (handler != null)
            {
               handler(this, SummaryDataObtained);
            }
         }
      }


      
      /// <summary>
      /// Queries the device for a summary. For 0x0302 it requests the core configuration and
      /// checklist 1, then checklists 2 to N once the core shows N above 1. For 0x0301 it requests
      /// the configuration packet. A 30-second timeout, or any other version, returns null, and a
      /// timeout also sets timedOut.
      /// </summary>
      internal UpdateStatisticsEventArgs GetUpdateStatisticsEventArgs()
      {
         switch (port.ProtocolVersion)
         {
            case 0x0302:
            {
               var coreGot = false;
               var configGot = false;
               SaftInstrumentCoreConfig core = null;
               SAFTChecklistPacket checklist = null;
               var extraChecklists = new Dictionary<int, SAFTChecklistPacket>();
               var another = false;
               var coreConfigHandler =
                  new EventHandler<DataEventArgs<SaftInstrumentCoreConfig>>((s, e) =>
                     {
                        core = e.Value;
                        coreGot = true;
                     });
               var checkListHandler =
                  new EventHandler<DataEventArgs<SAFTChecklistPacket>>((s, e) =>
                     {
                        // Checklist 1 is kept separately. Others are keyed by number, so a
                        // repeated packet replaces its entry and does not raise the count the loop
                        // compares.
                        if (e.Value.ChecklistNumber == 1)
                           checklist = e.Value;
                        else
                        {
                           extraChecklists[e.Value.ChecklistNumber] = e.Value;
                        }
                        configGot = true;
                     });

               try
               {
                  port.CheckListReceived += checkListHandler;
                  port.InstrumentCoreReceived += coreConfigHandler;
                  port.RequestPacket(
                     CyraNiaPacketTypes.Request_Instrument_Core_Config, 0, 0, 0, UniqueID);
                  port.RequestPacket(
                     CyraNiaPacketTypes.Request_Checklist, 0, 0, 1, UniqueID);
                  var deadline = DateTime.Now + new TimeSpan(0, 0, 30);
                  var loadingOthers = false;
                  var extraChecklistsExpected = 0;
                  // Waits until the core and at least one checklist have arrived, and until
                  // extraChecklists holds as many entries as were requested. another is set only
                  // once the core has been seen.
                  while (!configGot || !coreGot || !another
                         || extraChecklistsExpected != extraChecklists.Count)
                  {
                     if (coreGot)
                     {
                        // loadingOthers makes sure the requests for checklists 2 to N are sent
                        // only once, however many times the loop polls. For example, N = 3
                        // requests 2 and 3 and expects 2 extra entries.
                        if (core.NumberOfConfigurationsValid > 1 && !loadingOthers)
                        {
                           loadingOthers = true;
                           extraChecklistsExpected = core.NumberOfConfigurationsValid - 1;
                           for (byte i = 2; i <= core.NumberOfConfigurationsValid; i++)
                           {
                              port.RequestPacket(CyraNiaPacketTypes.Request_Checklist, 0, 0, i, UniqueID);
                           }
                        }

                        another = true;
                     }
                     if (DateTime.Now > deadline)
                     {
                        timedOut = true;
                        return null;
                     }
                     Thread.Sleep(100);
                  }
                  return new UpdateStatisticsEventArgs(core, checklist, extraChecklists);
               }
               finally
               {
                  port.CheckListReceived -= checkListHandler;
                  port.InstrumentCoreReceived -= coreConfigHandler;
               }
            }
            case 0x0301:
            {
               var configGot = false;
               SAFTconfigPacket cp = null;
               var configHandler = new EventHandler<DataEventArgs<SAFTconfigPacket>>((s, e) =>
               {
                  cp = e.Value;
                  configGot = true;
               });
               // Attached before the try, but the finally block still detaches it on every exit,
               // including a timeout.
               port.ConfigurationPacketReceived += configHandler;
               try
               {
                  port.RequestPacket(CyraNiaPacketTypes.Request_Channel_RAM_Area, 0, 0, 0, UniqueID);
                  var deadline = DateTime.Now + new TimeSpan(0, 0, 30);
                  while (!configGot)
                  {
                     if (DateTime.Now > deadline)
                     {
                        timedOut = true;
                        return null;
                     }
                     Thread.Sleep(100);
                  }
                  return new UpdateStatisticsEventArgs(cp);
               }
               finally
               {
                  port.ConfigurationPacketReceived -= configHandler;
               }
            }

            default:
               return null;
         }
      }

      /// <summary>
      /// Asks the device how many checklists it supports. Unlike the other queries, a 30-second
      /// timeout throws TimeoutException after setting timedOut.
      /// </summary>
      internal int GetNumberChecklistsSupported()
      {
         bool coreGot = false;
         var core = (SaftInstrumentCoreConfig) null;
         var coreConfigHandler = new EventHandler<DataEventArgs<SaftInstrumentCoreConfig>>(
            (s, e) =>
               {
                  core = e.Value;
                  coreGot = true;
               });

         try
         {
            port.InstrumentCoreReceived += coreConfigHandler;
            port.RequestPacket(CyraNiaPacketTypes.Request_Instrument_Core_Config, 0, 0, 0, UniqueID);
            var deadline = DateTime.Now + new TimeSpan(0, 0, 30);
            while (!coreGot)
            {
               if (DateTime.Now > deadline)
               {
                  timedOut = true;
                  throw new TimeoutException();
               }
               Thread.Sleep(100);
            }
            return core.NumberOfConfigurationsSupported;

         }
         finally
         {
            port.InstrumentCoreReceived -= coreConfigHandler;
         }
      }

      /// <summary>
      /// Parses one file for a multi-checklist send. It resolves column clashes the same way as
      /// InnerSendNewConfigurationToCyraNia, returns the image hash through info, and shares one
      /// unit setting across all documents. The first document sets unitsInF, and later documents
      /// have their flag overwritten with it.
      /// </summary>
      private KeyValuePair<string, Document> PrepareDocumentForMultipleChecklists(string filename, ref byte[] info, bool isFirstDocument, ref bool unitsInF)
      {
         Document d = new Document();
         XmlSerializer xs = Program.DocumentSerializer;
         var columnNos = new int[10];
         using (var streamReader = new StreamReader(filename))
         {
            d = (Document)xs.Deserialize(SanityCheck(streamReader));
         }
         d.HighLimitColumnNo = CheckColumnIsntDuplicated(d.HighLimitColumnNo, 3, ref columnNos);
         d.NotesColumnNo = CheckColumnIsntDuplicated(d.NotesColumnNo, 5, ref columnNos);
         d.ReadingColumnNo = CheckColumnIsntDuplicated(d.ReadingColumnNo, 4, ref columnNos);
         d.UserColumnNo = CheckColumnIsntDuplicated(d.UserColumnNo, 2, ref columnNos);
         d.DateTimeColumnNo = CheckColumnIsntDuplicated(d.DateTimeColumnNo, 0, ref columnNos);
         d.ItemColumnNo = CheckColumnIsntDuplicated(d.ItemColumnNo, 1, ref columnNos);
         d.LowLimitColumnNo = CheckColumnIsntDuplicated(d.LowLimitColumnNo, 4, ref columnNos);
         if (d.ReadingColumnNo == -1 && d.ReadingColumnNo.HasValue)
         {
            for (var j = 0; j < 7; j++)
            {
               if (columnNos[j] == 0)
               {
                  d.ReadingColumnNo = j;
                  columnNos[j] = 1;
                  break;

               }
            }


         }

         byte[] hash;
         using (var md5 = MD5.Create())
         {
            hash = md5.ComputeHash(d.HeaderImage);
         }
         info = hash;

         if (isFirstDocument)
         {
            unitsInF = d.UnitsInF;
         }
         else
         {
            // Only the unit flag changes. The stored limit numbers stay as they are and are
            // converted when the items are built.
            d.UnitsInF = unitsInF;
         }

         // The file name without extension becomes the checklist name that is sent to the device.
         return new KeyValuePair<string, Document>(Path.GetFileNameWithoutExtension(filename), d);
      }

      /// <summary>
      /// Embedded checklists, those without a file name, are taken as they are, with no column or
      /// unit adjustment. Documents are numbered 1..n in list order. All are sent with the hash of
      /// the first document's image, and only checklist 1 carries the core configuration and image.
      /// </summary>
      internal void SendMultipleChecklists(List<SendMultipleCheckLists.DisplayPathItem> list)
      {
         // Both receive per-document hashes from PrepareDocumentForMultipleChecklists. nextHash is
         // overwritten by each later file, and firstHash is recomputed below before use.
         byte[] firstHash = null;
         byte[] nextHash = null;


         int i = 0;
         var docs = new List<KeyValuePair<string, Document>>();
         var unitsInF = false;
         foreach (var item in list)
         {
            // Embedded checklists have no file name and are added as they are, under their
            // embedded name.
            if (String.IsNullOrEmpty(item.FileName))
            {
               docs.Add(new KeyValuePair<string, Document>(item.EmbeddedChecklistName, item.Embedded));
            }
            else
            {
               // i counts only file-based documents, so the first file sets the shared units even
               // when an embedded checklist comes before it in the list.
               if (i++ == 0)
               {
                  docs.Add(PrepareDocumentForMultipleChecklists(item.FileName, ref firstHash, true, ref unitsInF));
               }
               else
               {
                  docs.Add(PrepareDocumentForMultipleChecklists(item.FileName, ref nextHash, false, ref unitsInF));
               }
            }
         }
         i = 0;
         // Checklist 1 carries the image, embedded or from a file, so its image gives the hash.
         if (docs.Count > 0)
         {
            using (var md5 = MD5.Create())
            {
               firstHash = md5.ComputeHash(docs[0].Value.HeaderImage);
            }
         }
         // The device's name, units, trim and trim time are read first, because every checklist's
         // send needs them. A failed read sends nothing and shows a message.
         var ue = GetUpdateStatisticsEventArgs();
         if (ue != null)
         {
            MultipleChecklistProgress = 0;
            foreach (var item in docs)
            {
               // Checklists are numbered from 1 in list order, and each send starts with its own
               // reset. Only number 1 carries the core configuration, with a total of docs.Count,
               // and the image.
               SendConfigToSaft_Version_0x302(item.Value, item.Key, firstHash,
                                              (byte) (++i), ue.InstrumentName,
                                              ue.InstrumentUnits,
                                              ue.InstrumentTrim, ue.InstrumentTrimmedAt, docs.Count);
               // Counts documents fully sent, so another thread can show how far the multi-send
               // has got.
               MultipleChecklistProgress++;
            }
         }
         else
         {
            MessageBox.Show("Unable to communicate with CyraNia");
         }
      }

      

      internal int MultipleChecklistProgress;


      /// <summary>
      /// Restart Manager declarations used by GetProcessesUsingFiles. The struct layouts must match
      /// the native ones field by field for marshaling.
      /// </summary>
      internal class NativeMethods
      {
         private const int CCH_RM_MAX_APP_NAME = 255;
         private const int CCH_RM_MAX_SVC_NAME = 63;

         internal enum RM_APP_TYPE
         {
            RmUnknownApp = 0,
            RmMainWindow = 1,
            RmOtherWindow = 2,
            RmService = 3,
            RmExplorer = 4,
            RmConsole = 5,
            RmCritical = 1000
         }

         [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
         internal struct RM_PROCESS_INFO
         {
            public RM_UNIQUE_PROCESS Process;

            /// <summary>
            /// The fixed string sizes add one to each maximum name length to leave room for the
            /// terminating NUL.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_APP_NAME + 1)]
            public string strAppName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCH_RM_MAX_SVC_NAME + 1)]
            public string strServiceShortName;

            public RM_APP_TYPE ApplicationType;
            public uint AppStatus;
            public uint TSSessionId;
            [MarshalAs(UnmanagedType.Bool)]
            public bool bRestartable;
         }

         /// <summary>
         /// A process ID together with its start time identifies one process instance, even if the
         /// ID is later reused.
         /// </summary>
         internal struct RM_UNIQUE_PROCESS
         {
            public int dwProcessId;
            public System.Runtime.InteropServices.ComTypes.FILETIME ProcessStartTime;
         }

         /// <summary>
         /// Starts a new Restart Manager session.
         /// A maximum of 64 Restart Manager sessions per user session
         /// can be open on the system at the same time. When this function
         /// starts a session, it returns a session handle and session key
         /// that can be used in subsequent calls to the Restart Manager API.
         /// </summary>
         /// <param name="pSessionHandle">Receives a session handle.</param>
         /// <param name="dwSessionFlags">
         /// Reserved. This parameter should be 0.
         /// </param>
         /// <param name="strSessionKey">
         /// Receives a null-terminated string that contains the session key to the new session.
         /// The string must be allocated prior to calling the RmStartSession function.
         /// </param>
         /// <returns>System error codes.</returns>
         [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
         internal static extern int RmStartSession(out uint pSessionHandle, int dwSessionFlags, string strSessionKey);

         /// <summary>
         /// Ends the Restart Manager session.
         /// This function should be called by the primary installer that
         /// has previously started the session by calling the RmStartSession function.
         /// The RmEndSession function can be called by a secondary installer that shares
         /// the Restart Manager session to decrement the reference count to the Restart Manager session.
         /// </summary>
         /// <param name="pSessionHandle">Handle to an existing Restart Manager session.</param>
         /// <returns>System error codes.</returns>
         [DllImport("rstrtmgr.dll")]
         internal static extern int RmEndSession(uint pSessionHandle);

         /// <summary>
         /// Registers resources to a Restart Manager session.
         /// The Restart Manager uses the list of resources registered with the
         /// session to determine which applications and services must be shut down
         /// and restarted. Resources can be identified by using a combination of
         /// file names, service short names, and RM_UNIQUE_PROCESS structures.
         /// If any of the processes that are identified (or any services containing
         /// those processes) cannot be shut down and restarted, then the installer
         /// cannot safely update the applications or services.
         /// </summary>
         /// <param name="pSessionHandle">Handle to an existing Restart Manager session.</param>
         /// <param name="nFiles">Number of files being registered.</param>
         /// <param name="rgsFilenames">
         /// Array of null-terminated strings specifying the full paths of the files to register.
         /// This parameter can be null if nFiles is 0.
         /// </param>
         /// <param name="nApplications">Number of RM_UNIQUE_PROCESS structures being registered.</param>
         /// <param name="rgApplications"> 
         /// Array of RM_UNIQUE_PROCESS structures.
         /// This parameter can be null if nApplications is 0.
         /// </param>
         /// <param name="nServices">Number of services being registered.</param>
         /// <param name="rgsServiceNames">
         /// Array of null-terminated strings specifying the service short names for services to register.
         /// This parameter can be null if nServices is 0.
         /// </param>
         /// <returns>System error codes.</returns>
         [DllImport("rstrtmgr.dll", CharSet = CharSet.Unicode)]
         internal static extern int RmRegisterResources(uint pSessionHandle, UInt32 nFiles, string[] rgsFilenames, UInt32 nApplications, [In] RM_UNIQUE_PROCESS[] rgApplications, UInt32 nServices, string[] rgsServiceNames);

         /// <summary>
         /// rgAffectedApps is marshaled in both directions so the native call can fill it. Passing
         /// null with a count of 0 asks only for the needed count.
         /// </summary>
         [DllImport("rstrtmgr.dll")]
         internal static extern int RmGetList(uint dwSessionHandle, out uint pnProcInfoNeeded, ref uint pnProcInfo, [In, Out] RM_PROCESS_INFO[] rgAffectedApps, ref uint lpdwRebootReasons);

         internal const int RmRebootReasonNone = 0;
      }

      /// <summary>
      /// Carries one line of status text to UpdateText subscribers.
      /// </summary>
      internal class UpdateTextEventArgs : EventArgs
      {
         public string Value;

         public UpdateTextEventArgs(string value)
         {
            Value = value;
         }
      }

      /// <summary>
      /// NotPresent is 0, and the column kinds follow in declared order from Item = 1 to Notes = 7.
      /// </summary>
      internal enum PDFColumnTypes
      {
         NotPresent = 0,
         Item,
         User,
         Date,
         High,
         Low,
         Reading,
         Notes
      }
   }
}
