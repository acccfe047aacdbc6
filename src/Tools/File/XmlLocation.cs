/*
 * Stores and restores a window's position, size and screen name in an XML file, by default "<exe
 * name>.xml" beside the executable. An instance keeps the node names and the five recorded values.
 * Load reads the values from the file through an XmlFile. Save re-reads the file, or starts a new
 * document, so other entries survive, then writes the values under NodeLocationPath and writes the
 * file back. The static LoadLocation and SaveLocation build a fresh instance per call, key the
 * record by executable and Windows user name, and copy values between that instance and a Form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;

using Tools.File;

namespace Tools.File
{
    public class XmlLocation
    {
        //--------------------------------------------------------------------
        // 定義
        //--------------------------------------------------------------------
        private const string defaultEncode = "utf-8";    // エンコード設定

        /// <summary>
        /// Empty after success. Otherwise it holds the failure text taken from the XmlFile.
        /// </summary>
        private string errMessage = "";     // エラーメッセージ
        /// <summary>
        /// Fixed at construction, and every Load and Save reads this file again.
        /// </summary>
        private string xmlFileName;			        // XMLファイル
        /// <summary>
        /// Each instance has its own XmlFile, so Load and Save work on this instance's own
        /// in-memory copy of the file.
        /// </summary>
        private XmlFile xmlFile = new XmlFile();    // XMLファイルアクセスオブジェクト

        // --- 位置記録XMLファイルの設定値 ---
        private string nodeRoot = "root";		// ルートノード名
        /// <summary>
        /// Optional middle part of the path. When empty, the Location node sits directly under the
        /// root.
        /// </summary>
        private string nodePath = "";			// ノード名
        private string nodeLocation = "Location";	// ノード名
        private string nodeLeft = "Left";		// ノード名
        private string nodeTop = "Top";		    // ノード名
        private string nodeWidth = "Width";		// ノード名
        private string nodeHeight = "Height";	// ノード名
        private string nodeDeviceName = "DeviceName";   // ノード名

        // --- 位置記録内容 ---
        private int posLeft = -1;        // 位置
        /// <summary>
        /// -1 in these size and position fields means not recorded or not parseable. Load resets
        /// each one to -1 before reading it.
        /// </summary>
        private int posTop = -1;         // 位置
        private int sizeWidth = -1;      // 横幅
        private int sizeHeight = -1;     // 縦幅
        /// <summary>
        /// Stays empty until Load or the DeviceName setter fills it. Load can leave it null when
        /// the node is missing.
        /// </summary>
        private string deviceName = "";  // 表示装置名

        //--------------------------------------------------------------------
        // メッセージプロパティ
        //--------------------------------------------------------------------
        public string Message
        {
            get { return this.errMessage; }
        }

        //--------------------------------------------------------------------
        // ルートノード名プロパティ
        //--------------------------------------------------------------------
        public string RootNode
        {
            get { return this.nodeRoot; }
            // Leading and trailing slashes are removed, here and in the name setters below, so
            // NodeLocationPath never gets doubled slashes. Example: "/root/" becomes "root". A
            // null value throws.
            set { this.nodeRoot = value.Trim('/'); }
        }

        //--------------------------------------------------------------------
        // NODEパスプロパティ
        //--------------------------------------------------------------------
        public string NodePath
        {
            get { return this.nodePath; }
            // Inner slashes are kept, so "App/User" adds two path levels.
            set { this.nodePath = value.Trim('/'); }
        }

        //--------------------------------------------------------------------
        // NODEロケーションプロパティ
        //--------------------------------------------------------------------
        public string NodeLocation
        {
            get { return this.nodeLocation; }
            set { this.nodeLocation = value.Trim('/'); }
        }

        //--------------------------------------------------------------------
        // NODE位置プロパティ
        //--------------------------------------------------------------------
        public string NodeLeft
        {
            get { return this.nodeLeft; }
            set { this.nodeLeft = value.Trim('/'); }
        }

        //--------------------------------------------------------------------
        // NODE位置プロパティ
        //--------------------------------------------------------------------
        public string NodeTop
        {
            get { return this.nodeTop; }
            set { this.nodeTop = value.Trim('/'); }
        }


        //--------------------------------------------------------------------
        // NODE位置プロパティ
        //--------------------------------------------------------------------
        public string NodeWidth
        {
            get { return this.nodeWidth; }
            set { this.nodeWidth = value.Trim('/'); }
        }

        //--------------------------------------------------------------------
        // NODE位置プロパティ
        //--------------------------------------------------------------------
        public string NodeHeight
        {
            get { return this.nodeHeight; }
            set { this.nodeHeight = value.Trim('/'); }
        }

        //--------------------------------------------------------------------
        // NODE表示装置名プロパティ
        //--------------------------------------------------------------------
        public string NodeDeviceName
        {
            get { return this.nodeDeviceName; }
            set { this.nodeDeviceName = value.Trim('/'); }
        }

        //--------------------------------------------------------------------
        // NODEロケーションパスプロパティ
        //--------------------------------------------------------------------
        public string NodeLocationPath
        {
            get {
                // Example: root "root", NodePath "App/User" and Location "Location" give
                // "/root/App/User/Location". With NodePath empty the result is "/root/Location".
                if (nodePath.Length > 0)
                {
                    return "/" + nodeRoot + "/" + nodePath + "/" + nodeLocation;
                }
                else
                {
                    return "/" + nodeRoot + "/" + nodeLocation;
                }
            }
        }

        //--------------------------------------------------------------------
        // 位置プロパティ
        //--------------------------------------------------------------------
        public int Left
        {
            get {  return posLeft; }
            set { posLeft = value; }
        }
        //--------------------------------------------------------------------
        // 位置プロパティ
        //--------------------------------------------------------------------
        public int Top
        {
            get {  return posTop; }
            set { posTop = value; }
        }

        //--------------------------------------------------------------------
        // 横幅プロパティ
        //--------------------------------------------------------------------
        public int Width
        {
            get {  return sizeWidth; }
            set { sizeWidth = value; }
        }

        //--------------------------------------------------------------------
        // 縦幅プロパティ
        //--------------------------------------------------------------------
        public int Height
        {
            get {  return sizeHeight; }
            set { sizeHeight = value; }
        }

        //--------------------------------------------------------------------
        // 表示装置プロパティ
        //--------------------------------------------------------------------
        public string DeviceName
        {
            get {  return deviceName; }
            set { deviceName = value; }
        }


        //====================================================================
        // コンストラクタ
        //====================================================================
        //--------------------------------------------------------------------
        // ファイル指定
        //--------------------------------------------------------------------
        public XmlLocation(string file)
        {
            // A null or empty name falls back to the default file beside the executable.
            if( file == null  ||  file.Length == 0 )
            {
                this.xmlFileName = XmlLocation.MakeDefaultFile();
            }
            else
            {
                this.xmlFileName = file;
            }
        }

        //--------------------------------------------------------------------
        // ファイル指定なし
        //--------------------------------------------------------------------
        public XmlLocation()
        {
            this.xmlFileName = XmlLocation.MakeDefaultFile();
        }

        //====================================================================
        // 内部処理
        //====================================================================
        //--------------------------------------------------------------------
        // メッセージをクリア
        //--------------------------------------------------------------------
        private void ClearMessage()
        {
            this.errMessage = "";
        }

        //--------------------------------------------------------------------
        // メッセージを設定
        //--------------------------------------------------------------------
        private void SetMessage(string msg)
        {
            if( msg == null )
            {
                msg = "";
            }

            this.errMessage = msg;
        }

        //--------------------------------------------------------------------
        // 記録ファイル名を作成
        //--------------------------------------------------------------------
        private static string MakeDefaultFile()
        {
            string folder = Path.GetDirectoryName( Application.ExecutablePath );
            // Example: C:\Tools\TSRestore.exe gives C:\Tools\TSRestore.xml.
            return  Path.Combine( folder, GetExeName() + ".xml" );
        }

        //--------------------------------------------------------------------
        // 実行ファイル名を取得
        //--------------------------------------------------------------------
        private static string GetExeName()
        {
             // The name is used both for the default file and, once encoded, as the per-program
             // node name.
             return Path.GetFileNameWithoutExtension( Application.ExecutablePath );
        }

        //--------------------------------------------------------------------
        // ロード
        //--------------------------------------------------------------------
        public bool Load()
        {
            this.ClearMessage();

            //---------------------
            // ロードに失敗したら戻る
            //---------------------
            if( !xmlFile.Load(this.xmlFileName) )
            {
                this.SetMessage( xmlFile.Message );
                return false;
            }

            //-------------
            // 位置データ
            //-------------
            posLeft = -1;
            // Each value has its own reset and try, so one missing or bad node sets only that
            // value to -1. GetSingleNodeText returns null for a missing node, and TryParse of null
            // gives false. Example: <Left>abc</Left> leaves posLeft at -1.
            try {
                int v;
                string path = NodeLocationPath + "/" + nodeLeft;
                if( int.TryParse(xmlFile.GetSingleNodeText(path), out v) )
                {
                    posLeft = v;
                }
            } catch {}

            posTop = -1;
            try {
                int v;
                string path = NodeLocationPath + "/" + nodeTop;
                if( int.TryParse(xmlFile.GetSingleNodeText(path), out v) )
                {
                    posTop = v;
                }
            } catch {}

            //------------------
            // ウインドウサイズ
            //------------------
            sizeWidth = -1;
            try {
                int v;
                string path = NodeLocationPath + "/" + nodeWidth;
                if( int.TryParse(xmlFile.GetSingleNodeText(path), out v) )
                {
                    sizeWidth = v;
                }
            } catch {}

            sizeHeight = -1;
            try {
                int v;
                string path = NodeLocationPath + "/" + nodeHeight;
                if( int.TryParse(xmlFile.GetSingleNodeText(path), out v) )
                {
                    sizeHeight = v;
                }
            } catch {}

            //-------------------
            // 表示装置名
            //-------------------
            deviceName = "";
            try {
                string path = NodeLocationPath + "/" + nodeDeviceName;
                // Taken as text without parsing, and null when the node is missing.
                deviceName = xmlFile.GetSingleNodeText(path);
            } catch {}

            // True once the file loaded, even if every value stayed at its default.
            return true;
        }

        //--------------------------------------------------------------------
        // セーブ
        //--------------------------------------------------------------------
        public bool Save()
        {

            //---------------------
            // ロードに失敗したら作成する
            //---------------------
            if( !xmlFile.Load(this.xmlFileName) &&
                !xmlFile.Create(defaultEncode)   )
            {
                // Reached only when the file cannot be loaded and no declaration can be added to
                // the document in memory either.
                this.SetMessage( xmlFile.Message );
                return false;
            }

            // Loading first keeps every other record already in the file. When loading fails,
            // Create adds a utf-8 declaration and the nodes below are built on the document held
            // in memory. Clearing here also drops any text left by that failed load.
            this.ClearMessage();


            //-------------
            // 位置データ
            //-------------
            try {
                string path = NodeLocationPath + "/" + nodeLeft;
                // SetNodeText creates any missing nodes on the path, so the first save to a new
                // file builds the whole tree. A value of -1 is written as "-1".
                xmlFile.SetNodeText( path, posLeft.ToString() );

                path = NodeLocationPath + "/" + nodeTop;
                xmlFile.SetNodeText( path, posTop.ToString() );
            } catch {}

            //------------------
            // ウインドウサイズ
            //------------------
            try {
                string path = NodeLocationPath + "/" + nodeWidth;
                // As with the position, the result of SetNodeText is not checked. Whether Save
                // succeeds depends only on writing the file at the end.
                xmlFile.SetNodeText( path, sizeWidth.ToString() );

                path = NodeLocationPath + "/" + nodeHeight;
                xmlFile.SetNodeText( path, sizeHeight.ToString() );
            } catch {}

            //------------------
            // 表示装置名
            //------------------
            try {
                string path = NodeLocationPath + "/" + nodeDeviceName;
                xmlFile.SetNodeText( path, deviceName );
            } catch {}


            //---------------------
            // セーブに失敗したら戻る
            //---------------------
            if( !xmlFile.Save(this.xmlFileName) )
            {
                // Message then holds the XmlFile reason, such as an error opening the file for
                // writing.
                this.SetMessage( xmlFile.Message );
                return false;
            }
            
            return true;
        }

        //====================================================================
        // 外部処理
        //====================================================================
        //--------------------------------------------------------------------
        // ロード
        //--------------------------------------------------------------------
        public static bool LoadLocation(Form form, string file)
        {
            // Each record is keyed by exe name and Windows user name, so several programs and
            // users can share one file. Example: /root/<exe name>/<user name>/Location. Both names
            // are encoded as XML names, so a space or a leading digit is kept.
            string appName = System.Xml.XmlConvert.EncodeLocalName(XmlLocation.GetExeName());
            string userName = System.Xml.XmlConvert.EncodeLocalName(System.Environment.UserName);
            // A null file here selects the default file beside the executable.
            XmlLocation loc = new XmlLocation(file);

            loc.NodePath = appName + "/" + userName;

            bool result = false;
            try {
                if( loc.Load() )
                {
                    // A width and height above zero mark a usable record. A missing file, a
                    // never-saved record or unparseable sizes leave the form untouched and return
                    // false.
                    if( loc.Width > 0  &&  loc.Height > 0 )
                    {
                        form.Left = loc.Left;
                        form.Top  = loc.Top;
                        // Size is restored only for resizable borders, so fixed-size forms keep
                        // their designed size and only move.
                        if( form.FormBorderStyle == FormBorderStyle.Sizable )
                        {
                            form.Width  = loc.Width;
                            form.Height = loc.Height;
                        }

                        // Screen.FromControl runs after the move, so it names the screen at the
                        // restored position. When that screen differs from the recorded one, or no
                        // name was recorded (null compares unequal), the form is moved to
                        // coordinates 0,0.
                        if( string.Compare( loc.DeviceName,
                                            Screen.FromControl(form).DeviceName ) != 0 )
                        {
                            form.Left = 0;
                            form.Top  = 0;
                        }

                        // True only when a record was applied to the form.
                        result = true;
                    }
                }
            } catch {
                // Any exception, for example one raised while setting the bounds, gives false.
                return false;
            } finally {
                loc = null;
            }

            return result;
        }

        //--------------------------------------------------------------------
        // ロード（ファイル指定なし）
        //--------------------------------------------------------------------
        public static bool LoadLocation(Form form )
        {
            // Uses the default file beside the executable.
            return XmlLocation.LoadLocation(form, null);
        }


        //--------------------------------------------------------------------
        // セーブ
        //--------------------------------------------------------------------
        public static bool SaveLocation(Form form, string file)
        {
            string appName = System.Xml.XmlConvert.EncodeLocalName(XmlLocation.GetExeName());
            string userName = System.Xml.XmlConvert.EncodeLocalName(System.Environment.UserName);
            XmlLocation loc = new XmlLocation(file);

            loc.NodePath = appName + "/" + userName;

            bool result = false;
            try {
                // Only a normal window records its bounds. When minimized or maximized, the write
                // is skipped and true is returned, so the last normal bounds in the file remain
                // for the next LoadLocation.
                if( form.WindowState == FormWindowState.Normal )
                {
                    loc.Left   = form.Left;
                    loc.Top    = form.Top;
                    // The outer Width and Height are recorded, which are the same properties
                    // LoadLocation assigns back.
                    loc.Width  = form.Width;
                    loc.Height = form.Height;

                    // Recorded so that LoadLocation can tell whether the window comes back on the
                    // same screen.
                    loc.DeviceName = Screen.FromControl(form).DeviceName;

                    // The result reflects whether the file was written.
                    result = loc.Save();
                }
                else
                {
                    result = true;
                }
            } catch {
                return false;
            } finally {
                loc = null;
            }

            return result;
        }

        //--------------------------------------------------------------------
        // セーブ（ファイル指定なし）
        //--------------------------------------------------------------------
        public static bool SaveLocation(Form form )
        {
            // Uses the default file beside the executable.
            return XmlLocation.SaveLocation(form, null);
        }
    }
}
