using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace App.Binding {
internal partial class ControlWatcher {
    /// <summary>
    /// Targets start empty; name is the section this watcher uses with the binder.
    /// </summary>
    public ControlWatcher(SettingsBinder settingsBinder, string name) {
        binder = settingsBinder;
        section = name;
        targets = new List<IWatchTarget>();
        handler = new EventHandler(Owner_Closed);
    }

    private EventHandler handler;

    private SettingsBinder binder;

    private string section;

    private List<IWatchTarget> targets;

    /// <summary>
    /// A control that keeps its own layout in the binder: Attach restores it, Detach stores it.
    /// </summary>
    public interface ISplitPanel {
        void Attach(SettingsBinder settings);
        void Detach(SettingsBinder settings);
    }

    /// <summary>
    /// Restores the layout of a form, splitter, list view or split panel from the binder and
    /// watches it; its Name is its key. An attached form saves every watched layout when it
    /// closes.
    /// </summary>
    public void Add(object control) {
        int count = targets.Count;
        if (control is Form) {
            targets.Add(new FormTarget((Form)control));
            // Closing, since Mono raises no Closed when the program ends through Application.Exit.
            ((Form)control).Closing += new System.ComponentModel.CancelEventHandler(handler);
        } else if (control is Splitter) {
            targets.Add(new SplitterTarget((Splitter)control));
        } else if (control is ListView) {
            targets.Add(new ListViewTarget((ListView)control));
        } else {
            AddSplitPanel(control);
        }
        if (targets.Count == count) {
            return;
        }
        binder.Section = section;
        targets[count].Attach(binder);
    }

    private void Owner_Closed(object sender, EventArgs e) {
        Save();
    }

    /// <summary>
    /// Stores the layout of every watched control.
    /// </summary>
    public void Save() {
        binder.Section = section;
        foreach (IWatchTarget target in targets) {
            target.Detach(binder);
        }
    }

    /// <summary>
    /// Matches uses reference identity, so each target stands for one specific control instance and
    /// never for an equal-looking one.
    /// </summary>
    private interface IWatchTarget {
        bool Matches(object obj);
        void Attach(SettingsBinder settings);
        void Detach(SettingsBinder settings);
    }

    private partial class FormTarget : IWatchTarget {
        public readonly Form form;

        public FormTarget(Form f) {
            form = f;
        }

        public bool Matches(object obj) {
            return object.ReferenceEquals(form, obj);
        }

        /// <summary>
        /// The normal bounds and the window state; a form closed while maximized keeps its
        /// normal bounds.
        /// </summary>
        public void Attach(SettingsBinder settings) {
            Rectangle bounds = form.Bounds;
            bounds.X = settings.ReadValueS<int>(form.Name + "_X", bounds.X);
            bounds.Y = settings.ReadValueS<int>(form.Name + "_Y", bounds.Y);
            bounds.Width = settings.ReadValueS<int>(form.Name + "_Width", bounds.Width);
            bounds.Height = settings.ReadValueS<int>(form.Name + "_Height", bounds.Height);
            if (bounds != form.Bounds) {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
            }
            form.WindowState = (FormWindowState)settings.ReadValueS<int>(form.Name + "_State", (int)form.WindowState);
        }

        public void Detach(SettingsBinder settings) {
            Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            settings.WriteValueS<object>(form.Name + "_X", bounds.X, null);
            settings.WriteValueS<object>(form.Name + "_Y", bounds.Y, null);
            settings.WriteValueS<object>(form.Name + "_Width", bounds.Width, null);
            settings.WriteValueS<object>(form.Name + "_Height", bounds.Height, null);
            // A minimized form opens again in its normal state.
            settings.WriteValueS<object>(form.Name + "_State", (int)(form.WindowState == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal), null);
        }
    }

    private partial class SplitterTarget : IWatchTarget {
        public readonly Splitter splitter;

        public SplitterTarget(Splitter s) {
            splitter = s;
        }

        public bool Matches(object obj) {
            return object.ReferenceEquals(splitter, obj);
        }

        public void Attach(SettingsBinder settings) {
            splitter.SplitPosition = settings.ReadValueS<int>(splitter.Name, splitter.SplitPosition);
        }

        public void Detach(SettingsBinder settings) {
            settings.WriteValueS<object>(splitter.Name, splitter.SplitPosition, null);
        }
    }

    private partial class ListViewTarget : IWatchTarget {
        public readonly ListView listView;

        public ListViewTarget(ListView lv) {
            listView = lv;
        }

        public bool Matches(object obj) {
            return object.ReferenceEquals(listView, obj);
        }

        /// <summary>
        /// Goes through the list view handlers that the binder has registered.
        /// </summary>
        public void Attach(SettingsBinder settings) {
            settings.ReadValueS<ListView>(listView.Name, listView);
        }

        public void Detach(SettingsBinder settings) {
            settings.WriteValueS<object>(listView.Name, listView, null);
        }
    }

    private class WatcherTarget : IWatchTarget {
        public readonly ISplitPanel panel;

        public WatcherTarget(ISplitPanel panel) {
            this.panel = panel;
        }

        public bool Matches(object obj) {
            return object.ReferenceEquals(panel, obj);
        }

        /// <summary>
        /// Attach and Detach are passed straight through to the split panel with the same binder.
        /// </summary>
        public void Attach(SettingsBinder settings) {
            panel.Attach(settings);
        }

        public void Detach(SettingsBinder settings) {
            panel.Detach(settings);
        }
    }

    /// <summary>
    /// Objects that are not ISplitPanel are ignored silently; no target is added for them.
    /// </summary>
    private void AddSplitPanel(object obj) {
        if (obj is ISplitPanel) {
            targets.Add(new WatcherTarget((ISplitPanel)obj));
        }
    }
}
}
