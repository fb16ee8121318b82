using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace App.Binding {
internal partial class ControlWatcher {
    /// <summary>
    /// Targets start empty; name is the key this watcher uses with the binder.
    /// </summary>
    public ControlWatcher(SettingsBinder settingsBinder, string name) {
        binder = settingsBinder;
        key = name;
        targets = new List<IWatchTarget>();
    }

    private EventHandler handler;

    private SettingsBinder binder;

    private string key;

    private List<IWatchTarget> targets;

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
    }

    private partial class SplitterTarget : IWatchTarget {
        public readonly Splitter splitter;

        public SplitterTarget(Splitter s2) {
            splitter = s2;
        }

        public bool Matches(object obj) {
            return object.ReferenceEquals(splitter, obj);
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
    }

    private class WatcherTarget : IWatchTarget {
        public readonly ISplitPanel candidate;

        public WatcherTarget(ISplitPanel panel) {
            candidate = panel;
        }

        public bool Matches(object obj) {
            return object.ReferenceEquals(candidate, obj);
        }

        /// <summary>
        /// Attach and Detach are passed straight through to the split panel with the same binder.
        /// </summary>
        public void Attach(SettingsBinder settings) {
            candidate.__n36a9e7f1c95b82ffb99743e0(settings);
        }

        public void Detach(SettingsBinder settings) {
            candidate.__n32ebb1abcc1c601ceb9c4e3c(settings);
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
