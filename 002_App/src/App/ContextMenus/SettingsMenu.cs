/*
 * A dropdown of a settings dialog entry and three toggles that report changes through four events.
 * The settings entry raises SettingsChanged after its dialog. The attribute and auto-change
 * toggles flip their check, write it to AppContext.Settings and save before they notify. The log
 * toggle only flips its check. The four event accessors share one compare-and-swap pattern for
 * subscribing and unsubscribing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using App.Config;
using App.Dialogs2;
using App.Resources;

namespace App.ContextMenus
{
	/// <summary>
	/// File-menu options. Attribute and auto-change views are stored in site config, while the log
	/// flag is held only in the menu item.
	/// </summary>
	public class SettingsMenu : ToolStripMenuItem
	{
		/// <summary>
		/// Backing delegate for SettingsChanged; it is null when nobody subscribes, and the
		/// accessors replace it as a whole rather than changing it.
		/// </summary>
		private EventHandler settingsChanged;
		public event EventHandler SettingsChanged
		{
			add
			{
				// Each event uses the same retry loop, so subscribing from different threads never
				// loses a handler.
				EventHandler current = this.settingsChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Combine(original, value);
					// CompareExchange stores combined only if the field still holds original, and
					// it returns what the field held; a different value means another thread
					// changed the field, so the loop retries from that value.
					current = System.Threading.Interlocked.CompareExchange(ref this.settingsChanged, combined, original);
				}
				while (current != original);
			}
			remove
			{
				EventHandler current = this.settingsChanged;
				EventHandler original;
				do
				{
					original = current;
					// Removing a handler that is not subscribed returns the list unchanged, so the
					// swap then stores the same value.
					EventHandler combined = (EventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.settingsChanged, combined, original);
				}
				while (current != original);
			}
		}
		/// <summary>
		/// Invokes every handler with this menu as sender; with no subscribers it does nothing.
		/// </summary>
		private void OnSettingsChanged(EventArgs e)
		{
			if (this.settingsChanged != null) this.settingsChanged(this, e);
		}

		/// <summary>
		/// Backing delegate for LogChanged, updated by the same loop as SettingsChanged.
		/// </summary>
		private EventHandler logChanged;
		public event EventHandler LogChanged
		{
			add
			{
				EventHandler current = this.logChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.logChanged, combined, original);
				}
				while (current != original);
			}
			remove
			{
				EventHandler current = this.logChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.logChanged, combined, original);
				}
				while (current != original);
			}
		}
		private void OnLogChanged(EventArgs e)
		{
			if (this.logChanged != null) this.logChanged(this, e);
		}

		private EventHandler attributeViewChanged;
		public event EventHandler AttributeViewChanged
		{
			add
			{
				EventHandler current = this.attributeViewChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.attributeViewChanged, combined, original);
				}
				while (current != original);
			}
			remove
			{
				EventHandler current = this.attributeViewChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.attributeViewChanged, combined, original);
				}
				while (current != original);
			}
		}
		private void OnAttributeViewChanged(EventArgs e)
		{
			if (this.attributeViewChanged != null) this.attributeViewChanged(this, e);
		}

		private EventHandler autoChangeViewChanged;
		public event EventHandler AutoChangeViewChanged
		{
			add
			{
				EventHandler current = this.autoChangeViewChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.autoChangeViewChanged, combined, original);
				}
				while (current != original);
			}
			remove
			{
				EventHandler current = this.autoChangeViewChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.autoChangeViewChanged, combined, original);
				}
				while (current != original);
			}
		}
		private void OnAutoChangeViewChanged(EventArgs e)
		{
			if (this.autoChangeViewChanged != null) this.autoChangeViewChanged(this, e);
		}

		private ToolStripMenuItem settingsItem;
		private IconMenuItem logItem;
		private IconMenuItem attributeItem;
		private IconMenuItem autoChangeItem;
		/// <summary>
		/// Builds a new array on every read, in log, attribute, auto-change order; Browsable(false)
		/// keeps it out of the designer's property grid.
		/// </summary>
		[Browsable(false)]
		public ToolStripButton[] OptionButtons { get { return new ToolStripButton[] { this.logItem.Button, this.attributeItem.Button, this.autoChangeItem.Button }; } }

		/// <summary>
		/// Reads and writes only the log item's check; this setter neither calls OnLogChanged nor
		/// writes to AppContext.Settings.
		/// </summary>
		[Browsable(true)]
		public bool LogEnabled
		{
			get { return this.logItem.IsChecked; }
			set { this.logItem.IsChecked = value; }
		}

		public SettingsMenu() : base()
		{
			this.Init();

			// The check marks are set from saved config after Init creates the items, so they
			// match the settings in effect.
			this.attributeItem.IsChecked = Config.AppContext.Settings.ShowPermissionNumber;
			// Only these two items take saved state; the log item starts in whatever state
			// IconMenuItem gives it.
			this.autoChangeItem.IsChecked = Config.AppContext.Settings.ForwardStatusColumn;
		}

		#region Private

		/// <summary>
		/// Creates the four items, wires their clicks and adds them to the dropdown; the order
		/// given to AddRange is the order shown.
		/// </summary>
		private void Init()
		{
			#region Create

			// A plain ToolStripMenuItem, while the three toggles are IconMenuItem with an icon
			// from ImageLists.MenuIcon.
			this.settingsItem = new ToolStripMenuItem("設定(&S)");
			this.settingsItem.Click += this.SettingsItemClicked;

			this.logItem = new IconMenuItem("通信ログ(&L)", ImageLists.MenuIcon.TransferLog);
			this.logItem.Click += this.LogItemClicked;

			this.attributeItem = new IconMenuItem("属性表示変更(&P)", ImageLists.MenuIcon.Attributes);
			this.attributeItem.Click += this.AttributeItemClicked;

			this.autoChangeItem = new IconMenuItem("転送時の自動変更内容を表示(&A)", ImageLists.MenuIcon.Icon18);
			this.autoChangeItem.Click += this.AutoChangeItemClicked;

			#endregion

			this.DropDownItems.AddRange(new ToolStripItem[] { this.settingsItem, this.logItem, this.attributeItem, this.autoChangeItem });
		}

		#region Event

		private void SettingsItemClicked(object sender, EventArgs e)
		{
			// The using block disposes the dialog before any listener runs, on every path
			// including Cancel.
			using (ViewOptionsPage dlg = new ViewOptionsPage())
			{
				DialogResult r = dlg.ShowDialog();
				// Listeners are told only when the dialog returns OK.
				if (r != DialogResult.OK) return;
			}

			// Nothing from the dialog is passed along; listeners receive only EventArgs.Empty.
			this.OnSettingsChanged(EventArgs.Empty);
		}

		private void LogItemClicked(object sender, EventArgs e)
		{
			// There is no config write or Save here, unlike the other two toggles, so LogChanged
			// listeners must read LogEnabled.
			this.logItem.IsChecked = !this.logItem.IsChecked;
			this.OnLogChanged(EventArgs.Empty);
		}

		private void AttributeItemClicked(object sender, EventArgs e)
		{
			this.attributeItem.IsChecked = !this.attributeItem.IsChecked;
			// The new check state is written to config and saved before listeners run, so they
			// read the stored value.
			Config.AppContext.Settings.ShowPermissionNumber = this.attributeItem.IsChecked;
			// Save runs on every click, so each toggle is written at once.
			Config.AppContext.Settings.Save();
			this.OnAttributeViewChanged(EventArgs.Empty);
		}

		private void AutoChangeItemClicked(object sender, EventArgs e)
		{
			// Same order as the attribute toggle: flip, store in ForwardStatusColumn, save, then
			// notify.
			this.autoChangeItem.IsChecked = !this.autoChangeItem.IsChecked;
			Config.AppContext.Settings.ForwardStatusColumn = this.autoChangeItem.IsChecked;
			Config.AppContext.Settings.Save();
			this.OnAutoChangeViewChanged(EventArgs.Empty);
		}

		#endregion

		#endregion
	}
}
