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

		private List<string> listOfChecklists1 = new List<string>();

		private List<TORLANOR.CyraNia.Packets.SAFTitemList.Item> listOfItems1 = new List<TORLANOR.CyraNia.Packets.SAFTitemList.Item>();

		private List<string> listOfLocations1 = new List<string>();

		private List<Export.ExportForm.ReadInRow> listOfRows1 = new List<Export.ExportForm.ReadInRow>();

		private List<string> listOfUsers1 = new List<string>();

		/// <summary>
		/// Sets metric units and a default column order of date, item, user, high limit, low limit,
		/// reading and note at positions 0 to 6.
		/// </summary>
		public EditorNotesObject(string filename)
		{
			this.configuration = new TORLANOR.CyraNia.Packets.SAFTconfigPacket();
			this.configuration.Units = TORLANOR.CyraNia.Packets.SAFTconfigPacket.UnitsType.Metric;
			this.configuration.DateColumnPosition = new int?(0);
			this.configuration.ItemColumnPosition = new int?(1);
			this.configuration.UserColumnPosition = new int?(2);
			this.configuration.HighLimitColumnPosition = new int?(3);
			this.configuration.LowLimitColumnPosition = new int?(4);
			this.configuration.ReadingColumnPosition = new int?(5);
			this.configuration.NoteLimitColumnPosition = new int?(6);
			this.MapOfSavedItems = new List<Synchronisation.ProcessSAFT.SavedItem>();
		}

		public List<Synchronisation.ProcessSAFT.SavedItem> MapOfSavedItems
		{
      get;
      set;
		}

		/// <summary>
		/// Returns the current listOfItems list, so assigning listOfItems changes what this
		/// exposes.
		/// </summary>
		public ICollection<TORLANOR.CyraNia.Packets.SAFTitemList.Item> MapOfItems
		{
      get
			{
				return this.listOfItems1;
			}
		}

		public TORLANOR.CyraNia.Packets.SAFTconfigPacket Configuration
		{
      get;
      set;
		}

		/// <summary>
		/// Alias of Configuration with the same storage, so setting either one replaces the packet
		/// seen through both.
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
				return this.listOfChecklists1;
			}
			set
			{
				this.listOfChecklists1 = value;
			}
		}

		public List<TORLANOR.CyraNia.Packets.SAFTitemList.Item> listOfItems
		{
      get
			{
				return this.listOfItems1;
			}
			set
			{
				this.listOfItems1 = value;
			}
		}

		public List<string> listOfLocations
		{
      get
			{
				return this.listOfLocations1;
			}
			set
			{
				this.listOfLocations1 = value;
			}
		}

		public List<Export.ExportForm.ReadInRow> listOfRows
		{
      get
			{
				return this.listOfRows1;
			}
			set
			{
				this.listOfRows1 = value;
			}
		}

		public List<string> listOfUsers
		{
      get
			{
				return this.listOfUsers1;
			}
			set
			{
				this.listOfUsers1 = value;
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Appends one saved reading per imported row and never clears MapOfSavedItems, so a second
		/// call adds duplicates and the count includes them.
		/// </summary>
		internal void GenerateSavedReadings()
		{
			int i = 0;
			foreach (Export.ExportForm.ReadInRow b in this.listOfRows)
			{
				Synchronisation.ProcessSAFT.SavedItem item = new Synchronisation.ProcessSAFT.SavedItem();
				item.HighLimit = b.HighLimit;
				item.LowLimit = b.LowLimit;
				item.Item = b.Item;
				item.Notes = b.Note;
				item.Reading = b.Reading;
				// Numbers are zero-based in row order and restart at 0 on every call.
				item.ReadingNo = i++;
				item.TakenAt = b.TakenAt;
				item.User = b.User;
				// Must follow the TakenAt assignment because the string is formatted from
				// item.TakenAt.
				item.TakenAtString = Synchronisation.ProcessSAFT.MakeDateString(this, item.TakenAt, false);
				this.MapOfSavedItems.Add(item);
			}
			// With no checklists the existing ConfigurationName is left unchanged.
			if (this.listOfChecklists.Count > 0)
			{
				this.configuration.ConfigurationName = this.listOfChecklists[0];
			}
			this.configuration.NumberOfItems = (uint)this.listOfItems.Count;
			this.configuration.NumberOfSavedReadings = (uint)this.MapOfSavedItems.Count;
			this.configuration.NumberOfUsers = (uint)this.listOfUsers.Count;
			// Records local time at generation, not the time the readings were taken.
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
