using System;
using System.ComponentModel;
using System.Windows.Forms;

using App.Binding;

namespace LayoutPanels
{
	internal partial class SplitPanel : Panel, ControlWatcher.ISplitPanel
	{
		/// <summary>
		/// Holds PanelChanged handlers, using the same field pattern as LayoutChanged.
		/// </summary>
		private EventHandler panelChanged;

		private EventHandler layoutChanged;
		public event EventHandler LayoutChanged
		{
			add
			{
				// The same lock-free swap used by the other events: retry until CompareExchange
				// sees the value that was read.
				EventHandler current = this.layoutChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Combine(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.layoutChanged, combined, original);
				}
				while (current != original);
			}
			remove
			{
				EventHandler current = this.layoutChanged;
				EventHandler original;
				do
				{
					original = current;
					EventHandler combined = (EventHandler)Delegate.Remove(original, value);
					current = System.Threading.Interlocked.CompareExchange(ref this.layoutChanged, combined, original);
				}
				while (current != original);
			}
		}
		protected virtual void OnLayoutChanged(EventArgs e)
		{
			if (this.layoutChanged == null) return;
			this.layoutChanged(this, e);
		}

		private Control dockControl;
		private Control fillControl;
		public Control FillControl
		{
			get { return this.fillControl; }
			set
			{
				// Assigning the same control again does nothing, so the layout is not rebuilt.
				if (this.fillControl == value) return;
				if (this.fillControl != null) this.fillControl.DockChanged -= this.FillControl_DockChanged;
				this.fillControl = value;
				if (this.fillControl != null) this.fillControl.DockChanged += this.FillControl_DockChanged;
				this.RebuildLayout();
			}
		}
		private Splitter splitter;
		private DockStyle dock;
		private bool collapsedOnce;
		private bool collapsible;
		[Browsable(false)][DefaultValue(true)]
		public bool Collapsible
		{
			get { return this.collapsible; }
			set
			{
				if (this.collapsible == value) return;

				// collapsedOnce is only ever set to true here and in the constructor.
				if (value == false && !this.collapsedOnce)
				{
					this.collapsedOnce = true;
				}
				this.collapsible = value;

				this.UpdatePanelSize();
				this.OnLayoutChanged(EventArgs.Empty);
			}
		}
		private int panelSize;
		[DefaultValue(100)]
		public int PanelSize
		{
			get { return this.panelSize; }
			set
			{
				this.panelSize = value;
				this.UpdatePanelSize();
			}
		}
		private int splitterSize;
		[DefaultValue(6)]
		public int SplitterSize
		{
			get { return this.splitterSize; }
			set
			{
				// Values below 1 are ignored and the previous size stays.
				if (value < 1) return;
				this.splitterSize = value;
				this.splitter.Size = new System.Drawing.Size(this.splitterSize, this.splitterSize);
			}
		}
		[DefaultValue(25)]
		public int MinPanelSize
		{
			get { return this.splitter.MinSize; }
			set { this.splitter.MinSize = value; }
		}

		public SplitPanel() : base()
		{
			this.splitter = new Splitter();

			this.splitter.MinSize = 25;

			this.splitterSize = 6;
			this.dock = DockStyle.Top;

			this.collapsedOnce = true;
			this.collapsible = true;

			this.panelSize = 100;

			this.splitter.SplitterMoved += this.Splitter_SplitterMoved;
		}

		#region Private

		public void RebuildLayout()
		{
			// The panel is emptied first, so with a missing control, or the same control in both
			// roles, it stays empty.
			this.Controls.Clear();

			if (this.dockControl == null || this.fillControl == null) return;
			if (this.dockControl == this.fillControl) return;

			this.SuspendLayout();
			this.dockControl.Dock = this.dock;
			this.splitter.Dock = this.dock;
			this.splitter.Size = new System.Drawing.Size(this.splitterSize, this.splitterSize);
			this.fillControl.Dock = DockStyle.Fill;

			// Children stay hidden while they are being docked and ordered; UpdatePanelSize
			// decides what becomes visible.
			this.dockControl.Visible = false;
			this.splitter.Visible = false;
			this.fillControl.Visible = false;
			this.Controls.AddRange(new Control[] { this.fillControl, this.splitter, this.dockControl });
			// WinForms docks the highest child index first. Putting the docked control above the
			// splitter and the fill control below it makes them lay out as docked control,
			// splitter, then fill.
			this.Controls.SetChildIndex(this.dockControl, this.Controls.GetChildIndex(this.splitter) + 1);
			this.Controls.SetChildIndex(this.fillControl, this.Controls.GetChildIndex(this.splitter) - 1);

			this.UpdatePanelSize();
			this.ResumeLayout();
		}

		private void FillControl_DockChanged(object sender, EventArgs e)
		{
			// Forces the fill control back to Fill whenever someone changes its Dock.
			this.fillControl.Dock = DockStyle.Fill;
		}

		#endregion
	}
}
