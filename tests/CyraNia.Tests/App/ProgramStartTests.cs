using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace CyraNia.Tests.App
{
    /// <summary>
    /// Starts CyraNia.exe the way a user does, each test with a HOME of its own, so that its
    /// registry (file-backed under Mono, in HOME/.mono/registry) and its Documents start empty and
    /// no other test's settings reach it. The starts used here end without a window. Also, in
    /// this process, the advanced-tools password that resetpassword clears and the notice of the
    /// error-tracker target that a start may add.
    /// </summary>
    public class ProgramStartTests : IDisposable
    {
        private readonly TempFolder home = new TempFolder();

        /// <summary>Where Mono keeps the values of HKCU\Software\TORLANOR Ltd\SAFT\Settings.</summary>
        private string ValuesFile
        {
            get { return Path.Combine(home.Path, ".mono", "registry", "CurrentUser", "software", "torlanor ltd", "saft", "settings", "values.xml"); }
        }

        /// <summary>
        /// The first run, here with resetpassword, which also clears the advanced-tools password.
        /// </summary>
        [Fact]
        public void FirstRunWritesTheStarterChecklistAndSelectsIt()
        {
            SetValues(Tuple.Create("AdvancedPassword", "secret"));

            Start("resetpassword");

            var selectedFile = Value("SelectedFile");
            Assert.True(File.Exists(selectedFile), selectedFile);
            Assert.Equal(bool.TrueString, Value("AutoCreatedDefaultFile"));
            Document starter;
            using (var reader = new StreamReader(selectedFile))
                starter = (Document)Program.DocumentSerializer.Deserialize(reader);
            Assert.NotEmpty(starter.Users);
            Assert.Contains(starter.Items, i => i.HighLimit == decimal.MaxValue && i.LowLimit == decimal.MinValue);
            Assert.Contains(starter.Items, i => i.HighLimit > i.LowLimit && i.HighLimit != decimal.MaxValue);
            Assert.Equal(string.Empty, Value("AdvancedPassword"));
        }

        [Fact]
        public void LaterRunLeavesTheUsersChoiceAndDoesNotRecreateTheStarter()
        {
            var chosen = Path.Combine(home.Path, "mine.saft");
            SetValues(Tuple.Create("SelectedFile", chosen), Tuple.Create("AutoCreatedDefaultFile", bool.TrueString));

            Start("resetpassword");

            Assert.Equal(chosen, Value("SelectedFile"));
            Assert.False(File.Exists(Path.Combine(home.Path, "CyraNia", "default.saft")));
        }

        [Fact]
        public void AdvancedPasswordIsStoredProtectedAndReadBack()
        {
            try
            {
                Settings.AdvancedPassword = "secret";

                using (var key = Registry.CurrentUser.OpenSubKey(@"Software\TORLANOR Ltd\SAFT\Settings"))
                    Assert.DoesNotContain("secret", (string)key.GetValue("AdvancedPassword"));
                Assert.Equal("secret", Settings.AdvancedPassword);
            }
            finally
            {
                Settings.AdvancedPassword = string.Empty;
            }
        }

        /// <summary>
        /// The request and error parts of the notice (its user part needs Windows) for an error
        /// logged with only a message, as the target's Write hands it on, with request values
        /// holding XML's special characters.
        /// </summary>
        [Fact]
        public void ErrorNoticeOfAMessageOnlyErrorIsWellFormed()
        {
            var pulse = new ProjectLockerPulse { hashtableCGIData = new Hashtable { { "query", "a=1&b=<2>" } }, hashtableParamsData = new Hashtable { { "name", "\"Anna's\"" } } };
            Func<string, XElement> part = name => XElement.Parse((string)typeof(ProjectLockerPulse).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pulse, new object[] { new Exception("Fridge too warm") }));

            Assert.Equal(new[] { "a=1&b=<2>", "\"Anna's\"" }, part("GetRequestData").Descendants("var").Select(v => v.Value));
            Assert.Equal("Fridge too warm", (string)part("GetErrorData").Element("message"));
        }

        public void Dispose()
        {
            home.Dispose();
        }

        /// <summary>Runs CyraNia.exe with the arguments under Mono and waits for it to end.</summary>
        private void Start(string arguments)
        {
            // CodeBase, not Location: the runner may shadow-copy the program away from its libraries.
            var exe = new Uri(typeof(Settings).Assembly.CodeBase).LocalPath;
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false };
            info.EnvironmentVariables["HOME"] = home.Path;
            using (var process = Process.Start(info))
            {
                var ended = process.WaitForExit(60000);
                if (!ended)
                    process.Kill();
                Assert.True(ended, "CyraNia " + arguments + " did not end by itself");
            }
        }

        private string Value(string name)
        {
            return XElement.Load(ValuesFile).Elements("value").Where(v => (string)v.Attribute("name") == name).Select(v => v.Value).Single();
        }

        private void SetValues(params Tuple<string, string>[] values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ValuesFile));
            new XElement("values", values.Select(v => new XElement("value", new XAttribute("name", v.Item1), new XAttribute("type", "string"), v.Item2))).Save(ValuesFile);
        }
    }
}
