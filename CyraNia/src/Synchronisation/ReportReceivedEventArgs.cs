/*
 * Parses a received report: its first byte is the report number and the payload follows it. The
 * report number picks a fixed payload length, and exactly that many bytes after the first are
 * copied into a private array that GetReport hands out. A report number not listed leaves the
 * length at zero, copies nothing and makes GetReport return null.
 */
namespace CyraNia.Synchronisation
{
    using System;
    using System.Runtime.InteropServices;

    public class ReportReceivedEventArgs : EventArgs, IDisposable
    {
        private readonly byte[] rawBytes;

        public ReportReceivedEventArgs(IntPtr rawInfo)
        {
            this.Length = 0;
            ReportNo = Marshal.ReadByte(rawInfo);
            // Report 1 gives 5 payload bytes, so the copy reads bytes 1 to 5 of the report; these
            // cases must stay in step with the byte-array constructor's.
            switch (ReportNo)
            {
                case 1:
                    Length = 5;
                    break;
                case 2:
                case 3:
                case 5:
                case 7:
                case 9:
                case 21:
                    Length = 127;
                    break;
                case 4:
                case 6:
                case 8:
                case 10:
                case 15:
                case 16:
                case 17:
                case 19:
                case 20:
                case 23:
                case 26:
                    Length = 1023;
                    break;
                case 22:
                    Length = 1343;
                    break;
            }
            if (this.Length > 0)
            {
                this.rawBytes = new byte[this.Length];
                // Skips the report-number byte, so the memory at rawInfo must hold at least Length
                // + 1 readable bytes.
                Marshal.Copy(rawInfo + 1, this.rawBytes, 0, this.Length);
            }
        }

        public ReportReceivedEventArgs(byte[] rawInfo)
        {
            this.Length = 0;
            ReportNo = rawInfo[0];
            switch (ReportNo)
            {
                case 1:
                    Length = 5;
                    break;
                case 2:
                case 3:
                case 5:
                case 7:
                case 9:
                case 21:
                    Length = 127;
                    break;
                case 4:
                case 6:
                case 8:
                case 10:
                case 15:
                case 16:
                case 17:
                case 19:
                case 20:
                case 23:
                case 26:
                    Length = 1023;
                    break;
                case 22:
                    Length = 1343;
                    break;
            }
            if (this.Length > 0)
            {
                this.rawBytes = new byte[this.Length];
                // Throws if rawInfo is shorter than Length + 1, for example a 100-byte array for
                // report 2, which needs 128.
                Array.Copy(rawInfo, 1, this.rawBytes, 0, this.Length);
            }
        }

        private int Length { get; set; }

        public byte ReportNo { get; set; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that changes it changes what later callers
        /// see.
        /// </summary>
        public byte[] GetReport()
        {
            return this.rawBytes;
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        ~ReportReceivedEventArgs()
        {
            this.Dispose(false);
        }
    }
}
