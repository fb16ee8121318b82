/*
 * Keeps a most-recent-first list of opened files, saves it through a settings binder and builds
 * the tool strip items that show it. The list is loaded at construction and saved on every Open.
 * BuildItems turns the list into numbered menu items, optionally after a separator and with later
 * entries moved into an overflow submenu. It caches the result until a layout setter or Open
 * clears the cache. Clicking an item raises FileSelected and, unless a handler stops it, opens the
 * file again so it moves to the top.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using App.Binding;

namespace App.Toolbar
{
    internal partial class RecentFileMenu
    {
        /// <summary>
        /// Newest first. Open keeps the list at most VisibleCount long, but LoadFiles does not trim
        /// what it reads.
        /// </summary>
        private List<RecentFile> recentFiles;
        /// <summary>
        /// The binder may be used elsewhere too; its Section is switched only briefly during load
        /// and save.
        /// </summary>
        private SettingsBinder binder;
        private string settingsKey;

        public event FileSelectedHandler FileSelected;
        void OnFileSelected(FileSelectedEventArgs e)
        {
            if (FileSelected != null)
                FileSelected(this, e);
        }

        public class FileSelectedEventArgs : EventArgs
        {
            /// <summary>
            /// Handled starts false and Continue true; setting Handled or clearing Continue stops
            /// Item_Click from moving the file to the top.
            /// </summary>
            public bool Handled;
            public bool Continue;

            public readonly string FilePath;

            public FileSelectedEventArgs(string path)
            {
                FilePath = path;

                Handled = false;
                Continue = true;
            }
        }

        /// <summary>
        /// Changing this clears the cache, like the other layout setters.
        /// </summary>
        private int visibleCount;
        public int VisibleCount
        {
            get { return visibleCount; }
            set { visibleCount = value; cachedItems = null; }
        }

        private bool showSeparator;
        public bool ShowSeparator
        {
            get { return showSeparator; }
            set { showSeparator = value; cachedItems = null; }
        }

        private bool onlyExisting;
        public bool OnlyExisting
        {
            get { return onlyExisting; }
            set
            {
                // Unlike VisibleCount and ShowSeparator, these setters keep the cache when the
                // value does not change.
                if (onlyExisting == value)
                    return;

                onlyExisting = value;
                cachedItems = null;
            }
        }

        private int splitAfter;
        public int SplitAfter
        {
            get { return splitAfter; }
            set
            {
                if (splitAfter == value)
                    return;

                splitAfter = value;
                cachedItems = null;
            }
        }

        private string overflowText;
        public string OverflowText
        {
            get { return overflowText; }
            set
            {
                if (overflowText == value)
                    return;

                overflowText = value;
                cachedItems = null;
            }
        }

        public bool UpdateEnabled
        {
            // Works on the built top-level items only, building them if needed. When true, a
            // recent-file item is enabled if its file exists; when false, all recent-file items
            // are disabled. Other items, such as the separator and the overflow submenu, are
            // always enabled, and the entries inside the submenu are not visited.
            set
            {
                RecentFileMenuItem menuItem;

                foreach (ToolStripItem item in BuildItems())
                {
                    menuItem = item as RecentFileMenuItem;

                    if (menuItem != null)
                    {
                        if (value && File.Exists(menuItem.FilePath))
                            menuItem.Enabled = true;
                        else
                            menuItem.Enabled = false;
                    }
                    else
                        item.Enabled = true;
                }
            }
        }

        private Image icon;
        public Image Icon
        {
            get { return icon; }
            set
            {
                // Setting the icon does not clear the cache, so items already built keep the image
                // they were given.
                if (ReferenceEquals(icon, value))
                    return;

                icon = value;
            }
        }

        private ToolStripItem[] cachedItems;

        public ToolStripItem[] BuildItems()
        {
            if (cachedItems != null)
                return cachedItems;

            List<RecentFile> files = new List<RecentFile>();

            // Existence is checked at build time only; because of the cache, a file deleted later
            // stays listed until the cache is cleared.
            if (onlyExisting)
            {
                foreach (RecentFile record in recentFiles)
                {
                    if (File.Exists(record.Path))
                        files.Add(record);
                }
            }
            else
                files.AddRange(recentFiles);

            // num is the smaller of VisibleCount and the number of files kept.
            int num = (visibleCount < files.Count) ? visibleCount : files.Count;

            List<ToolStripItem> items = new List<ToolStripItem>();

            // The separator is added only when at least one file will be shown.
            if (showSeparator && num != 0)
                items.Add(new ToolStripSeparator());

            ToolStripMenuItem subMenu = null;

            RecentFileMenuItem menuItem;

            for (int i = 0; i < num; i++)
            {
                // A negative SplitAfter keeps every item at the top. Otherwise the first
                // SplitAfter items stay at the top and the rest go into one submenu: with
                // VisibleCount 4, six files and SplitAfter 2, items 1 and 2 are at the top and
                // items 3 and 4 are under OverflowText. SplitAfter 0 puts all items in the
                // submenu.
                if (i < splitAfter || splitAfter < 0)
                {
                    //--サブメニューなし

                    menuItem = new RecentFileMenuItem(
                        files[i],
                        i + 1,
                        icon);

                    menuItem.Click += Item_Click;

                    items.Add(menuItem);
                }
                else
                {
                    //--サブメニューあり

                    if (subMenu == null)
                    {
                        // The submenu is created at the first overflowing item, so it appears only
                        // when something overflows and only once.
                        subMenu = new ToolStripMenuItem(overflowText);
                        items.Add(subMenu);
                    }

                    // Numbers continue across the split, so the first submenu entry follows the
                    // last top-level number.
                    menuItem = new RecentFileMenuItem(
                        files[i],
                        i + 1,
                        icon);

                    menuItem.Click += Item_Click;

                    subMenu.DropDownItems.Add(menuItem);
                }
            }

            //--cache

            cachedItems = items.ToArray();
            return cachedItems;
        }

        public delegate void FileSelectedHandler(object sender, FileSelectedEventArgs e);

        /// <summary>
        /// The list is kept in the settings store under settingsKey in the [Setting] section, one
        /// "path,label" value per file, newest first.
        /// </summary>
        private const string SettingsSection = "Setting";

        /// <summary>
        /// Defaults are four items, a separator and no submenu. LoadFiles runs here so the list
        /// exists before BuildItems or Open is called.
        /// </summary>
        public RecentFileMenu(SettingsBinder binder, string settingsKey)
        {
            this.binder = binder;
            this.settingsKey = settingsKey;

            visibleCount = 4;
            showSeparator = true;
            splitAfter = -1;

            LoadFiles();
        }

        public void Open(string path)
        {
            Open(path, string.Empty);
        }

        /// <summary>
        /// Puts the file at the top of the list (once), keeps at most VisibleCount files and saves
        /// the list.
        /// </summary>
        public void Open(string path, string label)
        {
            // The path is matched by exact string comparison and moved to the front. With
            // VisibleCount 4 and list a, b, c, d, opening c gives c, a, b, d; opening e gives e,
            // a, b, c, d, which is trimmed to e, a, b, c.
            recentFiles.RemoveAll(record => record.Path == path);
            recentFiles.Insert(0, new RecentFile(path, label));

            if (recentFiles.Count > visibleCount)
                recentFiles.RemoveRange(visibleCount, recentFiles.Count - visibleCount);

            SaveFiles();
            cachedItems = null;
        }

        private void LoadFiles()
        {
            string section = binder.Section;
            // The section is switched to [Setting] only for this read and then restored, so other
            // users of the binder keep their own section.
            binder.Section = SettingsSection;
            string[] values = binder.ReadValueS<string[]>(settingsKey, new string[0]);
            binder.Section = section;

            recentFiles = new List<RecentFile>();
            foreach (string value in values)
            {
                // Empty values are skipped, so a blank stored entry adds no record.
                if (value.Length == 0)
                    continue;

                RecentFile record = new RecentFile();
                record.PathLabel = value;
                recentFiles.Add(record);
            }
        }

        private void SaveFiles()
        {
            string[] values = new string[recentFiles.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = recentFiles[i].PathLabel;

            string section = binder.Section;
            binder.Section = SettingsSection;
            // The whole list is written as one array, replacing what was stored under the key.
            binder.WriteValueS<string[]>(settingsKey, values, null);
            binder.Section = section;
        }

        void Item_Click(object sender, EventArgs e)
        {
            var item = (RecentFileMenuItem)sender;

            var args = new FileSelectedEventArgs(item.FilePath);
            OnFileSelected(args);

            // Only when no handler set Handled or cleared Continue is the file opened again, which
            // moves it to the top and saves the list.
            if (!args.Handled && args.Continue)
                Open(item.FilePath, item.Label);
        }

        public class RecentFile
        {
            private string path;
            private string label;

            public string Path { get { return path; } }
            public string Label { get { return label; } }

            public string PathLabel
            {
                // Writing joins path and label with a comma. An empty label gives "path,", which
                // reads back as that path with an empty label.
                get { return path + "," + label; }
                set
                {
                    var xs = value.Split(',');

                    // One part, such as "a.txt", is used as both path and label. Two or more parts
                    // use the first as path and the second as label, so "C:\a.txt,Report" gives
                    // path "C:\a.txt" and label "Report"; any further parts are dropped.
                    switch (xs.Length)
                    {
                        case 0:
                            path = string.Empty;
                            label = string.Empty;
                            break;
                        case 1:
                            path = xs[0];
                            label = xs[0];
                            break;
                        default:
                            path = xs[0];
                            label = xs[1];
                            break;
                    }
                }
            }

            public RecentFile()
            {
                path = string.Empty;
                label = string.Empty;
            }

            public RecentFile(string filePath, string fileLabel)
            {
                path = filePath;
                label = fileLabel;
            }
        }

        public class RecentFileMenuItem : ToolStripMenuItem
        {
            public readonly string FilePath;
            public readonly string Label;

            public RecentFileMenuItem(RecentFile record, int num, Image image)
            {
                FilePath = record.Path;
                Label = record.Label;

                // Number 2 with label Report and path C:\a.txt shows "2: Report  [C:\a.txt]";
                // without a label it shows "2: C:\a.txt".
                if (Label != null && Label.Length != 0)
                    Text = num + ": " + Label + "  [" + FilePath + "]";
                else
                    Text = num + ": " + FilePath;

                // A missing file gets a disabled item carrying the icon; an item for an existing
                // file gets no image.
                if (!File.Exists(FilePath))
                {
                    Enabled = false;
                    Image = image;
                }
            }
        }
    }
}
