/*
 * Serializable settings and content of a document: company and location text, four header lines,
 * header image bytes, unit and date and time format flags, users, items with limits, nullable
 * column positions and an exception report flag.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CyraNia
{
    [Serializable]
    public class Document
    {
        public string CompanyName;
        public string Location;
        public string HeaderLine1;
        public string HeaderLine2;
        public string HeaderLine3;
        public string HeaderLine4;
        public byte[] HeaderImage;
        public bool UnitsInF;
        public bool DateFormatIsUS;
        /// <summary>
        /// XmlSerializer writes each entry as its own repeated Users element, with no wrapping list
        /// element.
        /// </summary>
        [XmlElement("Users")]
        public List<string> Users;
        [XmlElement("Items")]
        public List<DocumentItem> Items;

        public bool TimeFormatIs24;

        /// <summary>
        /// A null default lets XmlSerializer omit column numbers that are unset.
        /// </summary>
        [DefaultValue(null)]
        public int? UserColumnNo;
        [DefaultValue(null)]
        public int? ItemColumnNo;
        [DefaultValue(null)]
        public int? DateTimeColumnNo;
        [DefaultValue(null)]
        public int? ReadingColumnNo;
        [DefaultValue(null)]
        public int? HighLimitColumnNo;
        [DefaultValue(null)]
        public int? LowLimitColumnNo;

        [DefaultValue(null)]
        public int? NotesColumnNo;

        [DefaultValue(false)]
        public bool GenerateExceptionReport;

        /// <summary>
        /// Starts with an empty image and empty lists rather than null.
        /// </summary>
        public Document()
        {
            this.HeaderImage = new byte[0];

            this.Users = new List<string>();
            this.Items = new List<DocumentItem>();
        }
    }
}
