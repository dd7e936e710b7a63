/*
 * Gathers what is read from an instrument over SAFT packets into one object: instrument-wide
 * settings, up to seven checklists keyed by ChecklistPosition, and a list of saved readings
 * indexed by reading number. Each LoadDataFromPacket overload copies the fields of one packet
 * type, and the order of calls matters. On the newer path, SaftInstrumentCoreConfig creates the
 * checklists and per-checklist staging lists. Checklist and additional-item packets then fill the
 * staging lists, and ShrinkItems merges label-extension pairs into Items while recording an
 * old-to-new index map. SAFT26SavedItemList packets resolve item IDs through that map. On the
 * older path, Initialize_For_Protocol_v301 creates one checklist, and the config, item, user and
 * saved-item packets write straight into checklist One.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;

using TORLANOR.CyraNia.Packets;

namespace CyraNia.Synchronisation {
   /// <summary>
   /// This information has been regurgates out of an instrument being synchronised, everything will be converted
   /// from the SAF-T format to a standard C# format
   /// </summary>
   internal class RetrievedCyraNiaInformation : IProcessSAFT {
      /// <summary>
      /// Used only by the additional-items overload, which catches every exception in its body and
      /// logs it here instead of letting it propagate.
      /// </summary>
      private static readonly NLog.Logger Log = NLog.LogManager.GetLogger( "RetrievedCyraNiaInformation" );

      /// <summary>
      /// Set either from ImageLength in the core config packet or from ImageSize in the large
      /// config packet, whichever is loaded.
      /// </summary>
      public uint ReportedImageSize { get; private set; }
      public String InstrumentName { get; set; }
      public DateTime RealTimeClock { get; private set; }
      public Version PCSoftwareVersion { get; private set; }
      public Version InstrumentFirmwareVersion { get; private set; }
      /// <summary>
      /// The reading and alarm counters below come from 32-bit packet fields in some overloads and
      /// are narrowed to UInt16 there. NumberOfReadingsStored also sizes MapOfSavedItems.
      /// </summary>
      public UInt16 NumberOfReadingsStored { get; private set; }
      public UInt16 NumberOfNoReadingsStored { get; private set; }
      public UInt16 NumberOfHighAlarmsStored { get; private set; }
      public UInt16 NumberOfLowAlarmsStored { get; private set; }
      public Byte BatteryLevelPercentage { get; private set; }
      public Byte[] MD5ImageHash { get; private set; }
      public SAFTconfigPacket.UnitsType MeasurementUnits { get; internal set; }
      public SAFTconfigPacket.DateFormat DateFormat { get; internal set; }
      public SAFTconfigPacket.TimeFormat TimeFormat { get; internal set; }
      public Byte NumberOfConfigurationsValid { get; private set; }
      public Byte TotalNumberOfConfigurationsSupported { get; private set; }
      public Decimal Calibration0 { get; private set; }
      public Decimal Calibration1000 { get; private set; }
      public UInt16 CalibrationCJC { get; private set; }
      public UInt16 LastCJCRead { get; private set; }
      public UInt16 LastSensor1RawRead { get; private set; }
      public DateTime LastTurnOnTime { get; private set; }
      public Byte SelectedChecklist { get; private set; }
      public UInt16 SelectedItem { get; private set; }
      public Byte SelectedUser { get; private set; }
      public Byte[] HeaderImage { get; internal set; }
      public Decimal InstrumentTrim { get; private set; }
      public DateTime InstrumentTrimDate { get; private set; }
      /// <summary>
      /// Keyed by position One to Seven. It is created with one entry by
      /// Initialize_For_Protocol_v301, rebuilt by the core config packet, or created lazily by a
      /// checklist packet. Overloads that index ChecklistPosition.One directly throw if that entry
      /// is absent.
      /// </summary>
      public Dictionary<ChecklistPosition, IProcessSAFTChecklist> CheckLists { get; set; }
      /// <summary>
      /// The explicit interface member exposes the same dictionary instance, so changes made
      /// through either name are seen by both.
      /// </summary>
      Dictionary<ChecklistPosition, IProcessSAFTChecklist> IProcessSAFT.Checklists { get { return CheckLists; } }
      public DateTime Captured { get; internal set; }
      IList<SavedItem> IProcessSAFT.MapOfSavedItems { get { return MapOfSavedItems; } }
      /// <summary>
      /// Holds one slot per stored reading, indexed by the reading number from the instrument. The
      /// core config packet leaves the slots null and the SAFT26 overload fills them lazily. The
      /// large config packet fills them with empty SavedItem objects instead.
      /// </summary>
      public List<SavedItem> MapOfSavedItems { get; set; }

      public Dictionary<ChecklistPosition, String> FileNote { get; set; }

      /// <summary>
      /// Records, per position, whether ShrinkItems has already rebuilt Items from the staging
      /// lists. All seven keys are present from the start, so the indexer never throws. A checklist
      /// packet resets its entry to false so that the newly staged data is rebuilt once.
      /// </summary>
      private Dictionary<ChecklistPosition, bool> HasShrunkItems = new Dictionary<ChecklistPosition, bool> {
         { ChecklistPosition.One, false },
         { ChecklistPosition.Two, false },
         { ChecklistPosition.Three, false },
         { ChecklistPosition.Four, false },
         { ChecklistPosition.Five, false },
         { ChecklistPosition.Six, false },
         { ChecklistPosition.Seven, false },
      };

      /// <summary>
      /// This holds the mapping between old item numbers and new item numbers, if such a mapping has occured
      /// </summary>
      private ConcurrentDictionary<int, ConcurrentDictionary<int, int>> protocol0302ItemMap = new ConcurrentDictionary<int, ConcurrentDictionary<int, int>>();
      /// <summary>
      /// Raw items as received, keyed by zero-based checklist number (ChecklistNumber - 1).
      /// Label-extension halves are still separate entries here. The core config packet creates or
      /// empties each list, and ShrinkItems reads from it to build the checklist's Items.
      /// </summary>
      private Dictionary<Int32, List<SAFTitemList.Item>> protocol0302Items = new Dictionary<Int32, List<SAFTitemList.Item>>();
      /// <summary>
      /// Per-item delay flags, keyed like protocol0302Items. The core config packet appends 300
      /// false entries per checklist, and the checklist packet overwrites them by item index.
      /// </summary>
      private Dictionary<Int32, List<Boolean>> protocol0302Delay = new Dictionary<Int32, List<Boolean>>();
      /// <summary>
      /// Raw item count per checklist, taken just before ShrinkItems may lower NumberItemsValid.
      /// The SAFT26 overload uses it as the upper bound when it accepts a mapped item index.
      /// </summary>
      private Dictionary<int, UInt32> protocol0302OldNumberItemsValid = new Dictionary<int, UInt32>();
      /// <summary>
      /// Set by ShrinkItems when at least one pair was merged during its most recent pass. Only
      /// then is NumberItemsValid reduced to the merged count.
      /// </summary>
      bool needToRemap = false;

      /// <summary>
      /// CheckLists stays null until an initializer, the core config packet or a checklist packet
      /// creates it.
      /// </summary>
      public RetrievedCyraNiaInformation() {
         this.MapOfSavedItems = new List<SavedItem>();
      }

      public void Initialize_For_Protocol_v302() {
      }

      /// <summary>
      /// Must run before the SAFTconfigPacket, item, user and older saved-item overloads, because
      /// they index CheckLists[ChecklistPosition.One] without creating it.
      /// </summary>
      public void Initialize_For_Protocol_v301() {
         NumberOfConfigurationsValid = 1;
         TotalNumberOfConfigurationsSupported = 1;
         CheckLists = new Dictionary<ChecklistPosition, IProcessSAFTChecklist>( 1 );
         CheckLists[ ChecklistPosition.One ] = new RetrievedCyraNiaChecklist( 1 );
      }

      /// <summary>
      /// Copies an older-format config packet into instrument fields and checklist One. The text
      /// fields are trimmed of surrounding whitespace before they are stored.
      /// </summary>
      public void LoadDataFromPacket( SAFTconfigPacket value ) {
         BatteryLevelPercentage = value.BatteryLevel;
         CheckLists[ ChecklistPosition.One ].Company = value.CompanyName.Trim();
         CheckLists[ ChecklistPosition.One ].ChecklistName = value.ConfigurationName.Trim();
         CheckLists[ ChecklistPosition.One ].DateTimeColumnPosition = value.DateColumnPosition;
         InstrumentName = value.DeviceName.Trim();
         InstrumentFirmwareVersion = value.DeviceVersion;
         DateFormat = value.FormatOfDate;
         TimeFormat = value.FormatOfTime;
         CheckLists[ ChecklistPosition.One ].GenerateExceptionReport = value.GenerateExceptionReport;
         CheckLists[ ChecklistPosition.One ].ItemColumnPosition = value.ItemColumnPosition;
         CheckLists[ ChecklistPosition.One ].GlobalItemDelay = value.ItemDelay;
         CheckLists[ ChecklistPosition.One ].Location = value.Location.Trim();
         CheckLists[ ChecklistPosition.One ].LowLimitColumnPosition = value.LowLimitColumnPosition;
         MD5ImageHash = value.MD5Hash;
         CheckLists[ ChecklistPosition.One ].NoteColumnPosition = value.NoteLimitColumnPosition;
         CheckLists[ ChecklistPosition.One ].NumberItemsValid = value.NumberOfItems;
         CheckLists[ ChecklistPosition.One ].NumberUsersValid = value.NumberOfUsers;
         // The casts to UInt16 keep only the low 16 bits under C#'s default unchecked arithmetic.
         // For example, 65537 would become 1.
         NumberOfHighAlarmsStored = ( UInt16 )value.NumberOfHighAlarms;
         NumberOfLowAlarmsStored = ( UInt16 )value.NumberOfLowAlarms;
         CheckLists[ ChecklistPosition.One ].NumberTemperatureCorrectiveItemsValid = value.NumberOfRemedialItems;
         NumberOfReadingsStored = ( UInt16 )value.NumberOfSavedReadings;
         PCSoftwareVersion = value.PCVersion;
         CheckLists[ ChecklistPosition.One ].ReadingColumnPosition = value.ReadingColumnPosition;
         CheckLists[ ChecklistPosition.One ].SpareColumnPosition = value.SpareLimitColumnPosition;
         RealTimeClock = value.RealTimeClock;
         InstrumentTrim = value.Trim;
         MeasurementUnits = value.Units;
         CheckLists[ ChecklistPosition.One ].UserColumnPosition = value.UserColumnPosition;
         CheckLists[ ChecklistPosition.One ].HighLimitColumnPosition = value.HighLimitColumnPosition;
      }

      /// <summary>
      /// A null packet is ignored. If no dictionary exists yet, one is created with room for all
      /// seven positions.
      /// </summary>
      public void LoadDataFromPacket( SAFTChecklistPacket value ) {
         if ( value == null ) {
            return;
         }
         if ( this.CheckLists == null ) {
            this.CheckLists = new Dictionary<ChecklistPosition, IProcessSAFTChecklist>( 7 );
         }
         // Maps the 1-based checklist number to a position. Any number outside 2 to 7, including
         // 0, 1 or 8, falls through to One.
         ChecklistPosition which = ChecklistPosition.One;
         switch ( value.ChecklistNumber ) {
         case 2:
            which = ChecklistPosition.Two;
            break;
         case 3:
            which = ChecklistPosition.Three;
            break;
         case 4:
            which = ChecklistPosition.Four;
            break;
         case 5:
            which = ChecklistPosition.Five;
            break;
         case 6:
            which = ChecklistPosition.Six;
            break;
         case 7:
            which = ChecklistPosition.Seven;
            break;
         }
         // The checklist is created only when its position is absent, so a repeated packet updates
         // the existing checklist in place.
         if ( !this.CheckLists.ContainsKey( which ) ) {
            this.CheckLists[ which ] = new RetrievedCyraNiaChecklist( ( Int32 )value.ChecklistNumber );
         }
         this.CheckLists[ which ].ChecklistName = value.ChecklistName;
         this.CheckLists[ which ].Company = value.CompanyName;
         this.CheckLists[ which ].NumberTemperatureCorrectiveItemsValid = value.NumberOfTemperatureCorrectiveActions;
         this.CheckLists[ which ].NumberYesNoCorrectiveItemsValid = value.NumberOfYesNoCorrectiveActions;
         this.CheckLists[ which ].DateTimeColumnPosition = value.DateColumnPosition;
         // The packet gives the delay in units of ten seconds. A value of 6 gives 60 seconds,
         // which prints later as "Time Delay (1 min)".
         this.CheckLists[ which ].GlobalItemDelay = TimeSpan.FromSeconds( 10 * value.GlobalItemDelay );
         this.CheckLists[ which ].GenerateExceptionReport = value.GenerateExceptionReport;
         this.CheckLists[ which ].HeaderLines = value.HeaderLine;
         this.CheckLists[ which ].HighLimitColumnPosition = value.HighLimitColumnPosition;
         this.CheckLists[ which ].ItemColumnPosition = value.ItemColumnPosition;
         // The staging writes below need the core config packet to have created both staging keys
         // for this checklist. A missing key, or an item index of 300 or more in the delay list,
         // throws. The empty catch swallows that, and the remaining items are left unstaged.
         if ( value.NumberOfItems > 0 ) {
            try {
               for ( Int32 i = 0; i < value.NumberOfItems; i++ ) {
                  protocol0302Delay[ value.ChecklistNumber - 1 ][ i ] = value.GetItemDelay( i );
                  // Grows the staging list by one null placeholder per item, so that later
                  // additional-items packets can assign entries by index.
                  protocol0302Items[ value.ChecklistNumber - 1 ].Add( null );
               }
               while ( this.CheckLists[ which ].Items.Count < 2 ) {
                  this.CheckLists[ which ].Items.Add( null );
               }
               // Only the first one or two items come inline with this packet. The rest are
               // written by additional-items packets from FirstItemNumber onward.
               protocol0302Items[ value.ChecklistNumber - 1 ][ 0 ] = value.Item0;
               if ( value.NumberOfItems >= 2 ) {
                  protocol0302Items[ value.ChecklistNumber - 1 ][ 1 ] = value.Item1;
               }
            }
            catch {
            }
         }
         this.CheckLists[ which ].Location = value.Location;
         this.CheckLists[ which ].LowLimitColumnPosition = value.LowLimitColumnPosition;
         this.CheckLists[ which ].NoteColumnPosition = value.NoteLimitColumnPosition;
         this.CheckLists[ which ].NumberItemsValid = value.NumberOfItems;
         this.CheckLists[ which ].NumberUsersValid = value.NumberOfUsers;
         this.CheckLists[ which ].ReadingColumnPosition = value.ReadingColumnPosition;
         this.CheckLists[ which ].SpareColumnPosition = value.SpareLimitColumnPosition;
         this.CheckLists[ which ].UserColumnPosition = value.UserColumnPosition;
         this.CheckLists[ which ].UserNames = value.Users;
         this.CheckLists[ which ].YesNoCorrectiveActions = value.YesNoCorrectiveActions;
         this.CheckLists[ which ].TemperatureCorrectiveActions = value.TemperatureCorrectiveActions;
         this.CheckLists[ which ].NumberYesNoCorrectiveItemsValid = value.NumberOfYesNoCorrectiveActions;
         this.CheckLists[ which ].NumberOfHighAlarmReadingsSavedInChecklist = value.NumberOfHighAlarmReadingsSavedInChecklist;
         this.CheckLists[ which ].NumberOfLowAlarmReadingsSavedInChecklist = value.NumberOfLowAlarmReadingsSavedInChecklist;
         this.CheckLists[ which ].NumberOfNoReadingsSavedInChecklist = value.NumberOfNoReadingsSavedInChecklist;
         this.CheckLists[ which ].NumberOfReadingsSavedInChecklist = value.NumberOfReadingsSavedInChecklist;
         // Clearing the flag makes sure the next ShrinkItems call rebuilds Items from the data
         // just staged.
         this.HasShrunkItems[ which ] = false;
         // With fewer than three items, everything needed arrived inline (Item0 and Item1), so the
         // merge runs now. For example, NumberOfItems 2 shrinks immediately, while 5 waits for the
         // additional-items packet that reaches the last item.
         if ( this.CheckLists[ which ].NumberItemsValid < 3 ) {
            this.ShrinkItems( which );
         }

      }

      /// <summary>
      /// Adds a block of staged items to a checklist. Every exception in the body, including a null
      /// CheckLists, is caught and logged rather than propagated.
      /// </summary>
      public void LoadDataFromPacket( SAFTChecklistAdditionalItems value ) {
         try {
            if ( value == null ) {
               return;
            }
            ChecklistPosition clp = ChecklistPosition.One;
            switch ( value.ChecklistNumber ) {
            case 2:
               clp = ChecklistPosition.Two;
               break;
            case 3:
               clp = ChecklistPosition.Three;
               break;
            case 4:
               clp = ChecklistPosition.Four;
               break;
            case 5:
               clp = ChecklistPosition.Five;
               break;
            case 6:
               clp = ChecklistPosition.Six;
               break;
            case 7:
               clp = ChecklistPosition.Seven;
               break;
            }
            // Items for a checklist whose checklist packet has not been loaded are dropped
            // silently.
            if ( !this.CheckLists.ContainsKey( clp ) ) {
               return;
            }
            // Only RetrievedCyraNiaChecklist instances are handled. Any other implementation of
            // the interface is skipped.
            RetrievedCyraNiaChecklist sck = this.CheckLists[ clp ] as RetrievedCyraNiaChecklist;
            if ( sck != null ) {
               if ( sck.Items == null ) {
                  sck.Items = new List<IChecklistItem>();
               }
               //We might need to allocate more items in the RetrievedCyraNiaChecklist.Items
               while ( sck.Items.Count < value.FirstItemNumber + value.NumberOfItemsInPacket ) {
                  sck.Items.Add( null );
               }

               // Force a save of the packet information, this could either be an update of the last item in a previously loaded packet
               // as we are loading them one at a time, or this is just a new item for the configuration, we don't care as we
               // always load all the items we read and fill in the array appropriately
               for ( int i = 0; i < value.NumberOfItemsInPacket; i++ ) {

                  // This if statement protects against a length mismatch in 3.0.2 packet handling for the digital Multi-T
                  if ( ( i + value.FirstItemNumber ) < sck.NumberItemsValid ) {
                     // Indices at or beyond NumberItemsValid are not stored. For example, with
                     // NumberItemsValid 5, FirstItemNumber 4 and two items in the packet, only
                     // index 4 is written. The staging list must already be that long from the
                     // checklist packet's placeholders, or the write throws and is logged.
                     protocol0302Items[ value.ChecklistNumber - 1 ][ ( i + value.FirstItemNumber ) ] = value.Items[ i ];
                  }

               }

               // If this is the last item we need to do a "shrink" to merge multi-line items into a single combined item
               if ( sck.NumberItemsValid <= value.FirstItemNumber + value.NumberOfItemsInPacket ) {
                  // The merge runs once the packet reaches or passes the last item. For example,
                  // NumberItemsValid 5, FirstItemNumber 3 and two items give 5 <= 5.
                  ShrinkItems( clp );
               }
            }
         }
         catch ( Exception exception ) {
            Log.LogSafTException( exception );
         }
      }

      /// <summary>
      /// Starts a new snapshot on the newer path. Captured takes the local time, and any previous
      /// checklists are replaced.
      /// </summary>
      public void LoadDataFromPacket( SaftInstrumentCoreConfig value ) {
         Captured = DateTime.Now;

         // The capacity comes from the number of supported configurations, while only the valid
         // ones are created below.
         this.CheckLists = new Dictionary<ChecklistPosition, IProcessSAFTChecklist>( ( Int32 )value.NumberOfConfigurationsSupported );

         // A configuration numbered above 7 falls through to position One and overwrites that
         // checklist.
         for ( Int32 i = 0; i < value.NumberOfConfigurationsValid; i++ ) {
            ChecklistPosition which = ChecklistPosition.One;
            // i is 0-based and the positions are numbered as checklists are, from 1.
            switch ( i + 1 ) {
            case 2:
               which = ChecklistPosition.Two;
               break;
            case 3:
               which = ChecklistPosition.Three;
               break;
            case 4:
               which = ChecklistPosition.Four;
               break;
            case 5:
               which = ChecklistPosition.Five;
               break;
            case 6:
               which = ChecklistPosition.Six;
               break;
            case 7:
               which = ChecklistPosition.Seven;
               break;
            }
            CheckLists[ which ] = new RetrievedCyraNiaChecklist( i + 1 );
            // Each call appends 300 false flags, so indices 0 to 299 become usable. If the key
            // already existed, its list keeps its earlier entries and grows by another 300.
            if ( !protocol0302Delay.ContainsKey( i ) ) {
               protocol0302Delay.Add( i, new List<Boolean>( 300 ) );
            }
            for ( Int32 j = 0; j < 300; j++ ) {
               protocol0302Delay[ i ].Add( false );
            }
            // The item staging list always starts empty here. Checklist packets then append one
            // placeholder per item.
            if ( protocol0302Items.ContainsKey( i ) ) {
               protocol0302Items[ i ] = new List<SAFTitemList.Item>();
            }
            else {
               protocol0302Items.Add( i, new List<SAFTitemList.Item>() );
            }
         }

         // Narrowed to a byte, so only the low 8 bits of the packet value are kept.
         this.BatteryLevelPercentage = ( Byte )value.BatteryLevelPercentage;
         this.Calibration0 = value.Calibration0Value;
         this.Calibration1000 = value.Calibration1000Value;
         this.CalibrationCJC = value.CalibrationCJCValue;
         this.DateFormat = value.DateFormat;
         this.ReportedImageSize = value.ImageLength;
         this.InstrumentFirmwareVersion = value.DeviceFirmwareVersion;
         this.InstrumentName = value.DeviceName;
         // InstrumentTrim is assigned again further down from value.Trim, and that later value is
         // the one that remains.
         this.InstrumentTrim = value.InstrumentTrim;
         this.InstrumentTrimDate = value.InstrumentTrimmedAt;
         this.LastCJCRead = value.LastCJCReadingRaw;
         this.LastSensor1RawRead = value.LastInput1RawRead;
         this.LastTurnOnTime = value.LastTurnOnTime;
         this.MD5ImageHash = value.MD5ImageHash;
         this.MeasurementUnits = value.MeasurementUnits;
         this.TotalNumberOfConfigurationsSupported = value.NumberOfConfigurationsSupported;
         this.NumberOfConfigurationsValid = value.NumberOfConfigurationsValid;
         this.NumberOfHighAlarmsStored = value.NumberOfHighAlarmsLogged;
         this.NumberOfLowAlarmsStored = value.NumberOfLowAlarmsLogged;
         this.NumberOfNoReadingsStored = value.NumberOfNoItemsLogged;
         this.NumberOfReadingsStored = value.NumberOfReadingsStored;
         this.PCSoftwareVersion = value.PCSoftwareVersion;
         this.RealTimeClock = value.RealTimeClock;
         this.SelectedChecklist = value.SelectedChecklist;
         this.SelectedUser = value.SelectedUser;
         this.SelectedItem = value.SelectedItem;
         this.TimeFormat = value.TimeFormat;
         this.InstrumentTrim = value.Trim;
         // Pre-sizes the map with null slots so saved-item packets can assign by reading index.
         // The SAFT26 overload creates each SavedItem when it first fills a slot.
         this.MapOfSavedItems = new List<SavedItem>( ( Int32 )this.NumberOfReadingsStored );
         while ( this.MapOfSavedItems.Count < this.NumberOfReadingsStored ) {
            this.MapOfSavedItems.Add( null );
         }
      }

      /// <summary>
      /// Older saved-item format, resolved entirely against checklist One. It writes fields on
      /// existing slots, so every slot in range must already hold a SavedItem, as the large config
      /// packet provides. A null slot, as left by the core config packet, throws here. An ItemID or
      /// UserID beyond the valid count gives Error limits or an empty string.
      /// </summary>
      public void LoadDataFromPacket( SAFTSavedItemList value ) {
         for ( Int32 i = 0; i < value.NumberOfItemsInPacket; i++ ) {
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit = ( value.ListOfItems[ i ].ItemID < this.CheckLists[ ChecklistPosition.One ].NumberItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].Items[ ( Int32 )value.ListOfItems[ i ].ItemID ].HighLimit : SAFTTemperature.Error;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].LowLimit = ( value.ListOfItems[ i ].ItemID < this.CheckLists[ ChecklistPosition.One ].NumberItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].Items[ ( Int32 )value.ListOfItems[ i ].ItemID ].LowLimit : SAFTTemperature.Error;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Item = ( value.ListOfItems[ i ].ItemID < this.CheckLists[ ChecklistPosition.One ].NumberItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].Items[ ( Int32 )value.ListOfItems[ i ].ItemID ].Name : String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistName = this.CheckLists[ ChecklistPosition.One ].ChecklistName;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].User = ( value.ListOfItems[ i ].UserID < this.CheckLists[ ChecklistPosition.One ].NumberUsersValid ) ? this.CheckLists[ ChecklistPosition.One ].UserNames[ ( Int32 )value.ListOfItems[ i ].UserID ] : String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Reading = value.ListOfItems[ i ].Reading;
            // When SavedAt is null, TakenAt and TakenAtString keep whatever the slot held before.
            if ( value.ListOfItems[ i ].SavedAt != null ) {
               this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt = ( DateTime )value.ListOfItems[ i ].SavedAt;
               this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAtString = this.MakeDateString( this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt );
            }
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber = ChecklistPosition.One;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Notes = String.Empty;
            // ReadingNo is the absolute reading index across packets, not the position within this
            // packet.
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ReadingNo = i + value.IndexOfFirstItem;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen = String.Empty;
         }
      }

      /// <summary>
      /// Formats a reading time as date, space, time, following the current DateFormat and
      /// TimeFormat settings. Day 5 of month 3 gives "05-03" for UK and "03-05" for every other
      /// format, followed by the four-digit year. With split set, a line break follows the space.
      /// </summary>
      internal String MakeDateString( DateTime dateTime, bool split = false ) {
         StringBuilder builder = new StringBuilder();
         // Years before 2010 return the Error resource string. This includes a default DateTime of
         // year 1.
         if ( dateTime.Year < 2010 ) {
            return Properties.Resources.Error;
         }
         if ( this.DateFormat == SAFTconfigPacket.DateFormat.UK ) {
            builder.Append( dateTime.Day.ToString( "00" ) );
            builder.Append( "-" );
            builder.Append( dateTime.Month.ToString( "00" ) );
         }
         else {
            builder.Append( dateTime.Month.ToString( "00" ) );
            builder.Append( "-" );
            builder.Append( dateTime.Day.ToString( "00" ) );
         }
         builder.Append( "-" );
         builder.Append( dateTime.Year.ToString( "0000" ) );
         builder.Append( " " );
         if ( split ) {
            //Yes, Environment.NewLine is correct here, although it breaks display to anything other than a Windows GUI
            builder.Append( Environment.NewLine );
         }
         // In 12-hour form, hour 13 shows as "1", hour 0 as "12" and hour 12 stays "12".
         if ( this.TimeFormat == SAFTconfigPacket.TimeFormat.t12h ) {
            Int32 hr = dateTime.Hour;
            if ( hr > 12 ) {
               hr -= 12;
            }
            if ( hr == 0 ) {
               hr = 12;
            }
            // "#0" gives no leading zero, so hour 9 prints as "9". The 24-hour branch pads to two
            // digits.
            builder.Append( hr.ToString( "#0" ) );
         }
         else {
            builder.Append( dateTime.Hour.ToString( "00" ) );
         }
         builder.Append( ":" );
         builder.Append( dateTime.Minute.ToString( "00" ) );
         builder.Append( ":" );
         builder.Append( dateTime.Second.ToString( "00" ) );
         if ( this.TimeFormat == SAFTconfigPacket.TimeFormat.t12h ) {
            builder.Append( " " );
            // "tt" takes the AM/PM designator from the current culture, so the text varies by
            // culture and can be empty in cultures that have no designator.
            builder.Append( dateTime.ToString( "tt" ) );
         }

         return builder.ToString();
      }

      /// <summary>
      /// Rebuilds a checklist's Items from its staging lists, merging each label-extension item
      /// with the item after it. It also records, for every raw index that starts an item, the new
      /// index in protocol0302ItemMap. The work runs only while the checklist's HasShrunkItems flag
      /// is false.
      /// </summary>
      private void ShrinkItems( ChecklistPosition clp ) {
         if ( !HasShrunkItems[ clp ] ) {
            // Sort out remap again - put each item back together again into "Items" location and fix up any references of an item for a particular ChecklistNumber (0 based)
            int cn = 0;
            // Converts the position to the zero-based key used by the staging dictionaries. One
            // keeps the default 0.
            if ( clp == ChecklistPosition.Two ) {
               cn = 1;
            }
            if ( clp == ChecklistPosition.Three ) {
               cn = 2;
            }
            if ( clp == ChecklistPosition.Four ) {
               cn = 3;
            }
            if ( clp == ChecklistPosition.Five ) {
               cn = 4;
            }
            if ( clp == ChecklistPosition.Six ) {
               cn = 5;
            }
            if ( clp == ChecklistPosition.Seven ) {
               cn = 6;
            }
            // The map is replaced rather than merged, so entries from an earlier rebuild of this
            // checklist are gone.
            protocol0302ItemMap[ cn ] = new ConcurrentDictionary<int, int>();
            // Clearing discards the null placeholders added earlier. Items is then rebuilt densely
            // from the staged entries.
            CheckLists[ clp ].Items.Clear();
            needToRemap = false;
            for ( int i = 0; i < CheckLists[ clp ].NumberItemsValid; i++ ) {
               // Example: raw items 0 normal, 1 extension, 2 continuation, 3 normal become Items
               // [0, 1+2, 3]. The map becomes 0→0, 1→1, 3→2. Raw index 2 has no map entry, so a
               // reading that refers to it resolves to no item.
               if ( protocol0302Items[ cn ][ i ].HighLimit.isLabelExtension ) { // Check the HighLimit against the pattern of "isLabelExtension" to locate these items and merge them into a single item
                  // eg multi-line items 
                  var clitm = new RetrievedCyraNiaChecklist.ChecklistItem();
                  // The merged item takes its high limit from the second half, and its low limit
                  // and delay flag from the first half. An extension that is the last staged item
                  // reads past the list and throws.
                  clitm.HighLimit = protocol0302Items[ cn ][ i + 1 ].HighLimit;
                  clitm.LowLimit = protocol0302Items[ cn ][ i ].LowLimit;
                  clitm.DelayApplied = protocol0302Delay[ cn ][ i ];
                  clitm.Name = protocol0302Items[ cn ][ i ].Name + protocol0302Items[ cn ][ i + 1 ].Name;
                  i++;
                  CheckLists[ clp ].Items.Add( clitm );
                  needToRemap = true;
                  protocol0302ItemMap[ cn ][ i - 1 ] = CheckLists[ clp ].Items.Count - 1;
               }
               else {
                  var clitm = new RetrievedCyraNiaChecklist.ChecklistItem();
                  clitm.HighLimit = protocol0302Items[ cn ][ i ].HighLimit;
                  clitm.LowLimit = protocol0302Items[ cn ][ i ].LowLimit;
                  clitm.DelayApplied = protocol0302Delay[ cn ][ i ];
                  clitm.Name = protocol0302Items[ cn ][ i ].Name;
                  CheckLists[ clp ].Items.Add( clitm );
                  protocol0302ItemMap[ cn ][ i ] = CheckLists[ clp ].Items.Count - 1;
               }
            }
            // Stores the raw count before the assignment below can lower it.
            protocol0302OldNumberItemsValid[ cn ] = CheckLists[ clp ].NumberItemsValid;
            if ( needToRemap ) {
               // For example, four raw items with one merge leave NumberItemsValid at 3.
               CheckLists[ clp ].NumberItemsValid = ( UInt32 )CheckLists[ clp ].Items.Count;
            }
         }
         // Set on every call, so later calls for this position are no-ops until a checklist packet
         // clears the flag.
         HasShrunkItems[ clp ] = true;
      }

      /// <summary>
      /// Guards MapOfSavedItems in the SAFT26 overload and in the count below. The other overloads
      /// that write the map do not take it.
      /// </summary>
      ReaderWriterLockSlim mapOfSavedItemsLock = new ReaderWriterLockSlim();
      /// <summary>
      /// Counts slots already filled under the exclusive lock, so it cannot overlap a SAFT26 packet
      /// being applied. With the lock's default no-recursion policy, calling this on a thread that
      /// already holds the write lock throws LockRecursionException.
      /// </summary>
      internal Int32 CountNonNullSavedItems {
         get {
            this.mapOfSavedItemsLock.EnterWriteLock();
            try {
               return this.MapOfSavedItems.Count( p => p != null );
            }
            finally {
               this.mapOfSavedItemsLock.ExitWriteLock();
            }
         }
      }

      /// <summary>
      /// Newer saved-item format, in which each reading carries its own checklist number. Item IDs
      /// are translated through protocol0302ItemMap before limits, names, users and corrective
      /// actions are looked up in that checklist.
      /// </summary>
      public void LoadDataFromPacket( SAFT26SavedItemList value ) {
         if ( value == null ) {
            return;
         }

         mapOfSavedItemsLock.EnterWriteLock();
         try {
            for ( Int32 i = 0; i < value.NumberOfItemsInPacket; i++ ) {
               ChecklistPosition clp = ChecklistPosition.One;
               switch ( value.ListOfItems[ i ].ChecklistNumber ) {
               case 2:
                  clp = ChecklistPosition.Two;
                  break;
               case 3:
                  clp = ChecklistPosition.Three;
                  break;
               case 4:
                  clp = ChecklistPosition.Four;
                  break;
               case 5:
                  clp = ChecklistPosition.Five;
                  break;
               case 6:
                  clp = ChecklistPosition.Six;
                  break;
               case 7:
                  clp = ChecklistPosition.Seven;
                  break;
               }

               // This can happen if we have a stop button pressed before we finish downloading all the items as the original number of reading is cached
               // This really should only go with the Large packets and can/will happen due to the original design
               if ( ( value.IndexOfFirstItem + i ) < this.MapOfSavedItems.Count ) {
                  if ( this.MapOfSavedItems[ value.IndexOfFirstItem + i ] == null ) {
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ] = new SavedItem();
                  }

                  // Remap the item numbers first
                  IChecklistItem chklistItm = null;
                  // When a map exists for the checklist, the raw ItemID is translated to its
                  // merged index. A raw ID with no map entry throws KeyNotFoundException, which
                  // the empty catch swallows, leaving no item.
                  if ( protocol0302ItemMap.ContainsKey( value.ListOfItems[ i ].ChecklistNumber - 1 ) && protocol0302ItemMap[ value.ListOfItems[ i ].ChecklistNumber - 1 ] != null ) {
                     try {
                        Int32 actualItemNumber = protocol0302ItemMap[ value.ListOfItems[ i ].ChecklistNumber - 1 ][ value.ListOfItems[ i ].ItemID ];
                        // The merged index is accepted only when it is below the raw count
                        // recorded at shrink time.
                        if ( actualItemNumber < protocol0302OldNumberItemsValid[ value.ListOfItems[ i ].ChecklistNumber - 1 ] ) {
                           chklistItm = CheckLists[ clp ].Items[ actualItemNumber ];
                        }
                     }
                     catch {
                     }
                  }
                  else {
                     // Without a map, the raw ID indexes Items directly. An out-of-range ID throws
                     // out of this method, and the finally block still releases the lock.
                     chklistItm = CheckLists[ clp ].Items[ value.ListOfItems[ i ].ItemID ];
                  }

                  // An unresolved item records Error limits and an empty name. The debugger break
                  // happens only when a debugger is attached.
                  if ( chklistItm == null ) {
                     if ( Debugger.IsAttached ) {
                        Debugger.Break();
                     }
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit = SAFTTemperature.Error;
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].LowLimit = SAFTTemperature.Error;
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Item = String.Empty;
                  }
                  else {
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit = chklistItm.HighLimit;
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].LowLimit = chklistItm.LowLimit;
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Item = chklistItm.Name;
                  }

                  this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistName = CheckLists[ clp ].ChecklistName;
                  if ( this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit.IsError ) {
                     if ( Debugger.IsAttached ) {
                        Debugger.Break();
                     }
                  }
                  // A UserID at or beyond NumberUsersValid records an empty user rather than
                  // indexing the list.
                  this.MapOfSavedItems[ value.IndexOfFirstItem + i ].User = ( value.ListOfItems[ i ].UserID < CheckLists[ clp ].NumberUsersValid ) ? CheckLists[ clp ].UserNames[ ( Int32 )value.ListOfItems[ i ].UserID ] : String.Empty;
                  this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Reading = value.ListOfItems[ i ].Reading;
                  if ( value.ListOfItems[ i ].SavedAt != null ) {
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt = ( DateTime )value.ListOfItems[ i ].SavedAt;
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAtString = this.MakeDateString( this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt );
                  }
                  this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber = clp;
                  this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Notes = String.Empty;
                  this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ReadingNo = i + value.IndexOfFirstItem;

                  // Yes/no items take their corrective action from the yes/no list, and all others
                  // from the temperature list. In both cases a RemedialNumber beyond the valid
                  // count gives an empty string. The checklist is found through the
                  // ChecklistNumber just set, which equals clp.
                  if ( this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit.IsYesNo || this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit.isYes || this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit.isNo ) {
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen = ( value.ListOfItems[ i ].RemedialNumber < CheckLists[ this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber ].NumberYesNoCorrectiveItemsValid ) ? CheckLists[ this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber ].YesNoCorrectiveActions[ ( Int32 )value.ListOfItems[ i ].RemedialNumber ] : String.Empty;
                  }
                  else {
                     this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen = ( value.ListOfItems[ i ].RemedialNumber < CheckLists[ this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber ].NumberTemperatureCorrectiveItemsValid ) ? CheckLists[ this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber ].TemperatureCorrectiveActions[ ( Int32 )value.ListOfItems[ i ].RemedialNumber ] : String.Empty;
                  }

                  if ( chklistItm != null ) {
                     // Prefixes the remedial text with the checklist's global delay. For example,
                     // 60 seconds gives "Time Delay (1 min)" and 120 seconds gives "Time Delay (2
                     // mins)". When a remedial action was chosen, it follows on a new line.
                     // TotalMinutes is printed with the current culture's formatting, so 30
                     // seconds shows as "0.5 min)".
                     if ( chklistItm.DelayApplied ) {
                        String localedText = " min)";
                        if ( CheckLists[ clp ].GlobalItemDelay.TotalMinutes > 1 ) {
                           localedText = " mins)";
                        }
                        if ( !String.IsNullOrEmpty( this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen ) ) {
                           this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen = "Time Delay (" + CheckLists[ clp ].GlobalItemDelay.TotalMinutes.ToString() + localedText + Environment.NewLine + this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen;
                        }
                        else {
                           this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen = "Time Delay (" + CheckLists[ clp ].GlobalItemDelay.TotalMinutes.ToString() + localedText;
                        }
                     }
                  }
               }
            }
         }
         finally {
            mapOfSavedItemsLock.ExitWriteLock();
         }
      }

      /// <summary>
      /// Limits, item name, user, remedial text and checklist name are all resolved against
      /// checklist One. Only ChecklistNumber records the checklist given in the packet. Every slot
      /// in range must already hold a SavedItem.
      /// </summary>
      public void LoadDataFromPacket( SAFTExtendedLargeSavedItemList value ) {
         for ( Int32 i = 0; i < value.NumberOfItemsInPacket; i++ ) {
            ChecklistPosition clp = ChecklistPosition.One;
            switch ( value.ListOfItems[ i ].ChecklistNumber ) {
            case 2:
               clp = ChecklistPosition.Two;
               break;
            case 3:
               clp = ChecklistPosition.Three;
               break;
            case 4:
               clp = ChecklistPosition.Four;
               break;
            case 5:
               clp = ChecklistPosition.Five;
               break;
            case 6:
               clp = ChecklistPosition.Six;
               break;
            case 7:
               clp = ChecklistPosition.Seven;
               break;
            }

            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistName = this.CheckLists[ ChecklistPosition.One ].ChecklistName;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].HighLimit = ( value.ListOfItems[ i ].ItemID < this.CheckLists[ ChecklistPosition.One ].NumberItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].Items[ value.ListOfItems[ i ].ItemID ].HighLimit : SAFTTemperature.Error;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].LowLimit = ( value.ListOfItems[ i ].ItemID < this.CheckLists[ ChecklistPosition.One ].NumberItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].Items[ value.ListOfItems[ i ].ItemID ].LowLimit : SAFTTemperature.Error;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Item = ( value.ListOfItems[ i ].ItemID < this.CheckLists[ ChecklistPosition.One ].NumberItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].Items[ value.ListOfItems[ i ].ItemID ].Name : String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].User = ( value.ListOfItems[ i ].UserID < this.CheckLists[ ChecklistPosition.One ].NumberUsersValid ) ? this.CheckLists[ ChecklistPosition.One ].UserNames[ ( Int32 )value.ListOfItems[ i ].UserID ] : String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Reading = value.ListOfItems[ i ].Reading;
            if ( value.ListOfItems[ i ].SavedAt != null ) {
               this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt = ( DateTime )value.ListOfItems[ i ].SavedAt;
               this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAtString = this.MakeDateString( this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt );
            }
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber = clp;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Notes = String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ReadingNo = i + value.IndexOfFirstItem;
            // Only the temperature corrective list is consulted here, whatever kind of item the
            // reading is.
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen = ( value.ListOfItems[ i ].RemedialNumber < this.CheckLists[ ChecklistPosition.One ].NumberTemperatureCorrectiveItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].TemperatureCorrectiveActions[ ( Int32 )value.ListOfItems[ i ].RemedialNumber ] : String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistName = this.CheckLists[ ChecklistPosition.One ].ChecklistName;
         }
      }

      /// <summary>
      /// Fills only the item name, user, reading, time, number and empty notes and remedial text.
      /// HighLimit, LowLimit and ChecklistName keep whatever the slot already held.
      /// </summary>
      public void LoadDataFromPacket( SAFTLargeSavedItemList value ) {
         for ( Int32 i = 0; i < value.NumberOfItemsInPacket; i++ ) {
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Item = ( value.ListOfItems[ i ].ItemID < this.CheckLists[ ChecklistPosition.One ].NumberItemsValid ) ? this.CheckLists[ ChecklistPosition.One ].Items[ ( Int32 )value.ListOfItems[ i ].ItemID ].Name : String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].User = ( value.ListOfItems[ i ].UserID < this.CheckLists[ ChecklistPosition.One ].NumberUsersValid ) ? this.CheckLists[ ChecklistPosition.One ].UserNames[ ( Int32 )value.ListOfItems[ i ].UserID ] : String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Reading = value.ListOfItems[ i ].Reading;
            if ( value.ListOfItems[ i ].SavedAt != null ) {
               this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt = ( DateTime )value.ListOfItems[ i ].SavedAt;
               this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAtString = this.MakeDateString( this.MapOfSavedItems[ value.IndexOfFirstItem + i ].TakenAt );
            }
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ChecklistNumber = ChecklistPosition.One;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].Notes = String.Empty;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].ReadingNo = i + value.IndexOfFirstItem;
            this.MapOfSavedItems[ value.IndexOfFirstItem + i ].RemedialChosen = String.Empty;
         }
      }

      /// <summary>
      /// Copies exactly ten temperature corrective actions, so both the packet's list and the
      /// checklist's list must hold at least ten entries. A checklist number outside 2 to 7 targets
      /// checklist One.
      /// </summary>
      public void LoadDataFromPacket( SAFTRemedialActions value ) {
         ChecklistPosition clp = ChecklistPosition.One;
         switch ( value.CheckListNumber ) {
            case 2: clp = ChecklistPosition.Two; break;
            case 3: clp = ChecklistPosition.Three; break;
            case 4: clp = ChecklistPosition.Four; break;
            case 5: clp = ChecklistPosition.Five; break;
            case 6: clp = ChecklistPosition.Six; break;
            case 7: clp = ChecklistPosition.Seven; break;
         }
         for ( Int32 i = 0; i < 10; i++ ) {
            this.CheckLists[ clp ].TemperatureCorrectiveActions[ i ] = value.Items[ i ];
         }
      }

      /// <summary>
      /// Pads Items with nulls to cover the packet's range, then writes new items with no delay.
      /// For example, three existing items, IndexOfFirstItem 5 and four items in the packet pad the
      /// list to 9, leaving indices 3 and 4 null.
      /// </summary>
      public void LoadDataFromPacket( SAFTitemList value ) {
         while ( this.CheckLists[ ChecklistPosition.One ].Items.Count < ( value.IndexOfFirstItem + value.NumberOfItemsInPacket ) ) {
            this.CheckLists[ ChecklistPosition.One ].Items.Add( null );
         }
         for ( Int32 i = 0; i < value.NumberOfItemsInPacket; i++ ) {
            RetrievedCyraNiaChecklist.ChecklistItem item = new RetrievedCyraNiaChecklist.ChecklistItem();
            item.DelayApplied = false;
            item.HighLimit = value.ListOfItems[ i ].HighLimit;
            item.LowLimit = value.ListOfItems[ i ].LowLimit;
            item.Name = value.ListOfItems[ i ].Name;
            this.CheckLists[ ChecklistPosition.One ].Items[ ( i + value.IndexOfFirstItem ) ] = item;
         }
      }

      /// <summary>
      /// Writes into the existing UserNames list at the packet's offset. The list is not grown, so
      /// the offset plus the count must fit inside it.
      /// </summary>
      public void LoadDataFromPacket( SAFTuserList value ) {
         for ( Int32 i = 0; i < value.NumberOfUsersInPacket; i++ ) {
            this.CheckLists[ ChecklistPosition.One ].UserNames[ i + value.IndexOfFirstUser ] = value.Users[ i ];
         }
      }

      /// <summary>
      /// Same padding and filling as the SAFTitemList overload, for the large item packet format.
      /// </summary>
      public void LoadDataFromPacket( SAFTLargeItemList value ) {
         while ( this.CheckLists[ ChecklistPosition.One ].Items.Count < ( value.IndexOfFirstItem + value.NumberOfItemsInPacket ) ) {
            this.CheckLists[ ChecklistPosition.One ].Items.Add( null );
         }
         for ( Int32 i = 0; i < value.NumberOfItemsInPacket; i++ ) {
            RetrievedCyraNiaChecklist.ChecklistItem item = new RetrievedCyraNiaChecklist.ChecklistItem();
            item.DelayApplied = false;
            item.HighLimit = value.ListOfItems[ i ].HighLimit;
            item.LowLimit = value.ListOfItems[ i ].LowLimit;
            item.Name = value.ListOfItems[ i ].Name;
            this.CheckLists[ ChecklistPosition.One ].Items[ ( i + value.IndexOfFirstItem ) ] = item;
         }
      }

      /// <summary>
      /// Large-format config on the older path, written into checklist One, which must already
      /// exist. It also carries users, four header lines, up to fifteen items and the image size.
      /// </summary>
      public void LoadDataFromPacket( SAFTLargeConfigPacket value ) {
         Captured = DateTime.Now;

         this.BatteryLevelPercentage = value.BatteryLevel;
         this.CheckLists[ ChecklistPosition.One ].Company = value.CompanyName;
         this.CheckLists[ ChecklistPosition.One ].ChecklistName = value.ConfigurationName;
         this.CheckLists[ ChecklistPosition.One ].DateTimeColumnPosition = value.DateColumnPosition;
         this.InstrumentName = value.DeviceName;
         this.InstrumentFirmwareVersion = value.DeviceVersion;
         // The packet's numeric fields are cast straight to the enum types. A value with no named
         // member is kept as an unnamed enum value.
         this.DateFormat = ( SAFTconfigPacket.DateFormat )value.FormatOfDate;
         this.TimeFormat = ( SAFTconfigPacket.TimeFormat )value.FormatOfTime;
         this.CheckLists[ ChecklistPosition.One ].GenerateExceptionReport = value.GenerateExceptionReport;
         this.CheckLists[ ChecklistPosition.One ].GlobalItemDelay = value.ItemDelay;
         this.CheckLists[ ChecklistPosition.One ].HighLimitColumnPosition = value.HighLimitColumnPosition;
         this.CheckLists[ ChecklistPosition.One ].ItemColumnPosition = value.ItemColumnPosition;
         this.CheckLists[ ChecklistPosition.One ].Location = value.Location;
         this.CheckLists[ ChecklistPosition.One ].LowLimitColumnPosition = value.LowLimitColumnPosition;
         this.MD5ImageHash = value.MD5Hash;
         this.CheckLists[ ChecklistPosition.One ].NoteColumnPosition = value.NoteLimitColumnPosition;
         this.CheckLists[ ChecklistPosition.One ].NumberItemsValid = value.NumberOfItems;
         this.CheckLists[ ChecklistPosition.One ].NumberUsersValid = value.NumberOfUsers;
         this.NumberOfHighAlarmsStored = ( UInt16 )value.NumberOfHighAlarms;
         this.NumberOfLowAlarmsStored = ( UInt16 )value.NumberOfLowAlarms;
         this.CheckLists[ ChecklistPosition.One ].NumberTemperatureCorrectiveItemsValid = value.NumberOfRemedialItems;
         this.NumberOfReadingsStored = ( UInt16 )value.NumberOfSavedReadings;
         this.PCSoftwareVersion = value.PCVersion;
         this.CheckLists[ ChecklistPosition.One ].ReadingColumnPosition = value.ReadingColumnPosition;
         this.CheckLists[ ChecklistPosition.One ].SpareColumnPosition = value.SpareLimitColumnPosition;
         this.RealTimeClock = value.RealTimeClock;
         this.InstrumentTrim = value.Trim;
         this.MeasurementUnits = value.Units;
         this.CheckLists[ ChecklistPosition.One ].UserColumnPosition = value.UserColumnPosition;
         for ( Int32 i = 0; i < value.NumberOfUsersInPacket; i++ ) {
            this.CheckLists[ ChecklistPosition.One ].UserNames[ i + value.IndexOfFirstUser ] = value.Users[ i ];
         }
         this.CheckLists[ ChecklistPosition.One ].HeaderLines[ 0 ] = value.HeaderLine1;
         this.CheckLists[ ChecklistPosition.One ].HeaderLines[ 1 ] = value.HeaderLine2;
         this.CheckLists[ ChecklistPosition.One ].HeaderLines[ 2 ] = value.HeaderLine3;
         this.CheckLists[ ChecklistPosition.One ].HeaderLines[ 3 ] = value.HeaderLine4;
         UInt32 cnt = value.NumberOfItems;
         // At most fifteen items come inline. For example, NumberOfItems 20 writes only indices 0
         // to 14.
         if ( cnt > 15 ) {
            cnt = 15;
         }
         while ( this.CheckLists[ ChecklistPosition.One ].Items.Count < cnt ) {
            this.CheckLists[ ChecklistPosition.One ].Items.Add( null );
         }
         for ( Int32 i = 0; i < cnt; i++ ) {
            RetrievedCyraNiaChecklist.ChecklistItem item = new RetrievedCyraNiaChecklist.ChecklistItem();
            item.DelayApplied = false;
            item.HighLimit = value.Items[ i ].HighLimit;
            item.LowLimit = value.Items[ i ].LowLimit;
            item.Name = value.Items[ i ].Name;
            this.CheckLists[ ChecklistPosition.One ].Items[ i ] = item;
         }
         this.ReportedImageSize = value.ImageSize;
         // The constructor already creates the list, so a new one is made here only if the
         // property was set to null from outside.
         if ( this.MapOfSavedItems == null ) {
            this.MapOfSavedItems = new List<SavedItem>( ( Int32 )this.NumberOfReadingsStored );
         }
         // Unlike the core config packet, this fills the map with empty SavedItem objects. That
         // lets the older saved-item overloads write fields directly.
         while ( MapOfSavedItems.Count < this.NumberOfReadingsStored ) {
            MapOfSavedItems.Add( new SavedItem() );
         }
         // Overwrites user slots 0 to 24 from the packet's first 25 entries, so those slots end up
         // with these values regardless of the offset copy above. The packet's user list must have
         // at least 25 entries.
         for ( Int32 i = 0; i < 25; i++ ) {
            this.CheckLists[ ChecklistPosition.One ].UserNames[ i ] = value.Users[ i ];
         }
      }
   }
}
