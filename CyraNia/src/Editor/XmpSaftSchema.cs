/*
 * Defines an iTextSharp XMP metadata schema with two text properties, a configuration and a
 * location, under one namespace prefix. Each Add method stores its string as a LangAlt value keyed
 * by prefix plus entry name.
 */
using System.Media;
using System.Net.NetworkInformation;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Xsl;
using System.Xml.XPath;
using iTextSharp.text;
using iTextSharp.text.xml;
using iTextSharp.text.pdf;
using iTextSharp.text.xml.xmp;
using iTextSharp.text.xml.simpleparser;

using Microsoft.Win32;
using DevComponents.DotNetBar;

using CyraNia.Editor;

namespace CyraNia.Editor
{
    public class XmpSaftSchema : XmpSchema
    {
        private const string ConfigurationEntry = "CONFIGURATION";
        private const string LocationEntry = "LOCATION";
        private const string schemaURI = "http://www.saftvendor.example/saft/1.0/";
        private const string xPathID = "saft";

        /// <summary>
        /// The base receives a namespace declaration of the form xmlns:prefix="uri", whose prefix
        /// must match the one used in property keys.
        /// </summary>
        public XmpSaftSchema()
            :base("xmlns:" + xPathID + "=\"" + schemaURI + "\"")
        {

        }

        public void AddConfiguration(string value)
        {
            // The key becomes "saft:CONFIGURATION".
            this.SetProperty(xPathID + ":" + ConfigurationEntry, new LangAlt(value));
        }

        public void AddLocation(string value)
        {
            // The key becomes "saft:LOCATION".
            this.SetProperty(xPathID + ":" + LocationEntry, new LangAlt(value));
        }
    }
}
