/*
 * A wizard page: a panel that fills its parent and carries a title, a list of option strings and
 * four flags. Setting any flag to a new value raises Changed, so a listener can follow marking,
 * readiness, requirement and hiding. FocusFirstControl moves focus to the page's first tab stop,
 * or to the page itself when it has none.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Wizard
{
	/// <summary>
	/// Page クラスは、ウィザードの 1 つのページを表すユーザ コントロールのスーパークラスです。
	/// </summary>
	public class WizardPage : System.Windows.Forms.Panel
	{
		private const string CategoryList = "リスト";
		private const string CategoryWindowStyle = "ウィンドウ スタイル";
		private const string CategorySettingsPage = "設定ページ";
		private const string CategoryDisplay = "表示";

		public event EventHandler	Changed;

		private string		title;
		private string[]		options;
		private bool		ready;
		private bool		marked;
		private bool		required;
		private bool		hidden;

		[Category(CategorySettingsPage)]
		[DefaultValue("")]
		public string					PageTitle
		{
			get { return title; }
			set { title = value; }
		}
		[Category(CategorySettingsPage)]
		[DefaultValue("new string[0]")]
		public string[]					Options
		{
			get { return options; }
			set { options = value; }
		}
		[Category(CategorySettingsPage)]
		[DefaultValue(false)]
		public bool						IsMarked
		{
			set
			{
				// Assigning the current value returns here, so Changed fires only on a real
				// change.
				if (marked == value)
					return;

				marked = value;
				OnChanged(System.EventArgs.Empty);
			}
			get { return marked; }
		}
		[Category(CategorySettingsPage)]
		[DefaultValue(false)]
		public bool						IsRequired
		{
			set
			{
				if (required == value)
					return;

				required = value;
				OnChanged(System.EventArgs.Empty);
			}
			get { return required; }
		}
		[Category(CategorySettingsPage)]
		[DefaultValue(false)]
		public bool						IsReady		// 既定ボタンの有効フラグ
		{
			set
			{
				if (ready == value)
					return;

				ready = value;
				OnChanged(System.EventArgs.Empty);
			}
			get { return ready; }
		}
		[Browsable(false)]
		public bool						IsHidden
		{
			set
			{
				if (hidden == value)
					return;

				hidden = value;
				OnChanged(System.EventArgs.Empty);
			}
			get { return hidden; }
		}
		[Browsable(false)]
		public System.Windows.Forms.DockStyle DockMode
		{
			get { return base.Dock; }
			// Assignments are dropped, so the page keeps the Fill docking set in the constructor.
			set { }
		}

		public							WizardPage()
		{
			base.Dock = System.Windows.Forms.DockStyle.Fill;
			// Options starts empty, not null.
			options = new string[0];
		}

		/// <summary>
		/// Returns the result of Focus. With no tab-stop child control, the page itself takes focus.
		/// </summary>
		public bool						FocusFirstControl()
		{
			Control				top_tab = null;

			// Only direct children are scanned; with TabIndex values 3, 1, 1 the first control
			// with 1 wins, because the test is strictly less.
			foreach (Control c in Controls)
				if (c.TabStop && (top_tab == null || c.TabIndex < top_tab.TabIndex))
					top_tab = c;

			if (top_tab != null)
				return top_tab.Focus();

			return Focus();
		}

		private void					OnChanged(System.EventArgs e)
		{
			// With no subscribers the event field is null.
			if (Changed != null)
				Changed(this, e);
		}
	}
}
