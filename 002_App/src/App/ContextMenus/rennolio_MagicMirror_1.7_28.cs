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
        /// Handlers are stored in one delegate field that is swapped whole, so add and remove retry
        /// until no other thread changed it in between.
        /// </summary>
        private EventHandler closed;
        public event EventHandler Closed
        {
            add
            {
                EventHandler current = this.closed;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(original, value);
                    // CompareExchange writes the combined list only if the field still holds the
                    // value read; otherwise the loop retries with the newer value, so no handler
                    // is lost.
                    current = System.Threading.Interlocked.CompareExchange(ref this.closed, combined, original);
                }
                while (current != original);
            }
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
        /// Raised when Exit is clicked; the subscriber decides how the application closes.
        /// </summary>
        private void OnClosed(EventArgs e)
        {
            if (this.closed == null) return;
            this.closed(this, e);
        }

        #endregion

        private IconMenuItem __PNew;
        private IconMenuItem __POpen;
        private ToolStripMenuItem __PClose;
        private IconMenuItem __PAdd;
        private ToolStripMenuItem __PSaveNew;
        private ToolStripMenuItem __PEnd;
        private RecentFileMenu __PFile;
        private SyncSession __PMR;
        [Browsable(false)]
        public SyncSession Document
        {
            get { return this.__PMR; }
            set
            {
                // Unhook from the old session before switching so a replaced session can no longer
                // update this menu.
                if (this.__PMR != null)
                {
                    this.__PMR.SessionStopped -= this.Document_SessionStopped;
                    this.__PMR.DataRefreshed -= this.Document_DataRefreshed;
                    this.__PMR.SessionChanged -= this.Document_SessionChanged;
                }
                this.__PMR = value;
                if (this.__PMR != null)
                {
                    this.__PMR.SessionStopped += this.Document_SessionStopped;
                    this.__PMR.DataRefreshed += this.Document_DataRefreshed;
                    this.__PMR.SessionChanged += this.Document_SessionChanged;
                }
            }
        }

        /// <summary>
        /// Returns a new array on each call; the toolbar buttons belong to the menu items and share
        /// their state.
        /// </summary>
        public ToolStripButton[] FileButtons { get { return new ToolStripButton[] { this.__PNew.Button, this.__POpen.Button, this.__PAdd.Button }; } }

        public FileMenu()
        {
            this.Init();
            // The recent files are kept in config.ini beside the account history count.
            this.__PFile = new RecentFileMenu(Config.AppContext.ConfigFileStore, "AccountHistory");
            this.__PFile.VisibleCount = Config.AppContext.Sites.AccountHistoryCount;
            this.__PFile.Icon = ImageLists.Instance.MenuIcons.Images[(int)ImageLists.MenuIcon.Icon27];
            this.__PFile.FileSelected += this.RecentFiles_FileSelected;
            this.DropDownOpening += this.FileMenu_DropDownOpening;
            // Built once here as well, so the menu has items to open before the first opening.
            this.RebuildDropDown();
        }

        private void Init()
        {
            this.__PNew = new IconMenuItem("新規作成(&N)", ImageLists.MenuIcon.NewFile);
            this.__PNew.Click += this.NewClicked;
            this.__POpen = new IconMenuItem("開く(&O)", ImageLists.MenuIcon.OpenFile);
            this.__POpen.Click += this.OpenClicked;
            this.__PClose = new ToolStripMenuItem("閉じる(&C)");
            this.__PClose.Click += this.CloseClicked;
            // Close and Save As start disabled and are enabled only through UpdateItemStates once
            // a session has settings.
            this.__PClose.Enabled = false;
            this.__PAdd = new IconMenuItem("上書き保存(&S)", ImageLists.MenuIcon.SaveFile);
            this.__PAdd.Click += this.SaveClicked;
            this.__PAdd.IsActionable = false;
            this.__PSaveNew = new ToolStripMenuItem("名前を付けて保存(&A)");
            this.__PSaveNew.Click += this.SaveAsClicked;
            this.__PSaveNew.Enabled = false;
            this.__PEnd = new ToolStripMenuItem("終了(&X)");
            this.__PEnd.Click += this.ExitClicked;
        }

        /// <summary>
        /// Rebuilt on each drop-down opening so the recent-file list matches the current history.
        /// </summary>
        private void RebuildDropDown()
        {
            this.DropDownItems.Clear();
            this.DropDownItems.AddRange(new ToolStripItem[] { this.__PNew, this.__POpen, new ToolStripSeparator(), this.__PAdd, this.__PSaveNew, new ToolStripSeparator(), this.__PClose });
            ToolStripItem[] items = this.__PFile.BuildItems();
            foreach (ToolStripItem item in items)
            {
                // Recent files are opened like Open, so they follow the Open item's actionable
                // state.
                if (!this.__POpen.IsActionable) item.Enabled = false;
            }
            this.DropDownItems.AddRange(items);
            this.DropDownItems.AddRange(new ToolStripItem[] { new ToolStripSeparator(), this.__PEnd });
        }

        private void NewClicked(object sender, EventArgs e)
        {
            // ConfirmClose runs first, so cancelling leaves the current settings untouched.
            if (!this.ConfirmClose()) return;

            FtpSiteSettings ra = new FtpSiteSettings();
            FtpSettingsForm oa = null;

            if (Config.AppContext.Sites.NewAccountFromWizard)
            {
                oa = new FtpSettingsForm(ra);
                DialogResult r = oa.ShowDialog();
                if (r != DialogResult.OK) return;
            }
            // oa is only null when NewAccountFromWizard is false, and the first condition
            // short-circuits that case. The account dialog opens when the FTP dialog is turned
            // off, or when it disables validation.
            if (!Config.AppContext.Sites.NewAccountFromWizard || oa.IsValidationDisabled)
            {
                using (AccountSettingsForm mf = new AccountSettingsForm(ra))
                {
                    mf.IsNew = true;
                    DialogResult r = mf.ShowDialog();
                    if (r != DialogResult.OK) return;
                }
            }

            // The new settings reach the session only after every dialog shown returned OK.
            this.SetSettings(ra);
        }

        private void OpenClicked(object sender, EventArgs e)
        {
            string fileName = this.Dialog();
            if (fileName == null) return;

            this.OpenFile(fileName);
        }

        private void CloseClicked(object sender, EventArgs e)
        {
            if (!this.ConfirmClose()) return;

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
            FtpSiteSettings current = this.__PMR.Settings;
            if (current == null || !current.IsDirty) return true;

            switch (Config.MessageDialogs.ConfirmSaveChanges(this.Owner, current.AccountName))
            {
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
            FtpSiteSettings current = this.__PMR.Settings;
            if (!current.IsStoreOpen) return this.SaveAs();

            current.Save();
            return true;
        }

        private bool SaveAs()
        {
            FtpSiteSettings current = this.__PMR.Settings;
            string fileName = this.SaveNewDialog();
            if (fileName == null) return false;

            current.SaveAs(fileName);
            this.__PFile.Open(fileName, current.AccountName);
            return true;
        }

        /// <summary>
        /// File commands wait while the session is connected for a transfer (SessionStopped comes
        /// with the connection, DataRefreshed with the disconnection); Save, Save As and Close need
        /// settings. The recent files follow Open.
        /// </summary>
        private void UpdateItemStates(bool connected)
        {
            FtpSiteSettings current = this.__PMR.Settings;
            bool idle = !connected;
            this.__PNew.IsActionable = idle;
            this.__POpen.IsActionable = idle;
            this.__PFile.UpdateEnabled = idle;
            this.__PAdd.IsActionable = idle && current != null;
            this.__PSaveNew.Enabled = idle && current != null;
            this.__PClose.Enabled = idle && current != null;
        }

        private void RecentFiles_FileSelected(object sender, RecentFileMenu.FileSelectedEventArgs e)
        {
            // Handled is true when opening was refused, for example when the user kept the current
            // file.
            e.Handled = !this.OpenFile(e.FilePath);
            e.Continue = false;
        }

        private void ExitClicked(object sender, EventArgs e) { this.OnClosed(EventArgs.Empty); }

        private string Dialog()
        {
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
                if (r != DialogResult.OK) return null;
                return dlg.FileName;
            }
        }

        private void Document_SessionStopped(object sender, EventArgs e) { this.UpdateItemStates(true); }
        private void Document_DataRefreshed(object sender, EventArgs e) { this.UpdateItemStates(false); }
        private void Document_SessionChanged(object sender, SyncSession.AccountEventArgs e) { this.UpdateItemStates(false); }

        private bool OpenFile(string fileName)
        {
            if (!this.ConfirmClose()) return false;

            FtpSiteSettings ra = new FtpSiteSettings();
            // Load runs before the file is recorded in the recent list, so a load that throws
            // leaves the list and session unchanged.
            ra.Load(fileName);
            this.__PFile.Open(fileName, ra.AccountName);

            this.SetSettings(ra);
            return true;
        }

        /// <summary>
        /// This assumes a session has been assigned; the Document setter accepts null.
        /// </summary>
        private void SetSettings(FtpSiteSettings acc) { this.__PMR.Settings = acc; }

        private void FileMenu_DropDownOpening(object sender, EventArgs e) { this.RebuildDropDown(); }
    }
}
