using TORLANOR.CyraNia.Packets;
using CyraNia.Synchronisation;
using System.IO;
using System.Windows.Forms;

namespace CyraNia
{
    /// <summary>
    /// A class to allow another PC program to be able to call the various functions we need to run
    /// CyraNias in production.
    /// </summary>
    public class ProductionSupport
    {
        /// <summary>
        /// Connect to HID Device
        /// This will return null if no device is connected
        /// </summary>
        public IHIDPort GetFirstConnectedDevice()
        {
            // Only the first matching device is used; with several loggers plugged in, the choice
            // follows the order GetActiveDevices returns.
            var devices = HIDPort.GetActiveDevices(0x0483u, 0xA07Au);
            if (devices.Count > 0)
            {
                return new HIDPort(devices[0]);
            }
            return null;
        }

        /// <summary>
        /// Returns the connected Serial Number
        /// If no HID Device is connected the return will be null
        /// </summary>
        public string GetConnectedDeviceSerialNumber()
        {
            // Same ID pair as GetFirstConnectedDevice; keep them in step. Each call enumerates
            // afresh, so the two methods can see different devices if one is plugged in between
            // calls.
            var devices = HIDPort.GetActiveDevices(0x0483u, 0xA07Au);
            if (devices.Count > 0)
            {
                return devices[0].SerialNumber;
            }
            return null;
        }

        /// <summary>
        /// The calling application has a stream of an SAF-T-RD, allow this to be sent to the CyraNia
        /// </summary>
        public void SendChecklistThroughUI(Stream fs)
        {
            // Write the stream to a temp file.
            string fileName = System.IO.Path.GetTempFileName();
            // The dialog takes a file path, not a stream, so the stream is copied to a temp file;
            // the finally removes it even if the dialog throws.
            try
            {
                using (var tempFile = new FileStream(fileName, FileMode.Create))
                {
                    if (fs != null)
                    {
                        // Copies from the stream's position to its end, however many reads that
                        // takes. A null stream leaves the temp file empty but the dialog still
                        // opens.
                        fs.CopyTo(tempFile);
                        // Closed before the dialog reads the file; the enclosing using disposes it
                        // again without effect.
                        tempFile.Close();
                    }
                    ConfirmSendChecklist sendChecklist = new ConfirmSendChecklist(null, fileName, "default.saft");
                    sendChecklist.AutoSend = true;
                    sendChecklist.ShowDialog();
                }
            }
            finally
            {
                // Clean up
                try
                {
                    // Delete failures are swallowed so clean-up never replaces an exception thrown
                    // by the dialog.
                    File.Delete(fileName);
                }
                catch
                {
                }
            }
        }
    }
}
