/*
 * Settings page for view and behaviour options. LoadSettings fills check boxes, number boxes, a
 * track bar, two radio buttons, eight colour entries and the external tool list from
 * App.Config.AppContext.Settings, and SaveSettings writes the same values back and calls Save. Two
 * check boxes show the inverse of the setting they hold. The three preset handlers and the
 * default-colours handler change only the controls on screen. Their values reach the settings only
 * when the page is saved through the overridden SaveSettings(EventArgs).
 */
namespace App.Dialogs2 {
    using System;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// 表示と動作の設定ページです。
    /// </summary>
    internal partial class ViewOptionsPage : Copying.SettingsFormBase {
        
        private Copying.SettingsPage panel1;
        
        private Copying.SettingsPage panel2;
        
        private Copying.SettingsPage panel3;
        
        private System.Windows.Forms.CheckBox forwardEndMessageCheckBox;
        
        private System.Windows.Forms.CheckBox forwardStartMessageCheckBox;
        
        private System.Windows.Forms.Label label1;
        
        /// <summary>
        /// Checked means the plus/minus signs are hidden, the inverse of FolderTreeShowPlusMinus.
        /// LoadSettings negates the setting and SaveSettings negates it back.
        /// </summary>
        private System.Windows.Forms.CheckBox hidePlusMinusCheckBox;
        
        private System.Windows.Forms.Label label2;
        
        /// <summary>
        /// Holds AccountHistoryCount. Its decimal Value is cast to int when saved.
        /// </summary>
        private System.Windows.Forms.NumericUpDown accountHistoryCountBox;
        
        private System.Windows.Forms.Label label3;
        
        private System.Windows.Forms.CheckBox newAccountFromWizardCheckBox;
        
        private Copying.SettingsPage panel4;
        
        private System.Windows.Forms.Label label4;
        
        private Controls.ColorListEditor colorListEditor;
        
        /// <summary>
        /// Each ColorEntry field pairs two settings through TextColor and BackColor, for example
        /// normalColorEntry with NormalColor and NormalBackColor. DefaultColorsButton_Click resets
        /// all eight entries.
        /// </summary>
        private Controls.ColorListEditor.ColorEntry normalColorEntry;
        
        private Controls.ColorListEditor.ColorEntry timeColorEntry;
        
        private Controls.ColorListEditor.ColorEntry folderTimeColorEntry;
        
        private Controls.ColorListEditor.ColorEntry existsColorEntry;
        
        private Controls.ColorListEditor.ColorEntry sizeColorEntry;
        
        private Controls.ColorListEditor.ColorEntry sizeAsciiColorEntry;
        
        private System.Windows.Forms.Button button1;
        
        private System.Windows.Forms.CheckBox logPriorityLowCheckBox;
        
        private Copying.SettingsPage panel5;
        
        private Copying.GroupPanel group1;
        
        private Copying.GroupPanel group2;
        
        private Copying.GroupPanel group3;
        
        private Copying.GroupPanel group4;
        
        private Copying.GroupPanel group5;
        
        private System.Windows.Forms.Label label5;
        
        private System.Windows.Forms.Label label6;
        
        private System.Windows.Forms.Label label7;
        
        private System.Windows.Forms.Label label8;
        
        /// <summary>
        /// Holds DragDropAutoScrollInterval. Like autoExpandIntervalBox, it is filled from an int
        /// and cast back to int on save.
        /// </summary>
        private System.Windows.Forms.NumericUpDown autoScrollIntervalBox;
        
        private System.Windows.Forms.NumericUpDown autoExpandIntervalBox;
        
        private System.Windows.Forms.Label label9;
        
        /// <summary>
        /// Only autoDualDropRadioButton is read on save. Its Checked state alone decides
        /// AutoDualDrop, and singleDropRadioButton only shows the opposite choice.
        /// </summary>
        private System.Windows.Forms.RadioButton autoDualDropRadioButton;
        
        private System.Windows.Forms.RadioButton singleDropRadioButton;
        
        private Controls.ColorListEditor.ColorEntry asyncColorEntry;
        
        private System.Windows.Forms.CheckBox softAdDisableCheckBox;
        
        private System.Windows.Forms.Label label10;
        
        private System.Windows.Forms.CheckBox folderStatusItemDisableCheckBox;
        
        private Copying.GroupPanel group6;
        
        private Copying.SettingsPage panel6;
        
        /// <summary>
        /// Receives ExtToolEntries in LoadSettings, and its Tools value is stored back in
        /// SaveSettings.
        /// </summary>
        private ExternalToolEditor externalToolEditor;
        
        private Copying.GroupPanel group7;
        
        /// <summary>
        /// Checked means log colours are off, the inverse of LogMessageColor, handled in the same
        /// way as hidePlusMinusCheckBox.
        /// </summary>
        private System.Windows.Forms.CheckBox logNoColorCheckBox;
        
        private Controls.ColorListEditor.ColorEntry sizeCharsetColorEntry;
        
        private System.Windows.Forms.CheckBox forwardReadyItemDisableCheckBox;
        
        private Copying.GroupPanel group8;
        
        private Copying.SettingsPage panel7;
        
        private System.Windows.Forms.CheckBox accountAutoConnectCheckBox;
        
        private System.Windows.Forms.CheckBox localFileOpenAllCheckBox;
        
        private System.Windows.Forms.Label label11;
        
        private System.Windows.Forms.Label label12;
        
        private System.Windows.Forms.Label label13;
        
        /// <summary>
        /// Holds ListRefreshInterval. The presets set it to 750, 260 or 10, so its Minimum..Maximum
        /// range must include those values.
        /// </summary>
        private System.Windows.Forms.TrackBar listRefreshIntervalTrackBar;
        
        private Copying.ThemedButton presetButton1;
        
        private Copying.ThemedButton presetButton2;
        
        private Copying.ThemedButton presetButton3;
        
        private Copying.GroupPanel group9;
        
        /// <summary>
        /// Copies every setting from App.Config.AppContext.Settings into the controls; SaveSettings
        /// writes the same set back, so a setting added here must be added there too.
        /// </summary>
        private void LoadSettings() {
            this.accountAutoConnectCheckBox.Checked = App.Config.AppContext.Settings.AccountAutoConnect;
            this.forwardStartMessageCheckBox.Checked = App.Config.AppContext.Settings.ForwardStartMessage;
            this.forwardEndMessageCheckBox.Checked = App.Config.AppContext.Settings.ForwardEndMessage;
            this.localFileOpenAllCheckBox.Checked = App.Config.AppContext.Settings.LocalFileOpneAll;
            // Inverted: a FolderTreeShowPlusMinus of false gives a checked box.
            this.hidePlusMinusCheckBox.Checked = !(App.Config.AppContext.Settings.FolderTreeShowPlusMinus);
            this.logPriorityLowCheckBox.Checked = App.Config.AppContext.Settings.LogMessagePriorityLow;
            this.logNoColorCheckBox.Checked = !(App.Config.AppContext.Settings.LogMessageColor);
            this.folderStatusItemDisableCheckBox.Checked = App.Config.AppContext.Settings.FolderStatusItemDisable;
            this.forwardReadyItemDisableCheckBox.Checked = App.Config.AppContext.Settings.ForwardReadyItemDisable;
            // TrackBar.Value throws ArgumentOutOfRangeException when the stored interval lies
            // outside the bar's Minimum..Maximum.
            this.listRefreshIntervalTrackBar.Value = App.Config.AppContext.Settings.ListRefreshInterval;
            this.normalColorEntry.TextColor = App.Config.AppContext.Settings.NormalColor;
            this.timeColorEntry.TextColor = App.Config.AppContext.Settings.TimeColor;
            this.folderTimeColorEntry.TextColor = App.Config.AppContext.Settings.FolderTimeColor;
            this.existsColorEntry.TextColor = App.Config.AppContext.Settings.ExistsColor;
            this.sizeColorEntry.TextColor = App.Config.AppContext.Settings.SizeColor;
            this.sizeAsciiColorEntry.TextColor = App.Config.AppContext.Settings.SizeColor_Ascii;
            this.sizeCharsetColorEntry.TextColor = App.Config.AppContext.Settings.SizeColor_Charset;
            this.asyncColorEntry.TextColor = App.Config.AppContext.Settings.AnsyncColor;
            // BackColor holds the background colour of each entry, next to TextColor for the foreground.
            this.normalColorEntry.BackColor = App.Config.AppContext.Settings.NormalBackColor;
            this.timeColorEntry.BackColor = App.Config.AppContext.Settings.TimeBackColor;
            this.folderTimeColorEntry.BackColor = App.Config.AppContext.Settings.FolderTimeBackColor;
            this.existsColorEntry.BackColor = App.Config.AppContext.Settings.ExistsBackColor;
            this.sizeColorEntry.BackColor = App.Config.AppContext.Settings.SizeBackColor;
            this.sizeAsciiColorEntry.BackColor = App.Config.AppContext.Settings.SizeBackColor_Ascii;
            this.sizeCharsetColorEntry.BackColor = App.Config.AppContext.Settings.SizeBackColor_Charset;
            this.asyncColorEntry.BackColor = App.Config.AppContext.Settings.AnsyncBackColor;
            // The int converts to decimal here. A stored value outside the box's Minimum..Maximum
            // makes NumericUpDown.Value throw ArgumentOutOfRangeException.
            this.autoScrollIntervalBox.Value = App.Config.AppContext.Settings.DragDropAutoScrollInterval;
            this.autoExpandIntervalBox.Value = App.Config.AppContext.Settings.DragDropAutoExpandInterval;
            // One flag chooses which of the two radio buttons gets checked. True checks the
            // dual-drop button, false checks the single-drop button.
            if (App.Config.AppContext.Settings.AutoDualDrop) {
                this.autoDualDropRadioButton.Checked = true;
            }
            else {
                this.singleDropRadioButton.Checked = true;
            }
            // The tool list goes into the editor here and is read back from the editor in
            // SaveSettings.
            this.externalToolEditor.Tools = App.Config.AppContext.Settings.ExtToolEntries;
            this.accountHistoryCountBox.Value = App.Config.AppContext.Settings.AccountHistoryCount;
            this.newAccountFromWizardCheckBox.Checked = App.Config.AppContext.Settings.NewAccountFromWizard;
            this.softAdDisableCheckBox.Checked = App.Config.AppContext.Settings.SoftAdDisable;
        }
        
        /// <summary>
        /// Light preset: hides plus/minus signs, makes log messages low priority and uncoloured,
        /// disables the folder status and forward-ready items, and sets the refresh interval to
        /// 750. Other controls keep their values, and nothing is stored until the page is saved.
        /// </summary>
        private void LightPresetButton_Click(object sender, System.EventArgs args) {
            this.hidePlusMinusCheckBox.Checked = true;
            this.logPriorityLowCheckBox.Checked = true;
            this.logNoColorCheckBox.Checked = true;
            this.folderStatusItemDisableCheckBox.Checked = true;
            this.forwardReadyItemDisableCheckBox.Checked = true;
            this.listRefreshIntervalTrackBar.Value = 750;
        }
        
        /// <summary>
        /// Standard preset: shows plus/minus signs and keeps the folder status item, but keeps
        /// low-priority, uncoloured log messages and the disabled forward-ready item. It sets the
        /// refresh interval to 260.
        /// </summary>
        private void StandardPresetButton_Click(object sender, System.EventArgs args) {
            this.hidePlusMinusCheckBox.Checked = false;
            this.logPriorityLowCheckBox.Checked = true;
            this.logNoColorCheckBox.Checked = true;
            this.folderStatusItemDisableCheckBox.Checked = false;
            this.forwardReadyItemDisableCheckBox.Checked = true;
            this.listRefreshIntervalTrackBar.Value = 260;
        }
        
        /// <summary>
        /// Full preset: clears every check box the presets touch, which turns all those features
        /// on, and sets the shortest of the three intervals, 10.
        /// </summary>
        private void FullPresetButton_Click(object sender, System.EventArgs args) {
            this.hidePlusMinusCheckBox.Checked = false;
            this.logPriorityLowCheckBox.Checked = false;
            this.logNoColorCheckBox.Checked = false;
            this.folderStatusItemDisableCheckBox.Checked = false;
            this.forwardReadyItemDisableCheckBox.Checked = false;
            this.listRefreshIntervalTrackBar.Value = 10;
        }
        
        /// <summary>
        /// Writes every control back, in the same order LoadSettings reads them. The two inverted
        /// boxes are negated again, and number boxes are cast from decimal to int.
        /// </summary>
        private void SaveSettings() {
            App.Config.AppContext.Settings.AccountAutoConnect = this.accountAutoConnectCheckBox.Checked;
            App.Config.AppContext.Settings.ForwardStartMessage = this.forwardStartMessageCheckBox.Checked;
            App.Config.AppContext.Settings.ForwardEndMessage = this.forwardEndMessageCheckBox.Checked;
            App.Config.AppContext.Settings.LocalFileOpneAll = this.localFileOpenAllCheckBox.Checked;
            // Inverted back: a checked box stores false.
            App.Config.AppContext.Settings.FolderTreeShowPlusMinus = !(this.hidePlusMinusCheckBox.Checked);
            App.Config.AppContext.Settings.LogMessagePriorityLow = this.logPriorityLowCheckBox.Checked;
            App.Config.AppContext.Settings.LogMessageColor = !(this.logNoColorCheckBox.Checked);
            App.Config.AppContext.Settings.FolderStatusItemDisable = this.folderStatusItemDisableCheckBox.Checked;
            App.Config.AppContext.Settings.ForwardReadyItemDisable = this.forwardReadyItemDisableCheckBox.Checked;
            App.Config.AppContext.Settings.ListRefreshInterval = this.listRefreshIntervalTrackBar.Value;
            App.Config.AppContext.Settings.NormalColor = this.normalColorEntry.TextColor;
            App.Config.AppContext.Settings.TimeColor = this.timeColorEntry.TextColor;
            App.Config.AppContext.Settings.FolderTimeColor = this.folderTimeColorEntry.TextColor;
            App.Config.AppContext.Settings.ExistsColor = this.existsColorEntry.TextColor;
            App.Config.AppContext.Settings.SizeColor = this.sizeColorEntry.TextColor;
            App.Config.AppContext.Settings.SizeColor_Ascii = this.sizeAsciiColorEntry.TextColor;
            App.Config.AppContext.Settings.SizeColor_Charset = this.sizeCharsetColorEntry.TextColor;
            App.Config.AppContext.Settings.AnsyncColor = this.asyncColorEntry.TextColor;
            App.Config.AppContext.Settings.NormalBackColor = this.normalColorEntry.BackColor;
            App.Config.AppContext.Settings.TimeBackColor = this.timeColorEntry.BackColor;
            App.Config.AppContext.Settings.FolderTimeBackColor = this.folderTimeColorEntry.BackColor;
            App.Config.AppContext.Settings.ExistsBackColor = this.existsColorEntry.BackColor;
            App.Config.AppContext.Settings.SizeBackColor = this.sizeColorEntry.BackColor;
            App.Config.AppContext.Settings.SizeBackColor_Ascii = this.sizeAsciiColorEntry.BackColor;
            App.Config.AppContext.Settings.SizeBackColor_Charset = this.sizeCharsetColorEntry.BackColor;
            App.Config.AppContext.Settings.AnsyncBackColor = this.asyncColorEntry.BackColor;
            // The explicit cast truncates any fraction, so 250.7 becomes 250.
            App.Config.AppContext.Settings.DragDropAutoScrollInterval = ((int)(this.autoScrollIntervalBox.Value));
            App.Config.AppContext.Settings.DragDropAutoExpandInterval = ((int)(this.autoExpandIntervalBox.Value));
            // A checked single-drop button leaves this button unchecked, which stores false.
            App.Config.AppContext.Settings.AutoDualDrop = this.autoDualDropRadioButton.Checked;
            App.Config.AppContext.Settings.ExtToolEntries = this.externalToolEditor.Tools;
            App.Config.AppContext.Settings.AccountHistoryCount = ((int)(this.accountHistoryCountBox.Value));
            App.Config.AppContext.Settings.NewAccountFromWizard = this.newAccountFromWizardCheckBox.Checked;
            App.Config.AppContext.Settings.SoftAdDisable = this.softAdDisableCheckBox.Checked;
            // Save runs once, after every property has been assigned.
            App.Config.AppContext.Settings.Save();
        }
        
        /// <summary>
        /// The page's own values are assigned and Save is called before the base class's
        /// SaveSettings runs.
        /// </summary>
        protected override void SaveSettings(System.EventArgs e) {
            this.SaveSettings();
            base.SaveSettings(e);
        }
        
        /// <summary>
        /// Resets both colours of all eight entries on screen to the AppSettings defaults. The
        /// stored settings change only when the page is saved.
        /// </summary>
        private void DefaultColorsButton_Click(object sender, System.EventArgs args) {
            // DefaultNormalColor supplies the default text colour of the normal entry, the
            // counterpart of the other Default... values.
            this.normalColorEntry.TextColor = App.Config.AppSettings.DefaultNormalColor;
            this.timeColorEntry.TextColor = App.Config.AppSettings.DefaultTimeColor;
            this.folderTimeColorEntry.TextColor = App.Config.AppSettings.DefaultFolderTimeColor;
            this.existsColorEntry.TextColor = App.Config.AppSettings.DefaultExistsColor;
            this.sizeColorEntry.TextColor = App.Config.AppSettings.DefaultSizeColor;
            this.sizeAsciiColorEntry.TextColor = App.Config.AppSettings.DefaultSizeAsciiColor;
            this.sizeCharsetColorEntry.TextColor = App.Config.AppSettings.DefaultSizeCharsetColor;
            this.asyncColorEntry.TextColor = App.Config.AppSettings.DefaultAnsyncColor;
            this.normalColorEntry.BackColor = App.Config.AppSettings.DefaultNormalBackColor;
            this.timeColorEntry.BackColor = App.Config.AppSettings.DefaultTimeBackColor;
            this.folderTimeColorEntry.BackColor = App.Config.AppSettings.DefaultFolderTimeBackColor;
            this.existsColorEntry.BackColor = App.Config.AppSettings.DefaultExistsBackColor;
            this.sizeColorEntry.BackColor = App.Config.AppSettings.DefaultSizeBackColor;
            this.sizeAsciiColorEntry.BackColor = App.Config.AppSettings.DefaultSizeAsciiBackColor;
            this.sizeCharsetColorEntry.BackColor = App.Config.AppSettings.DefaultSizeCharsetBackColor;
            this.asyncColorEntry.BackColor = App.Config.AppSettings.DefaultAnsyncBackColor;
        }
    }
}
