/*
 * A wizard dialog that moves through pages with a nested navigator and listens to its Navigated
 * and StateChanged events to show the current page and refresh the Back and Next buttons. On the
 * last page, Next finishes the wizard. It raises the wizard's own Closing event and closes with OK
 * unless a handler cancels. Cancel goes through OnCancelling and closes with Cancel. A side
 * navigation panel holds one row per page, and each row shows an icon picked from an image list by
 * configurable indexes. A row draws a raised border while highlighted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Wizard
{
	/// <summary>
	/// ウィザード スタイルの対話型ダイアログです。
	/// </summary>
	public partial class SettingsWizard : System.Windows.Forms.Form
	{
		private const string CategoryList = "リスト";
		private const string CategoryWindowStyle = "ウィンドウ スタイル";
		private const string CategorySettingsPage = "設定ページ";
		private const string CategoryDisplay = "表示";

		/// <summary>
		/// Hides Form.Closing with new; OnNextClick raises it when finishing, and a handler can set
		/// Cancel to keep the wizard open.
		/// </summary>
		public new event CancelEventHandler	Closing;
		private CancelEventHandler	cancelHandlers;

		private NavigationPanel		navigationPanel;
		private System.Windows.Forms.Button		cancelButton;
		private System.Windows.Forms.Panel		panel1;
		private System.Windows.Forms.Panel		panel2;
		private System.Windows.Forms.Panel		panel3;
		private System.Windows.Forms.Label		titleLabel;
		private System.Windows.Forms.Label		label1;
		private System.Windows.Forms.Splitter		splitter;
		private System.Windows.Forms.Panel		panel4;
		private System.Windows.Forms.Panel		panel5;
		private System.Windows.Forms.Label		label2;
		private System.Windows.Forms.Panel		panel6;
		private System.Windows.Forms.Button		nextButton;
		private System.Windows.Forms.Button		backButton;
		private System.Windows.Forms.Panel		panel7;
		private System.Windows.Forms.Panel		panel8;
		private System.Windows.Forms.Label		label3;
		private System.ComponentModel.IContainer		components;
		private System.Windows.Forms.Label		label4;
		private System.Windows.Forms.Label		label5;
		private PageNavigator		navigator;
		private WizardPage		currentPage;

		/// <summary>
		/// Handlers receive the caller's args object, so a Cancel they set is seen by OnNextClick
		/// after this returns.
		/// </summary>
		protected virtual void			OnWizardClosing(CancelEventArgs e)
		{
			if (Closing != null)
				Closing(this, e);
		}

		/// <summary>
		/// These defaults (0, 1, 2) match the values the NavigationPanel constructor assigns, so
		/// the designer does not write out unchanged indexes.
		/// </summary>
		[Category(CategoryList)]
		[DefaultValue(0)]
		public int						ListImageIndex
		{
			get { return navigationPanel.ListIcon; }
			set { navigationPanel.ListIcon = value; }
		}
		[Category(CategoryList)]
		[DefaultValue(1)]
		public int						WindowStyleImageIndex
		{
			get { return navigationPanel.WindowStyleIcon; }
			set { navigationPanel.WindowStyleIcon = value; }
		}
		[Category(CategoryList)]
		[DefaultValue(2)]
		public int						SettingsPageImageIndex
		{
			get { return navigationPanel.SettingsPageIcon; }
			set { navigationPanel.SettingsPageIcon = value; }
		}
		/// <summary>
		/// Only the title label's font changes; other controls keep their own fonts.
		/// </summary>
		[Category(CategoryDisplay)]
		[DefaultValue(typeof(Font), "MS UI Gothic, 9pt")]
		public Font						DisplayFont
		{
			get { return titleLabel.Font; }
			set { titleLabel.Font = value; }
		}

		/// <summary>
		/// The navigator handlers touch buttons that InitializeComponent creates, so nothing may
		/// trigger navigation before it finishes.
		/// </summary>
		public							SettingsWizard()
		{
			navigator = new PageNavigator();
			navigator.Navigated += new EventHandler(OnNavigated);
			navigator.StateChanged += new EventHandler(OnStateChanged);
			InitializeComponent();
		}

		/// <summary>
		/// Designer components are released only on an explicit Dispose, not from the finalizer
		/// path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// For example, with three pages and the navigator at index 2, IsLastPage is true, so Next
		/// shows the finish caption. Its enabled state still follows CanMoveNext.
		/// </summary>
		private void					UpdateButtons()
		{
			if (navigator.IsLastPage)
				nextButton.Text = "完了";
			else
				nextButton.Text = "次";
			backButton.Enabled = navigator.CanMoveBack;
			nextButton.Enabled = navigator.CanMoveNext;
		}

		private void					OnNavigated(object sender, EventArgs e)
		{
			// The page is displayed before the buttons are refreshed, so the button state matches
			// the page now on screen.
			DisplayPage(navigator.GetCurrentPage());
			UpdateButtons();
		}

		private void					OnNextClick(object sender, EventArgs e)
		{
			if (navigator.IsLastPage)
			{
				// The args start uncancelled; DialogResult is set before Close so a modal caller
				// receives OK.
				CancelEventArgs		args = new CancelEventArgs(false);

				OnWizardClosing(args);
				if (!args.Cancel)
				{
					DialogResult = System.Windows.Forms.DialogResult.OK;
					Close();
				}
			}
			else
				navigator.MoveNext();
		}

		private void					OnCancelClick(object sender, EventArgs e)
		{
			// This uses the same veto pattern as finishing: a handler that sets Cancel leaves the
			// dialog open.
			CancelEventArgs		args = new CancelEventArgs(false);

			OnCancelling(args);
			if (!args.Cancel)
			{
				DialogResult = System.Windows.Forms.DialogResult.Cancel;
				Close();
			}
		}

		private void					OnStateChanged(object sender, EventArgs e)
		{
			// Covers changes that do not switch pages, such as a page becoming ready, which
			// changes whether Next is enabled.
			UpdateButtons();
		}

		private partial class	PageNavigator
		{
			public event EventHandler	Navigated;
			public event EventHandler	StateChanged;

			/// <summary>
			/// With no pages, Length - 1 is -1, so this is true only when current_index is -1.
			/// </summary>
			public bool					IsLastPage { get { return current_index == pages.Length - 1; } }
			/// <summary>
			/// The bounds checks make an empty array or an index of -1 yield false instead of
			/// throwing; the current page must also report IsReady.
			/// </summary>
			public bool					CanMoveNext { get { return 0 <= current_index && current_index < pages.Length && pages[current_index].IsReady; } }

			private WizardPage[]		pages;
			private int				current_index;

			public							PageNavigator()
			{
				// Starts as an empty array rather than null, so the Length checks above work
				// before any pages are supplied.
				pages = new WizardPage[0];
			}

			public void						Restart()
			{
				ShowPage(0);
			}

			private void					RaiseNavigated(EventArgs e)
			{
				if (Navigated != null)
					Navigated(this, e);
			}
		}

		/// <summary>
		/// Keeps the icon indexes and image list that its PageRow children read through GetIcon.
		/// </summary>
		private class	NavigationPanel : System.Windows.Forms.Panel
		{
			public enum		NavIcon
			{
				List, WindowStyle, SettingsPage, Display
			}

			private int		listIndex;
			private int		windowStyleIndex;
			private int		settingsPageIndex;
			private int		displayIndex;
			private ImageList			imageList;

			public int						ListIcon
			{
				get { return listIndex; }
				set { listIndex = value; }
			}
			public int						WindowStyleIcon
			{
				get { return windowStyleIndex; }
				set { windowStyleIndex = value; }
			}
			public int						SettingsPageIcon
			{
				get { return settingsPageIndex; }
				set { settingsPageIndex = value; }
			}
			public int						DisplayIcon
			{
				get { return displayIndex; }
				set { displayIndex = value; }
			}

			/// <summary>
			/// For example, with two images and SettingsPageIcon 2, the index is out of range and
			/// null is returned; an unlisted enum value falls back to index 0.
			/// </summary>
			public Image				GetIcon(NavIcon icon)
			{
				int				x = 0;

				switch (icon)
				{
				case NavIcon.List:
					x = listIndex;
					break;
				case NavIcon.WindowStyle:
					x = windowStyleIndex;
					break;
				case NavIcon.SettingsPage:
					x = settingsPageIndex;
					break;
				case NavIcon.Display:
					x = displayIndex;
					break;
				}
				if (imageList != null && 0 <= x && x < imageList.Images.Count)
					return imageList.Images[x];
				return null;
			}

			public ImageList			IconList
			{
				get { return imageList; }
				set { imageList = value; }
			}

			public void						SetPages(WizardPage[] pages)
			{
				// Old rows are disposed, which also takes them off the panel and off their pages.
				while (Controls.Count != 0)
					Controls[0].Dispose();

				// Top-docked controls stack with the most recently added one on top, so adding
				// from the last page to the first puts page 0 at the top.
				for (int x = pages.Length - 1; 0 <= x; x--)
				{
					PageRow			row = new PageRow(pages[x]);

					Controls.Add(row);
					// Called after Add so the row already has this panel as Parent; the IconKind
					// setter does nothing while Parent is null.
					row.UpdateView();
				}
			}

			public							NavigationPanel()
			{
				listIndex = 0;
				windowStyleIndex = 1;
				settingsPageIndex = 2;
				displayIndex = 3;
			}
		}
		
		private partial class PageRow : System.Windows.Forms.Panel
		{
			private const int		RowHeight = 30;
			private const int		IconWidth = 30;

			private bool		highlighted;
			private System.Windows.Forms.PictureBox		iconBox;
			private System.Windows.Forms.Label		titleLabel;
			private WizardPage		page;

			/// <summary>
			/// Setting this repaints the border at once through a temporary Graphics, which is
			/// disposed afterwards, instead of waiting for a paint message.
			/// </summary>
			private bool		Highlighted { get { return highlighted; } set { highlighted = value; Graphics graphics = CreateGraphics(); DrawBorder(graphics); graphics.Dispose(); } }
			/// <summary>
			/// Parent is cast to NavigationPanel, so a row must be hosted in one for its icon to
			/// resolve.
			/// </summary>
			private NavigationPanel.NavIcon	IconKind { set { Control c = Parent; if (c == null) return; iconBox.Image = ((NavigationPanel)c).GetIcon(value); } }

			public													PageRow(WizardPage page)
			{
				this.page = page;
				this.page.Changed += new System.EventHandler(OnPageChanged);

				Dock = DockStyle.Top;
				Visible = true;
				Height = RowHeight;
				BackColor = System.Drawing.SystemColors.Control;

				InitializeComponent();
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					// A freshly built delegate removes the earlier one because delegates with the
					// same target and method compare equal.
					page.Changed -= new System.EventHandler(OnPageChanged);
					page.VisibleChanged -= new System.EventHandler(OnPageChanged);
				}
				base.Dispose(disposing);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				DrawBorder(e.Graphics);
				base.OnPaint(e);
			}

			private void						DrawBorder(Graphics graphics)
			{
				// Two nested outlines are drawn. The outer ring uses the b pens and the inner
				// ring, inset by one pixel, uses the a pens. In each ring, the left and top edges
				// use the normal pen and the right and bottom edges use the brighter pen.
				Point[]			point = new Point[3];
				Pen					normal_a;
				Pen					normal_b;
				Pen					brighter_a;
				Pen					brighter_b;

				if (highlighted)
				{
					normal_a = SystemPens.ControlLightLight;
					normal_b = SystemPens.ControlLight;
					brighter_a = SystemPens.ControlDark;
					brighter_b = SystemPens.ControlDarkDark;
				}
				else
				{
					// When not highlighted, every edge is drawn in the control color, which erases
					// any earlier border.
					normal_a = SystemPens.Control;
					normal_b = SystemPens.Control;
					brighter_a = SystemPens.Control;
					brighter_b = SystemPens.Control;
				}

				point[0] = new Point(0, Height - 1);
				point[1] = new Point(0, 0);
				point[2] = new Point(Width - 1, 0);
				graphics.DrawLines(normal_b, point);
				// The same end points are reused for the right and bottom edges. For a 200×30 row,
				// the outer line runs (0,29) to (199,29) to (199,0).
				point[1] = new Point(Width - 1, Height - 1);
				graphics.DrawLines(brighter_b, point);

				point[0] = new Point(1, Height - 2);
				point[1] = new Point(1, 1);
				point[2] = new Point(Width - 2, 1);
				graphics.DrawLines(normal_a, point);
				point[1] = new Point(Width - 2, Height - 2);
				graphics.DrawLines(brighter_a, point);
			}

			private void						OnPageChanged(object sender, EventArgs e)
			{
				UpdateView();
			}
		}
	}
}
