/*
 * Wraps a HID device opened by path in a FileStream, turning incoming input reports into
 * ReceivedPacket events and writing output reports. The constructor opens the handle, sizes the
 * read buffer from the device's input report length and starts an asynchronous read. UserCallback
 * ends each read, raises the event and starts the next one, so a single buffer is reused with one
 * read pending at a time. Report lengths are cached in static fields after the first successful
 * query and shared by all instances. CloseDevice or Dispose nulls the stream, which stops the read
 * loop.
 */
using TORLANOR.CyraNia.Packets;
using Microsoft.Win32.SafeHandles;
using NLog;
using CyraNia.Synchronisation;
using System;
using System.IO;
using static CyraNia.Synchronisation.HIDPort.NativeMethods;

namespace CyraNia
{
    public class HIDPort3 : TORLANOR.CyraNia.Packets.IHIDPort, IDisposable
    {
        static HIDPort3()
        {
            maxBufferLength = 0;
            Log = NLog.LogManager.GetLogger("ProcessSAFT");
        }

        public HIDPort3(HIDPortInfo thePort)
        {

            _thePort = thePort;
            theStream = new System.IO.FileStream(HIDPort.NativeMethods.CreateFile(thePort.Path, unchecked((int)0xC0000000), 3, null, 3, 0, IntPtr.Zero), FileAccess.ReadWrite);
            // The stream must exist before this line because the lambda reads its handle; the
            // lambda runs only when no length is cached yet, and a failed query yields a
            // zero-length buffer.
            readBuffer = new byte[GetMaxBufferLength(() => theStream.SafeFileHandle)];
            // Starts the read loop that UserCallback keeps going.
            theStream.BeginRead(readBuffer, 0, readBuffer.Length, UserCallback, this);
        }
        public void CloseDevice()
        {
            if (theStream != null)
            {
                theStream.Dispose();
                theStream = null;
            }
        }

        private void UserCallback(IAsyncResult ar)
        {
            if (ar.IsCompleted)
            {
                // Copied to a local so that CloseDevice nulling the field concurrently cannot
                // cause a null dereference between the check and the calls below.
                var stream = theStream;
                if (stream != null)
                {
                    try
                    {
                        stream.EndRead(ar);
                    }
                    catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
                    {
                        // The device was closed (CloseDevice, Dispose) or removed while this read
                        // was pending, so reading ends here.
                        return;
                    }
                    // Handlers run synchronously within this callback, before the next BeginRead
                    // below reuses readBuffer.
                    var info = new ReportReceivedEventArgs(readBuffer);
                    ReceivedPacket?.Invoke(this, new DataEventArgs<GenericPacketAsBytes>(new GenericPacketAsBytes(info.ReportNo, info.GetReport())));
                    // Restarts on the same stream and buffer; the loop continues until EndRead
                    // throws or the field has been nulled.
                    stream.BeginRead(readBuffer, 0, readBuffer.Length, UserCallback, this);
                }
            }
        }

        public string FriendlyName
        {
            get { return _thePort.FriendlyName; }
        }

        public bool IsOpen
        {
            get
            {
                return theStream != null && theStream.CanRead && theStream.CanWrite;
            }
        }

        public uint ProductID
        {
            get { return (uint)_thePort.ProductId; }
        }

        public Int16 ProtocolVersion
        {
            get { return _thePort.Version; }
        }

        public string SerialNumber
        {
            get { return _thePort.SerialNumber; }
        }

        public uint VendorID
        {
            get { return (uint)_thePort.VendorId; }
        }

        internal static int GetMaxBufferLength(Func<SafeFileHandle> hidHandle, bool outputReport = false)
        {
            // After the first success, every port gets the cached input (or output) report length
            // without its own handle being queried.
            if (maxBufferLength > 0)
                return outputReport ? maxOutputLength : maxBufferLength;
            // On any zero return nothing is cached, so the next call queries the handle again.
            var handle = hidHandle();
            if (handle == null)
                return 0;
            try
            {
                var myCapabilities = default(HIDP_CAPS);
                IntPtr lpData = default(IntPtr);
                HidD_GetPreparsedData(handle, ref lpData);
                if (lpData != IntPtr.Zero)
                {
                    HidP_GetCaps(lpData, ref myCapabilities);
                    // Preparsed data is freed right after the capabilities are copied into the
                    // local struct, before the lengths are read from it.
                    HidD_FreePreparsedData(ref lpData);
                    // The cache test looks only at this input length, so if a device reports an
                    // input length of 0 its output length is never returned from cache.
                    maxBufferLength = myCapabilities.InputReportByteLength;
                    maxOutputLength = myCapabilities.OutputReportByteLength;
                    return outputReport ? maxOutputLength : maxBufferLength;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public int WriteReport(uint reportId, byte[] payload)
        {
            if (Log.IsTraceEnabled)
                Log.Trace($"Sent: {reportId}-{BitConverter.ToString(payload)}");
            // Always sends a full output-report-length buffer: report ID in byte 0, payload from
            // byte 1, zero padded. With 65 bytes, at most 64 payload bytes fit. A longer payload
            // makes Array.Copy throw.
            var buffer = new byte[GetMaxBufferLength(() => theStream.SafeFileHandle, true)];
            // Only the low byte of the report ID is kept; for example 0x105 is sent as 0x05.
            buffer[0] = ((byte)reportId);
            Array.Copy(payload, 0, buffer, 1, payload.Length);
            // When the stream cannot write, nothing is sent, yet the full buffer length is still
            // returned.
            if (theStream.CanWrite)
                theStream.Write(buffer, 0, buffer.Length);
            return buffer.Length;
        }

        /// <summary>
        /// Works like CloseDevice but ignores exceptions from disposing the stream; a second call
        /// does nothing because the field is already null.
        /// </summary>
        public void Dispose()
        {
            if (theStream != null)
            {
                try
                {
                    theStream.Dispose();
                }
                catch
                {
                    //Ignore
                }
                theStream = null;
            }
        }

        private static NLog.Logger Log;
        private readonly HIDPortInfo _thePort;
        private System.IO.FileStream theStream;
        public event EventHandler<DataEventArgs<GenericPacketAsBytes>> ReceivedPacket;
        private byte[] readBuffer;
        /// <summary>
        /// Zero means not yet known. Once set, every instance uses the lengths of the first device
        /// queried successfully.
        /// </summary>
        private static int maxBufferLength;
        private static int maxOutputLength;
    }
}
