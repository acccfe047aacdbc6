/*
 * Shows the wait cursor across nested Start and End calls. The first Start saves the current
 * cursor, and the End that brings the count back to zero restores it. Each instance keeps its own
 * count and saved cursor. End(true) restores the cursor at once, whatever the nesting depth.
 */
namespace Tools.Forms {
	internal class WaitCursor {
		/// <summary>
		/// コールスタック用のカーソル保管庫
		/// </summary>
		private  System.Windows.Forms.Cursor		BeforeCursor;
		/// <summary>
		/// ネスト用カウンタ
		/// </summary>
		private int						CursorCount;

		public WaitCursor(){
		}

		//------------------------------------------------
		// WaitCursorを開始する
		//------------------------------------------------
		public void Start(){

			//ネスト用カウンタを＋してオーバー時は抜ける
			CursorCount++;
			// Only the outermost Start saves and changes the cursor. For example, Start, Start,
			// End leaves the count at 1 and the wait cursor still showing.
			if(CursorCount > 1){
				return;
			}

			//カーソルを保管していたら戻る
			if(BeforeCursor != null){
				return;
			}

			//カーソルを保管して、WaitCursorに変更する
			BeforeCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

		}

		//------------------------------------------------
		// WaitCursorを終了する
		//------------------------------------------------
		public void End(){
			End(false);
		}

		//------------------------------------------------
		// WaitCursorを終了する
		//------------------------------------------------
		public void End(bool mode){

			//強制的な終了でない場合
			if(mode == false){
				//ネスト用カウンタを－してアンダー時は抜ける
				CursorCount--;
				// An End with no matching Start drops the count to -1, which falls through and is
				// reset to 0.
				if(CursorCount > 0){
					return;
				}
			}

			//カーソルカウンタ初期化
			CursorCount = 0;

			//カーソル保管無し
			if(BeforeCursor == null){
				return;
			}

			//カーソルを復帰して保管を解除する
			System.Windows.Forms.Cursor.Current = BeforeCursor;
			BeforeCursor = null;
		}
	}
}
