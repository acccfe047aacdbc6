/*
 * Tests the Tools library that the forms build on: XmlFile editing and reading by XPath,
 * XmlSetting's user, initial and system values, XmlLocation's window bounds, SysInfo's paths and
 * WaitCursor's nesting. Each test writes into its own temp directory, which is deleted afterwards.
 * One test starts a separate process so that it can run XmlSetting under a different user name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Tools.File;
using Tools.Forms;
using Tools.Util;
using Xunit;

namespace TSRestore.Tests
{
    public class ToolsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "tsr-tools-" + Guid.NewGuid().ToString("N"));

        public ToolsTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void XmlFileBuildsByPathsSavesAndReadsBack()
        {
            string file = Path.Combine(dir, "doc.xml");
            var xml = new XmlFile();
            Assert.True(xml.Create());
            // On a freshly created document, the missing root and a nodes are expected to be made
            // along the path.
            Assert.True(xml.SetNodeText("/root/a/name", "first"));
            Assert.True(xml.AppendNodeText("/root/a/lines", "x"));
            Assert.True(xml.CreateNode("/root/a/lines/br"));
            // The br element between the two appends splits the text into lines, while plain node
            // text joins them as "xy".
            Assert.True(xml.AppendNodeText("/root/a/lines", "y"));
            Assert.True(xml.CreateNode("/root/b"));
            Assert.True(xml.SetAttribute("/root/a", "id", "7"));
            Assert.True(xml.SetAttribute("/root/a", "kind", "k"));
            Assert.True(xml.SetComment("/root/a", "note", true));
            Assert.True(xml.Save(file));

            var back = new XmlFile();
            Assert.True(back.Load(file));
            Assert.Equal("first", back.GetSingleNodeText("/root/a/name"));
            Assert.Equal("xy", back.GetSingleNodeText("/root/a/lines"));
            Assert.Equal(new[] { "x", "y" }, back.GetSingleNodeTextLines("/root/a/lines"));
            Assert.Equal(new[] { "first", "xy" }, back.GetNodeTextList("/root/a/*"));
            // The comment set on /root/a is read back as a child of /root, beside a rather than
            // inside it.
            Assert.Equal("note", back.GetSingleNode("/root/comment()").Value);

            string value;
            Assert.True(back.GetAttribute("/root/a", "id", out value));
            Assert.Equal("7", value);
            // Same lookup through an overload that takes the node's attribute collection directly.
            Assert.True(back.GetAttribute(back.GetSingleNode("/root/a").Attributes, "kind", out value));
            Assert.Equal("k", value);
            Assert.False(back.GetAttribute("/root/a", "none", out value));
            // A failed lookup leaves an error text in Message.
            Assert.NotEqual("", back.Message);
            Assert.Equal(2, back.GetAttribute("/root/a").Length);

            Assert.True(back.RemoveAttribute("/root/a", "id"));
            // An attribute prints as name="value"; only kind is left once id is gone.
            Assert.Equal("kind=\"k\"", back.GetAttribute("/root/a")[0].ToString());
            // Leaving out the name removes every attribute of the node.
            Assert.True(back.RemoveAttribute("/root/a"));
            Assert.Empty(back.GetAttribute("/root/a"));

            Assert.True(back.RemoveNode("/root/b"));
            // A missing node gives null rather than an empty string, and sets Message.
            Assert.Null(back.GetSingleNodeText("/root/b"));
            Assert.NotEqual("", back.Message);
            Assert.Null(back.GetNodeTextList("/root/missing"));
            Assert.False(back.RemoveNode("/root/missing"));

            var missing = new XmlFile();
            Assert.False(missing.Load(Path.Combine(dir, "none.xml")));
            Assert.NotEqual("", missing.Message);
        }

        [Fact]
        public void XmlSettingKeepsUserInitialAndSystemValues()
        {
            string file = Path.Combine(dir, "setting.xml");
            // Every key has three separate slots, so "Name" holds user, initial and system values
            // side by side.
            var setting = new XmlSetting(file);
            Assert.True(setting.SetString("Name", "abc"));
            Assert.True(setting.SetInteger("Count", 5));
            Assert.True(setting.SetFlag("On", true));
            Assert.True(setting.SetArrayString("List", new[] { "a", "b" }));
            Assert.True(setting.SetInitialString("Name", "init"));
            Assert.True(setting.SetInitialInteger("Count", 3));
            Assert.True(setting.SetInitialFlag("On", false));
            Assert.True(setting.SetSystemString("Name", "sys"));
            Assert.True(setting.SetSystemInteger("Count", 8));
            Assert.True(setting.SetSystemFlag("On", true));
            Assert.True(setting.SetSystemArrayString("List", new[] { "c", "", "d" }));
            Assert.True(setting.Save());

            var back = new XmlSetting(file);
            Assert.True(back.Load());
            Assert.Equal("abc", back.GetString("Name"));
            Assert.Equal(5, back.GetInteger("Count", 0));
            Assert.True(back.GetFlag("On", false));
            Assert.Equal(new[] { "a", "b" }, back.GetArrayString("List"));
            Assert.Equal("init", back.GetInitialString("Name"));
            Assert.Equal(3, back.GetInitialInteger("Count", 0));
            Assert.False(back.GetInitialFlag("On", true));
            Assert.Equal("sys", back.GetSystemString("Name"));
            Assert.Equal(8, back.GetSystemInteger("Count", 0));
            Assert.True(back.GetSystemFlag("On", false));
            // Empty entries are dropped when the system array is read back.
            Assert.Equal(new[] { "c", "d" }, back.GetSystemArrayString("List"));

            // missing or non-numeric values give the caller's default
            Assert.Null(back.GetString("Missing"));
            Assert.NotEqual("", back.Message);
            Assert.Null(back.GetArrayString("Missing"));
            // "Name" holds "abc", which is not a number, so the caller's 9 comes back.
            Assert.Equal(9, back.GetInteger("Name", 9));
            Assert.Equal(9, back.GetInitialInteger("Missing", 9));
            Assert.True(back.GetFlag("Missing", true));
            // Flag text that cannot be read falls back to the caller's default as well.
            Assert.True(back.GetSystemFlag("Name", true));
        }

        [Fact]
        public void XmlSettingKeepsValuesForAnyUserName()
        {
            // The user name is fixed for a process, so a C# script runs in another one whose user
            // name has a space and starts with a digit.
            string script = Path.Combine(dir, "user.csx");
            // The script saves, reloads and prints user name, save result and value, separated by
            // colons.
            File.WriteAllText(script, "var s = new Tools.File.XmlSetting(@\"" + Path.Combine(dir, "user.xml") + "\");\n"
                                    + "var saved = s.SetString(\"Name\", \"abc\") && s.Save() && s.Load();\n"
                                    + "Console.Write(Environment.UserName + \":\" + saved + \":\" + s.GetString(\"Name\"));\n");
            // Runs the csharp script runner with the Tools assembly referenced, capturing its
            // output.
            var start = new ProcessStartInfo("csharp", "-r:\"" + typeof(XmlSetting).Assembly.Location + "\" \"" + script + "\"")
                        { UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["USER"] = "1st user";
            using (var process = Process.Start(start))
            {
                Assert.Equal("1st user:True:abc", process.StandardOutput.ReadToEnd());
            }
        }

        [Fact]
        public void XmlLocationSavesAndLoadsUnderNodePath()
        {
            string file = Path.Combine(dir, "location.xml");
            // Leading and trailing slashes in NodePath are optional: the reader below uses
            // "App/user" for the same node.
            var location = new XmlLocation(file) { NodePath = "/App/user/" };
            location.Left = 10;
            location.Top = 20;
            location.Width = 300;
            location.Height = 200;
            location.DeviceName = "Display 1";
            Assert.True(location.Save());

            var back = new XmlLocation(file) { NodePath = "App/user" };
            Assert.True(back.Load());
            Assert.Equal(new object[] { 10, 20, 300, 200, "Display 1" },
                         new object[] { back.Left, back.Top, back.Width, back.Height, back.DeviceName });

            var other = new XmlLocation(file) { NodePath = "App/other" };
            Assert.True(other.Load());
            // An existing file without the node still loads, and Width is left at -1.
            Assert.Equal(-1, other.Width);

            Assert.False(new XmlLocation(Path.Combine(dir, "none.xml")).Load());
        }

        [Fact]
        public void SysInfoNamesExeAndAssembly()
        {
            // Expected exe path: the first command-line argument, made absolute.
            string exe = Path.GetFullPath(Environment.GetCommandLineArgs()[0]);
            Assert.Equal(exe, SysInfo.ExePath);
            Assert.Equal(Path.GetDirectoryName(exe), SysInfo.ExeDir);
            Assert.Equal(Path.GetFileNameWithoutExtension(exe), SysInfo.ExeName);

            string asm = typeof(SysInfo).Assembly.Location;
            Assert.Equal(asm, SysInfo.MyPath);
            Assert.Equal(Path.GetDirectoryName(asm), SysInfo.MyDir);
            // MyName is the name of the assembly that holds SysInfo.
            Assert.Equal("TSRestore", SysInfo.MyName);
        }

        [Fact]
        public void WaitCursorNestsUntilOutermostEnd()
        {
            Cursor.Current = Cursors.Default;
            var wait = new WaitCursor();
            wait.Start();
            wait.Start();
            wait.End();
            // Two Starts need two Ends; after one End the wait cursor stays.
            Assert.Same(Cursors.WaitCursor, Cursor.Current);
            wait.End();
            Assert.Same(Cursors.Default, Cursor.Current);

            wait.Start();
            wait.Start();
            // End(true) ends every nesting level at once, so the next Start counts from one again
            // and one End restores the default.
            wait.End(true);
            Assert.Same(Cursors.Default, Cursor.Current);
            wait.Start();
            Assert.Same(Cursors.WaitCursor, Cursor.Current);
            wait.End();
            Assert.Same(Cursors.Default, Cursor.Current);
        }
    }
}
