/*
 * Lays out two controls in one panel: one docked to a chosen side with a Splitter beside it, and
 * one filling the rest. Changing either control or the side clears and rebuilds the child controls
 * in RebuildLayout, which ends in UpdatePanelSize; that method applies the stored size and the
 * shown or hidden state. A splitter drag writes the new size back into panelSize, and Attach and
 * Detach read and write size and visibility through a SettingsBinder. LayoutChanged is raised on
 * drags and on changes to SubPanelVisible and Collapsible.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using App.Binding;

namespace LayoutPanels
{
	internal partial class SplitPanel : Panel, ControlWatcher.ISplitPanel
	{
		private EventHandler panelChanged;

		private EventHandler layoutChanged;
		/// <summary>
		/// Subscriptions are added and removed with a compare-and-swap retry loop, so concurrent
		/// changes do not drop one another.
		/// </summary>
		public event EventHandler LayoutChanged
		{
			add
			{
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

		/// <summary>
		/// Raised when the docked control is replaced.
		/// </summary>
		public event EventHandler PanelChanged
		{
			add { this.panelChanged += value; }
			remove { this.panelChanged -= value; }
		}

		/// <summary>
		/// Raised when the docked control is shown or hidden.
		/// </summary>
		public event EventHandler SubPanelVisibleChanged;

		private Control dockControl;
		/// <summary>
		/// The control docked at one side (PanelDock), beside the splitter.
		/// </summary>
		public Control DockControl
		{
			get { return this.dockControl; }
			set
			{
				// Assigning the same control again does nothing; otherwise the layout is rebuilt
				// before PanelChanged is raised, so handlers see the new arrangement.
				if (this.dockControl == value) return;
				this.dockControl = value;
				this.RebuildLayout();
				if (this.panelChanged != null) this.panelChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The side the docked control is at.
		/// </summary>
		[DefaultValue(DockStyle.Top)]
		public DockStyle PanelDock
		{
			get { return this.dock; }
			set
			{
				// A new side needs a rebuild because both the docked control and the splitter take
				// this DockStyle.
				if (this.dock == value) return;
				this.dock = value;
				this.RebuildLayout();
			}
		}

		private bool subPanelVisible = true;
		/// <summary>
		/// Whether the docked control and the splitter are shown. Setting the same value again
		/// raises nothing.
		/// </summary>
		[DefaultValue(true)]
		public bool SubPanelVisible
		{
			get { return this.subPanelVisible; }
			set
			{
				if (this.subPanelVisible == value) return;
				this.subPanelVisible = value;
				// Visibility is applied before SubPanelVisibleChanged and LayoutChanged are
				// raised.
				this.UpdatePanelSize();
				if (this.SubPanelVisibleChanged != null) this.SubPanelVisibleChanged(this, EventArgs.Empty);
				this.OnLayoutChanged(EventArgs.Empty);
			}
		}

		private Control fillControl;
		public Control FillControl
		{
			get { return this.fillControl; }
			set
			{
				if (this.fillControl == value) return;
				// The DockChanged handler moves from the old control to the new one, so only the
				// current fill control is held at Fill.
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

				if (value == false && !this.collapsedOnce)
				{
					this.collapsedOnce = true;
				}
				this.collapsible = value;

				// Turning Collapsible off shows the docked control even when SubPanelVisible is
				// false.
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
				// No equality check and no LayoutChanged; the value is stored even before the
				// layout exists and is applied when RebuildLayout runs.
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
				// Values below 1 are ignored. Both width and height are set, so the same value
				// serves a vertical or a horizontal splitter.
				if (value < 1) return;
				this.splitterSize = value;
				this.splitter.Size = new System.Drawing.Size(this.splitterSize, this.splitterSize);
			}
		}
		[DefaultValue(25)]
		public int MinPanelSize
		{
			// Forwarded to the splitter's MinSize, the limit on how small a drag can make the
			// docked control.
			get { return this.splitter.MinSize; }
			set { this.splitter.MinSize = value; }
		}

		public SplitPanel() : base()
		{
			// The defaults set here match the DefaultValue attributes; splitterSize reaches the
			// splitter only when RebuildLayout or the SplitterSize setter runs.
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
			// Children are cleared first, so with a missing control, or the same control in both
			// roles, the panel is left empty.
			this.Controls.Clear();

			if (this.dockControl == null || this.fillControl == null) return;
			if (this.dockControl == this.fillControl) return;

			this.SuspendLayout();
			this.dockControl.Dock = this.dock;
			this.splitter.Dock = this.dock;
			this.splitter.Size = new System.Drawing.Size(this.splitterSize, this.splitterSize);
			this.fillControl.Dock = DockStyle.Fill;

			// All three start hidden; UpdatePanelSize at the end decides which are shown.
			this.dockControl.Visible = false;
			this.splitter.Visible = false;
			this.fillControl.Visible = false;
			this.Controls.AddRange(new Control[] { this.fillControl, this.splitter, this.dockControl });
			// Windows Forms docks children from the highest index down, so the docked control
			// takes its edge first, the splitter lies against it and the fill control gets the
			// remaining area. Example: AddRange gives fill 0, splitter 1, docked 2; the docked
			// control goes to 1 + 1 = 2 and the fill control to 1 - 1 = 0.
			this.Controls.SetChildIndex(this.dockControl, this.Controls.GetChildIndex(this.splitter) + 1);
			this.Controls.SetChildIndex(this.fillControl, this.Controls.GetChildIndex(this.splitter) - 1);

			this.UpdatePanelSize();
			this.ResumeLayout();
		}

		/// <summary>
		/// Shows or hides the docked control and the splitter, and gives the docked control its
		/// size. A panel that is not collapsible always shows the docked control.
		/// </summary>
		private void UpdatePanelSize()
		{
			// Until RebuildLayout has added the docked control there is nothing to size.
			if (this.dockControl == null || this.fillControl == null || !this.Controls.Contains(this.dockControl)) return;

			// Example: SubPanelVisible false with Collapsible true hides the docked control and
			// the splitter; with Collapsible false both stay shown.
			bool visible = this.subPanelVisible || !this.collapsible;
			// Left and right docking make panelSize a width; any other side makes it a height.
			if (this.dock == DockStyle.Left || this.dock == DockStyle.Right)
			{
				this.dockControl.Width = this.panelSize;
			}
			else
			{
				this.dockControl.Height = this.panelSize;
			}
			this.dockControl.Visible = visible;
			this.splitter.Visible = visible;
			this.fillControl.Visible = true;
		}

		/// <summary>
		/// Keeps the size the user dragged the splitter to.
		/// </summary>
		private void Splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			if (this.dockControl == null) return;
			// The size is read back from the docked control after the drag, so later rebuilds and
			// Detach keep it.
			this.panelSize = (this.dock == DockStyle.Left || this.dock == DockStyle.Right) ? this.dockControl.Width : this.dockControl.Height;
			this.OnLayoutChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Reads the panel size and visibility from the window settings (keys start with the
		/// panel's name).
		/// </summary>
		public void Attach(SettingsBinder settings)
		{
			// The current values serve as defaults for missing keys, and the assignments go
			// through the property setters, so the layout is updated and events are raised on
			// change. Panels sharing one binder need distinct Names, since the keys are built from
			// Name.
			this.PanelSize = settings.ReadValueS<int>(this.Name + "_PanelSize", this.panelSize);
			this.SubPanelVisible = settings.ReadValueS<bool>(this.Name + "_SubPanelVisible", this.subPanelVisible);
		}

		/// <summary>
		/// Writes the panel size and visibility to the window settings.
		/// </summary>
		public void Detach(SettingsBinder settings)
		{
			// The keys match the ones Attach reads.
			settings.WriteValueS<object>(this.Name + "_PanelSize", this.panelSize, null);
			settings.WriteValueS<object>(this.Name + "_SubPanelVisible", this.subPanelVisible, null);
		}

		private void FillControl_DockChanged(object sender, EventArgs e)
		{
			// Whatever dock the fill control is given, it is set back to Fill.
			this.fillControl.Dock = DockStyle.Fill;
		}

		#endregion
	}
}
