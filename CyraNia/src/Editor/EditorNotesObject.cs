/*
 * Holds one notes file's data in memory: header image and info, a file note, and lists of
 * checklists, items, locations, read-in rows and users, beside a configuration packet. The
 * constructor builds a metric configuration with fixed column positions. Once the lists are
 * filled, GenerateSavedReadings turns each row into a SavedItem and writes the counts and the
 * current clock into the configuration.
 */
using System;
using System.Collections.Generic;
using TORLANOR.CyraNia;
using CyraNia.Export;

namespace CyraNia.Editor
{
	public class EditorNotesObject : IProcessSAFT, IDisposable, ISupportImportFromPDF
	{
		private byte[] headerImage;

		private TORLANOR.CyraNia.Packets.SAFTHeaderInfo headerInfo;

		private string fileNote;

		private List<string> checklists = new List<string>();

		private List<TORLANOR.CyraNia.Packets.SAFTitemList.Item> items = new List<TORLANOR.CyraNia.Packets.SAFTitemList.Item>();

		private List<string> locations = new List<string>();

		private List<Export.ExportForm.ReadInRow> rows = new List<Export.ExportForm.ReadInRow>();

		private List<string> users = new List<string>();

		/// <summary>
		/// Column positions run from date at 0 through item, user, high limit, low limit and
		/// reading to note at 6.
		/// </summary>
		public EditorNotesObject(string filename)
		{
			this.configuration = new TORLANOR.CyraNia.Packets.SAFTconfigPacket();
			this.configuration.Units = TORLANOR.CyraNia.Packets.SAFTconfigPacket.UnitsType.Metric;
			this.configuration.DateColumnPosition = 0;
			this.configuration.ItemColumnPosition = 1;
			this.configuration.UserColumnPosition = 2;
			this.configuration.HighLimitColumnPosition = 3;
			this.configuration.LowLimitColumnPosition = 4;
			this.configuration.ReadingColumnPosition = 5;
			this.configuration.NoteLimitColumnPosition = 6;
			this.MapOfSavedItems = new List<Synchronisation.ProcessSAFT.SavedItem>();
		}

		public List<Synchronisation.ProcessSAFT.SavedItem> MapOfSavedItems
		{
      get;
      set;
		}

		/// <summary>
		/// Returns the same list object as listOfItems, so assigning listOfItems changes what this
		/// property returns.
		/// </summary>
		public ICollection<TORLANOR.CyraNia.Packets.SAFTitemList.Item> MapOfItems
		{
      get
			{
				return this.items;
			}
		}

		public TORLANOR.CyraNia.Packets.SAFTconfigPacket Configuration
		{
      get;
      set;
		}

		/// <summary>
		/// Forwards to Configuration, so both names always refer to the same packet.
		/// </summary>
		public TORLANOR.CyraNia.Packets.SAFTconfigPacket configuration
		{
			get
			{
				return this.Configuration;
			}
			set
			{
				this.Configuration = value;
			}
		}

		public DateTime Captured
		{
      get;
      set;
		}

		public byte[] RecvImageBuffer
		{
      get
			{
				return this.headerImage;
			}
			set
			{
				this.headerImage = value;
			}
		}

		public TORLANOR.CyraNia.Packets.SAFTHeaderInfo HeaderInfo
		{
      get
			{
				return this.headerInfo;
			}
			set
			{
				this.headerInfo = value;
			}
		}

		public DateTime earliest
		{
      get;
      set;
		}

		public DateTime latest
		{
      get;
      set;
		}

		public List<string> listOfChecklists
		{
      get
			{
				return this.checklists;
			}
			set
			{
				this.checklists = value;
			}
		}

		public List<TORLANOR.CyraNia.Packets.SAFTitemList.Item> listOfItems
		{
      get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		public List<string> listOfLocations
		{
      get
			{
				return this.locations;
			}
			set
			{
				this.locations = value;
			}
		}

		public List<Export.ExportForm.ReadInRow> listOfRows
		{
      get
			{
				return this.rows;
			}
			set
			{
				this.rows = value;
			}
		}

		public List<string> listOfUsers
		{
      get
			{
				return this.users;
			}
			set
			{
				this.users = value;
			}
		}

		/// <summary>
		/// Calls the virtual Dispose(true) and then suppresses finalization; the Dispose(bool) here
		/// is empty, so derived classes can override it.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Each call appends to MapOfSavedItems without clearing it, so a second call adds another
		/// set numbered again from 0.
		/// </summary>
		internal void GenerateSavedReadings()
		{
			int i = 0;
			foreach (Export.ExportForm.ReadInRow row in this.listOfRows)
			{
				Synchronisation.ProcessSAFT.SavedItem item = new Synchronisation.ProcessSAFT.SavedItem();
				item.HighLimit = row.HighLimit;
				item.LowLimit = row.LowLimit;
				item.Item = row.Item;
				item.Notes = row.Note;
				item.Reading = row.Reading;
				// ReadingNo is the row's zero-based position in listOfRows; for example, the third
				// row gets 2.
				item.ReadingNo = i++;
				item.TakenAt = row.TakenAt;
				item.User = row.User;
				item.TakenAtString = Synchronisation.ProcessSAFT.MakeDateString(this, item.TakenAt, false);
				this.MapOfSavedItems.Add(item);
			}
			// The configuration name comes from the first checklist only; with no checklists the
			// existing name is kept.
			if (this.listOfChecklists.Count > 0)
			{
				this.configuration.ConfigurationName = this.listOfChecklists[0];
			}
			this.configuration.NumberOfItems = (uint)this.listOfItems.Count;
			// Counts everything in MapOfSavedItems, including items that were already there before
			// this call.
			this.configuration.NumberOfSavedReadings = (uint)this.MapOfSavedItems.Count;
			this.configuration.NumberOfUsers = (uint)this.listOfUsers.Count;
			this.configuration.RealTimeClock = DateTime.Now;
		}

		public string FileNote
		{
			get
			{
				return this.fileNote;
			}
			set
			{
				this.fileNote = value;
			}
		}
	}
}
