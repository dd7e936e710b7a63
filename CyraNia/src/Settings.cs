/*
 * Keeps the program's per-user settings as values under one current-user registry key, and each
 * property opens that key on every get and set instead of caching anything. Getters open the key
 * read-only and fall back to a default when the key or value is missing. Setters create the key if
 * needed and write the value at once. Strings, DWord flags, enum names and a protected password
 * all share that key, and SelectedFileDoNotAsk is cleared whenever the last directory or the
 * selected file is written. ImageHash, built once by the static constructor, exposes an "Images"
 * subkey as a dictionary from 16-byte arrays to binary blobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CyraNia.Editor;

namespace CyraNia
{
    internal static  class Settings
    {
        /// <summary>
        /// Path under HKEY_CURRENT_USER that every property and the ImageHash subkey live beneath.
        /// </summary>
        private const string RegKey = @"Software\TORLANOR Ltd\SAFT\Settings";

        /// <summary>
        /// Runs once before Settings is first used. CreateSubKey opens the key, or creates it if
        /// absent. The handle is not disposed here, because SettingsHash derives its Images subkey
        /// from it and keeps that subkey for as long as ImageHash is held.
        /// </summary>
        static Settings (){
            ImageHash = new SettingsHash(Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey));
        }
        /// <summary>
        /// The last directory opened via open file dialog
        /// </summary>
        public static string OpenFileDialogLastDirectory
        {
            get
            {
                var ret = string.Empty;
               using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
               {
                   if (key != null)
                   {
                       // GetValue hands back ret when the value is absent, so a first run yields
                       // an empty string rather than null.
                       ret = (string)key.GetValue("OpenFileLastSaved", ret, Microsoft.Win32.RegistryValueOptions.None);
                   }
               }
                return ret;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("OpenFileLastSaved", value, Microsoft.Win32.RegistryValueKind.String);
                    }
                }
                // Storing a new last directory also resets SelectedFileDoNotAsk, and this happens
                // after the directory is written.
                SelectedFileDoNotAsk = false;
            }
        }

        /// <summary>
        /// The file path to the last loaded SAFT file to open by default
        /// </summary>
        public static string SelectedFile
        {
            get
            {
                var ret = string.Empty;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        ret = (string)key.GetValue("SelectedFile", ret, Microsoft.Win32.RegistryValueOptions.None);
                    }
                }
                return ret;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("SelectedFile", value, Microsoft.Win32.RegistryValueKind.String);
                    }
                }
                // As with the last directory, storing a new file clears SelectedFileDoNotAsk, so
                // that flag only lasts until the selected file or the directory next changes.
                SelectedFileDoNotAsk = false;
            }
        }

        /// <summary>
        /// Folder used for saving, read with a default under the user's documents folder.
        /// </summary>
        public static string SaveDirectory
        {
            get
            {
                // Used only when the key or the "Directory" value is absent. For example, this
                // gives Documents\CyraNia.
                var ret = System.IO.Path.Combine(System.Environment.GetFolderPath(
                    System.Environment.SpecialFolder.Personal), "CyraNia");
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        ret = (string)key.GetValue("Directory", ret, Microsoft.Win32.RegistryValueOptions.None);
                    }
                }
                return ret;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("Directory", value, Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
        }

        public static bool TimeFormat
        {
            get
            {
                var ret = (uint) 0;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // A missing value reads as 1 and gives true, but a missing key leaves ret
                        // at 0 and gives false. So with no key at all the getter returns false,
                        // while a key without TimeFormat returns true. Only a stored 1 counts as
                        // true; a stored 2 reads as false.
                        ret = (uint)((int)key.GetValue("TimeFormat", 1, Microsoft.Win32.RegistryValueOptions.None));
                    }
                }
                return ret == 1;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // Stored as a DWord 1 or 0 so that the getter's int cast and its test
                        // against 1 read it back.
                        key.SetValue("TimeFormat", value ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
        }

        public static bool USDateFormat
        {
            get
            {
                var ret = (uint)0;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // Same defaults as TimeFormat: true when the key exists without this
                        // value, and false when the key itself is missing.
                        ret = (uint)((int)key.GetValue("USDateFormat", 1, Microsoft.Win32.RegistryValueOptions.None));
                    }
                }
                return ret == 1;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("USDateFormat", value ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
        }

        public static bool UnitsInC
        {
            get
            {
                var ret = (uint)0;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // Unlike the two format flags, a missing value defaults to 0 here, so
                        // Celsius stays off unless 1 is stored.
                        ret = (uint)((int)key.GetValue("UnitsInC", 0, Microsoft.Win32.RegistryValueOptions.None));
                    }
                }
                return ret == 1;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("UnitsInC", value ? 1 : 0, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
        }

        /// <summary>
        /// Set by the static constructor; because the setter is public, a caller can replace it.
        /// </summary>
        public static SettingsHash ImageHash { get; set; }

        public static TimeZoneInfo TimeZone
        {
            get
            {
                // The machine's local zone id is the default, used when the key or the value is
                // missing.
                var ret = TimeZoneInfo.Local.Id;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        ret = (string)key.GetValue("TimeZone", ret, Microsoft.Win32.RegistryValueOptions.None);
                    }
                }

                // FindSystemTimeZoneById throws TimeZoneNotFoundException when the stored id is
                // not a zone known to this machine, and it does so on every read.
                return TimeZoneInfo.FindSystemTimeZoneById(ret);
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // Only the zone's Id string is stored; the getter rebuilds the
                        // TimeZoneInfo from it.
                        key.SetValue("TimeZone", value.Id, Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
        }

        /// <summary>
        /// The three OrderSlot properties each store an OrderItem as its name string and differ
        /// only in the value name they use.
        /// </summary>
        internal static SettingsUserControl.OrderItem OrderSlot3
        {
            get
            {
                var ret = SettingsUserControl.OrderItem.Unknown;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // If the stored text is not a valid OrderItem name or number, TryParse
                        // sets ret to the enum's zero value, and that replaces the Unknown default
                        // set above.
                        Enum.TryParse<SettingsUserControl.OrderItem>((string)key.GetValue("OrderSlot3", SettingsUserControl.OrderItem.Unknown.ToString(), Microsoft.Win32.RegistryValueOptions.None), out ret);
                    }
                }
                return ret;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // Writes the enum's name text, which is the form the getter's TryParse
                        // reads back.
                        key.SetValue("OrderSlot3",value.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
        }

        internal static SettingsUserControl.OrderItem OrderSlot2
        {
            get
            {
                var ret = SettingsUserControl.OrderItem.Unknown;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        Enum.TryParse<SettingsUserControl.OrderItem>((string)key.GetValue("OrderSlot2", SettingsUserControl.OrderItem.Unknown.ToString(), Microsoft.Win32.RegistryValueOptions.None), out ret);
                    }
                }
                return ret;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("OrderSlot2", value.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
        }

        internal static SettingsUserControl.OrderItem OrderSlot1
        {
            get
            {
                var ret = SettingsUserControl.OrderItem.Unknown;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        Enum.TryParse<SettingsUserControl.OrderItem>((string)key.GetValue("OrderSlot1", SettingsUserControl.OrderItem.Unknown.ToString(), Microsoft.Win32.RegistryValueOptions.None), out ret);
                    }
                }
                return ret;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("OrderSlot1", value.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
        }

        public static string AdvancedPassword
        {
            get
            {
                var ret = string.Empty;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // The getter below decodes Base64 and then unprotects with CurrentUser
                        // scope, so it reads back what the setter wrote for the same Windows user.
                        ret = (string)key.GetValue("AdvancedPassword", ret, Microsoft.Win32.RegistryValueOptions.None);
                    }
                }
                // Stored protected, as the setter writes it; an empty value is no password.
                return ret.Length == 0 ? ret : Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(ret), null, DataProtectionScope.CurrentUser));
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // Stored as the Base64 text of the password protected with the user's data
                        // protection key, never as plain text. An empty value (no password, as
                        // resetpassword sets it) is stored empty.
                        key.SetValue("AdvancedPassword", value.Length == 0 ? value : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser)), Microsoft.Win32.RegistryValueKind.String);
                    }
                }
            }
        }

        public static bool DoNotSync
        {
            get
            {
                var ret = 0;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // The cast to int expects a DWord value, and any positive number reads as
                        // true.
                        ret = (int)key.GetValue("DoNotSync", ret, Microsoft.Win32.RegistryValueOptions.None);
                    }
                }
                return ret > 0;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        // Written with DWord kind, so the getter's int read sees 1 for true and 0
                        // for false.
                        key.SetValue("DoNotSync", value, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
        }

        /// <summary>
        /// When true, the program skips asking about the selected file; both file-path setters
        /// above clear it.
        /// </summary>
        public static bool SelectedFileDoNotAsk
        {
            get
            {
                var ret = 0;
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegKey))
                {
                    if (key != null)
                    {
                        ret = (int)key.GetValue("SelectedFileDoNotAsk", ret, Microsoft.Win32.RegistryValueOptions.None);
                    }
                }
                return ret > 0;
            }
            set
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegKey))
                {
                    if (key != null)
                    {
                        key.SetValue("SelectedFileDoNotAsk", value, Microsoft.Win32.RegistryValueKind.DWord);
                    }
                }
            }
        }

        /// <summary>
        /// A dictionary over registry values. Each key array becomes a Base64 value name and each
        /// value array is stored as binary, so every operation reads or writes the registry
        /// directly and nothing is cached.
        /// </summary>
        public class SettingsHash : IDictionary<byte[], byte[]>
        {
            private readonly Microsoft.Win32.RegistryKey theKey;

            public SettingsHash(Microsoft.Win32.RegistryKey theKey)
            {
                // Entries live in an Images subkey, created if absent, so they stay apart from the
                // setting values in the parent key.
                this.theKey = theKey.CreateSubKey("Images");
            }

            public void Add(byte[] key, byte[] value)
            {
                if (key == null)
                {
                    throw new ArgumentNullException("key");
                }
                if (value == null){
                    throw new ArgumentNullException("value");
                }
                // Only 16-byte keys are accepted, and 16 bytes encode to a 24-character Base64
                // name ending in two '=' padding signs.
                if (key.Length != 16){
                    throw new ArgumentException("key");
                }
                // SetValue overwrites an existing name, so Add on a key already present replaces
                // its value instead of throwing as Dictionary.Add would.
                theKey.SetValue(Convert.ToBase64String(key), value, Microsoft.Win32.RegistryValueKind.Binary);
            }

            public bool ContainsKey(byte[] key)
            {
                try
                {
                    // A null key makes ToBase64String throw ArgumentNullException, which the catch
                    // turns into false.
                    var searcher = Convert.ToBase64String(key);
                    var valueNames = theKey.GetValueNames();
                    // Scans every value name in turn. Lowercasing both sides gives the same
                    // case-insensitive match that the registry uses for value names.
                    return valueNames.Any(x => x.ToLowerInvariant().Equals(searcher.ToLowerInvariant()));
                }
                catch
                {
                    return false;
                }
            }

            public ICollection<byte[]> Keys
            {
                // Decodes each value name back to bytes into a new list, so later registry changes
                // do not show in the returned collection.
                get { return theKey.GetValueNames().Select(Convert.FromBase64String).ToList(); }
            }

            public bool Remove(byte[] key)
            {
                if (!ContainsKey(key)){
                    return false;
                }
                // ContainsKey above filters out absent and null keys, so DeleteValue is only
                // reached for a name that exists.
                theKey.DeleteValue(Convert.ToBase64String(key));
                return true;
            }

            public bool TryGetValue(byte[] key, out byte[] value)
            {
                if (ContainsKey(key))
                {
                    // Reads the registry again after ContainsKey, so the value returned is
                    // whatever is stored at that moment.
                    value = this[key];
                    return true;
                }
                value = null;
                return false;
            }

            public ICollection<byte[]> Values
            {
                get
                {
                    // A name that is gone by the time it is read gives an empty array instead of
                    // null.
                    return theKey.GetValueNames().Select(value => (byte[])theKey.GetValue(value, new byte[0])).ToList();
                }
            }

            public byte[] this[byte[] key]
            {
                // Returns null for a missing key rather than throwing KeyNotFoundException.
                get { return (byte[])theKey.GetValue(Convert.ToBase64String(key), null); }
                // Goes through Add, so the null checks and the 16-byte check also apply to
                // assignment through the indexer.
                set { Add(key, value); }
            }

            public void Add(KeyValuePair<byte[], byte[]> item)
            {
                Add(item.Key, item.Value);
            }

            public void Clear()
            {
                // Names are fetched into an array first, so deleting values inside the loop does
                // not change the sequence being walked.
                var valuesToDelete = theKey.GetValueNames();
                foreach (var del in valuesToDelete){
                    theKey.DeleteValue(del);
                }
            }

            public bool Contains(KeyValuePair<byte[], byte[]> item)
            {
                if (!ContainsKey(item.Key))
                {
                    return false;
                }
                // Compares contents with structural equality, because byte arrays would otherwise
                // compare by reference.
                var comparer = (System.Collections.IStructuralEquatable) this[item.Key];
                return comparer.Equals(item.Value, System.Collections.StructuralComparisons.StructuralEqualityComparer);
            }

            public void CopyTo(KeyValuePair<byte[], byte[]>[] array, int arrayIndex)
            {
                // Writes the entries from arrayIndex onward in enumeration order.
                foreach (var pair in this)
                {
                    array[arrayIndex++] = pair;
                }
            }

            public int Count
            {
                // Live count of the values under the Images subkey.
                get { return theKey.ValueCount; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool Remove(KeyValuePair<byte[], byte[]> item)
            {
                // Only a stored pair with the same value is removed.
                return Contains(item) && Remove(item.Key);
            }

            public IEnumerator<KeyValuePair<byte[], byte[]>> GetEnumerator()
            {
                // Value names are read once, when the enumerator is created. Each blob is read
                // only when the enumeration reaches it, and an empty array is used if that value
                // has gone by then.
                return theKey.GetValueNames()
                    .Select(name => new KeyValuePair<byte[], byte[]>(Convert.FromBase64String(name), (byte[])theKey.GetValue(name, new byte[0])))
                    .GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
