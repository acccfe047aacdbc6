/*
 * Shows a read-only help text window whose content comes from a Shift_JIS text file beside the
 * executable, named after it with a ".dat" extension. The constructor builds the controls, reads
 * the whole file into the multiline text box, and calls Close when the file is absent or cannot be
 * read. The single button closes the window, and so does the Esc key, because that button is the
 * form's cancel button.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TSRestore
{
    /// <summary>
    /// テキストヘルプ表示ウインドウ
    /// </summary>
    public class HelpForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.TextBox textHelp;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            // The base class is disposed on every call, whether or not the container exists.
            base.Dispose( disposing );
        }

   		#region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。コード エディタで変更しないで下さい。
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonExit = new System.Windows.Forms.Button();
            this.textHelp = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonExit
            // 
            this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExit.Location = new System.Drawing.Point(448, 259);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(52, 32);
            this.buttonExit.TabIndex = 0;
            this.buttonExit.Text = "閉じる";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // textHelp
            // 
            this.textHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textHelp.BackColor = System.Drawing.SystemColors.Window;
            this.textHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.textHelp.Location = new System.Drawing.Point(12, 12);
            this.textHelp.Multiline = true;
            this.textHelp.Name = "textHelp";
            this.textHelp.ReadOnly = true;
            this.textHelp.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textHelp.Size = new System.Drawing.Size(488, 241);
            this.textHelp.TabIndex = 1;
            // 
            // HelpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonExit;
            this.ClientSize = new System.Drawing.Size(512, 303);
            this.ControlBox = false;
            this.Controls.Add(this.textHelp);
            this.Controls.Add(this.buttonExit);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "HelpForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "説明";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        //======================================================================
        // コンストラクタ
        //======================================================================
        public HelpForm()
        {
            // The controls must exist before the file text is assigned to textHelp below.
            InitializeComponent();

            //---------------------------
            // 同名のデータファイルを開く
            //---------------------------
            string fn = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)
                      + '\\'
                      + Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath)
                      + ".dat";

            //--------------------------------
            // データファイルを読み込む
            //--------------------------------
            if( File.Exists(fn) )
            {
                // Example: for C:\Tools\TSRestore.exe the file read is C:\Tools\TSRestore.dat.
                try {
                    // ファイルオープン
                    StreamReader tf = new StreamReader( fn, System.Text.Encoding.GetEncoding("Shift_JIS") );
                    // The whole file is read at once, so the text box shows it with its line
                    // breaks as stored.
                    string buffer = tf.ReadToEnd();
                    tf.Close();
                    this.textHelp.Text = buffer;
                }
                catch ( Exception )
                {
                    // A read or decode failure is handled the same way as a missing file.
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        //======================================================================
        // イベント処理
        //======================================================================
        //--------------------------------------------------------------------
        // 閉じる
        //--------------------------------------------------------------------
        private void buttonExit_Click(object sender, EventArgs e)
        {
            // Esc also reaches this handler, since this button is the form's CancelButton.
            this.Close();
        }
    }
}
