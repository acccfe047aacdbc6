/*
 * Lets the user drop files or pass them on the command line, reads a date and optionally a time
 * from each file name, and sets each file's creation and last-write times to it; one button
 * switches between executing and rolling back. Every entry path fills listViewFile with one row
 * per file, keeps the file's current last-write time in the row's Tag, and then calls
 * ExecTSRestore in analysis mode, which parses names through GetRangeParam and AnalyzeDateTime.
 * The execute button is enabled only when at least one name yielded a date. A press runs
 * ExecTSRestore in write mode, and the next press calls ExecRollback, which writes each changed
 * row's saved time back. The status column text ("", "○", "×", "－") is the shared state that
 * decides which rows each pass handles, execFlag records which action the button performs next,
 * and the two check box settings are loaded from an XML settings file at form load and saved to it
 * at close.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace TSRestore {
    /// <summary>
    /// メイン画面
    /// </summary>
    public partial class TSRestoreForm : Form {

        /// <summary>
        /// リストビューサブ項目位置
        /// </summary>
        private const int SUBITEM_FILENAME    = 0;  // ファイル名
        /// <summary>
        /// These are indices into each row's SubItems and follow the order in which the columns are
        /// added to listViewFile. The designer's DisplayIndex values only change the on-screen
        /// order, which shows the status column first. Every row gets one empty sub-item per extra
        /// column when it is created, so all five indices exist.
        /// </summary>
        private const int SUBITEM_STATUS      = 1;  // 結果
        private const int SUBITEM_OLD_DATETIME= 2;  // 現在のファイル更新日時
        private const int SUBITEM_MESSAGE     = 3;  // メッセージ
        private const int SUBITEM_NEW_DATETIME= 4;  // 変更する

        /// <summary>
        /// クラス名
        /// </summary>
        private const string strClassName = "TSRestore";
        /// <summary>
        /// Prefix for debug output, built from the class name that InitializeComponent also uses as
        /// the window title.
        /// </summary>
        private const string strDebugTitle = strClassName + ": ";

        /// <summary>
        /// サイズグリップの大きさ
        /// </summary>
        private const int SIZEGRIP_SIZE = 16;  // GripSizeはVisualstyleから取得した方が良いが、内部で持つ事にする

        /// <summary>
        /// 実行・戻すフラグ
        /// </summary>
        private bool execFlag = false;

        /// <summary>
        /// ウェイトカーソル
        /// </summary>
        private Tools.Forms.WaitCursor wait = new Tools.Forms.WaitCursor();

        /// <summary>
        /// サイズグリップ描画用
        /// </summary>
        private VisualStyleRenderer _sizeGripRenderer;

        /// <summary>
        /// 設定
        /// </summary>
        private SettingStruct setting = new SettingStruct();
        /// <summary>
        /// Carries the two check box states between ReadSetting, form load, form close and
        /// WriteSetting. The constants are the setting paths passed to the XML settings object, and
        /// WriteSetting stores the values there as "1" or "0".
        /// </summary>
        internal struct SettingStruct {
            public const string nodeTimeClear = "Setting/TimeClear";
            public const string nodeTimeKeep  = "Setting/TimeKeep";
            public bool bTimeClear;
            public bool bTimeKeep;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TSRestoreForm() {
            // InitializeComponent also sets the window title from strClassName and wires every
            // event handler in this class.
            InitializeComponent();
        }

        /// <summary>
        /// フォームロード時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSRestore_Load(object sender, EventArgs e) {

            // 画面位置復元
            Tools.File.XmlLocation.LoadLocation(this);

            // 設定読み出し
            ReadSetting();
            // ReadSetting leaves a field false when the settings file cannot be loaded or when its
            // value is missing or not an integer, so in those cases the box starts unchecked.
            checkTimeClear.Checked = setting.bTimeClear;
            checkTimeKeep.Checked = setting.bTimeKeep;

            // 一覧を空にする
            listViewFile.Items.Clear();
            // 実行ボタンを押せなくする
            buttonExec.Enabled = false;

            // コマンドラインパラメータから初期表示する
            string[] args = System.Environment.GetCommandLineArgs();
            // Element 0 of GetCommandLineArgs is the program itself, so the files start at index
            // 1.
            if (args.Length > 1) {
                for (int i = 1; i < args.Length; i++) {

                    // A path whose row cannot be built is skipped silently, and the remaining
                    // arguments are still added.
                    try {
                        // 情報取得
                        ListViewItem item = new ListViewItem(args[i]);
                        item.ToolTipText = args[i];
                        // Adding one empty sub-item per remaining column lets later code index
                        // every SUBITEM_ position without checking.
                        for (int j = 1; j < listViewFile.Columns.Count; j++) {
                            item.SubItems.Add("");
                        }
                        // 更新日
                        DateTime date = System.IO.File.GetLastWriteTime(args[i]);
                        // The original last-write time is captured here, before any change.
                        // ExecTSRestore shows it as the current time, and ExecRollback writes it
                        // back.
                        item.Tag = date;

                        // リスト追加
                        this.listViewFile.Items.Add(item);
                    }
                    catch (System.Exception) {
                    }

                }

                // 実行可能なら実行する
                if (listViewFile.Items.Count > 0) {
                    int count;
                    // Analysis mode only fills in the parsed times and marks rows without a date
                    // "×". count is the number of rows a date was parsed from.
                    this.ExecTSRestore(false, out count);       // 取り出し可否判別

                    // なにか取り出せる物があれば
                    if (0 < count) {
                        this.buttonExec.Enabled = true;         // 実行可を押す
                    }
                    else {
                        this.buttonExec.Enabled = false;
                    }
                }
            }

            // 実行ボタンにフォーカスを移す
            this.buttonExec.Focus();
        }

        /// <summary>
        /// フォームが閉じられた後の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TSRestore_FormClosed(object sender, FormClosedEventArgs e) {

            // 設定
            setting.bTimeClear = checkTimeClear.Checked;
            // The settings are taken from the check boxes at close, so the last state shown is
            // what gets saved, even if nothing was executed.
            setting.bTimeKeep = checkTimeKeep.Checked;
            WriteSetting();

            // 画面位置、サイズを保存
            Tools.File.XmlLocation.SaveLocation(this);
        }

        /// <summary>
        /// 終了ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonExit_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// 実行ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonExec_Click(object sender, EventArgs e) {

            // 実行
            if (false == this.execFlag) {

                // Rows that analysis marked "×" (no date found) are greyed and set to "－".
                // ExecTSRestore skips any row with non-empty status, and ExecRollback skips "－",
                // so these rows are left out of both the write and the rollback.
                ListView list = listViewFile;

                // 処理済みのものは対象外にする
                for (int i = 0; i < list.Items.Count; i++) {
                    if (list.Items[i].SubItems[SUBITEM_STATUS].Text.Equals("×")) {
                        list.Items[i].ForeColor = Color.Gray;
                        list.Items[i].SubItems[SUBITEM_STATUS].Text = "－";
                    }
                }

                // 実行
                int count = 0;
                // ExecTSRestore returns false only for an empty list, and in that case the button
                // stays in execute mode.
                if (this.ExecTSRestore(true, out count)) {

                    // 活性状態
                    buttonExec.Text = "戻す";
                    // Locking the settings and the redraw button keeps the rows as parsed until
                    // the rollback. Redraw would clear the "○" marks that ExecRollback relies on.
                    this.groupSetting.Enabled = false;
                    this.buttonRedraw.Enabled = false;
                    // 実行済みに設定
                    this.execFlag = true;
                }
            }
            // 戻す
            else {
                // Rollback restores only "○" rows. The button returns to execute mode whatever the
                // outcome for each file.
                this.ExecRollback();
                
                // 非活性状態
                buttonExec.Text = "実行";
                this.groupSetting.Enabled = true;
                this.buttonRedraw.Enabled = true;
                // 未実行に設定
                this.execFlag = false;
            }

            // 実行ボタンにフォーカスを移す
            this.buttonExec.Focus();
        }

        /// <summary>
        /// 再表示ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonRedraw_Click(object sender, EventArgs e) {

            // 結果クリア
            ListView list = listViewFile;
            // Clearing the status and message makes every row eligible again, because
            // ExecTSRestore skips rows whose status is already set. Greyed "－" rows also return to
            // black.
            for (int i = 0; i < list.Items.Count; i++) {
                list.Items[i].SubItems[SUBITEM_STATUS].Text = "";
                list.Items[i].SubItems[SUBITEM_MESSAGE].Text = "";
                list.Items[i].ForeColor = Color.Black;
            }

            // 解析
            int count;
            // Re-parsing uses the current check boxes and range text. The execute button is
            // enabled only when at least one row yielded a date.
            ExecTSRestore(false, out count);
            if (count == 0) {
                buttonExec.Enabled = false;
            }
            else {
                buttonExec.Enabled = true;
            }
        }

        /// <summary>
        /// ドラッグ進入時、ドロップ対象か判定する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void file_DragEnter(object sender, DragEventArgs e) {

            // コントロール上にドラッグされてきたデータ形式を調べ、ファイルのドロップならばカーソルを変更する
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                // Only file drops are accepted. Any other data gets DragDropEffects.None, so the
                // drop is refused.
                e.Effect = DragDropEffects.All;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// ファイルドロップ時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void file_DragDrop(object sender, DragEventArgs e) {

            // Formをアクティブにする
            this.Activate();

            // The list is rebuilt and analysed between Start and End. ExecTSRestore starts and
            // ends the wait cursor again inside this span.
            wait.Start();

            // ステータスクリア
            labelStatus.Text = "";
            // A new drop discards any previous run and puts the button and settings back into
            // execute mode. Rollback applies only to rows in the current list.
            this.groupSetting.Enabled = true;
            this.buttonRedraw.Enabled = true;
            buttonExec.Text = "実行";
            execFlag = false;

            // 一覧を空にする
            listViewFile.Items.Clear();

            // ドロップされた全ファイル名を取得する
            String[] fileName = (String[])e.Data.GetData(DataFormats.FileDrop, false);
            
            // ListViewに追加する
            for (int i = 0; i < fileName.Length; i++) {

                // As in form load, each dropped path gets a row with empty sub-items for every
                // column. A path that throws while its row is built is left out.
                try {
                    // 情報取得
                    ListViewItem item = new ListViewItem(fileName[i]);
                    item.ToolTipText = fileName[i];
                    for (int j = 1; j < listViewFile.Columns.Count; j++) {
                        item.SubItems.Add("");
                    }

                    // 更新日
                    DateTime date = System.IO.File.GetLastWriteTime(fileName[i]);
                    // Tag keeps the last-write time read at drop time, and ExecRollback writes
                    // this value back.
                    item.Tag = date;
                    
                    // リスト追加
                    this.listViewFile.Items.Add(item);
                }
                catch (System.Exception) {                    
                }

            }
            
            // 実行可能なら実行する
            if (listViewFile.Items.Count > 0) {
                int count;
                // count is the number of names a date was parsed from, and it alone decides
                // whether the execute button is enabled.
                this.ExecTSRestore(false, out count);       // 取り出し可否判別

                // なにか取り出せる物があれば
                if (0 < count) {
                    this.buttonExec.Enabled = true;         // 実行可を押す
                }
                else {
                    this.buttonExec.Enabled = false;        // 実行不可を押す
                }
            }

            wait.End();

            // 実行ボタンにフォーカスを移す
            this.buttonExec.Focus();
        }

        #region 選択解除
        /// <summary>
        /// Any selection is undone at once, so no row stays highlighted and the list works only as
        /// a display.
        /// </summary>
        private void listViewFile_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e) {
            if (e.IsSelected) {
                e.Item.Selected = false;
            }
        }
        #endregion

        /// <summary>
        /// 説明ボタンクリック時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonHelp_Click(object sender, EventArgs e) {

            // The help form is shown modally and disposed as soon as it closes. Any exception is
            // only written to debug output.
            try {
                // 同期で表示＆生成破棄
                HelpForm form = new HelpForm();
                if (false == form.IsDisposed) {
                    form.ShowDialog(this);
                    form.Dispose();     // 明示的に開放する
                }
            }
            catch (System.Exception ex) {
                System.Diagnostics.Debug.Print(strDebugTitle + "help Error[" + ")\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// パネルを再描画
        /// 右下隅のサイズグリップを描画する処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelBottom_Paint(object sender, PaintEventArgs e) {
            // The grip is a SIZEGRIP_SIZE square in the panel's lower-right corner. Because the
            // panel is docked to the bottom, this is also the window's corner.
            Size size = this.panelBottom.ClientSize;
            Rectangle bounds = new Rectangle(size.Width - SIZEGRIP_SIZE, size.Height - SIZEGRIP_SIZE, SIZEGRIP_SIZE, SIZEGRIP_SIZE);

            // Check if a theme is active and VisualStyles are supported
            if (Application.RenderWithVisualStyles &&
                VisualStyleRenderer.IsElementDefined(VisualStyleElement.Status.Gripper.Normal)) {
                // The renderer is created on the first themed paint and reused after that.
                if (_sizeGripRenderer == null) {
                    _sizeGripRenderer = new VisualStyleRenderer(VisualStyleElement.Status.Gripper.Normal);
                }

                _sizeGripRenderer.DrawBackground(e.Graphics, bounds);
            }
            else {
                // Without visual styles, the classic grip is drawn in the form's back colour.
                ControlPaint.DrawSizeGrip(e.Graphics, this.BackColor, bounds);
            }
        }

        /// <summary>
        /// パネルサイズが変更された時の処理
        /// 再描画する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panelBottom_Resize(object sender, EventArgs e) {
            // Invalidating the whole panel on resize repaints the grip at the new corner;
            // otherwise only the newly exposed area would be redrawn, and the old grip image could
            // remain.
            this.panelBottom.Invalidate();
        }

        /// <summary>
        /// This handler only colours the box, red when the range text cannot be parsed and white
        /// otherwise. ExecTSRestore reads the values again when it runs.
        /// </summary>
        private void textLen_TextChanged(object sender, EventArgs e) {

            // 空文字の場合は更新しない
            if (textLen.Text.Length == 0) {
                textLen.BackColor = Color.White;
                return;
            }

            int rangeOff;
            int rangeSize;
            if (GetRangeParam(out rangeOff, out rangeSize) == false) {
                textLen.BackColor = Color.Red;
                return;
            }

            // テキストボックスの色設定
            textLen.BackColor = Color.White;
        }

        /// <summary>
        /// リストビューの幅調整
        /// </summary>
        private void adjustListView() {

            // A width of -2 asks the ListView to size the column automatically. The file name
            // column holds full paths, so it is then capped at 200 pixels.
            for (int i = 0; i < listViewFile.Columns.Count; i++) {
                this.listViewFile.Columns[i].Width = -2;
                if (i == SUBITEM_FILENAME && this.listViewFile.Columns[i].Width > 200) {
                    this.listViewFile.Columns[i].Width = 200;
                }
            }
        }

        /// <summary>
        /// ファイル名から日付時刻を解析する
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="nowDT"></param>
        /// <param name="getDT"></param>
        /// <returns></returns>
        private bool AnalyzeDateTime(string fileName, DateTime nowDT, int rangeOff, int rangeSize, out DateTime getDT) {
            // Scans targetName from left to right and collects each run of digits. When a
            // non-digit or the end is reached, the run is interpreted by its length. A field is
            // filled only while it is still empty, so the first matching run wins. getDT stays
            // nowDT unless a valid date can be built.
            bool ret = false;

            getDT = nowDT;

            // The directory and extension are removed, so digits in folder names or extensions are
            // never read. For example, in "24-1-5 9.30.00" the ".00" is treated as the extension.
            string targetName = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(fileName));

            // -1 marks a field that has not been found yet.
            int year = -1;
            int month = -1;
            int day = -1;
            int hour = -1;
            int minute = -1;
            int second = -1;

            int strLength = targetName.Length;
            int i = 0;
            bool loop = true;

            // 検索範囲が変わる
            i = rangeOff;
            // The range is applied to the bare name. The start is clamped to 0..length, and a
            // positive size moves the end in: the name "ab12345678" with "2:6" is scanned from
            // index 2 to 7, which is "123456". A size of 0 or less keeps the end of the name.
            if (i < 0) {
                i = 0;
            }
            if (i > strLength) {
                i = strLength;
            }
            if (rangeSize > 0 && strLength > i + rangeSize) {
                strLength = i + rangeSize;
            }

            StringBuilder str = new StringBuilder();
            // The loop runs one step past the last character. That step reads no character, so the
            // last digit run is still interpreted before loop becomes false.
            for (; loop; i++) {

                // 数字部分取り出し
                Char ch = ' ';
                bool numOk = false;
                if (i < strLength) {
                    ch = targetName[i];
                    // Char.IsNumber also accepts other Unicode digits, such as full-width ones.
                    // GetNumericValue turns them into their value, so the builder holds only ASCII
                    // digits.
                    numOk = Char.IsNumber(ch);
                }
                else {
                    loop = false;       // 終端に達したので終了する
                }

                // 数値なら取り出す
                if (numOk) {
                     str.Append((int)Char.GetNumericValue(ch));
                }
                // 数値以外の場合
                else {

                    // 現在の数値を解析する
                    if (0 < str.Length) {

                        // 変換する
                        string analyzeStr = str.ToString();
                        try {
                            // Worked example: in "a20010203b040506", the run "20010203" (8 digits)
                            // gives year 2001, month 2 and day 3. The run "040506" (6 digits, year
                            // already set) then gives hour 4, minute 5 and second 6. Runs of 3, 5,
                            // 7, 13 or more than 14 digits are ignored.
                            switch(analyzeStr.Length) {
                            case 14:        // yyyyMMddHHmmss
                                // Only the first 14-digit run is used. A later one is skipped
                                // because second is already set.
                                if (second < 0) {
                                    year    = int.Parse(analyzeStr.Substring(0, 4));
                                    month   = int.Parse(analyzeStr.Substring(4, 2));
                                    day     = int.Parse(analyzeStr.Substring(6, 2));
                                    hour    = int.Parse(analyzeStr.Substring(8, 2));
                                    minute  = int.Parse(analyzeStr.Substring(10, 2));
                                    second  = int.Parse(analyzeStr.Substring(12, 2));
                                }
                                break;

                            case 12:        // yyMMddHHmmss
                                if (second < 0) {
                                    // Two-digit years are always read as 2000 to 2099.
                                    year    = 2000 + int.Parse(analyzeStr.Substring(0, 2));
                                    month   = int.Parse(analyzeStr.Substring(2, 2));
                                    day     = int.Parse(analyzeStr.Substring(4, 2));
                                    hour    = int.Parse(analyzeStr.Substring(6, 2));
                                    minute  = int.Parse(analyzeStr.Substring(8, 2));
                                    second  = int.Parse(analyzeStr.Substring(10, 2));
                                }
                                break;

                            case 8:         // yyyyMMdd
                                if (day < 0) {
                                    year    = int.Parse(analyzeStr.Substring(0, 4));
                                    month   = int.Parse(analyzeStr.Substring(4, 2));
                                    day     = int.Parse(analyzeStr.Substring(6, 2));
                                }
                                break;

                            case 6:         // yyMMdd | HHmmss
                                // A six-digit run is read as yyMMdd when no year is known yet, and
                                // otherwise as HHmmss when no time is known yet.
                                if (year < 0) {
                                    year    = 2000 + int.Parse(analyzeStr.Substring(0, 2));
                                    month   = int.Parse(analyzeStr.Substring(2, 2));
                                    day     = int.Parse(analyzeStr.Substring(4, 2));
                                }
                                else if (second < 0) {
                                    hour    = int.Parse(analyzeStr.Substring(0, 2));
                                    minute  = int.Parse(analyzeStr.Substring(2, 2));
                                    second  = int.Parse(analyzeStr.Substring(4, 2));
                                }
                                break;

                            case 4:         // yyyy
                                if (year < 0) {
                                    year = int.Parse(analyzeStr);
                                }
                                break;

                            case 2:
                            case 1:
                                // Short runs fill the next empty field in the order year, month,
                                // day, hour, minute, second. For example, "24-1-5 9_30_00" gives
                                // 2024, 1, 5, 9, 30 and 0.
                                if (year < 0) {
                                    year = 2000 + int.Parse(analyzeStr);
                                } else if (month < 0) {
                                    month = int.Parse(analyzeStr);
                                } else if (day < 0) {
                                    day = int.Parse(analyzeStr);
                                } else if (hour < 0) {
                                    hour = int.Parse(analyzeStr);
                                } else if (minute < 0) {
                                    minute = int.Parse(analyzeStr);
                                } else if (second < 0) {
                                    second = int.Parse(analyzeStr);
                                }
                                break;

                            case 3:         // ???
                            case 5:
                            case 7:
                            case 13:
                                break;
                            }
                        }
                        catch (System.Exception) {
                        }
                        // The builder is emptied after every run, whether or not its length
                        // matched a case.
                        str.Length = 0;
                    }

                }

            }

            // 時刻取得
            if (second >= 0) {
                // A found second selects the date-and-time path. DateTime throws on a field that
                // is out of range or still -1; the exception is caught, getDT stays nowDT, and the
                // method returns false.
                try {
                    // The check boxes are read directly here, not through setting, so their
                    // current on-screen state applies.
                    if (checkTimeClear.Checked) {
                        getDT = new DateTime(year, month, day);
                    }
                    else {
                        getDT = new DateTime(year, month, day, hour, minute, second);
                    }
                    ret = true;
                }
                catch (System.Exception) {
                }
            }
            // 日付取得
            else if (day >= 0) {
                // Only a date was found. With checkTimeKeep, the time of day is copied from nowDT,
                // the original last-write time; otherwise the time becomes midnight.
                try {
                    if (checkTimeKeep.Checked) {
                        getDT = new DateTime(year, month, day, nowDT.Hour, nowDT.Minute, nowDT.Second);
                    }
                    else {
                        getDT = new DateTime(year, month, day);
                    }
                    ret = true;
                }
                catch (System.Exception) {
                }
            }

            return ret;
        }

        /// <summary>
        /// ファイルの更新日時を変更する
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileDateTime"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private bool changeFiletime(string fileName, DateTime fileDateTime, out string message) {

            // The creation time is set before the last-write time. An exception from either call
            // returns false with a fixed message, which the callers show in the message column.
            message = "";
            try {
                // ファイル日付を変更する
                System.IO.File.SetCreationTime(fileName, fileDateTime);
                System.IO.File.SetLastWriteTime(fileName, fileDateTime);
            }
            catch (System.Exception) {
                message = "ファイル更新日を変更できません";
                return false;
            }


            return true;
        }

        /// <summary>
        /// 解析実行
        /// </summary>
        /// <param name="mode">true:実行</param>
        /// <param name="count">戻り値:正常処理数</param>
        /// <returns>true:実行、false:なし</returns>
        private bool ExecTSRestore(bool mode, out int count) {
            // With mode false, the method only analyses names; with mode true, it also writes the
            // parsed time to each file that has one. It returns false only for an empty list, and
            // count is the number of rows counted as a success in this pass.
            count = 0;

            ListView list = listViewFile;

            // 空の場合は除く
            if (list.Items.Count == 0) {
                return false;
            }

            // ウェイトカーソル
            this.wait.Start();

            // 一時非活性
            panelBottom.Enabled = false;
            // The bar runs from 0 to the row count and advances one step per row, including
            // skipped rows.
            progressBar.Minimum = 0;
            progressBar.Maximum = list.Items.Count;
            labelStatus.Text = "";

            int successCount = 0;
            int failureCount = 0;

            // 認識範囲の取得
            int rangeOff;
            int rangeSize;
            // If the range text is invalid, the whole name is scanned (offset 0, size 0) and the
            // box is shown in red.
            if (GetRangeParam(out rangeOff, out rangeSize) == false) {
                rangeOff = 0;
                rangeSize = 0;
                textLen.BackColor = Color.Red;
            }
            else {
                textLen.BackColor = Color.White;
            }

            // 期待日時から復元できるか判断する
            for (int i = 0; i < list.Items.Count; i++) {
                this.progressBar.Value = i+1;
                // DoEvents lets the form repaint the progress bar and the list during the loop.
                // panelBottom is disabled meanwhile, so its buttons cannot start another pass.
                System.Windows.Forms.Application.DoEvents();

                // 結果未確認のもの
                if (list.Items[i].SubItems[SUBITEM_STATUS].Text.Length > 0) {
                    // Rows that already have a status ("○", "×" or "－") are skipped and not
                    // counted, so each pass handles only rows that are not yet decided.
                    continue;
                }

                // ファイル名の取得
                string fileName = list.Items[i].Text;

                // 現在の更新日時
                DateTime date = (DateTime)list.Items[i].Tag;
                // Tag holds the last-write time read when the row was created; the file is not
                // read again here.
                list.Items[i].SubItems[SUBITEM_OLD_DATETIME].Text = date.ToString("yyyy/MM/dd HH:mm:ss");
                list.Items[i].ToolTipText = fileName + "[" + date.ToString("yyyy/MM/dd HH:mm:ss") + "]";

                // 変える日時
                string message = "";
                bool ret = true;
                DateTime newDate;
                // The sub-item Tag is set to the parsed DateTime or to null. The branches below
                // test it to tell whether a date was found.
                if (AnalyzeDateTime(fileName, date, rangeOff, rangeSize, out newDate)) {
                     list.Items[i].SubItems[SUBITEM_NEW_DATETIME].Text = newDate.ToString("yyyy/MM/dd HH:mm:ss");
                     list.Items[i].SubItems[SUBITEM_NEW_DATETIME].Tag = newDate;
                     list.Items[i].ToolTipText += '\n' + "変更:" + newDate.ToString("yyyy/MM/dd HH:mm:ss");
                }
                else {
                     list.Items[i].SubItems[SUBITEM_NEW_DATETIME].Text = "";
                     list.Items[i].SubItems[SUBITEM_NEW_DATETIME].Tag = null;
                }

                // 解析実行
                // A file whose date is no longer found is left as it is and counted as a failure.
                if (mode && list.Items[i].SubItems[SUBITEM_NEW_DATETIME].Tag != null) {
                    // On success, the row is marked "○" in blue, which is the mark ExecRollback
                    // looks for. On failure, it is marked "×" in red and gets the message.
                    if (changeFiletime(fileName, newDate, out message)) {
                        list.Items[i].SubItems[SUBITEM_STATUS].Text = "○";
                        list.Items[i].ForeColor = Color.Blue;
                        ret = true;
                    }
                    else {
                        list.Items[i].SubItems[SUBITEM_STATUS].Text = "×";
                        list.Items[i].SubItems[SUBITEM_MESSAGE].Text = message;
                        list.Items[i].ToolTipText += '\n' + message;
                        list.Items[i].ForeColor = Color.Red;
                        ret = false;
                    }
                }
                // 解析のみ、または日付なし
                else {
                    // In analysis mode, a row with a date keeps an empty status and counts as a
                    // success, so it stays eligible for the write pass. A row without a date is
                    // marked "×" and counts as a failure.
                    if (list.Items[i].SubItems[SUBITEM_NEW_DATETIME].Tag == null) {
                        message = "日付時刻を取得・判別できません";
                        list.Items[i].SubItems[SUBITEM_STATUS].Text = "×";
                        list.Items[i].SubItems[SUBITEM_MESSAGE].Text = message;
                        list.Items[i].ToolTipText += '\n' + message;
                        list.Items[i].ForeColor = Color.Red;
                        ret = false;
                    }
                }

                // 集計
                if (ret) {
                    successCount++;
                }
                else {
                    failureCount++;
                }
            }

            // リストビューの幅調整
            adjustListView();

            // 結果表示
            if (mode) {
                // The labels depend on the mode: success and failure after writing, valid and
                // invalid after analysis.
                labelStatus.Text = string.Format("成功:{0}  失敗:{1}", successCount, failureCount);
            }
            else {
                labelStatus.Text = string.Format("正常:{0}  不正:{1}", successCount, failureCount);
            }

            // Callers use this success total to enable or disable the execute button.
            count = successCount;

            // プログレスバーをクリアする
            progressBar.Value = 0;
            // 活性化
            panelBottom.Enabled = true;

            // ウェイトカーソル復帰
            this.wait.End();

            return true;
        }

        /// <summary>
        /// 戻す
        /// </summary>
        private void ExecRollback() {

            // Writes the original last-write time kept in each "○" row's Tag back as both the
            // creation time and the last-write time.
            ListView list = listViewFile;

            // 空の場合は除く
            if (list.Items.Count == 0) {
                return;
            }

            // ウェイトカーソル
            this.wait.Start();

            // 一時非活性
            panelBottom.Enabled = false;
            progressBar.Minimum = 0;
            progressBar.Maximum = list.Items.Count;
            labelStatus.Text = "";

            // 変更したものを元の日時に戻す
            for (int i = 0; i < list.Items.Count; i++) {
                this.progressBar.Value = i + 1;
                System.Windows.Forms.Application.DoEvents();

                // 実行のみのもの
                if (list.Items[i].SubItems[SUBITEM_STATUS].Text.Length == 0 ||
                    list.Items[i].SubItems[SUBITEM_STATUS].Text.Equals("×") ||
                    list.Items[i].SubItems[SUBITEM_STATUS].Text.Equals("－")) {
                    // Rows with empty status were never written, "×" rows failed or had no date,
                    // and "－" rows were excluded from the run, so only "○" rows are restored.
                    continue;
                }

                // ファイル名の取得
                string fileName = list.Items[i].Text;

                // 現在の更新日時
                DateTime date = (DateTime)list.Items[i].Tag;

                // 元に戻す
                {
                    string message = "";
                    // Both creation and write time go back to the saved original write time, since
                    // the original creation time is never kept. A file that cannot be put back is
                    // marked as failed.
                    if (changeFiletime(fileName, date, out message)) {
                        // A restored row returns to empty status and black text, so the next
                        // execute pass handles it again.
                        list.Items[i].SubItems[SUBITEM_STATUS].Text = "";
                        list.Items[i].ForeColor = Color.Black;
                    }
                    else {
                        list.Items[i].SubItems[SUBITEM_STATUS].Text = "×";
                        list.Items[i].SubItems[SUBITEM_MESSAGE].Text = message;
                        list.Items[i].ForeColor = Color.Red;
                    }
                }
            }

            // プログレスバーをクリアする
            progressBar.Value = 0;
            // 活性化
            panelBottom.Enabled = true;

            // ウェイトカーソル復帰
            this.wait.End();
        }

        /// <summary>
        /// 設定読み出し
        /// </summary>
        /// <returns></returns>
        private bool ReadSetting() {

            // 設定ファイルオブジェクト生成
            Tools.File.XmlSetting xml = new Tools.File.XmlSetting();

            // 読み出し
            if (xml.Load() == false) {
                // If the settings file cannot be loaded, both fields keep their default of false.
                return false;
            }

            // 時刻の設定
            string strValue;
            {
                // A missing or empty value falls back to GetInitialString. A value that is still
                // empty or is not an integer leaves the field unchanged.
                strValue = xml.GetString(SettingStruct.nodeTimeClear);
                if (null == strValue || strValue.Length == 0) {
                    strValue = xml.GetInitialString(SettingStruct.nodeTimeClear);
                }
                int iValue;
                if (null != strValue && strValue.Length > 0 && int.TryParse(strValue, out iValue)) {
                    // Any non-zero integer means checked.
                    setting.bTimeClear = (iValue == 0 ? false : true);
                }
            }
            {
                strValue = xml.GetString(SettingStruct.nodeTimeKeep);
                if (null == strValue || strValue.Length == 0) {
                    strValue = xml.GetInitialString(SettingStruct.nodeTimeKeep);
                }
                int iValue;
                if (null != strValue && strValue.Length > 0 && int.TryParse(strValue, out iValue)) {
                    setting.bTimeKeep = (iValue == 0 ? false : true);
                }
            }

            return true;
        }

        /// <summary>
        /// 設定書き込み
        /// </summary>
        /// <returns></returns>
        private bool WriteSetting() {

            // 設定ファイルオブジェクト生成
            Tools.File.XmlSetting xml = new Tools.File.XmlSetting();
            // The load result is not checked, so both values are set and saved either way.
            xml.Load();

            // 時刻の設定
            xml.SetString(SettingStruct.nodeTimeClear, setting.bTimeClear ? "1" : "0");
            xml.SetString(SettingStruct.nodeTimeKeep, setting.bTimeKeep ? "1" : "0");

            // 保存
            if (false == xml.Save()) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 認識範囲をテキストから取得
        /// </summary>
        /// <param name="rangeOff">範囲:先頭オフセット</param>
        /// <param name="rangeSize">範囲:サイズ</param>
        private bool GetRangeParam(out int rangeOff, out int rangeSize) {
            // Reads textLen as "a:b", where a is the number of leading characters skipped and b
            // the number of characters scanned. Empty text gives 0 and 0 (the whole name), "3"
            // gives 3 and 0, ":8" gives 0 and 8, and "x:3" returns false. Anything after a second
            // colon is ignored, and negative numbers are accepted here and clamped later by
            // AnalyzeDateTime.
            rangeOff = 0;
            rangeSize = 0;

            if (textLen.Text.Length == 0) {
                return true;
            }
            string strRange = textLen.Text;

            string[] strRanges;
            string strSize;
            string strStart;
            strRanges = strRange.Split(':');
            if (0 < strRanges.Length) {
                strStart  = strRanges[0].Trim();
                if (0 < strStart.Length) {
                    if (false == int.TryParse(strStart, out rangeOff)) {
                        return false;
                    }
                }
            }
            if (1 < strRanges.Length) {
                strSize = strRanges[1].Trim();
                if (0 < strSize.Length) {
                    // When b fails to parse, rangeOff already holds a, so ExecTSRestore resets
                    // both values itself after a false return.
                    if (false == int.TryParse(strSize, out rangeSize)) {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
