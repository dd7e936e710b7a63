using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CyraNia.Tests
{
    /// <summary>
    /// A new empty folder in the temporary folder, deleted with all it holds on Dispose.
    /// </summary>
    internal sealed class TempFolder : IDisposable
    {
        public readonly string Path = Directory.CreateDirectory(
            System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cyrania-" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// What several test classes use: checklist files as the editor saves them, the forms' private
    /// members, and message boxes answered.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// A checklist with two header lines, an image, the users, a temperature remedial action
        /// and three items: a fridge, a yes/no item and a freezer.
        /// </summary>
        public static Document Checklist(string company, params string[] users)
        {
            var document = new Document { CompanyName = company, Location = "Leeds", HeaderLine1 = "Daily checks", HeaderLine2 = "Sign each", HeaderImage = new byte[] { 1, 2, 3 } };
            document.Users.AddRange(users);
            document.RemedialActions.Add("Turned down");
            document.Items.Add(new DocumentItem { Name = "Fridge", HighLimit = 5, LowLimit = 0 });
            document.Items.Add(new DocumentItem { Name = "Door shut", HighLimit = decimal.MaxValue, LowLimit = decimal.MinValue });
            document.Items.Add(new DocumentItem { Name = "Freezer", HighLimit = -18, LowLimit = -25 });
            return document;
        }

        /// <summary>
        /// Saves the checklist as folder/name.saft, as the editor saves it, and returns the file.
        /// </summary>
        public static string Save(Document document, string folder, string name)
        {
            var file = Path.Combine(folder, name + ".saft");
            using (var writer = new StreamWriter(file))
                Program.DocumentSerializer.Serialize(writer, document);
            return file;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Calls a private method; what it throws is thrown as it is.
        /// </summary>
        public static void Call(object target, string method, params object[] arguments)
        {
            try
            {
                target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>
        /// Runs action, answering every message box (or, with "DialogForm", file dialog) it shows;
        /// returns their titles.
        /// </summary>
        public static List<string> AnswerMessageBoxes(DialogResult answer, Action action, string formType = "MessageBoxForm")
        {
            var boxes = new HashSet<Form>();
            var titles = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == formType && boxes.Add(f)).ToList())
                    {
                        titles.Add(box.Text);
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return titles;
        }
    }
}
