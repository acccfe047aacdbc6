/*
 * Static helpers that report the running executable's path, the path of the assembly holding this
 * code, the user name, and whether other processes share this process's name. The Exe properties
 * derive from Application.ExecutablePath and the My properties from the executing assembly's
 * Location, so the two sets differ when this code sits in a separate DLL.
 */
namespace Tools.Util {
        /// <summary>
        /// システム情報操作
        /// </summary>
	public class SysInfo {

		/// <summary>
		/// 実行中のEXEのパス
		/// </summary>
		public static string ExePath {
			get { return System.Windows.Forms.Application.ExecutablePath; }
		}

		/// <summary>
		/// 実行中のEXEのフォルダ
		/// </summary>
		public static string ExeDir {
			// Strips the file name, so a path ending in dir\Tool.exe gives dir.
			get { return System.IO.Path.GetDirectoryName( ExePath ); }
		}

		/// <summary>
		/// 実行中のEXE名前部
		/// </summary>
		public static string ExeName {
			get { return System.IO.Path.GetFileNameWithoutExtension( ExePath ); }
		}

		/// <summary>
		/// このDLLのパス
		/// </summary>
		public static string MyPath {
			get {
				// GetExecutingAssembly returns the assembly containing this code, which need not
				// be the entry executable.
				System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
				return asm.Location;
			}
		}

		/// <summary>
		/// このDLLのフォルダ
		/// </summary>
		public static string MyDir {
			get { return System.IO.Path.GetDirectoryName( MyPath ); }
		}

		/// <summary>
		/// このDLLの名前部
		/// </summary>
		public static string MyName {
			get { return System.IO.Path.GetFileNameWithoutExtension( MyPath ); }
		}

		/// <summary>
		/// ユーザー名
		/// </summary>
		public static string UserName {
			get { return System.Environment.UserName; }
		}

                #region プロセス確認
                /// <summary>
                /// 起動中のプロセス数からマルチ起動してるか調査する
                /// </summary>
                /// <returns>false:シングル起動、true:マルチ起動</returns>
                public static bool IsDualBoot() {
                        // The result includes the current process itself. Matching is by process
                        // name only, so any other process with the same name counts toward the two
                        // needed for true.
                        var processes = System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName);

                        //１個だったら起動したの自分のみ
                        if(processes.Length <= 1) {
                                return false;
                        }

                        //２個以上だったらマルチ起動
                        return true;

                }
                #endregion
        }
}
