/*
 * Builds the File menu that creates, opens, saves and closes the account settings held by a
 * SyncSession, and keeps a recent-files list. Every command that would replace the current
 * settings goes through ConfirmClose first, which may save through Save or SaveAs, and then ends
 * in SetSettings assigning the session's Settings. The Document setter subscribes to three session
 * events, each of which calls UpdateItemStates to enable or disable the items. The drop-down is
 * rebuilt on each opening so the recent entries follow the Open item's state. Exit only raises
 * Closed; the code that subscribes to it decides what happens next.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using App.Dialogs2;
using App.Encoding;
using App.Resources;
using App.Session;
using App.Toolbar;

namespace App.ContextMenus
{
    internal partial class FileMenu : ToolStripMenuItem
    {
        #region イベント

        /// <summary>
        /// Backing delegate for Closed; the accessors below change it only through
        /// compare-and-swap.
        /// </summary>
        private EventHandler closed;
        public event EventHandler Closed
        {
            // Lock-free add: the combined delegate is written only if the field still holds the
            // value it was built from; if another thread changed it meanwhile, CompareExchange
            // returns that newer value and the loop combines again from it, so no subscription is
            // lost.
            add
            {
                EventHandler current = this.closed;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.closed, combined, original);
                }
                while (current != original);
            }
            // Same retry loop as add, with Delegate.Remove; removing a handler that was never
            // added leaves the invocation list as it was.
            remove
            {
                EventHandler current = this.closed;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this.closed, combined, original);
                }
                while (current != original);
            }
        }
        /// <summary>
        /// Raises Closed with this menu as sender; with no subscribers nothing happens.
        /// </summary>
        private void OnClosed(EventArgs e)
        {
            if (this.closed == null) return;
            this.closed(this, e);
        }

        #endregion

        private IconMenuItem newItem;
        private IconMenuItem openItem;
        private ToolStripMenuItem closeItem;
        private IconMenuItem saveItem;
        private ToolStripMenuItem saveAsItem;
        private ToolStripMenuItem exitItem;
        private RecentFileMenu recentFiles;
        private SyncSession session;
        /// <summary>
        /// Setting a new session first unhooks the three handlers from the old one, so a replaced
        /// session no longer drives this menu's item states; null is allowed and leaves the menu
        /// unhooked.
        /// </summary>
        [Browsable(false)]
        public SyncSession Document
        {
            get { return this.session; }
            set
            {
                if (this.session != null)
                {
                    this.session.SessionStopped -= this.Document_SessionStopped;
                    this.session.DataRefreshed -= this.Document_DataRefreshed;
                    this.session.SessionChanged -= this.Document_SessionChanged;
                }
                this.session = value;
                if (this.session != null)
                {
                    this.session.SessionStopped += this.Document_SessionStopped;
                    this.session.DataRefreshed += this.Document_DataRefreshed;
                    this.session.SessionChanged += this.Document_SessionChanged;
                }
            }
        }

        /// <summary>
        /// A new array on each read, holding the toolbar buttons of New, Open and Save in that
        /// order.
        /// </summary>
        public ToolStripButton[] FileButtons { get { return new ToolStripButton[] { this.newItem.Button, this.openItem.Button, this.saveItem.Button }; } }

        public FileMenu()
        {
            // Init must run first because RebuildDropDown below adds the items it creates, and the
            // recent-file menu must exist before that call because RebuildDropDown asks it for its
            // items.
            this.Init();
            // The recent files are kept in config.ini beside the account history count.
            this.recentFiles = new RecentFileMenu(Config.AppContext.ConfigFileStore, "AccountHistory");
            this.recentFiles.VisibleCount = Config.AppContext.Settings.AccountHistoryCount;
            this.recentFiles.Icon = ImageLists.Instance.MenuIcons.Images[(int)ImageLists.MenuIcon.Icon27];
            // Picking a recent file goes to RecentFiles_FileSelected, which opens it the same way
            // as the Open command.
            this.recentFiles.FileSelected += this.RecentFiles_FileSelected;
            // Rebuilt on every opening so the recent entries and their enabled state are current.
            this.DropDownOpening += this.FileMenu_DropDownOpening;
            // Built once here as well, so the menu has items to open before the first opening.
            this.RebuildDropDown();
        }

        /// <summary>
        /// Creates the fixed items. Close, Save and Save As start disabled because no settings are
        /// loaded yet; UpdateItemStates turns them on once the session has settings.
        /// </summary>
        private void Init()
        {
            this.newItem = new IconMenuItem("新規作成(&N)", ImageLists.MenuIcon.NewFile);
            this.newItem.Click += this.NewClicked;
            this.openItem = new IconMenuItem("開く(&O)", ImageLists.MenuIcon.OpenFile);
            this.openItem.Click += this.OpenClicked;
            this.closeItem = new ToolStripMenuItem("閉じる(&C)");
            this.closeItem.Click += this.CloseClicked;
            this.closeItem.Enabled = false;
            this.saveItem = new IconMenuItem("上書き保存(&S)", ImageLists.MenuIcon.SaveFile);
            this.saveItem.Click += this.SaveClicked;
            this.saveItem.IsActionable = false;
            this.saveAsItem = new ToolStripMenuItem("名前を付けて保存(&A)");
            this.saveAsItem.Click += this.SaveAsClicked;
            this.saveAsItem.Enabled = false;
            this.exitItem = new ToolStripMenuItem("終了(&X)");
            this.exitItem.Click += this.ExitClicked;
        }

        /// <summary>
        /// Replaces all drop-down items in this order: New, Open, separator, Save, Save As,
        /// separator, Close, the recent files, separator, Exit. The fixed items are the same
        /// objects each time; the separators and recent items are created anew.
        /// </summary>
        private void RebuildDropDown()
        {
            this.DropDownItems.Clear();
            this.DropDownItems.AddRange(new ToolStripItem[] { this.newItem, this.openItem, new ToolStripSeparator(), this.saveItem, this.saveAsItem, new ToolStripSeparator(), this.closeItem });
            ToolStripItem[] items = this.recentFiles.BuildItems();
            foreach (ToolStripItem item in items)
            {
                // Recent entries take the Open item's state, since choosing one opens a file.
                if (!this.openItem.IsActionable) item.Enabled = false;
            }
            this.DropDownItems.AddRange(items);
            this.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), this.exitItem });
        }

        private void NewClicked(object sender, EventArgs e)
        {
            // A cancel at the save prompt leaves the current settings in place and shows no
            // dialog.
            if (!this.ConfirmClose()) return;

            FtpSiteSettings settings = new FtpSiteSettings();
            FtpSettingsForm wizard = null;

            // With the wizard setting on, the FTP dialog fills the new settings; cancelling it
            // abandons the new account.
            if (Config.AppContext.Settings.NewAccountFromWizard)
            {
                wizard = new FtpSettingsForm(settings);
                DialogResult r = wizard.ShowDialog();
                if (r != DialogResult.OK) return;
            }
            // wizard is only null when NewAccountFromWizard is false, and the first condition
            // short-circuits that case. The account dialog opens when the FTP dialog is turned
            // off, or when it disables validation.
            if (!Config.AppContext.Settings.NewAccountFromWizard || wizard.IsValidationDisabled)
            {
                using (AccountSettingsForm dialog = new AccountSettingsForm(settings))
                {
                    dialog.IsNew = true;
                    DialogResult r = dialog.ShowDialog();
                    if (r != DialogResult.OK) return;
                }
            }

            // Reached only when every dialog shown returned OK; for example, with the wizard on
            // and validation not disabled, one OK in the FTP dialog is enough.
            this.SetSettings(settings);
        }

        private void OpenClicked(object sender, EventArgs e)
        {
            string fileName = this.OpenDialog();
            // Null means the file dialog was cancelled.
            if (fileName == null) return;

            this.OpenFile(fileName);
        }

        private void CloseClicked(object sender, EventArgs e)
        {
            if (!this.ConfirmClose()) return;

            // Assigning null leaves the session with no settings.
            this.SetSettings(null);
        }

        private void SaveClicked(object sender, EventArgs e) { this.Save(); }

        private void SaveAsClicked(object sender, EventArgs e) { this.SaveAs(); }

        /// <summary>
        /// Asks whether to save changed settings before they are replaced. Yes saves (and a
        /// cancelled save keeps them), No drops the changes, Cancel keeps them.
        /// </summary>
        private bool ConfirmClose()
        {
            // this.session must be set before any command runs; the field is read without a null
            // check.
            FtpSiteSettings current = this.session.Settings;
            // No settings, or settings without unsaved changes, can be replaced without asking.
            if (current == null || !current.IsDirty) return true;

            switch (Config.MessageDialogs.ConfirmSaveChanges(this.Owner, current.AccountName))
            {
                // Save returns false only through SaveAs when its file dialog is cancelled.
                case DialogResult.Yes: return this.Save();
                case DialogResult.No: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Saves to the file the settings came from; settings that have no file yet are saved as a
        /// new file.
        /// </summary>
        private bool Save()
        {
            FtpSiteSettings current = this.session.Settings;
            // When IsStoreOpen is false, SaveAs decides the result, which is false if its dialog
            // is cancelled.
            if (!current.IsStoreOpen) return this.SaveAs();

            // Once written in place the save counts as done; this branch returns true.
            current.Save();
            return true;
        }

        private bool SaveAs()
        {
            FtpSiteSettings current = this.session.Settings;
            string fileName = this.SaveNewDialog();
            // Cancelling the dialog saves nothing and returns false.
            if (fileName == null) return false;

            current.SaveAs(fileName);
            // The saved file is recorded in the recent list under the account name.
            this.recentFiles.Open(fileName, current.AccountName);
            return true;
        }

        /// <summary>
        /// File commands wait while the session is connected for a transfer (SessionStopped comes
        /// with the connection, DataRefreshed with the disconnection); Save, Save As and Close need
        /// settings. The recent files follow Open.
        /// </summary>
        private void UpdateItemStates(bool connected)
        {
            FtpSiteSettings current = this.session.Settings;
            // connected true disables everything; connected false enables New, Open and the recent
            // files, and Save, Save As and Close only when the session holds settings. Example:
            // idle with no settings loaded enables New and Open only.
            bool idle = !connected;
            this.newItem.IsActionable = idle;
            this.openItem.IsActionable = idle;
            this.recentFiles.UpdateEnabled = idle;
            this.saveItem.IsActionable = idle && current != null;
            this.saveAsItem.Enabled = idle && current != null;
            this.closeItem.Enabled = idle && current != null;
        }

        private void RecentFiles_FileSelected(object sender, RecentFileMenu.FileSelectedEventArgs e)
        {
            // OpenFile returns false only when the save prompt was cancelled, so Handled is true
            // just in that case; Continue is cleared every time.
            e.Handled = !this.OpenFile(e.FilePath);
            e.Continue = false;
        }

        /// <summary>
        /// Exit does not close anything itself; it only raises Closed for the subscribers.
        /// </summary>
        private void ExitClicked(object sender, EventArgs e) { this.OnClosed(EventArgs.Empty); }

        private string OpenDialog()
        {
            // The dialog is disposed on leaving the using block; the file name is read before
            // that.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "アカウント設定ファイル(*.mmd)|*.mmd";
                DialogResult r = dlg.ShowDialog();
                if (r != DialogResult.OK) return null;
                return dlg.FileName;
            }
        }

        private string SaveNewDialog()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "アカウント設定ファイル(*.mmd)|*.mmd";
                DialogResult r = dlg.ShowDialog();
                // Null on cancel; this method and OpenDialog differ only in the dialog class.
                if (r != DialogResult.OK) return null;
                return dlg.FileName;
            }
        }

        /// <summary>
        /// SessionStopped disables the file commands (connected = true); DataRefreshed and
        /// SessionChanged re-enable them for the current settings.
        /// </summary>
        private void Document_SessionStopped(object sender, EventArgs e) { this.UpdateItemStates(true); }
        private void Document_DataRefreshed(object sender, EventArgs e) { this.UpdateItemStates(false); }
        private void Document_SessionChanged(object sender, SyncSession.AccountEventArgs e) { this.UpdateItemStates(false); }

        private bool OpenFile(string fileName)
        {
            // A cancel at the save prompt stops the open before the file is read.
            if (!this.ConfirmClose()) return false;

            FtpSiteSettings settings = new FtpSiteSettings();
            // The file is loaded before it goes into the recent list, so the AccountName recorded
            // there is the one read from the file.
            settings.Load(fileName);
            this.recentFiles.Open(fileName, settings.AccountName);

            this.SetSettings(settings);
            return true;
        }

        /// <summary>
        /// Every new, opened or closed document reaches the session through this single assignment.
        /// </summary>
        private void SetSettings(FtpSiteSettings settings) { this.session.Settings = settings; }

        private void FileMenu_DropDownOpening(object sender, EventArgs e) { this.RebuildDropDown(); }
    }
}
