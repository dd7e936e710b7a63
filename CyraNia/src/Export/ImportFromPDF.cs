/*
 * Reads the PDF with iTextSharp and walks its embedded-files name tree looking for an attachment
 * whose name ends in .saftrd. The first one found has its bytes passed to ReadSAFTRD, and the
 * search stops there. ReadSAFTRD deserializes those bytes into a string-to-string dictionary. From
 * it, it sets the date, time and unit formats, then branches on the "Version" entry to fill
 * checklist One with items, users and readings, widen the date range in stats, and build a
 * SAFTconfigPacket by reflection. That packet is loaded before the header lines, capture time and
 * header image are written. Finally, the column positions of checklist One are checked against a
 * 16-slot table so that no two columns share a position.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Concurrent;
using TORLANOR.CyraNia.Packets;
using iTextSharp.text.pdf;
using static System.Int32;
using CyraNia.Synchronisation;
using static TORLANOR.CyraNia.Packets.SAFTconfigPacket;

namespace CyraNia.Export
{
  /// <summary>
  /// Loads the data file embedded in a PDF report into a RetrievedCyraNiaInformation. Only
  /// checklist One is filled.
  /// </summary>
  static class ImportFromPDF
  {
    /// <summary>
    /// Returns without changing anything in these cases: the reader reports Tampered, the catalog
    /// has no Names dictionary, there is no EmbeddedFiles entry, or that entry has no flat Names
    /// array. The caller gets no sign of whether an import took place. Exceptions from opening the
    /// PDF or reading the payload propagate to the caller.
    /// </summary>
    internal static void Import(string filename, RetrievedCyraNiaInformation theInterface, ReadInStats stats)
    {
      //Allow the file to now be opened
      using (PdfReader reader = new PdfReader(filename))
      {
        // Nothing is read when the reader's Tampered flag is set.
        if (!reader.Tampered)
        {
          //Get the names tree
          PdfDictionary names = (PdfDictionary)PdfReader.GetPdfObject(reader.Catalog.Get(PdfName.Names));
          // A PDF without a Names dictionary in its catalog has no embedded files to search.
          if (names != null)
          {
            // GetPdfObject resolves an indirect reference, so this works whether EmbeddedFiles is
            // stored inline or as a separate object.
            PdfDictionary embeddedFilesDictionary = (PdfDictionary)PdfReader.GetPdfObject(names.Get(PdfName.Embeddedfiles));
            // Only a Names array held directly in the EmbeddedFiles dictionary is searched.
            if (embeddedFilesDictionary != null)
            {
              //Get the file names
              PdfArray filelist = embeddedFilesDictionary.GetAsArray(PdfName.Names);
              // Under the PDF name-tree layout this array alternates key and value: [name0, spec0,
              // name1, spec1, ...].
              if (filelist != null)
              {
                //Size/2 will be the number of attachments
                for (int f = 0; f < filelist.Size; f++)
                {
                  // Together with the loop's own increment, this steps f over the odd indexes
                  // only. For a Size of 4, the file specs at 1 and 3 are read and the names at 0
                  // and 2 are skipped.
                  f++; //not interested in the name as a general rule
                  PdfDictionary fileSpec = filelist.GetAsDict(f);
                  // The EF dictionary maps one or more keys, such as /F or /UF, to embedded file
                  // streams, and each key is tried in turn.
                  PdfDictionary refs = fileSpec.GetAsDict(PdfName.EF);
                  foreach (PdfName n in refs.Keys)
                  {
                    // The stream is resolved through its indirect reference and cast to PrStream
                    // so that GetStreamBytes can decode it.
                    PrStream stream = (PrStream)PdfReader.GetPdfObject(refs.GetAsIndirectObject(n));
                    // The file name is read from the file spec under the same key as the stream,
                    // so the /F stream is matched with the /F name.
                    String name = fileSpec.GetAsString(n).ToString();
                    // The extension includes the leading dot, so the comparison below is against
                    // ".saftrd".
                    string ext = Path.GetExtension(name);
                    // The lower-casing makes the match case-insensitive, so "Report.SAFTRD" is
                    // accepted as well.
                    if (!string.IsNullOrEmpty(ext)
                      && ext.ToLowerInvariant().Equals(".saftrd"))
                    {
                      // GetStreamBytes returns the stream bytes with its filters decoded, which is
                      // the form the deserializer expects.
                      ReadSAFTRD(filename, PdfReader.GetStreamBytes(stream), theInterface, stats);
                      // Later keys and later attachments are not examined once one payload has
                      // been read.
                      return;
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Expects the decoded payload to be the DataContract XML of a ConcurrentDictionary&lt;string,
    /// string&gt;. Fails with an exception if it is not, or if a key that is read unconditionally
    /// is missing. Those keys include Version, NumberOfSavedReadings, HeaderLine1 to HeaderLine4
    /// and, for versions 2 and 3, NumberOfItems and Units. All results go into checklist One of
    /// theInterface and into stats.
    /// </summary>
    private static void ReadSAFTRD(string filename, byte[] rawBytes, RetrievedCyraNiaInformation theInterface, ReadInStats stats)
    {
      // This instance serves only to supply the type for the serializer. It is replaced by the
      // deserialized object below.
      ConcurrentDictionary<string, string> savedPacket = new ConcurrentDictionary<string, string>();
      // The serializer is bound to the exact dictionary type, so a payload written for another
      // type fails in ReadObject.
      DataContractSerializer deserializer = new DataContractSerializer(savedPacket.GetType());
      using (MemoryStream ms = new MemoryStream(rawBytes))
      {
        // The MemoryStream wraps the raw bytes without copying them and is disposed once
        // ReadObject has finished.
        savedPacket = (ConcurrentDictionary<string, string>)deserializer.ReadObject(ms);
      }
      
      //Format of date
      theInterface.DateFormat = DateFormat.DayMonthYearNumeric;
      // Each format starts at a default and is replaced only when its key exists and parses.
      // Enum.TryParse also accepts a numeric string, so "1" becomes the enum value 1 even if no
      // member is named for it.
      if (savedPacket.ContainsKey("FormatOfDate")
        && Enum.TryParse(savedPacket["FormatOfDate"], out DateFormat df))
      {
        theInterface.DateFormat = df;
      }

      //Format of time
      theInterface.TimeFormat = TimeFormat.Hours24;
      // The time format follows the same pattern, with Hours24 as the fallback.
      if (savedPacket.ContainsKey("FormatOfTime")
        && Enum.TryParse(savedPacket["FormatOfTime"], out TimeFormat tf))
      {
        theInterface.TimeFormat = tf;
      }

      //Units
      theInterface.MeasurementUnits = UnitsType.OldSAFT;
      // The units follow the same pattern, with OldSAFT as the fallback.
      if (savedPacket.ContainsKey("Units")
        && Enum.TryParse(savedPacket["Units"], out UnitsType ut))
      {
        theInterface.MeasurementUnits = ut;
      }
      
      //Version number
      int version = TryParseInt(savedPacket["Version"]);
      // TryParseInt gives -1 for a non-numeric version. Any value other than 1, 2 or 3 skips all
      // content loading, but the column-position check after the switch still runs.
      switch (version)
      {
        // Version 1 has no separate item list. Items come only from the reading rows.
        case 1:
          // nameof yields the key "NumberOfSavedReadings". A non-numeric value gives -1, which
          // makes the reading loop run zero times, while 0 triggers the key scan below.
          int numberRead = TryParseInt(savedPacket[nameof(AppConfigFile.Config.NumberOfSavedReadings)]);
          // The scan keeps the highest index seen plus one. With keys Reading0, Reading4 and
          // Reading2, numberRead ends at 5.
          if (numberRead == 0)
          {
            //Not included before version 2.0 so find out how many there actually are
            foreach (string key in savedPacket.Keys)
            {
              // Lower-casing lets keys such as "READING3" count toward the total.
              string lowerKey = key.ToLowerInvariant();
              if (lowerKey.StartsWith("reading"))
              {
                // Removes the seven characters of "reading". Readings are numbered from 0, so
                // "Reading12" leaves "12" and numberRead becomes at least 13. A suffix that is not
                // a number is ignored.
                lowerKey = lowerKey.Substring(7);
                // TryParse here is Int32.TryParse through the static using. A bare "Reading" key
                // leaves an empty suffix, which fails to parse and is ignored.
                if (TryParse(lowerKey, out int parsedValue)
                    && parsedValue >= numberRead)
                {
                  numberRead = parsedValue + 1;
                }
              }
            }
          }

          // Every index from 0 to numberRead - 1 is looked up with the indexer, so a gap in the
          // numbering throws KeyNotFoundException. ChecklistName and Location are overwritten by
          // each row, so the last row's values are the ones that remain.
          for (int r = 0; r < numberRead; r++)
          {
            //Create the row
            ExportForm.ReadInRow row = new ExportForm.ReadInRow(savedPacket, savedPacket[$"Reading{r.ToString(System.Globalization.CultureInfo.InvariantCulture)}"]);

            //Add checklist name if it is valid
            theInterface.CheckLists[ChecklistPosition.One].ChecklistName = row.CheckList.Trim();
            //Add user if it is valid
            string user = row.User.Trim();
            // Blank names and names already in the list are skipped. NumberUsersValid counts only
            // the names that were added.
            if (!string.IsNullOrEmpty(user)
              && !theInterface.CheckLists[ChecklistPosition.One].UserNames.Contains(user))
            {
              theInterface.CheckLists[ChecklistPosition.One].UserNames.Add(user);
              theInterface.CheckLists[ChecklistPosition.One].NumberUsersValid += 1;
            }

            //Add item if it is valid
            RetrievedCyraNiaChecklist.ChecklistItem newItem = new RetrievedCyraNiaChecklist.ChecklistItem
            {
              Name = row.Item,
              HighLimit = row.HighLimit,
              LowLimit = row.LowLimit,
              DelayApplied = false
            };
            // Whether two rows naming the same item are merged depends on ChecklistItem's
            // equality. NumberItemsValid rises only when an item is actually added.
            if (!theInterface.CheckLists[ChecklistPosition.One].Items.Contains(newItem))
            {
              theInterface.CheckLists[ChecklistPosition.One].Items.Add(newItem);
              theInterface.CheckLists[ChecklistPosition.One].NumberItemsValid += 1;
            }
            //Add location if it is valid - we ignore if it was not
            theInterface.CheckLists[ChecklistPosition.One].Location = row.Location.Trim();
            //Update dates
            if (row.TakenAt > DateTime.MinValue
                && row.TakenAt < DateTime.MaxValue)
            {
              // Only a TakenAt strictly between MinValue and MaxValue counts, so an unset DateTime
              // leaves the range alone. Earliest and Latest are only ever widened, starting from
              // whatever values the caller put in stats.
              if (row.TakenAt < stats.Earliest)
              {
                stats.Earliest = row.TakenAt;
              }
              if (row.TakenAt > stats.Latest)
              {
                stats.Latest = row.TakenAt;
              }
            }

            // The file note is put on the row before the SavedItem is built from it, so every
            // reading carries the same note.
            if (savedPacket.ContainsKey("FileNote"))
            {
              row.FootNote = savedPacket["FileNote"];
            }
            
            //Add reading
            //add comment, add value if it is valid
            SavedItem newReading = new SavedItem(row, theInterface);
            // MapOfSavedItems is used as it is, so it must already exist for version 1. Readings
            // equal to one already in the list are dropped.
            if (!theInterface.MapOfSavedItems.Contains(newReading))
            {
              theInterface.MapOfSavedItems.Add(newReading);
            }
          }

          // This replaces the whole FileNote dictionary with a single entry for position One.
          if (savedPacket.ContainsKey("FileNote"))
          {
            theInterface.FileNote = new System.Collections.Generic.Dictionary<ChecklistPosition, string> {
            { ChecklistPosition.One, savedPacket["FileNote"] } };
          }

          // Each public property of SAFTconfigPacket whose name matches a key is converted
          // according to its type. Properties of any type not handled below, and properties with
          // no matching key, keep the packet's defaults.
          SAFTconfigPacket save = new SAFTconfigPacket();
          foreach (var prop in typeof(SAFTconfigPacket).GetProperties())
          {
            if (savedPacket.ContainsKey(prop.Name))
            {
              // Strings are copied unchanged, including empty ones.
              if (prop.PropertyType == typeof(string))
              {
                prop.SetValue(save, savedPacket[prop.Name], null);
              }
              else if (prop.PropertyType == typeof(int?))
              {
                // An empty value for a nullable int is stored as null. Any other value goes
                // through TryParseInt, so "abc" is stored as -1.
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(int))
              {
                // For plain int properties, an empty value is passed to SetValue as null, and any
                // other value goes through TryParseInt.
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(uint))
              {
                // The uint path also goes through TryParseInt. Under the default unchecked
                // arithmetic, a non-numeric value's -1 becomes 4294967295.
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, (uint)TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(byte))
              {
                // The cast keeps only the low 8 bits, so "300" becomes 44 and a non-numeric
                // value's -1 becomes 255.
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, (byte)TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(decimal))
              {
                // Decimals are written with the invariant culture, like the dates, and read with
                // it here. When parsing fails, the property keeps its default.
                if (decimal.TryParse(savedPacket[prop.Name], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal parsedValue))
                {
                  // Only values that parse are stored.
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(Version))
              {
                if (Version.TryParse(savedPacket[prop.Name], out Version parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(DateTime))
              {
                // DateTime values are stored as OLE Automation doubles, where the whole part
                // counts days and the fraction is the time of day, so .5 is noon. FromOADate
                // throws for a value outside its range.
                if (double.TryParse(savedPacket[prop.Name], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double dblTime))
                {
                  prop.SetValue(save, DateTime.FromOADate(dblTime), null);
                }
              }
              else if (prop.PropertyType ==typeof(DateFormat))
              {
                // Enum properties are parsed by member name or by number, and a failed parse
                // leaves the default.
                if (Enum.TryParse(savedPacket[prop.Name], out DateFormat parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(WhatToDoWithPacket))
              {
                // The same name-or-number parse applies to WhatToDoWithPacket.
                if (Enum.TryParse(savedPacket[prop.Name], out WhatToDoWithPacket parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(TimeFormat))
              {
                // The same parse applies to TimeFormat.
                if (Enum.TryParse(savedPacket[prop.Name], out TimeFormat parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(UnitsType))
              {
                // The same parse applies to UnitsType.
                if (Enum.TryParse(savedPacket[prop.Name], out UnitsType parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
            }
          }

          //Load up the config packet
          theInterface.LoadDataFromPacket(save);

          //Now need to set up headers
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[0] = savedPacket["HeaderLine1"];
          // The four header lines are written after LoadDataFromPacket, and each key is required,
          // since the indexer throws if one is missing.
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[1] = savedPacket["HeaderLine2"];
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[2] = savedPacket["HeaderLine3"];
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[3] = savedPacket["HeaderLine4"];

          //Captured
          if (savedPacket.ContainsKey("Captured"))
          {
            // Captured uses the same invariant-culture OLE Automation double as the DateTime
            // properties. An unparsable value leaves Captured unchanged.
            if (double.TryParse(savedPacket["Captured"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double dblTime))
            {
              theInterface.Captured = DateTime.FromOADate(dblTime);
            }
          }
          //image
          if (savedPacket.ContainsKey("Image"))
          {
            // FromBase64String throws FormatException when the stored image text is not valid
            // Base64.
            theInterface.HeaderImage = Convert.FromBase64String(savedPacket["Image"]);
          }
          // Versions 2 and 3 below each repeat this sequence with the differences noted at each
          // case.
          break;

        // Version 3 differs from version 1 in five ways. It builds items from ItemN entries first.
        // It skips missing Reading keys. It places users into padded slots. It creates
        // MapOfSavedItems when null. It also maps bool properties and skips int properties that
        // have no setter.
        case 3:
          // numberRead is counted the same way as in version 1, scanning the keys when the stored
          // value is 0.
          numberRead = TryParseInt(savedPacket[nameof(AppConfigFile.Config.NumberOfSavedReadings)]);
          if (numberRead == 0)
          {
            //Not included before version 2.0 so find out how many there actually are
            foreach (string key in savedPacket.Keys)
            {
              string lowerKey = key.ToLowerInvariant();
              if (lowerKey.StartsWith("reading"))
              {
                lowerKey = lowerKey.Substring(7);
                if (Int32.TryParse(lowerKey, out int parsedValue)
                    && parsedValue >= numberRead)
                {
                  numberRead = parsedValue + 1;
                }
              }
            }
          }

          //Items
          if (Int32.TryParse(savedPacket["NumberOfItems"], out int numItems))
          {
            //Create items first
            for (int i = 0; i < numItems; i++)
            {
              // Missing ItemN entries are skipped, so a stored count larger than the number of
              // entries does no harm.
              if (savedPacket.ContainsKey($"Item{i}"))
              {
                //Load in the packet and create item
                SAFTRDItemStorage itemInfo = new SAFTRDItemStorage(savedPacket[$"Item{i.ToString(System.Globalization.CultureInfo.InvariantCulture)}"], savedPacket["Units"]);
                // The name and limits come from SAFTRDItemStorage, which is given both the item
                // text and the Units entry.
                RetrievedCyraNiaChecklist.ChecklistItem item = new RetrievedCyraNiaChecklist.ChecklistItem
                {
                  Name = itemInfo.Name,
                  HighLimit = itemInfo.HighLimit,
                  LowLimit = itemInfo.LowLimit,
                  DelayApplied = false
                };
                // These items are added without a duplicate check and without raising
                // NumberItemsValid. A row whose item equals one of them is then not added or
                // counted again.
                theInterface.CheckLists[ChecklistPosition.One].Items.Add(item);
              }
            }
          }

          //Values
          for (int r = 0; r < numberRead; r++)
          {
            // The index is formatted with the invariant culture so that the key matches
            // "Reading0", "Reading1" and so on.
            string keyname = $"Reading{r.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
            // Missing readings are skipped here, unlike in versions 1 and 2, so gaps in the
            // numbering are tolerated.
            if (savedPacket.ContainsKey(keyname))
            {
              //Create the row
              ExportForm.ReadInRow row = new ExportForm.ReadInRow(savedPacket, savedPacket[keyname]);

              //Add checklist name if it is valid
              theInterface.CheckLists[ChecklistPosition.One].ChecklistName = row.CheckList.Trim();
              //Add user if it is valid. Because we might add the signout items unexpectedly we might have to make holes
              string user = row.User.Trim();
              // Empty user names are not filtered out in this version. After padding, an empty
              // name is found among the blank slots and is not added.
              if (!theInterface.CheckLists[ChecklistPosition.One].UserNames.Contains(user))
              {
                // Pads the list until it holds at least NumberUsersValid + 2 entries. With
                // NumberUsersValid 0 and an empty list, two blank entries are added and the user
                // goes into slot 0. The next new user pads the list to three entries and goes into
                // slot 1.
                while (theInterface.CheckLists[ChecklistPosition.One].UserNames.Count <= theInterface.CheckLists[ChecklistPosition.One].NumberUsersValid + 1)
                {
                  theInterface.CheckLists[ChecklistPosition.One].UserNames.Add(string.Empty);
                }

                // The user is written over a blank slot rather than appended, so user names stay
                // packed from index 0 with blanks after them.
                theInterface.CheckLists[ChecklistPosition.One].UserNames[(int)theInterface.CheckLists[ChecklistPosition.One].NumberUsersValid] = user;
                // NumberUsersValid always points at the next slot to fill.
                theInterface.CheckLists[ChecklistPosition.One].NumberUsersValid += 1;
              }

              //Add item if it is valid
              RetrievedCyraNiaChecklist.ChecklistItem newItem = new RetrievedCyraNiaChecklist.ChecklistItem
              {
                Name = row.Item,
                HighLimit = row.HighLimit,
                LowLimit = row.LowLimit,
                DelayApplied = false
              };
              // Items already created from the ItemN entries are found here, so NumberItemsValid
              // counts only the items first seen in readings.
              if (!theInterface.CheckLists[ChecklistPosition.One].Items.Contains(newItem))
              {
                theInterface.CheckLists[ChecklistPosition.One].Items.Add(newItem);
                theInterface.CheckLists[ChecklistPosition.One].NumberItemsValid += 1;
              }
              //Add location if it is valid - we ignore if it was not
              theInterface.CheckLists[ChecklistPosition.One].Location = row.Location.Trim();
              //Update dates
              if (row.TakenAt > DateTime.MinValue
                  && row.TakenAt < DateTime.MaxValue)
              {
                // The date range is widened exactly as in version 1.
                if (row.TakenAt < stats.Earliest)
                {
                  stats.Earliest = row.TakenAt;
                }
                if (row.TakenAt > stats.Latest)
                {
                  stats.Latest = row.TakenAt;
                }
              }

              // The file note is again copied onto every row.
              if (savedPacket.ContainsKey("FileNote"))
              {
                row.FootNote = savedPacket["FileNote"];
              }

              //Add reading
              //add comment, add value if it is valid
              if (theInterface.MapOfSavedItems == null)
              {
                // Version 3 creates the reading list itself when theInterface has none.
                theInterface.MapOfSavedItems = new System.Collections.Generic.List<SavedItem>();
              }
              SavedItem newReading = new SavedItem(row, theInterface);
              // Readings equal to one already in the list are dropped.
              if (!theInterface.MapOfSavedItems.Contains(newReading))
              {
                theInterface.MapOfSavedItems.Add(newReading);
              }
            }
          }

          // As in version 1, this replaces FileNote with a single entry.
          if (savedPacket.ContainsKey("FileNote"))
          {
            theInterface.FileNote = new System.Collections.Generic.Dictionary<ChecklistPosition, string> {
            { ChecklistPosition.One, savedPacket["FileNote"] } };
          }

          // The packet is rebuilt from scratch for this version using the same property-by-type
          // mapping.
          save = new SAFTconfigPacket();
          foreach (var prop in typeof(SAFTconfigPacket).GetProperties())
          {
            if (savedPacket.ContainsKey(prop.Name))
            {
              if (prop.PropertyType == typeof(string))
              {
                prop.SetValue(save, savedPacket[prop.Name], null);
              }
              else if (prop.PropertyType == typeof(int?))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(int))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else if (prop.CanWrite)
                {
                  prop.SetValue(save, TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(uint))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  // The uint cast behaves as in version 1, so -1 becomes 4294967295.
                  prop.SetValue(save, (uint)TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(byte))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  // The byte cast behaves as in version 1, so "300" becomes 44.
                  prop.SetValue(save, (byte)TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(decimal))
              {
                if (decimal.TryParse(savedPacket[prop.Name], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(Version))
              {
                if (Version.TryParse(savedPacket[prop.Name], out Version parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(DateTime))
              {
                // DateTime values are decoded from OLE Automation doubles as before.
                if (double.TryParse(savedPacket[prop.Name], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double dblTime))
                {
                  prop.SetValue(save, DateTime.FromOADate(dblTime), null);
                }
              }
              else if (prop.PropertyType ==typeof(DateFormat))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out DateFormat parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(WhatToDoWithPacket))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out WhatToDoWithPacket parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(TimeFormat))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out TimeFormat parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(UnitsType))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out UnitsType parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(bool))
              {
                // bool.TryParse accepts "True" or "false" in any letter case. Any exception from
                // SetValue is swallowed, leaving the default.
                try
                {
                  if (Boolean.TryParse(savedPacket[prop.Name], out bool parsedValue))
                  {
                    prop.SetValue(save, parsedValue, null);
                  }
                }
                catch
                {
                }
              }
            }
          }

          //Load up the config packet
          theInterface.LoadDataFromPacket(save);

          //Now need to set up headers
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[0] = savedPacket["HeaderLine1"];
          // As in version 1, the header keys are required and are written after the packet is
          // loaded.
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[1] = savedPacket["HeaderLine2"];
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[2] = savedPacket["HeaderLine3"];
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[3] = savedPacket["HeaderLine4"];

          //Captured
          if (savedPacket.ContainsKey("Captured"))
          {
            // Captured is handled as in version 1.
            if (double.TryParse(savedPacket["Captured"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double dblTime))
            {
              theInterface.Captured = DateTime.FromOADate(dblTime);
            }
          }
          //image
          if (savedPacket.ContainsKey("Image"))
          {
            // A bad Base64 image throws FormatException.
            theInterface.HeaderImage = Convert.FromBase64String(savedPacket["Image"]);
          }
          // Version 2 follows below.
          break;

        // Version 2 builds items from ItemN entries like version 3 but handles readings like
        // version 1. Every Reading key must exist, blank users are skipped, and users are
        // appended. Readings are added without a null or duplicate check.
        case 2:
          // The reading count comes from the same key, with the same scan when it is 0.
          numberRead = TryParseInt(savedPacket[nameof(AppConfigFile.Config.NumberOfSavedReadings)]);
          if (numberRead == 0)
          {
            //Not included before version 2.0 so find out how many there actually are
            foreach (string key in savedPacket.Keys)
            {
              string lowerKey = key.ToLowerInvariant();
              if (lowerKey.StartsWith("reading"))
              {
                lowerKey = lowerKey.Substring(7);
                if (Int32.TryParse(lowerKey, out int parsedValue)
                    && parsedValue >= numberRead)
                {
                  numberRead = parsedValue + 1;
                }
              }
            }
          }

          //Items
          if (Int32.TryParse(savedPacket["NumberOfItems"], out numItems))
          {
            //Create items first
            for (int i = 0; i < numItems; i++)
            {
              // Missing ItemN entries are skipped, as in version 3.
              if (savedPacket.ContainsKey($"Item{i}"))
              {
                //Load in the packet and create item
                SAFTRDItemStorage itemInfo = new SAFTRDItemStorage(savedPacket[$"Item{i.ToString(System.Globalization.CultureInfo.InvariantCulture)}"], savedPacket["Units"]);
                // The initializer order has no effect. Name, limits and DelayApplied are set just
                // as in version 3.
                RetrievedCyraNiaChecklist.ChecklistItem item = new RetrievedCyraNiaChecklist.ChecklistItem
                {
                  HighLimit = itemInfo.HighLimit,
                  LowLimit = itemInfo.LowLimit,
                  Name = itemInfo.Name,
                  DelayApplied = false
                };
                // As in version 3, these items are neither checked for duplicates nor counted in
                // NumberItemsValid.
                theInterface.CheckLists[ChecklistPosition.One].Items.Add(item);
              }
            }
          }

          //Values
          for (int r = 0; r < numberRead; r++)
          {
            //Create the row
            ExportForm.ReadInRow row = new ExportForm.ReadInRow(savedPacket, savedPacket[$"Reading{r.ToString(System.Globalization.CultureInfo.InvariantCulture)}"]);

            //Add checklist name if it is valid
            theInterface.CheckLists[ChecklistPosition.One].ChecklistName = row.CheckList.Trim();
            //Add user if it is valid
            string user = row.User.Trim();
            // Users are handled as in version 1: blanks and repeats are skipped, and new names are
            // appended.
            if (!string.IsNullOrEmpty(user)
              && !theInterface.CheckLists[ChecklistPosition.One].UserNames.Contains(user))
            {
              theInterface.CheckLists[ChecklistPosition.One].UserNames.Add(user);
              theInterface.CheckLists[ChecklistPosition.One].NumberUsersValid += 1;
            }

            //Add item if it is valid
            RetrievedCyraNiaChecklist.ChecklistItem newItem = new RetrievedCyraNiaChecklist.ChecklistItem
            {
              Name = row.Item,
              HighLimit = row.HighLimit,
              LowLimit = row.LowLimit,
              DelayApplied = false
            };
            // Only items not already created from the ItemN entries are added and counted.
            if (!theInterface.CheckLists[ChecklistPosition.One].Items.Contains(newItem))
            {
              theInterface.CheckLists[ChecklistPosition.One].Items.Add(newItem);
              theInterface.CheckLists[ChecklistPosition.One].NumberItemsValid += 1;
            }
            //Add location if it is valid - we ignore if it was not
            theInterface.CheckLists[ChecklistPosition.One].Location = row.Location.Trim();
            //Update dates
            if (row.TakenAt > DateTime.MinValue
                && row.TakenAt < DateTime.MaxValue)
            {
              // The date range is widened as in the other versions.
              if (row.TakenAt < stats.Earliest)
              {
                stats.Earliest = row.TakenAt;
              }
              if (row.TakenAt > stats.Latest)
              {
                stats.Latest = row.TakenAt;
              }
            }

            // The file note is copied onto each row before the reading is built.
            if (savedPacket.ContainsKey("FileNote"))
            {
              row.FootNote = savedPacket["FileNote"];
            }

            //Add reading
            //add comment, add value if it is valid
            theInterface.MapOfSavedItems.Add(new SavedItem(row, theInterface));
          }

          // FileNote is replaced with a single entry for position One.
          if (savedPacket.ContainsKey("FileNote"))
          {
            theInterface.FileNote = new System.Collections.Generic.Dictionary<ChecklistPosition, string> {
            { ChecklistPosition.One, savedPacket["FileNote"] } };
          }

          // The config packet is rebuilt with the same type mapping as version 3, except that int
          // properties are set without a CanWrite check.
          save = new SAFTconfigPacket();
          foreach (var prop in typeof(SAFTconfigPacket).GetProperties())
          {
            if (savedPacket.ContainsKey(prop.Name))
            {
              if (prop.PropertyType == typeof(string))
              {
                prop.SetValue(save, savedPacket[prop.Name], null);
              }
              else if (prop.PropertyType == typeof(int?))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(int))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(uint))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, (uint)TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(byte))
              {
                if (String.IsNullOrEmpty(savedPacket[prop.Name]))
                {
                  prop.SetValue(save, null, null);
                }
                else
                {
                  prop.SetValue(save, (byte)TryParseInt(savedPacket[prop.Name]), null);
                }
              }
              else if (prop.PropertyType == typeof(decimal))
              {
                if (decimal.TryParse(savedPacket[prop.Name], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(Version))
              {
                if (Version.TryParse(savedPacket[prop.Name], out Version parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(DateTime))
              {
                // DateTime values are decoded from OLE Automation doubles as in the other
                // versions.
                if (double.TryParse(savedPacket[prop.Name], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double dblTime))
                {
                  prop.SetValue(save, DateTime.FromOADate(dblTime), null);
                }
              }
              else if (prop.PropertyType ==typeof(DateFormat))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out DateFormat parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(WhatToDoWithPacket))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out WhatToDoWithPacket parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(TimeFormat))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out TimeFormat parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType ==typeof(UnitsType))
              {
                if (Enum.TryParse(savedPacket[prop.Name], out UnitsType parsedValue))
                {
                  prop.SetValue(save, parsedValue, null);
                }
              }
              else if (prop.PropertyType == typeof(bool))
              {
                // Exceptions while setting a bool property are swallowed here as in version 3.
                try
                {
                  if (Boolean.TryParse(savedPacket[prop.Name], out bool parsedValue))
                  {
                    prop.SetValue(save, parsedValue, null);
                  }
                }
                catch
                {
                }
              }
            }
          }

          //Load up the config packet
          theInterface.LoadDataFromPacket(save);

          //Now need to set up headers
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[0] = savedPacket["HeaderLine1"];
          // The header keys are required here too.
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[1] = savedPacket["HeaderLine2"];
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[2] = savedPacket["HeaderLine3"];
          theInterface.CheckLists[ChecklistPosition.One].HeaderLines[3] = savedPacket["HeaderLine4"];

          //Captured
          if (savedPacket.ContainsKey("Captured"))
          {
            // Captured is parsed as in the other versions.
            if (double.TryParse(savedPacket["Captured"], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double dblTime))
            {
              theInterface.Captured = DateTime.FromOADate(dblTime);
            }
          }
          //image
          if (savedPacket.ContainsKey("Image"))
          {
            // The image is decoded from Base64 as in the other versions.
            theInterface.HeaderImage = Convert.FromBase64String(savedPacket["Image"]);
          }
          // Every version path, including an unknown one, then reaches the column check below.
          break;
      }
      {
        // Each slot holds 0 while free and 1 once a column has claimed it. The call order sets
        // priority: HighLimit claims first and Spare last. If HighLimit and Reading both ask for
        // 3, HighLimit keeps 3 and Reading becomes -1.
        int[] columnNos = new int[16];
        
        theInterface.CheckLists[ChecklistPosition.One].HighLimitColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].HighLimitColumnPosition, ref columnNos);
        theInterface.CheckLists[ChecklistPosition.One].LowLimitColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].LowLimitColumnPosition, ref columnNos);
        theInterface.CheckLists[ChecklistPosition.One].NoteColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].NoteColumnPosition, ref columnNos);
        theInterface.CheckLists[ChecklistPosition.One].ReadingColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].ReadingColumnPosition, ref columnNos);
        theInterface.CheckLists[ChecklistPosition.One].UserColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].UserColumnPosition, ref columnNos);
        theInterface.CheckLists[ChecklistPosition.One].DateTimeColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].DateTimeColumnPosition, ref columnNos);
        theInterface.CheckLists[ChecklistPosition.One].ItemColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].ItemColumnPosition, ref columnNos);
        // Spare is checked last, so it loses any clash with every other column.
        theInterface.CheckLists[ChecklistPosition.One].SpareColumnPosition = CheckColumnIsntDuplicated(
          theInterface.CheckLists[ChecklistPosition.One].SpareColumnPosition, ref columnNos);
      }
    }

    /// <summary>
    /// Returns null for null, passes negative positions through without claiming a slot, and turns
    /// positions of 16 or more into -1. Otherwise it claims the slot and returns the position, or
    /// returns -1 when the slot is already taken. The ref array is changed in place and shared
    /// across the calls.
    /// </summary>
    private static int? CheckColumnIsntDuplicated(int? pos, ref int[] columnNos)
    {
      if (!pos.HasValue)
      {
        return null;
      }

      // Negative positions are passed through as they are, and they never occupy a slot.
      if (pos.Value < 0)
      {
        return pos;
      }

      if (pos.Value >= columnNos.Length)
      {
        //position is outside the available columns - will get fixed by the following code
        return -1;
      }

      // Marking the slot makes any later call asking for the same position fall into the else
      // branch.
      if (columnNos[pos.Value] == 0)
      {
        columnNos[pos.Value] = 1;
      }
      else
      {
        //don't allow position to store - will get fixed by the following code
        pos = -1;
      }
      // The result is the original position when the slot was free, and -1 otherwise.
      return pos;
    }

    /// <summary>
    /// Returns -1 instead of throwing for null, empty or non-numeric text, or a value outside the
    /// int range. For example, "12" gives 12, while "abc" and "3000000000" give -1. A stored -1
    /// cannot be told apart from a failed parse.
    /// </summary>
    private static int TryParseInt(string value)
    {
      if (Int32.TryParse(value, out int result))
      {
        return result;
      }
      return -1;
    }
  }
}
