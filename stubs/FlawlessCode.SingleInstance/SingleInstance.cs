// Stand-in for FlawlessCode.SingleInstance (an outside library no registry serves): tells the first process
// that holds a GUID on this machine from later ones. Mono's named mutexes are seen by one process only, so
// the first instance holds a locked file named after the GUID in the temp folder for as long as it lives.
// ArgumentsReceived is declared for the caller but never raised: a lock file carries no arguments from a
// later instance to the first.
using System;
using System.IO;

namespace FlawlessCode
{
    /// <summary>
    /// One instance per GUID on this machine: the first process to create it for a GUID is the first
    /// instance until it disposes of it or exits.
    /// </summary>
    public class SingleInstance : IDisposable
    {
        private FileStream lockFile;

        /// <summary>
        /// Takes the lock for <paramref name="identifier"/> if no other instance holds it.
        /// </summary>
        public SingleInstance(Guid identifier)
        {
            string path = Path.Combine(Path.GetTempPath(), identifier.ToString("B") + ".lock");
            try
            {
                lockFile = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                // A byte-range lock keeps other processes out; the system drops it when the holder exits.
                lockFile.Lock(0, 1);
            }
            catch (IOException)
            {
                if (lockFile != null)
                    lockFile.Dispose();
                lockFile = null;
            }
        }

        /// <summary>
        /// The arguments a later instance was started with.
        /// </summary>
        public class ArgumentsReceivedEventArgs : EventArgs
        {
        }

        /// <summary>
        /// Declared only: a later instance's arguments never reach the first one here.
        /// </summary>
        public event EventHandler<ArgumentsReceivedEventArgs> ArgumentsReceived
        {
            add { }
            remove { }
        }

        /// <summary>
        /// True when this process holds the GUID: no other instance for it was running.
        /// </summary>
        public bool IsFirstInstance
        {
            get { return lockFile != null; }
        }

        /// <summary>
        /// Lets the GUID go, so a later instance can be the first.
        /// </summary>
        public void Dispose()
        {
            if (lockFile == null)
                return;
            lockFile.Dispose();
            lockFile = null;
        }
    }
}
