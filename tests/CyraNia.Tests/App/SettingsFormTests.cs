using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CyraNia.Editor;
using Xunit;

namespace CyraNia.Tests.App
{
    /// <summary>
    /// The settings dialog as Settings on the editor's ribbon and the sync window's tray menu open
    /// it: the SettingsUserControl it hosts writes the registry through Settings.
    /// </summary>
    public class SettingsFormTests
    {
        [Fact]
        public void SaveSettingsWritesWhatSettingsReadsBackAndCloses()
        {
            var folder = NewFolder();
            using (var form = new SettingsForm())
            {
                form.Show();
                var control = Field<SettingsUserControl>(form, "settingsUserControl");
                Field<TextBox>(control, "textBox1").Text = folder;
                Field<RadioButton>(control, "radioButton1").Checked = true;
                Field<RadioButton>(control, "UKDateFormat").Checked = true;

                Field<Button>(control, "SaveSettings").PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.False(form.Visible);
            }
            Assert.Equal(folder, Settings.SaveDirectory);
            Assert.True(Settings.UnitsInC);
            Assert.False(Settings.USDateFormat);
            Assert.NotNull(Settings.TimeZone);
        }

        [Fact]
        public void CancelClosesWithoutWriting()
        {
            var folder = NewFolder();
            using (var form = new SettingsForm())
            {
                form.Show();
                var control = Field<SettingsUserControl>(form, "settingsUserControl");
                Field<TextBox>(control, "textBox1").Text = folder;

                Field<Button>(control, "Cancel").PerformClick();

                Assert.Equal(DialogResult.Cancel, form.DialogResult);
                Assert.False(form.Visible);
            }
            Assert.NotEqual(folder, Settings.SaveDirectory);
        }

        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cyrania-save-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
