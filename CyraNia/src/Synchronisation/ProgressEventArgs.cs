/*
 * Event data that carries one integer progress value, set at construction.
 */
using System;

namespace CyraNia.Synchronisation
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int value)
        {
            Value = value;
        }

        public int Value;
    }
}
