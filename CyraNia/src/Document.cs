/*
 * Holds one document's settings: report header text and image, unit and date/time format flags,
 * optional column numbers, name lists, and items with their limits. The constructor sets all four
 * lists and the header image to empty, so a new document never holds null there.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using TORLANOR.CyraNia.Packets;

namespace CyraNia
{
	[Serializable]
	public class Document 
	{
		public string CompanyName;
		public bool DateFormatIsUS;
		/// <summary>
		/// A null default lets XmlSerializer omit the element when no column is set; the same holds
		/// for the other nullable column numbers.
		/// </summary>
		[DefaultValue(null)]
		public int? DateTimeColumnNo;
		[DefaultValue(false)]
		public bool GenerateExceptionReport;
		[XmlElement(typeof(Editor.XmlTimeSpan))]
		public TimeSpan GlobalItemDelay;
		public byte[] HeaderImage;
		public string HeaderLine1;
		public string HeaderLine2;
		public string HeaderLine3;
		public string HeaderLine4;
		[DefaultValue(null)]
		public int? HighLimitColumnNo;
		[DefaultValue(null)]
		public int? ItemColumnNo;
		/// <summary>
		/// XmlElement on a list writes each entry as its own repeated element, with no wrapping
		/// list element.
		/// </summary>
		[XmlElement("Items")]
		public List<DocumentItem> Items;
		public string Location;
		[DefaultValue(null)]
		public int? LowLimitColumnNo;
		[DefaultValue(null)]
		public int? NotesColumnNo;
		[DefaultValue(null)]
		public int? ReadingColumnNo;
		[XmlElement("RemedialActions")]
		public List<string> RemedialActions;
		public bool TimeFormatIs24;
		public bool UnitsInF;
		[DefaultValue(null)]
		public int? UserColumnNo;
		[XmlElement("Users")]
		public List<string> Users;
		[XmlElement("YesNoRemedialActions")]
		public List<string> YesNoRemedialActions;

		public Document()
		{
			HeaderImage = new byte[0];
			Users = new List<string>();
			RemedialActions = new List<string>();
			YesNoRemedialActions = new List<string>();
			Items = new List<DocumentItem>();
		}

	}

	[Serializable]
	public class DocumentItem : IDocumentItem
	{
		public bool ApplyGlobalDelayFlag
		{
			get; set;
		}
		public string Name
		{
			get; set;
		}
		public decimal HighLimit
		{
			get; set;
		}
		public decimal LowLimit
		{
			get; set;
		}
	}
}
