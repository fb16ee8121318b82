namespace App.Dialogs2 {
    using System;
    using System.Windows.Forms;
    
    
    internal partial class ViewOptionsPage {
        
        /// <summary>
        /// このクラスのインスタンスを初期化し、現在の設定を読み込みます。
        /// </summary>
        public ViewOptionsPage() {
            this.InitializeComponent();
            this.LoadSettings();
        }
        
        private void InitializeComponent() {
            this.panel1 = new Copying.SettingsPage();
            this.panel2 = new Copying.SettingsPage();
            this.panel3 = new Copying.SettingsPage();
            this.panel4 = new Copying.SettingsPage();
            this.panel5 = new Copying.SettingsPage();
            this.panel6 = new Copying.SettingsPage();
            this.group1 = new Copying.GroupPanel();
            this.group2 = new Copying.GroupPanel();
            this.group3 = new Copying.GroupPanel();
            this.group4 = new Copying.GroupPanel();
            this.group5 = new Copying.GroupPanel();
            this.group6 = new Copying.GroupPanel();
            this.group7 = new Copying.GroupPanel();
            this.group8 = new Copying.GroupPanel();
            this.group9 = new Copying.GroupPanel();
            this.accountAutoConnectCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.accountHistoryCountBox = new System.Windows.Forms.NumericUpDown();
            this.newAccountFromWizardCheckBox = new System.Windows.Forms.CheckBox();
            this.forwardStartMessageCheckBox = new System.Windows.Forms.CheckBox();
            this.forwardEndMessageCheckBox = new System.Windows.Forms.CheckBox();
            this.localFileOpenAllCheckBox = new System.Windows.Forms.CheckBox();
            this.presetButton1 = new Copying.ThemedButton();
            this.presetButton2 = new Copying.ThemedButton();
            this.presetButton3 = new Copying.ThemedButton();
            this.label2 = new System.Windows.Forms.Label();
            this.listRefreshIntervalTrackBar = new System.Windows.Forms.TrackBar();
            this.hidePlusMinusCheckBox = new System.Windows.Forms.CheckBox();
            this.folderStatusItemDisableCheckBox = new System.Windows.Forms.CheckBox();
            this.forwardReadyItemDisableCheckBox = new System.Windows.Forms.CheckBox();
            this.logPriorityLowCheckBox = new System.Windows.Forms.CheckBox();
            this.logNoColorCheckBox = new System.Windows.Forms.CheckBox();
            this.colorListEditor = new Controls.ColorListEditor();
            this.normalColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.timeColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.folderTimeColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.existsColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.sizeColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.sizeAsciiColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.sizeCharsetColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.asyncColorEntry = new Controls.ColorListEditor.ColorEntry();
            this.button1 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.autoScrollIntervalBox = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.autoExpandIntervalBox = new System.Windows.Forms.NumericUpDown();
            this.autoDualDropRadioButton = new System.Windows.Forms.RadioButton();
            this.singleDropRadioButton = new System.Windows.Forms.RadioButton();
            this.externalToolEditor = new ExternalToolEditor();
            this.softAdDisableCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.accountHistoryCountBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listRefreshIntervalTrackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoScrollIntervalBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoExpandIntervalBox)).BeginInit();
            this.SuspendLayout();
            // 
            // group1
            // 
            this.group1.Controls.Add(this.accountAutoConnectCheckBox);
            this.group1.Controls.Add(this.label1);
            this.group1.Controls.Add(this.accountHistoryCountBox);
            this.group1.Controls.Add(this.newAccountFromWizardCheckBox);
            this.group1.Location = new System.Drawing.Point(8, 8);
            this.group1.Name = "group1";
            this.group1.Size = new System.Drawing.Size(592, 112);
            this.group1.TabIndex = 0;
            this.group1.Text = "アカウント";
            this.accountAutoConnectCheckBox.Location = new System.Drawing.Point(16, 20);
            this.accountAutoConnectCheckBox.Name = "accountAutoConnectCheckBox";
            this.accountAutoConnectCheckBox.Size = new System.Drawing.Size(560, 24);
            this.accountAutoConnectCheckBox.TabIndex = 0;
            this.accountAutoConnectCheckBox.Text = "アカウントを開いたら自動で接続する";
            this.newAccountFromWizardCheckBox.Location = new System.Drawing.Point(16, 48);
            this.newAccountFromWizardCheckBox.Name = "newAccountFromWizardCheckBox";
            this.newAccountFromWizardCheckBox.Size = new System.Drawing.Size(560, 24);
            this.newAccountFromWizardCheckBox.TabIndex = 1;
            this.newAccountFromWizardCheckBox.Text = "新規作成はウィザードから行う";
            this.label1.Location = new System.Drawing.Point(16, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 24);
            this.label1.TabIndex = 2;
            this.label1.Text = "アカウント履歴の表示数";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.accountHistoryCountBox.Location = new System.Drawing.Point(224, 78);
            this.accountHistoryCountBox.Maximum = new decimal(new int[] {
                        20,
                        0,
                        0,
                        0});
            this.accountHistoryCountBox.Name = "accountHistoryCountBox";
            this.accountHistoryCountBox.Size = new System.Drawing.Size(64, 23);
            this.accountHistoryCountBox.TabIndex = 3;
            // 
            // group2
            // 
            this.group2.Controls.Add(this.forwardStartMessageCheckBox);
            this.group2.Controls.Add(this.forwardEndMessageCheckBox);
            this.group2.Controls.Add(this.localFileOpenAllCheckBox);
            this.group2.Location = new System.Drawing.Point(8, 128);
            this.group2.Name = "group2";
            this.group2.Size = new System.Drawing.Size(592, 104);
            this.group2.TabIndex = 1;
            this.group2.Text = "動作";
            this.forwardStartMessageCheckBox.Location = new System.Drawing.Point(16, 20);
            this.forwardStartMessageCheckBox.Name = "forwardStartMessageCheckBox";
            this.forwardStartMessageCheckBox.Size = new System.Drawing.Size(560, 24);
            this.forwardStartMessageCheckBox.TabIndex = 0;
            this.forwardStartMessageCheckBox.Text = "転送開始時にメッセージを表示する";
            this.forwardEndMessageCheckBox.Location = new System.Drawing.Point(16, 46);
            this.forwardEndMessageCheckBox.Name = "forwardEndMessageCheckBox";
            this.forwardEndMessageCheckBox.Size = new System.Drawing.Size(560, 24);
            this.forwardEndMessageCheckBox.TabIndex = 1;
            this.forwardEndMessageCheckBox.Text = "転送完了時にメッセージを表示する";
            this.localFileOpenAllCheckBox.Location = new System.Drawing.Point(16, 72);
            this.localFileOpenAllCheckBox.Name = "localFileOpenAllCheckBox";
            this.localFileOpenAllCheckBox.Size = new System.Drawing.Size(560, 24);
            this.localFileOpenAllCheckBox.TabIndex = 2;
            this.localFileOpenAllCheckBox.Text = "ダブルクリックですべてのファイルを実行する";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.group1);
            this.panel1.Controls.Add(this.group2);
            this.panel1.Name = "panel1";
            // 
            // group3
            // 
            this.group3.Controls.Add(this.presetButton1);
            this.group3.Controls.Add(this.presetButton2);
            this.group3.Controls.Add(this.presetButton3);
            this.group3.Controls.Add(this.label2);
            this.group3.Controls.Add(this.listRefreshIntervalTrackBar);
            this.group3.Location = new System.Drawing.Point(8, 8);
            this.group3.Name = "group3";
            this.group3.Size = new System.Drawing.Size(592, 120);
            this.group3.TabIndex = 0;
            this.group3.Text = "表示の負荷";
            this.presetButton1.Location = new System.Drawing.Point(16, 20);
            this.presetButton1.Name = "presetButton1";
            this.presetButton1.Size = new System.Drawing.Size(96, 26);
            this.presetButton1.TabIndex = 0;
            this.presetButton1.Text = "軽量";
            this.presetButton1.Click += new System.EventHandler(this.LightPresetButton_Click);
            this.presetButton2.Location = new System.Drawing.Point(120, 20);
            this.presetButton2.Name = "presetButton2";
            this.presetButton2.Size = new System.Drawing.Size(96, 26);
            this.presetButton2.TabIndex = 1;
            this.presetButton2.Text = "標準";
            this.presetButton2.Click += new System.EventHandler(this.StandardPresetButton_Click);
            this.presetButton3.Location = new System.Drawing.Point(224, 20);
            this.presetButton3.Name = "presetButton3";
            this.presetButton3.Size = new System.Drawing.Size(96, 26);
            this.presetButton3.TabIndex = 2;
            this.presetButton3.Text = "すべて表示";
            this.presetButton3.Click += new System.EventHandler(this.FullPresetButton_Click);
            this.label2.Location = new System.Drawing.Point(16, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 24);
            this.label2.TabIndex = 3;
            this.label2.Text = "一覧の更新間隔";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.listRefreshIntervalTrackBar.LargeChange = 50;
            this.listRefreshIntervalTrackBar.Location = new System.Drawing.Point(176, 56);
            this.listRefreshIntervalTrackBar.Maximum = 750;
            this.listRefreshIntervalTrackBar.Minimum = 10;
            this.listRefreshIntervalTrackBar.Name = "listRefreshIntervalTrackBar";
            this.listRefreshIntervalTrackBar.Size = new System.Drawing.Size(400, 45);
            this.listRefreshIntervalTrackBar.SmallChange = 10;
            this.listRefreshIntervalTrackBar.TabIndex = 4;
            this.listRefreshIntervalTrackBar.TickFrequency = 50;
            this.listRefreshIntervalTrackBar.Value = 260;
            // 
            // group4
            // 
            this.group4.Controls.Add(this.hidePlusMinusCheckBox);
            this.group4.Controls.Add(this.folderStatusItemDisableCheckBox);
            this.group4.Controls.Add(this.forwardReadyItemDisableCheckBox);
            this.group4.Controls.Add(this.logPriorityLowCheckBox);
            this.group4.Controls.Add(this.logNoColorCheckBox);
            this.group4.Location = new System.Drawing.Point(8, 136);
            this.group4.Name = "group4";
            this.group4.Size = new System.Drawing.Size(592, 160);
            this.group4.TabIndex = 1;
            this.group4.Text = "表示項目";
            this.hidePlusMinusCheckBox.Location = new System.Drawing.Point(16, 20);
            this.hidePlusMinusCheckBox.Name = "hidePlusMinusCheckBox";
            this.hidePlusMinusCheckBox.Size = new System.Drawing.Size(560, 24);
            this.hidePlusMinusCheckBox.TabIndex = 0;
            this.hidePlusMinusCheckBox.Text = "フォルダツリーの＋－を表示しない";
            this.folderStatusItemDisableCheckBox.Location = new System.Drawing.Point(16, 46);
            this.folderStatusItemDisableCheckBox.Name = "folderStatusItemDisableCheckBox";
            this.folderStatusItemDisableCheckBox.Size = new System.Drawing.Size(560, 24);
            this.folderStatusItemDisableCheckBox.TabIndex = 1;
            this.folderStatusItemDisableCheckBox.Text = "フォルダの状態を表示しない";
            this.forwardReadyItemDisableCheckBox.Location = new System.Drawing.Point(16, 72);
            this.forwardReadyItemDisableCheckBox.Name = "forwardReadyItemDisableCheckBox";
            this.forwardReadyItemDisableCheckBox.Size = new System.Drawing.Size(560, 24);
            this.forwardReadyItemDisableCheckBox.TabIndex = 2;
            this.forwardReadyItemDisableCheckBox.Text = "転送準備の状況を表示しない";
            this.logPriorityLowCheckBox.Location = new System.Drawing.Point(16, 98);
            this.logPriorityLowCheckBox.Name = "logPriorityLowCheckBox";
            this.logPriorityLowCheckBox.Size = new System.Drawing.Size(560, 24);
            this.logPriorityLowCheckBox.TabIndex = 3;
            this.logPriorityLowCheckBox.Text = "ログの表示の優先度を下げる";
            this.logNoColorCheckBox.Location = new System.Drawing.Point(16, 124);
            this.logNoColorCheckBox.Name = "logNoColorCheckBox";
            this.logNoColorCheckBox.Size = new System.Drawing.Size(560, 24);
            this.logNoColorCheckBox.TabIndex = 4;
            this.logNoColorCheckBox.Text = "ログを色分けしない";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.group3);
            this.panel2.Controls.Add(this.group4);
            this.panel2.Name = "panel2";
            // 
            // colorListEditor
            // 
            this.normalColorEntry.DisplayName = "通常";
            this.timeColorEntry.DisplayName = "更新日時が新しいファイル";
            this.folderTimeColorEntry.DisplayName = "更新日時が新しいフォルダ";
            this.existsColorEntry.DisplayName = "片方にしかないもの";
            this.sizeColorEntry.DisplayName = "サイズが違うファイル";
            this.sizeAsciiColorEntry.DisplayName = "サイズが違うファイル（アスキー転送）";
            this.sizeCharsetColorEntry.DisplayName = "サイズが違うファイル（文字コード変換）";
            this.asyncColorEntry.DisplayName = "同期しないもの";
            this.colorListEditor.Entries = new Controls.ColorListEditor.ColorEntry[] {
                        this.normalColorEntry,
                        this.timeColorEntry,
                        this.folderTimeColorEntry,
                        this.existsColorEntry,
                        this.sizeColorEntry,
                        this.sizeAsciiColorEntry,
                        this.sizeCharsetColorEntry,
                        this.asyncColorEntry};
            this.colorListEditor.Location = new System.Drawing.Point(16, 20);
            this.colorListEditor.Name = "colorListEditor";
            this.colorListEditor.Size = new System.Drawing.Size(560, 280);
            this.colorListEditor.TabIndex = 0;
            this.button1.Location = new System.Drawing.Point(16, 308);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(120, 26);
            this.button1.TabIndex = 1;
            this.button1.Text = "既定の色に戻す";
            this.button1.Click += new System.EventHandler(this.DefaultColorsButton_Click);
            // 
            // group5
            // 
            this.group5.Controls.Add(this.colorListEditor);
            this.group5.Controls.Add(this.button1);
            this.group5.Location = new System.Drawing.Point(8, 8);
            this.group5.Name = "group5";
            this.group5.Size = new System.Drawing.Size(592, 344);
            this.group5.TabIndex = 0;
            this.group5.Text = "一覧の色";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.group5);
            this.panel3.Name = "panel3";
            // 
            // group6
            // 
            this.group6.Controls.Add(this.label5);
            this.group6.Controls.Add(this.autoScrollIntervalBox);
            this.group6.Controls.Add(this.label6);
            this.group6.Controls.Add(this.autoExpandIntervalBox);
            this.group6.Location = new System.Drawing.Point(8, 8);
            this.group6.Name = "group6";
            this.group6.Size = new System.Drawing.Size(592, 84);
            this.group6.TabIndex = 0;
            this.group6.Text = "ドラッグ中の動作（ミリ秒）";
            this.label5.Location = new System.Drawing.Point(16, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(200, 24);
            this.label5.TabIndex = 0;
            this.label5.Text = "自動スクロールの間隔";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.autoScrollIntervalBox.Location = new System.Drawing.Point(224, 20);
            this.autoScrollIntervalBox.Maximum = new decimal(new int[] {
                        10000,
                        0,
                        0,
                        0});
            this.autoScrollIntervalBox.Name = "autoScrollIntervalBox";
            this.autoScrollIntervalBox.Size = new System.Drawing.Size(80, 23);
            this.autoScrollIntervalBox.TabIndex = 1;
            this.label6.Location = new System.Drawing.Point(16, 50);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(200, 24);
            this.label6.TabIndex = 2;
            this.label6.Text = "フォルダを自動で開く間隔";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.autoExpandIntervalBox.Location = new System.Drawing.Point(224, 50);
            this.autoExpandIntervalBox.Maximum = new decimal(new int[] {
                        10000,
                        0,
                        0,
                        0});
            this.autoExpandIntervalBox.Name = "autoExpandIntervalBox";
            this.autoExpandIntervalBox.Size = new System.Drawing.Size(80, 23);
            this.autoExpandIntervalBox.TabIndex = 3;
            // 
            // group7
            // 
            this.group7.Controls.Add(this.autoDualDropRadioButton);
            this.group7.Controls.Add(this.singleDropRadioButton);
            this.group7.Location = new System.Drawing.Point(8, 100);
            this.group7.Name = "group7";
            this.group7.Size = new System.Drawing.Size(592, 80);
            this.group7.TabIndex = 1;
            this.group7.Text = "両方の一覧へのドロップ";
            this.autoDualDropRadioButton.Location = new System.Drawing.Point(16, 20);
            this.autoDualDropRadioButton.Name = "autoDualDropRadioButton";
            this.autoDualDropRadioButton.Size = new System.Drawing.Size(560, 24);
            this.autoDualDropRadioButton.TabIndex = 0;
            this.autoDualDropRadioButton.Text = "確認せずに両方へ転送する";
            this.singleDropRadioButton.Location = new System.Drawing.Point(16, 46);
            this.singleDropRadioButton.Name = "singleDropRadioButton";
            this.singleDropRadioButton.Size = new System.Drawing.Size(560, 24);
            this.singleDropRadioButton.TabIndex = 1;
            this.singleDropRadioButton.Text = "転送の前に確認する";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.group6);
            this.panel4.Controls.Add(this.group7);
            this.panel4.Name = "panel4";
            // 
            // group8
            // 
            this.group8.Controls.Add(this.externalToolEditor);
            this.group8.Location = new System.Drawing.Point(8, 8);
            this.group8.Name = "group8";
            this.group8.Size = new System.Drawing.Size(592, 360);
            this.group8.TabIndex = 0;
            this.group8.Text = "外部ツール";
            this.externalToolEditor.Location = new System.Drawing.Point(16, 20);
            this.externalToolEditor.Name = "externalToolEditor";
            this.externalToolEditor.Size = new System.Drawing.Size(560, 320);
            this.externalToolEditor.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.group8);
            this.panel5.Name = "panel5";
            // 
            // group9
            // 
            this.group9.Controls.Add(this.softAdDisableCheckBox);
            this.group9.Location = new System.Drawing.Point(8, 8);
            this.group9.Name = "group9";
            this.group9.Size = new System.Drawing.Size(592, 56);
            this.group9.TabIndex = 0;
            this.group9.Text = "その他";
            this.softAdDisableCheckBox.Location = new System.Drawing.Point(16, 20);
            this.softAdDisableCheckBox.Name = "softAdDisableCheckBox";
            this.softAdDisableCheckBox.Size = new System.Drawing.Size(560, 24);
            this.softAdDisableCheckBox.TabIndex = 0;
            this.softAdDisableCheckBox.Text = "宣伝機能の非表示";
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.group9);
            this.panel6.Name = "panel6";
            // 
            // ViewOptionsPage
            // 
            this.AddPage("全般", this.panel1);
            this.AddPage("表示", this.panel2);
            this.AddPage("色", this.panel3);
            this.AddPage("ドラッグ＆ドロップ", this.panel4);
            this.AddPage("外部ツール", this.panel5);
            this.AddPage("その他", this.panel6);
            this.Name = "ViewOptionsPage";
            this.Text = "設定";
            ((System.ComponentModel.ISupportInitialize)(this.accountHistoryCountBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listRefreshIntervalTrackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoScrollIntervalBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoExpandIntervalBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
