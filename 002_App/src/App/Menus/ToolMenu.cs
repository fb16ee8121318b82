/*
 * Builds a dropdown of the configured external tools, one item per ToolEntry, showing the
 * program's first icon when one can be read. The list is rebuilt whenever the shared settings
 * raise SettingsChanged. A click raises ToolOpened carrying the chosen ToolEntry, which leaves the
 * work itself to subscribers. The menu disables itself when the list is empty.
 */
namespace App.Menus
{
    /// <summary>
    /// ツールで開くメニュー
    /// </summary>
    public class ToolMenu : System.Windows.Forms.ToolStripMenuItem
    {
        /// <summary>
        /// ドロップダウン項目クリック：
        /// </summary>
        public delegate void ToolOpenedHandler(object sender, ToolMenu.ToolOpenedEventArgs e);
        /// <summary>
        /// ドロップダウン項目クリック
        /// </summary>
        public event ToolMenu.ToolOpenedHandler ToolOpened;
        /// <summary>
        /// ToolOpened is raised only when it has at least one subscriber.
        /// </summary>
        private void OnToolOpened(ToolMenu.ToolOpenedEventArgs e)
        {

            if (ToolOpened != null) { ToolOpened(this, e); }
        }
        /// <summary>
        /// 項目クリック時に発生する
        /// </summary>
        public class ToolOpenedEventArgs
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="tool"></param>
            public ToolOpenedEventArgs(App.Config.ToolEntry tool) { this.Tool = tool; }
            /// <summary>
            /// ツール情報
            /// </summary>
            public readonly App.Config.ToolEntry Tool;
        }
        /// <summary>
        /// 開くツールメニュー項目
        /// </summary>
        private class ToolMenuItem : System.Windows.Forms.ToolStripMenuItem
        {
            /// <summary>
            /// ツール情報
            /// </summary>
            private App.Config.ToolEntry tool;
            /// <summary>
            /// ツール情報
            /// </summary>
            public App.Config.ToolEntry Tool
            {
                get { return tool; }
                // Setting a tool also sets the item's text to that tool's name.
                set { tool = value; this.Text = tool.Name; }
            }
        }
        /// <summary>
        /// コンポーネントコレクション
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// イメージリスト
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ToolMenu()
        {
            // InitializeComponent must run before LoadTools, because LoadTools fills imageList.
            InitializeComponent();
            LoadTools();
            App.Config.AppContext.Settings.SettingsChanged += new System.EventHandler(Tools_Changed);
        }
        /// <summary>
        /// メニュー情報初期化
        /// </summary>
        private void LoadTools()
        {
            // Both the items and the images are cleared, so a rebuild starts empty and image
            // positions restart at zero.
            this.DropDownItems.Clear();
            imageList.Images.Clear();
            // imageIndex counts only the icons actually added, so each item's image lines up with
            // its position in imageList. For tools A with an icon, B whose program is missing and
            // C with an icon, A gets image 0, B gets none and C gets image 1.
            int imageIndex = 0;
            ToolMenu.ToolMenuItem item;
            System.Drawing.Icon icon;
            foreach (App.Config.ToolEntry tool in App.Config.AppContext.Settings.ExtToolEntries)
            {
                item = new ToolMenu.ToolMenuItem();
                item.Tool = tool;
                item.ImageIndex = -1;
                if (System.IO.File.Exists(tool.ProgramPath))
                {

                    // Index 0 asks for the program's first icon.
                    icon = new App.Icons.IconExtractor(tool.ProgramPath).ExtractIcon(0);
                    // A program without an icon keeps no image, like a missing one.
                    if (icon != null)
                    {
                        imageList.Images.Add(icon);
                        item.Image = imageList.Images[imageIndex];
                        imageIndex++;
                    }
                }
                this.DropDownItems.Add(item);
                // Every item shares Item_Click, which finds its tool through the sender.
                item.Click += new System.EventHandler(Item_Click);
            }
            // With no tools the menu is disabled.
            Enabled = (this.DropDownItems.Count != 0);
        }
        /// <summary>
        /// The shared tool list outlives the menu, so its handler is detached when the menu goes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same method and target matches the one added in the
            // constructor, so this removal detaches it.
            if (disposing) App.Config.AppContext.Settings.SettingsChanged -= new System.EventHandler(Tools_Changed);
            base.Dispose(disposing);
        }
        /// <summary>
        /// ツール一覧更新要求を受けた
        /// </summary>
        private void Tools_Changed(object sender, System.EventArgs e)
        {
            LoadTools();
        }
        /// <summary>
        /// 初期化
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            imageList = new System.Windows.Forms.ImageList(this.components);
            imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            imageList.ImageSize = new System.Drawing.Size(16, 16);
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.Text = "ツールで開く(&T)";
        }
        /// <summary>
        /// 項目クリック時
        /// </summary>
        private void Item_Click(object sender, System.EventArgs e)
        {
            // The cast holds because only ToolMenuItem instances subscribe to this handler.
            ToolMenu.ToolMenuItem item = (ToolMenu.ToolMenuItem)sender;
            OnToolOpened(new ToolMenu.ToolOpenedEventArgs(item.Tool));
        }
    }
}
