/*
 * Drives TSRestoreForm and HelpForm through their named controls to check what they show and do.
 * Each test makes empty files with a fixed old write time in its own temp directory and opens a
 * shown form. It feeds the files in by invoking the private drop handler, then reads the result
 * from list view subitems, labels and button states. The tests check the preview of dates read
 * from file names, the exec and rollback of write times, and that settings, window bounds and help
 * text are loaded from the files beside the running exe. Those files are deleted around every test
 * so no test sees another's saved state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

// The forms share the settings file beside the running exe, and the cursor.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TSRestore.Tests
{
    public class TSRestoreFormTests : IDisposable
    {
        /// <summary>
        /// Subitem indexes into a list row; the row's own text, at index 0, is the full file path
        /// that Row matches on.
        /// </summary>
        private const int STATUS = 1, MESSAGE = 3, NEW_DATETIME = 4;
        /// <summary>
        /// Matches no date in any test name, so an untouched or restored file can be told apart,
        /// and its 04:05:06 shows up when the time is kept.
        /// </summary>
        private static readonly DateTime Old = new DateTime(2001, 2, 3, 4, 5, 6);
        /// <summary>
        /// The exe path without its extension; adding ".xml" or ".dat" gives the settings and help
        /// files the forms use.
        /// </summary>
        private static readonly string ExeBase = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath),
                                                              Path.GetFileNameWithoutExtension(Application.ExecutablePath));
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own directory.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "tsr-form-" + Guid.NewGuid().ToString("N"));

        public TSRestoreFormTests()
        {
            Directory.CreateDirectory(dir);
            // Starts every form from its defaults rather than from a previous test's saved
            // checkboxes or bounds.
            File.Delete(ExeBase + ".xml");
        }

        public void Dispose()
        {
            File.Delete(ExeBase + ".xml");
            File.Delete(ExeBase + ".dat");
            Directory.Delete(dir, true);
        }

        private string Make(string name)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, "");
            // Gives every file the same known time to compare against after exec or rollback.
            File.SetLastWriteTime(path, Old);
            return path;
        }

        private static TSRestoreForm Open()
        {
            var form = new TSRestoreForm();
            // Show raises the form's Load event, so the form is set up as it would be for a user.
            form.Show();
            return form;
        }

        private static T Get<T>(Form form, string name) where T : Control
        {
            // Searching children too finds controls nested in group boxes; Single fails the test
            // if the name is absent or repeated.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static void Drop(Form form, params string[] files)
        {
            var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            // No real drag happens in a test, so the private handler is called directly, with the
            // form as sender.
            typeof(TSRestoreForm).GetMethod("file_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                                 .Invoke(form, new object[] { form, e });
        }

        private static ListViewItem.ListViewSubItemCollection Row(Form form, string file)
        {
            return Get<ListView>(form, "listViewFile").Items.Cast<ListViewItem>().Single(i => i.Text == file).SubItems;
        }

        private static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        [Fact]
        public void DropShowsPreview()
        {
            string dated = Make("IMG_20190305_142233.jpg"), undated = Make("memo.txt");
            using (var form = Open())
            {
                Drop(form, dated, undated);
                Assert.Equal(2, Get<ListView>(form, "listViewFile").Items.Count);
                // The time comes from the 142233 digits after the date in the name.
                Assert.Equal("2019/03/05 14:22:33", Row(form, dated)[NEW_DATETIME].Text);
                Assert.Equal("", Row(form, dated)[STATUS].Text);
                Assert.Equal("×", Row(form, undated)[STATUS].Text);
                Assert.Equal("日付時刻を取得・判別できません", Row(form, undated)[MESSAGE].Text);
                // Counts rows with and without a usable date.
                Assert.Equal("正常:1  不正:1", Get<Label>(form, "labelStatus").Text);
                Assert.True(Get<Button>(form, "buttonExec").Enabled);

                // The counts show the earlier row is gone, and with no valid row left the exec
                // button turns off.
                Drop(form, undated);
                Assert.Equal("正常:0  不正:1", Get<Label>(form, "labelStatus").Text);
                Assert.False(Get<Button>(form, "buttonExec").Enabled);
            }
        }

        [Fact]
        public void ExecSetsTimesFromNames()
        {
            string dated = Make("IMG_20190305_142233.jpg"), undated = Make("memo.txt"), gone = Make("gone_20200101.txt");
            using (var form = Open())
            {
                // gone is previewed as valid and only deleted before exec, so setting its time
                // fails.
                Drop(form, dated, undated, gone);
                File.Delete(gone);
                Click(form, "buttonExec");

                Assert.Equal(new DateTime(2019, 3, 5, 14, 22, 33), File.GetLastWriteTime(dated));
                Assert.Equal("○", Row(form, dated)[STATUS].Text);
                // A file without a date keeps its time and gets a dash instead of a success or
                // failure mark.
                Assert.Equal(Old, File.GetLastWriteTime(undated));
                Assert.Equal("－", Row(form, undated)[STATUS].Text);
                Assert.Equal("×", Row(form, gone)[STATUS].Text);
                Assert.Equal("ファイル更新日を変更できません", Row(form, gone)[MESSAGE].Text);
                // The skipped undated row counts as neither success nor failure.
                Assert.Equal("成功:1  失敗:1", Get<Label>(form, "labelStatus").Text);
                // After exec the button turns into rollback, and settings and redraw stay disabled
                // until it is used.
                Assert.Equal("戻す", Get<Button>(form, "buttonExec").Text);
                Assert.False(Get<GroupBox>(form, "groupSetting").Enabled);
                Assert.False(Get<Button>(form, "buttonRedraw").Enabled);
            }
        }

        [Fact]
        public void RollbackRestoresOldTimes()
        {
            string dated = Make("IMG_20190305_142233.jpg");
            using (var form = Open())
            {
                Drop(form, dated);
                Click(form, "buttonExec");
                // The second click is the rollback.
                Click(form, "buttonExec");

                Assert.Equal(Old, File.GetLastWriteTime(dated));
                Assert.Equal("", Row(form, dated)[STATUS].Text);
                Assert.Equal("実行", Get<Button>(form, "buttonExec").Text);
                Assert.True(Get<GroupBox>(form, "groupSetting").Enabled);
                Assert.True(Get<Button>(form, "buttonRedraw").Enabled);
            }
        }

        [Fact]
        public void NamesAreReadByDigitRuns()
        {
            // Each pair is a file name and its expected preview; "" means no date was found.
            // Two-digit years such as 19 read as 2019, a three-digit run like 123 is passed over,
            // digits after the last dot do not supply a time, and month 13 in j gives no date.
            var expected = new[] {
                new[] { "a_20190305142233.txt", "2019/03/05 14:22:33" },
                new[] { "b_190305142233.txt", "2019/03/05 14:22:33" },
                new[] { "c_20190305.txt", "2019/03/05 00:00:00" },
                new[] { "d_190305.txt", "2019/03/05 00:00:00" },
                new[] { "e_190305_142233.txt", "2019/03/05 14:22:33" },
                new[] { "f_2019-03-05.txt", "2019/03/05 00:00:00" },
                new[] { "g_19-3-5 7.8.9.txt", "2019/03/05 07:08:09" },
                new[] { "h_20190305.142233", "2019/03/05 00:00:00" },
                new[] { "i_123_20190305.txt", "2019/03/05 00:00:00" },
                new[] { "j_20191340.txt", "" },
            };
            string[] files = expected.Select(x => Make(x[0])).ToArray();
            using (var form = Open())
            {
                Drop(form, files);
                for (int i = 0; i < files.Length; i++)
                {
                    Assert.Equal(expected[i][1], Row(form, files[i])[NEW_DATETIME].Text);
                }
                // The unreadable j name is marked invalid.
                Assert.Equal("×", Row(form, files.Last())[STATUS].Text);
            }
        }

        [Fact]
        public void CheckBoxesApplyOnRedraw()
        {
            string timed = Make("IMG_20190305_142233.jpg"), dateOnly = Make("c_20190305.txt");
            using (var form = Open())
            {
                Drop(form, timed, dateOnly);
                // The checkbox only takes effect when redraw is clicked.
                Get<CheckBox>(form, "checkTimeClear").Checked = true;
                Click(form, "buttonRedraw");
                Assert.Equal("2019/03/05 00:00:00", Row(form, timed)[NEW_DATETIME].Text);

                Get<CheckBox>(form, "checkTimeClear").Checked = false;
                Get<CheckBox>(form, "checkTimeKeep").Checked = true;
                Click(form, "buttonRedraw");
                Assert.Equal("2019/03/05 14:22:33", Row(form, timed)[NEW_DATETIME].Text);
                // With time kept, a name that has a time still uses it, while a date-only name
                // takes the file's current time from Old.
                Assert.Equal("2019/03/05 04:05:06", Row(form, dateOnly)[NEW_DATETIME].Text);
            }
        }

        [Fact]
        public void RangeLimitsWhereTheDateIsRead()
        {
            // Two digit runs: 20190305 starts at index 1 and 2020010112 at index 10.
            string file = Make("x20190305_2020010112.txt");
            using (var form = Open())
            {
                TextBox range = Get<TextBox>(form, "textLen");
                // 0:3 covers only "x20", which holds no date, so exec stays disabled.
                range.Text = "0:3";
                Drop(form, file);
                Assert.False(Get<Button>(form, "buttonExec").Enabled);

                // 10:8 covers "20200101", the first eight digits of the second run, giving
                // midnight on that date.
                range.Text = "10:8";
                Click(form, "buttonRedraw");
                Assert.Equal("2020/01/01 00:00:00", Row(form, file)[NEW_DATETIME].Text);
                Assert.Equal(Color.White, range.BackColor);
                Assert.True(Get<Button>(form, "buttonExec").Enabled);

                // Yields the same date as the first digit run.
                range.Text = "-3:";
                Click(form, "buttonRedraw");
                Assert.Equal("2019/03/05 00:00:00", Row(form, file)[NEW_DATETIME].Text);

                range.Text = "a:b";
                // The box turns red as soon as the text is invalid, before any redraw.
                Assert.Equal(Color.Red, range.BackColor);
                Click(form, "buttonRedraw");
                // Redraw with an invalid range leaves the preview as the last valid range set it.
                Assert.Equal("2019/03/05 00:00:00", Row(form, file)[NEW_DATETIME].Text);
                Assert.Equal(Color.Red, range.BackColor);
            }
        }

        [Fact]
        public void CheckBoxesAreKeptInSettings()
        {
            using (var form = Open())
            {
                Get<CheckBox>(form, "checkTimeClear").Checked = true;
                // Closing the form stores the checkbox before the next form reads it.
                form.Close();
            }
            using (var form = Open())
            {
                Assert.True(Get<CheckBox>(form, "checkTimeClear").Checked);
                Assert.False(Get<CheckBox>(form, "checkTimeKeep").Checked);
            }

            File.Delete(ExeBase + ".xml");
            // Writes a settings file holding only an initial value, which the form must honour
            // when no user value exists.
            var xml = new Tools.File.XmlSetting();
            xml.SetInitialString("Setting/TimeKeep", "1");
            Assert.True(xml.Save());
            using (var form = Open())
            {
                Assert.True(Get<CheckBox>(form, "checkTimeKeep").Checked);
                Assert.False(Get<CheckBox>(form, "checkTimeClear").Checked);
            }
        }

        [Fact]
        public void WindowPlaceIsRestored()
        {
            var bounds = new Rectangle(120, 40, 700, 400);
            using (var form = Open())
            {
                form.Bounds = bounds;
                form.Close();
            }
            using (var form = Open())
            {
                // Bounds set before closing come back when a new form opens.
                Assert.Equal(bounds, form.Bounds);
            }
        }

        [Fact]
        public void HelpShowsTheDataFile()
        {
            // The help file is written as Shift_JIS bytes, and the form must decode them back to
            // the same text.
            File.WriteAllBytes(ExeBase + ".dat", Encoding.GetEncoding("Shift_JIS").GetBytes("日付の説明です"));
            using (var help = new HelpForm())
            {
                Assert.False(help.IsDisposed);
                Assert.Equal("日付の説明です", Get<TextBox>(help, "textHelp").Text);
            }

            File.Delete(ExeBase + ".dat");
            // Without the data file, HelpForm is already disposed once its constructor returns.
            Assert.True(new HelpForm().IsDisposed);
        }
    }
}
