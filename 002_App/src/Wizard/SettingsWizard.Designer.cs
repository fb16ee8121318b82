using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Wizard
{
	public partial class SettingsWizard
	{
		/// <summary>
		/// ウィザードのページ。設定すると一覧を作り直し、最初のページを表示します。
		/// </summary>
		[Browsable(false)]
		public WizardPage[]				Pages
		{
			get { return navigator.Pages; }
			set
			{
				panel3.Controls.Clear();
				foreach (WizardPage page in value)
				{
					page.Visible = false;
					panel3.Controls.Add(page);
				}
				navigator.Pages = value;
				navigationPanel.SetPages(value);
				navigator.Restart();
			}
		}

		/// <summary>
		/// キャンセルで閉じる前に呼ばれます。Cancel を true にすると閉じません。
		/// </summary>
		protected virtual void			OnCancelling(CancelEventArgs e)
		{
			if (cancelHandlers != null)
				cancelHandlers(this, e);
		}

		/// <summary>
		/// 前のページを隠して、指定したページを表示します。
		/// </summary>
		protected void					DisplayPage(WizardPage page)
		{
			if (currentPage != null && currentPage != page)
				currentPage.Visible = false;
			currentPage = page;
			if (page == null)
			{
				titleLabel.Text = "";
				return;
			}
			titleLabel.Text = page.PageTitle;
			page.Visible = true;
			page.FocusFirstControl();
		}

		private void					OnBackClick(object sender, EventArgs e)
		{
			navigator.MoveBack();
		}

		#region Windows フォーム デザイナで生成されたコード
		private void					InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.navigationPanel = new NavigationPanel();
			this.splitter = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.titleLabel = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel6 = new System.Windows.Forms.Panel();
			this.backButton = new System.Windows.Forms.Button();
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel6.SuspendLayout();
			this.SuspendLayout();
			//
			// navigationPanel
			//
			this.navigationPanel.BackColor = System.Drawing.SystemColors.Control;
			this.navigationPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.navigationPanel.Name = "navigationPanel";
			this.navigationPanel.Padding = new System.Windows.Forms.Padding(4);
			this.navigationPanel.Size = new System.Drawing.Size(168, 400);
			this.navigationPanel.TabIndex = 0;
			//
			// splitter
			//
			this.splitter.Location = new System.Drawing.Point(168, 0);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 400);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			//
			// titleLabel
			//
			this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titleLabel.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// panel2
			//
			this.panel2.BackColor = System.Drawing.SystemColors.Window;
			this.panel2.Controls.Add(this.titleLabel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(461, 40);
			this.panel2.TabIndex = 0;
			//
			// panel3
			//
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Name = "panel3";
			this.panel3.Padding = new System.Windows.Forms.Padding(12, 8, 12, 8);
			this.panel3.TabIndex = 1;
			//
			// backButton
			//
			this.backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.backButton.Location = new System.Drawing.Point(181, 8);
			this.backButton.Name = "backButton";
			this.backButton.Size = new System.Drawing.Size(88, 26);
			this.backButton.TabIndex = 0;
			this.backButton.Text = "戻る";
			this.backButton.Click += new System.EventHandler(this.OnBackClick);
			//
			// nextButton
			//
			this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.nextButton.Location = new System.Drawing.Point(273, 8);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(88, 26);
			this.nextButton.TabIndex = 1;
			this.nextButton.Text = "次";
			this.nextButton.Click += new System.EventHandler(this.OnNextClick);
			//
			// cancelButton
			//
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(365, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(88, 26);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
			//
			// panel6
			//
			this.panel6.Controls.Add(this.backButton);
			this.panel6.Controls.Add(this.nextButton);
			this.panel6.Controls.Add(this.cancelButton);
			this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(461, 42);
			this.panel6.TabIndex = 2;
			//
			// panel1
			//
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel6);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Name = "panel1";
			this.panel1.TabIndex = 2;
			//
			// SettingsWizard
			//
			this.ClientSize = new System.Drawing.Size(632, 400);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.navigationPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private partial class	PageNavigator
		{
			/// <summary>
			/// ページの一覧。ページの状態が変わると StateChanged が起きます。
			/// </summary>
			public WizardPage[]				Pages
			{
				get { return pages; }
				set
				{
					foreach (WizardPage page in pages)
						page.Changed -= new EventHandler(OnPageChanged);
					pages = value;
					foreach (WizardPage page in pages)
						page.Changed += new EventHandler(OnPageChanged);
					current_index = -1;
				}
			}

			public bool						CanMoveBack { get { return 0 < current_index; } }

			public WizardPage				GetCurrentPage()
			{
				if (0 <= current_index && current_index < pages.Length)
					return pages[current_index];
				return null;
			}

			/// <summary>
			/// 隠れたページと印の付いたページを飛ばして次へ進みます。飛ばしたページしか
			/// 残っていなければ、最後のページへ進みます。
			/// </summary>
			public void						MoveNext()
			{
				for (int x = current_index + 1; x < pages.Length; x++)
				{
					if (!pages[x].IsHidden && !pages[x].IsMarked)
					{
						ShowPage(x);
						return;
					}
				}
				if (current_index < pages.Length - 1)
					ShowPage(pages.Length - 1);
			}

			/// <summary>
			/// 隠れたページと印の付いたページを飛ばして前へ戻ります。
			/// </summary>
			public void						MoveBack()
			{
				for (int x = current_index - 1; 0 <= x; x--)
				{
					if (!pages[x].IsHidden && !pages[x].IsMarked)
					{
						ShowPage(x);
						return;
					}
				}
			}

			public void						ShowPage(int index)
			{
				if (index < 0 || pages.Length <= index)
					return;
				current_index = index;
				RaiseNavigated(EventArgs.Empty);
			}

			private void					OnPageChanged(object sender, EventArgs e)
			{
				if (StateChanged != null)
					StateChanged(this, e);
			}
		}

		private partial class PageRow
		{
			private void						InitializeComponent()
			{
				this.iconBox = new System.Windows.Forms.PictureBox();
				this.titleLabel = new System.Windows.Forms.Label();
				//
				// iconBox
				//
				this.iconBox.Dock = System.Windows.Forms.DockStyle.Left;
				this.iconBox.Size = new System.Drawing.Size(IconWidth, RowHeight);
				this.iconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
				//
				// titleLabel
				//
				this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
				this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				//
				// PageRow
				//
				this.Controls.Add(this.titleLabel);
				this.Controls.Add(this.iconBox);
				this.page.VisibleChanged += new System.EventHandler(OnPageChanged);
			}

			/// <summary>
			/// ページの状態を表示に反映します。表示中のページの行を縁取り、印の付いた
			/// ページは薄く表示します。
			/// </summary>
			public void							UpdateView()
			{
				Visible = !page.IsHidden;
				titleLabel.Text = page.PageTitle;
				titleLabel.Enabled = !page.IsMarked;
				IconKind = page.IsReady ? NavigationPanel.NavIcon.SettingsPage : NavigationPanel.NavIcon.List;
				Highlighted = page.Visible;
			}
		}
	}
}
