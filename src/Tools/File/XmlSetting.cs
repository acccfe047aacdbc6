namespace Tools.File {

	/// <summary>
	/// ユーザー毎のxml設定を管理します。
	/// </summary>
	public class XmlSetting {
		//XMLファイルの文字コード
		const string defaultEncode = "utf-8";

		//XMLファイル名
		private string xmlFileName;

		//エラーメッセージ
		private string errMessage = "";

		//XML操作ユーティリティ
		private XmlFile xmlFile = new XmlFile();

		//ルートノード名
		private string nodeRoot = "root";

		//ノードパス
		private string nodePath = "";

		//初期設定ノード名
		private string nodeInitialSetting = "InitialSetting";

		//システム設定ノード名
		private string nodeSystemSetting = "SystemSetting";



		/// <summary>
		/// エラーメッセージを取得します。
		/// </summary>
		public string Message {
			get { return errMessage; }
		}



		/// <summary>
		/// ルートノードの名前を取得/設定します。
		/// </summary>
		public string RootNode {
			get { return nodeRoot; }
			// Leading and trailing slashes are stripped so the built path never gets an empty step
			// between two separators. A null value throws here.
			set { nodeRoot = value.Trim('/'); }
		}

		/// <summary>
		/// 初期設定ノードの名前を取得/設定します。
		/// </summary>
		public string InitialSettingNode {
			get { return nodeInitialSetting; }
			set { nodeInitialSetting = value.Trim('/'); }
		}

		/// <summary>
		/// システム設定ノードの名前を取得/設定します。
		/// </summary>
		public string SystemSettingNode {
			get { return nodeSystemSetting; }
			set { nodeSystemSetting = value.Trim('/'); }
		}

		/// <summary>
		/// データを取得/設定するノードのパスを取得/設定します。
		/// </summary>
		public string NodePath {
			get { return nodePath; }
			// An empty path is allowed and means item nodes sit directly under the section node.
			set { nodePath = value.Trim('/'); }
		}



		/// <summary>
		/// 指定したXMLファイルを使用するインスタンスを初期化します。
		/// </summary>
		/// <param name="file">XMLファイル名</param>
		public XmlSetting(string file) {
			//ファイル名指定なし
			if(file == null || file.Length == 0) {
				//デフォルトのXMLファイルを使用
				xmlFileName = MakeDefaultFile();
				// A null or empty name falls back to the file beside the executable, the same as
				// the parameterless constructor.
				return;
			}

			//指定したXMLファイルを使用
			xmlFileName = file;
		}

		/// <summary>
		/// デフォルトのXMLファイルを使用するインスタンスを初期化します。
		/// </summary>
		public XmlSetting() {
			xmlFileName = MakeDefaultFile();
		}



		/// <summary>
		/// メッセージ取得ステータスをクリアする
		/// </summary>
		private void ClearMessage() {
			errMessage = "";
		}

		/// <summary>
		/// メッセージ取得ステータスをセットする
		/// </summary>
		/// <param name="msg">メッセージ文字列</param>
		private void SetMessage(string msg) {
			if(msg == null) {
				msg = "";
			}

			errMessage = msg;
		}



		/// <summary>
		/// 自分自身のEXEパス名と.xmlからデフォルトのXMLファイル名を作成する
		/// </summary>
		/// <returns>デフォルトのXMLファイル名</returns>
		private static string MakeDefaultFile() {
			//自分自身があるフォルダ
			string exeDIR = System.IO.Path.GetDirectoryName(
				System.Windows.Forms.Application.ExecutablePath
				);

			//EXEファイル名から設定値ファイル名を作成する
			string file = GetExeName() + ".xml";

			//デフォルトのXMLファイル名を作成して返す
			return System.IO.Path.Combine(exeDIR, file);
		}

		/// <summary>
		/// 自分自身のEXE名を戻す
		/// </summary>
		/// <returns>EXEファイル名</returns>
		private static string GetExeName() {
			return System.IO.Path.GetFileNameWithoutExtension(
				System.Windows.Forms.Application.ExecutablePath
				);
		}



		/// <summary>
		/// ユーザー・英数字ノード名からパスを作成する
		/// </summary>
		private string MakeUserNodePath(string itemNode) {
			//EXEファイル名
			string exeName = System.Xml.XmlConvert.EncodeLocalName(GetExeName());

			//ユーザー名
			// Exe and user names are encoded as XML names, so a space or a leading digit is kept.
			string user = System.Xml.XmlConvert.EncodeLocalName(System.Environment.UserName);

			//パスを作成する
			string path = "/" + nodeRoot + "/" + exeName + "/" + user;

			// The path has the form /root/exe/user/nodePath/item. For example, root "root", exe
			// "Tool", user "bob", nodePath "Form" and item "Width" give /root/Tool/bob/Form/Width.
			if(nodePath.Length > 0) {
				return path + "/" + nodePath + "/" + itemNode.Trim('/');
			}

			// With no node path, the item hangs directly under the user node. Its own slashes are
			// trimmed, but inner slashes still create deeper levels.
			return path + "/" + itemNode.Trim('/');
		}

		/// <summary>
		/// 初期設定・英数字ノード名からパスを作成する
		/// </summary>
		private string MakeInitialNodePath(string itemNode) {
			//EXEファイル名
			string exeName = System.Xml.XmlConvert.EncodeLocalName(GetExeName());

			//パスを作成する
			string path = "/" + nodeRoot + "/" + exeName + "/" + nodeInitialSetting;

			if(nodePath.Length > 0) {
				return path + "/" + nodePath + "/" + itemNode.Trim('/');
			}

			return path + "/" + itemNode.Trim('/');
		}

		/// <summary>
		/// システム設定・英数字ノード名からパスを作成する
		/// </summary>
		private string MakeSystemNodePath(string itemNode) {
			//EXEファイル名
			string exeName = System.Xml.XmlConvert.EncodeLocalName(GetExeName());

			//パスを作成する
			string path = "/" + nodeRoot + "/" + exeName + "/" + nodeSystemSetting;

			if(nodePath.Length > 0) {
				return path + "/" + nodePath + "/" + itemNode.Trim('/');
			}

			return path + "/" + itemNode.Trim('/');
		}



		/// <summary>
		/// ノードの文字列を取得
		/// </summary>
		/// <param name="path">XPATH</param>
		/// <returns>ノード文字列（該当なしはnull）</returns>
		private string GetNodeString(string path) {
			ClearMessage();
			string retv = xmlFile.GetSingleNodeText(path);
			// A null result is the only signal of a missing node or a failure, so the message is
			// copied just in that case. Otherwise it stays empty.
			if(retv == null) {
				SetMessage(xmlFile.Message);
			}

			return retv;
		}

		/// <summary>
		/// ノードの文字列を設定
		/// </summary>
		/// <param name="path">XPATH</param>
		/// <param name="text">ノードの書き込む文字列</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		private bool SetNodeString(string path, string text) {
			ClearMessage();
			if(!xmlFile.SetNodeText(path, text)) {
				SetMessage(xmlFile.Message);
				return false;
			}

			return true;
		}



		/// <summary>
		/// XMLファイルを読み込む
		/// </summary>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool Load() {
			ClearMessage();
			if(!xmlFile.Load(xmlFileName)) {
				SetMessage(xmlFile.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// XMLファイルを保存する
		/// </summary>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool Save() {
			ClearMessage();

			//XMLファイル無し
			if(System.IO.File.Exists(xmlFileName) == false) {
				//デフォルトの文字コードでXMLファイルを作成する
				if(xmlFile.Create(defaultEncode) == false) {
					SetMessage(xmlFile.Message);
					return false;
				}
			}

			// Save writes whatever document is held in memory. Values set before a successful Load
			// are written over the file as it stands.
			if(xmlFile.Save(xmlFileName) == false) {
				SetMessage(xmlFile.Message);
				return false;
			}

			return true;
		}



		/// <summary>
		/// 初期設定・文字列を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <returns>ノードに設定された文字列（該当なしはnull）</returns>
		public string GetInitialString(string node) {
			return GetNodeString(MakeInitialNodePath(node));
		}

		/// <summary>
		/// 初期設定・文字列を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="text">設定する文字列</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetInitialString(string node, string text) {
			return SetNodeString(MakeInitialNodePath(node), text);
		}

		/// <summary>
		/// 初期設定・数値を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="defaultNum">ノードに設定された数値（不正な場合default）</param>
		public int GetInitialInteger(string node, int defaultNum) {
			int num;
			// A missing node gives null, and TryParse fails on it, so missing, empty and
			// non-numeric values all return the default.
			if(int.TryParse(GetInitialString(node), out num)) {
				return num;
			}

			return defaultNum;
		}

		/// <summary>
		/// 初期設定・数値を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="num">設定する数値</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetInitialInteger(string node, int num) {
			return SetInitialString(node, num.ToString());
		}

		/// <summary>
		/// 初期設定・状態を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="defaultFlag">ノードに設定された状態（不正な場合default）</param>
		/// <returns>計算結果（0だったらfalse、それ以外はtrue）</returns>
		public bool GetInitialFlag(string node, bool defaultFlag) {
			int num;
			if(int.TryParse(GetInitialString(node), out num)) {
				// Any parseable nonzero number counts as true, for example "2" or "-1", although
				// the setter only writes "1" or "0".
				if(num == 0) {
					return false;
				}

				return true;
			}

			return defaultFlag;
		}

		/// <summary>
		/// 初期設定・状態を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="flag">設定する状態（TRUE:1、FALSE:0）</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetInitialFlag(string node, bool flag) {
			return SetInitialString(node, flag ? "1" : "0");
		}



		/// <summary>
		/// システム設定・文字列を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <returns>ノードに設定された文字列（該当なしはnull）</returns>
		public string GetSystemString(string node) {
			return GetNodeString(MakeSystemNodePath(node));
		}

		/// <summary>
		/// システム設定・文字列を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="text">設定する文字列</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetSystemString(string node, string text) {
			return SetNodeString(MakeSystemNodePath(node), text);
		}

		/// <summary>
		/// システム設定・数値を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="defaultNum">ノードに設定された数値（不正な場合default）</param>
		public int GetSystemInteger(string node, int defaultNum) {
			int num;
			if(int.TryParse(GetSystemString(node), out num)) {
				return num;
			}

			return defaultNum;
		}

		/// <summary>
		/// システム設定・数値を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="num">設定する数値</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetSystemInteger(string node, int num) {
			return SetSystemString(node, num.ToString());
		}

		/// <summary>
		/// システム設定・状態を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="defaultFlag">ノードに設定された状態（不正な場合default）</param>
		/// <returns>計算結果（0だったらfalse、それ以外はtrue）</returns>
		public bool GetSystemFlag(string node, bool defaultFlag) {
			int num;
			if(int.TryParse(GetSystemString(node), out num)) {
				if(num == 0) {
					return false;
				}

				return true;
			}

			return defaultFlag;
		}

		/// <summary>
		/// システム設定・状態を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="flag">設定する状態（TRUE:1、FALSE:0）</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetSystemFlag(string node, bool flag) {
			return SetSystemString(node, flag ? "1" : "0");
		}

		/// <summary>
		/// システム設定・文字列配列を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <returns>ノードに設定された文字列配列</returns>
		public string[] GetSystemArrayString(string node) {
			//ノードの改行（\r\n、\r、\n）で分割された文字列を情報を配列で取得する
			string str = GetNodeString(MakeSystemNodePath(node));
			if(str == null) {
				// A missing node gives null rather than an empty array, so callers can tell it
				// apart from a stored empty list.
				return null;
			}
			// The separators are tried so that "\r\n" is matched before a lone "\r" or "\n". This
			// avoids an empty line between the two characters, which would be dropped anyway.
			string[] arrayValue = str.Split(new string[] { System.Environment.NewLine, "\r", "\n" }, System.StringSplitOptions.None);

			//空白行を除去した新しい配列を作成する
			var list = new System.Collections.Generic.List<string>(arrayValue);

			// The loop runs backward so RemoveAt does not shift the entries still to be visited.
			// Blank and whitespace-only lines vanish, so an empty entry never round-trips.
			for(int i = list.Count - 1; i >= 0; i--) {
				list[i] = list[i].Trim();
				if(list[i].Length == 0) {
					list.RemoveAt(i);
				}
			}

			arrayValue = list.ToArray();

			return arrayValue;
		}

		/// <summary>
		/// システム設定・文字列配列を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="text">設定する文字列配列</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetSystemArrayString(string node, string[] text) {
			//配列がnullだったら空配列にしておく
			if(text == null) {
				// A null array is stored as an empty string, which reads back as an empty array,
				// not null.
				text = new string[0];
			}

			//配列に格納されている文字列を順番にノードにセット
			var value = new System.Text.StringBuilder();
			for(int i = 0; i < text.Length; i++) {
				// Each entry ends with a line break, including the last. Entries that themselves
				// contain line breaks split into several items when read back.
				value.AppendLine(text[i]);
			}

			return SetNodeString(MakeSystemNodePath(node), value.ToString());
		}



		/// <summary>
		/// ユーザー設定・文字列を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <returns>ノードに設定された文字列（該当なしはnull）</returns>
		public string GetString(string node) {
			return GetNodeString(MakeUserNodePath(node));
		}

		/// <summary>
		/// ユーザー設定・文字列を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="text">設定する文字列</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetString(string node, string text) {
			return SetNodeString(MakeUserNodePath(node), text);
		}

		/// <summary>
		/// ユーザー設定・数値を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="defaultNum">ノードに設定された数値（不正な場合default）</param>
		public int GetInteger(string node, int defaultNum) {
			int num;
			if(int.TryParse(GetString(node), out num)) {
				return num;
			}

			return defaultNum;
		}

		/// <summary>
		/// ユーザー設定・数値を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="num">設定する数値</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetInteger(string node, int num) {
			return SetString(node, num.ToString());
		}

		/// <summary>
		/// ユーザー設定・状態を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="defaultFlag">ノードに設定された状態（不正な場合default）</param>
		/// <returns>計算結果（0だったらfalse、それ以外はtrue）</returns>
		public bool GetFlag(string node, bool defaultFlag) {
			int num;
			if(int.TryParse(GetString(node), out num)) {
				if(num == 0) {
					return false;
				}

				return true;
			}

			return defaultFlag;
		}

		/// <summary>
		/// ユーザー設定・状態を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="flag">設定する状態（TRUE:1、FALSE:0）</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetFlag(string node, bool flag) {
			return SetString(node, flag ? "1" : "0");
		}

		/// <summary>
		/// ユーザー設定・文字列配列を取得
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <returns>ノードに設定された文字列配列</returns>
		public string[] GetArrayString(string node) {
			//ノードの改行（\r\n、\r、\n）で分割された文字列を情報を配列で取得する
			string str = GetNodeString(MakeUserNodePath(node));
			if(str == null) {
				return null;
			}
			string[] arrayValue = str.Split(new string[] { System.Environment.NewLine, "\r", "\n" }, System.StringSplitOptions.None);

			//空白行を除去した新しい配列を作成する
			var list = new System.Collections.Generic.List<string>(arrayValue);

			// The loop runs backward so removals do not skip items. Entries are also trimmed, so
			// surrounding spaces are lost on read.
			for(int i = list.Count - 1; i >= 0; i--) {
				list[i] = list[i].Trim();
				if(list[i].Length == 0) {
					list.RemoveAt(i);
				}
			}

			arrayValue = list.ToArray();

			return arrayValue;
		}

		/// <summary>
		/// ユーザー設定・文字列配列を設定
		/// </summary>
		/// <param name="node">ノード名（英数字は大文字小文字と／は含めない）</param>
		/// <param name="text">設定する文字列配列</param>
		/// <returns>操作結果（true:成功、false:失敗）</returns>
		public bool SetArrayString(string node, string[] text) {
			//配列がnullだったら空配列にしておく
			if(text == null) {
				// Null is saved as an empty node, which reads back as an empty array.
				text = new string[0];
			}

			//配列に格納されている文字列を順番にノードにセット
			var value = new System.Text.StringBuilder();
			for(int i = 0; i < text.Length; i++) {
				value.AppendLine(text[i]);
			}

			return SetNodeString(MakeUserNodePath(node), value.ToString());
		}

	}
}
