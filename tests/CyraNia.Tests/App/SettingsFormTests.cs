/*
 * Drives SettingsForm the way a user would, by filling in the hosted SettingsUserControl and
 * clicking its Save or Cancel button, then checks the form's DialogResult, that it hid, and what
 * Settings reads back. xUnit builds a new instance for each test, and Dispose restores the three
 * settings these tests touch and removes the temporary folder, so each run leaves the stored
 * settings as it found them.
 */
using System;
using System.Windows.Forms;
using CyraNia.Editor;
using Xunit;
using static CyraNia.Tests.TestSupport;

namespace CyraNia.Tests.App
{
    /// <summary>
    /// The settings dialog as Settings on the editor's ribbon and the sync window's tray menu open
    /// it: the SettingsUserControl it hosts writes the registry through Settings.
    /// </summary>
    public class SettingsFormTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();
        /// <summary>
        /// These are read when the instance is built, before any test code runs, so Dispose puts
        /// back the earlier values even when an assertion fails.
        /// </summary>
        private readonly string saveDirectory = Settings.SaveDirectory;
        private readonly bool unitsInC = Settings.UnitsInC;
        private readonly bool usDateFormat = Settings.USDateFormat;

        public void Dispose()
        {
            Settings.SaveDirectory = saveDirectory;
            Settings.UnitsInC = unitsInC;
            Settings.USDateFormat = usDateFormat;
            folder.Dispose();
        }

        [Fact]
        public void SaveSettingsWritesWhatSettingsReadsBackAndCloses()
        {
            using (var form = new SettingsForm())
            {
                // The form is shown first, so the Visible check after the click shows that the
                // button hid it.
                form.Show();
                var control = Field<SettingsUserControl>(form, "settingsUserControl");
                Field<TextBox>(control, "textBox1").Text = folder.Path;
                Field<RadioButton>(control, "radioButton1").Checked = true;
                Field<RadioButton>(control, "UKDateFormat").Checked = true;
                // The opposite in the registry, so only Save can make the checks below pass.
                Settings.SaveDirectory = "elsewhere";
                Settings.UnitsInC = false;
                Settings.USDateFormat = true;

                Field<Button>(control, "SaveSettings").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.False(form.Visible);
            }
            // These are checked after the form is disposed, so the values come from Settings
            // itself.
            Assert.Equal(folder.Path, Settings.SaveDirectory);
            Assert.True(Settings.UnitsInC);
            Assert.False(Settings.USDateFormat);
        }

        [Fact]
        public void CancelClosesWithoutWriting()
        {
            using (var form = new SettingsForm())
            {
                form.Show();
                var control = Field<SettingsUserControl>(form, "settingsUserControl");
                Field<TextBox>(control, "textBox1").Text = folder.Path;

                Field<Button>(control, "Cancel").PerformClick();

                Assert.Equal(DialogResult.Cancel, form.DialogResult);
                Assert.False(form.Visible);
            }
            // This test never writes the folder path to Settings itself, so a match here could
            // only have come from the control.
            Assert.NotEqual(folder.Path, Settings.SaveDirectory);
        }
    }
}
