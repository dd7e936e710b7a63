using System;
using System.Collections.Generic;
using TORLANOR.CyraNia.Packets;

namespace CyraNia.Export
{
    /// <summary>
    /// Use to read pages of CyraNia PDF reports into the same storage at an old .HEX file
    /// </summary>
    interface ISupportImportFromPDF
    {
        /// <summary>
        /// With no access modifier this interface is internal, so only this assembly can implement
        /// it. Every list has a setter, so it may be replaced outright.
        /// </summary>
        List<ExportForm.ReadInRow> listOfRows { get; set; }
        List<string> listOfUsers { get; set; }
        List<string> listOfLocations { get; set; }
        List<string> listOfChecklists { get; set; }
        List<SAFTitemList.Item> listOfItems { get; set; }
        string FileNote { get; set; }
        DateTime latest { get; set; }
        DateTime earliest { get; set; }
        DateTime Captured { get; set; }
        SAFTconfigPacket Configuration { get; set; }
        byte[] RecvImageBuffer { get; set; }
        SAFTHeaderInfo HeaderInfo { get; set; }
    }
}
