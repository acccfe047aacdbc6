namespace TSRestore {
    partial class TSRestoreForm {

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TSRestoreForm));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonExec = new System.Windows.Forms.Button();
            this.buttonRedraw = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.listViewFile = new System.Windows.Forms.ListView();
            this.columnFileName = new System.Windows.Forms.ColumnHeader();
            this.columnStatus = new System.Windows.Forms.ColumnHeader();
            this.columnOldDateTime = new System.Windows.Forms.ColumnHeader();
            this.columnMessage = new System.Windows.Forms.ColumnHeader();
            this.columnNewDateTime = new System.Windows.Forms.ColumnHeader();
            this.checkTimeClear = new System.Windows.Forms.CheckBox();
            this.checkTimeKeep = new System.Windows.Forms.CheckBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.textLen = new System.Windows.Forms.TextBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelLen = new System.Windows.Forms.Label();
            this.groupSetting = new System.Windows.Forms.GroupBox();
            this.labelComment = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelFileList = new System.Windows.Forms.Panel();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.groupSetting.SuspendLayout();
            this.panelFileList.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelStatus);
            this.panelBottom.Controls.Add(this.progressBar);
            this.panelBottom.Controls.Add(this.buttonExit);
            this.panelBottom.Controls.Add(this.buttonExec);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 242);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(585, 51);
            this.panelBottom.TabIndex = 1;
            this.panelBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.panelBottom_Paint);
            this.panelBottom.Resize += new System.EventHandler(this.panelBottom_Resize);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelStatus.Location = new System.Drawing.Point(321, 14);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(119, 19);
            this.labelStatus.TabIndex = 1;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(13, 14);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(302, 19);
            this.progressBar.TabIndex = 0;
            // 
            // buttonExit
            // 
            this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExit.Location = new System.Drawing.Point(518, 7);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(55, 32);
            this.buttonExit.TabIndex = 3;
            this.buttonExit.Text = "終了";
            this.toolTip.SetToolTip(this.buttonExit, "終了します");
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // buttonExec
            // 
            this.buttonExec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExec.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonExec.Location = new System.Drawing.Point(454, 7);
            this.buttonExec.Name = "buttonExec";
            this.buttonExec.Size = new System.Drawing.Size(55, 32);
            this.buttonExec.TabIndex = 2;
            this.buttonExec.Text = "実行";
            this.toolTip.SetToolTip(this.buttonExec, "変更を実行します");
            this.buttonExec.UseVisualStyleBackColor = true;
            this.buttonExec.Click += new System.EventHandler(this.buttonExec_Click);
            // 
            // buttonRedraw
            // 
            this.buttonRedraw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonRedraw.Location = new System.Drawing.Point(458, 67);
            this.buttonRedraw.Name = "buttonRedraw";
            this.buttonRedraw.Size = new System.Drawing.Size(53, 28);
            this.buttonRedraw.TabIndex = 5;
            this.buttonRedraw.Text = "再表示";
            this.toolTip.SetToolTip(this.buttonRedraw, "設定を反映して再表示します");
            this.buttonRedraw.UseVisualStyleBackColor = true;
            this.buttonRedraw.Click += new System.EventHandler(this.buttonRedraw_Click);
            // 
            // listViewFile
            // 
            this.listViewFile.AllowDrop = true;
            this.listViewFile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFileName,
            this.columnStatus,
            this.columnOldDateTime,
            this.columnMessage,
            this.columnNewDateTime});
            this.listViewFile.FullRowSelect = true;
            this.listViewFile.LabelWrap = false;
            this.listViewFile.Location = new System.Drawing.Point(12, 6);
            this.listViewFile.MultiSelect = false;
            this.listViewFile.Name = "listViewFile";
            this.listViewFile.ShowItemToolTips = true;
            this.listViewFile.Size = new System.Drawing.Size(561, 125);
            this.listViewFile.TabIndex = 0;
            this.listViewFile.TabStop = false;
            this.toolTip.SetToolTip(this.listViewFile, "ここにファイルをドロップして下さい");
            this.listViewFile.UseCompatibleStateImageBehavior = false;
            this.listViewFile.View = System.Windows.Forms.View.Details;
            this.listViewFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.file_DragDrop);
            this.listViewFile.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewFile_ItemSelectionChanged);
            this.listViewFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.file_DragEnter);
            // 
            // columnFileName
            // 
            this.columnFileName.DisplayIndex = 1;
            this.columnFileName.Text = "ファイル名";
            this.columnFileName.Width = 182;
            // 
            // columnStatus
            // 
            this.columnStatus.DisplayIndex = 0;
            this.columnStatus.Text = "結果";
            this.columnStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnStatus.Width = 36;
            // 
            // columnOldDateTime
            // 
            this.columnOldDateTime.Text = "現在の更新日時";
            this.columnOldDateTime.Width = 128;
            // 
            // columnMessage
            // 
            this.columnMessage.DisplayIndex = 4;
            this.columnMessage.Text = "メッセージ";
            this.columnMessage.Width = 115;
            // 
            // columnNewDateTime
            // 
            this.columnNewDateTime.DisplayIndex = 3;
            this.columnNewDateTime.Text = "変更する更新日時";
            this.columnNewDateTime.Width = 106;
            // 
            // checkTimeClear
            // 
            this.checkTimeClear.AutoSize = true;
            this.checkTimeClear.Location = new System.Drawing.Point(17, 21);
            this.checkTimeClear.Name = "checkTimeClear";
            this.checkTimeClear.Size = new System.Drawing.Size(336, 16);
            this.checkTimeClear.TabIndex = 0;
            this.checkTimeClear.Text = "ファイル名から時刻を取得できた場合でも時刻を反映せずクリアする";
            this.toolTip.SetToolTip(this.checkTimeClear, "時刻を取得できても0時0分0秒にする");
            this.checkTimeClear.UseVisualStyleBackColor = true;
            // 
            // checkTimeKeep
            // 
            this.checkTimeKeep.AutoSize = true;
            this.checkTimeKeep.Location = new System.Drawing.Point(17, 43);
            this.checkTimeKeep.Name = "checkTimeKeep";
            this.checkTimeKeep.Size = new System.Drawing.Size(316, 16);
            this.checkTimeKeep.TabIndex = 1;
            this.checkTimeKeep.Text = "ファイル名から時刻を取得できない場合は元の時刻を維持する";
            this.toolTip.SetToolTip(this.checkTimeKeep, "元の時刻を変更しません\r\n(日付だけを変更します)");
            this.checkTimeKeep.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonHelp.Location = new System.Drawing.Point(519, 67);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(53, 28);
            this.buttonHelp.TabIndex = 6;
            this.buttonHelp.Text = "説明";
            this.toolTip.SetToolTip(this.buttonHelp, "説明を表示します");
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // textLen
            // 
            this.textLen.Location = new System.Drawing.Point(389, 67);
            this.textLen.MaxLength = 7;
            this.textLen.Name = "textLen";
            this.textLen.Size = new System.Drawing.Size(48, 19);
            this.textLen.TabIndex = 4;
            this.textLen.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip.SetToolTip(this.textLen, "日付時刻を認識する範囲を指定します\r\n形式「a:b」\r\na：先頭から無視する文字数\r\nb：有効な文字数");
            this.textLen.TextChanged += new System.EventHandler(this.textLen_TextChanged);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.textLen);
            this.panelTop.Controls.Add(this.labelLen);
            this.panelTop.Controls.Add(this.buttonHelp);
            this.panelTop.Controls.Add(this.groupSetting);
            this.panelTop.Controls.Add(this.labelComment);
            this.panelTop.Controls.Add(this.labelMessage);
            this.panelTop.Controls.Add(this.buttonRedraw);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(1);
            this.panelTop.Size = new System.Drawing.Size(585, 105);
            this.panelTop.TabIndex = 2;
            // 
            // labelLen
            // 
            this.labelLen.AutoSize = true;
            this.labelLen.Location = new System.Drawing.Point(389, 40);
            this.labelLen.Name = "labelLen";
            this.labelLen.Size = new System.Drawing.Size(48, 24);
            this.labelLen.TabIndex = 3;
            this.labelLen.Text = "認識する\r\n範囲";
            // 
            // groupSetting
            // 
            this.groupSetting.BackColor = System.Drawing.SystemColors.Control;
            this.groupSetting.Controls.Add(this.checkTimeKeep);
            this.groupSetting.Controls.Add(this.checkTimeClear);
            this.groupSetting.Location = new System.Drawing.Point(9, 24);
            this.groupSetting.Name = "groupSetting";
            this.groupSetting.Size = new System.Drawing.Size(374, 71);
            this.groupSetting.TabIndex = 2;
            this.groupSetting.TabStop = false;
            this.groupSetting.Text = "設定";
            // 
            // labelComment
            // 
            this.labelComment.BackColor = System.Drawing.SystemColors.Control;
            this.labelComment.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.labelComment.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.labelComment.Location = new System.Drawing.Point(9, 7);
            this.labelComment.Name = "labelComment";
            this.labelComment.Padding = new System.Windows.Forms.Padding(1);
            this.labelComment.Size = new System.Drawing.Size(401, 14);
            this.labelComment.TabIndex = 1;
            this.labelComment.Text = "ファイル名に含まれる日付からファイル更新日を変更します";
            this.labelComment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelMessage
            // 
            this.labelMessage.AllowDrop = true;
            this.labelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMessage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelMessage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.labelMessage.Location = new System.Drawing.Point(458, 10);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(114, 51);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.Text = "ファイルを\r\nドロップして下さい";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelMessage.DragDrop += new System.Windows.Forms.DragEventHandler(this.file_DragDrop);
            this.labelMessage.DragEnter += new System.Windows.Forms.DragEventHandler(this.file_DragEnter);
            // 
            // panelFileList
            // 
            this.panelFileList.Controls.Add(this.listViewFile);
            this.panelFileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFileList.Location = new System.Drawing.Point(0, 105);
            this.panelFileList.Name = "panelFileList";
            this.panelFileList.Size = new System.Drawing.Size(585, 137);
            this.panelFileList.TabIndex = 4;
            // 
            // TSRestoreForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(585, 293);
            this.Controls.Add(this.panelFileList);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(593, 320);
            this.Name = "TSRestoreForm";
            this.Text = strClassName;
            this.Load += new System.EventHandler(this.TSRestore_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.TSRestore_FormClosed);
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.groupSetting.ResumeLayout(false);
            this.groupSetting.PerformLayout();
            this.panelFileList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Panel panelFileList;
        private System.Windows.Forms.ListView listViewFile;
        private System.Windows.Forms.ColumnHeader columnFileName;
        private System.Windows.Forms.ColumnHeader columnStatus;
        private System.Windows.Forms.ColumnHeader columnOldDateTime;
        private System.Windows.Forms.ColumnHeader columnMessage;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.Button buttonExec;
        private System.Windows.Forms.Button buttonRedraw;
        private System.Windows.Forms.ColumnHeader columnNewDateTime;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.GroupBox groupSetting;
        private System.Windows.Forms.CheckBox checkTimeClear;
        private System.Windows.Forms.CheckBox checkTimeKeep;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.TextBox textLen;
        private System.Windows.Forms.Label labelLen;
    }
}
