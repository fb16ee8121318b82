/*
 * Hooks the window procedure of native windows to react to their messages. VisibilityWindow
 * watches one message and uses its WParam to start or stop a side behavior, then passes the
 * message on. ComboBoxWindow subclasses a watched control's handle when it is built. It can move
 * onto the combo, edit or list part that a message's WParam names, and it logs the control's
 * caption through its notifier. TimedEntry records a list item with its index, text and creation
 * time.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NativeInterop;

namespace App.Items
{
    internal partial class VisibilityWindow : NativeWindow, IWin32Window
    {
        private ComboBoxWindow                comboWindow;
        private TimedEntry                          entry;
        private Control                   watchingControl;
        private ComboNotifier                    notifier;
        public  new IntPtr                            Handle
        {   get { return base.Handle; }
        }
        private VisibilityWindow ()
        {
        }

        protected override void WndProc (ref Message m)
        {
            bool shown;
            switch (m.Msg)
            {
                // A nonzero WParam starts the side behavior and zero stops it; in both cases the
                // message still reaches base.WndProc afterward.
                case 0x018:
                {   shown =  m.WParam != IntPtr.Zero;
                    if (shown)
                    {   StartSideBehavior ();
                        break;
                    }
                    StopSideBehavior ();
                    break;
                }
            }
            base.WndProc (ref m);
        }
    }

    internal class ComboBoxWindow : NativeWindow, IWin32Window
    {
        private VisibilityWindow               eventDetectObject;
        private Control                         watchingControl;
        private ComboNotifier                           notifier;
        public  new IntPtr                                 Handle
        {   get { return base.Handle; }
        }
        public ComboBoxWindow (ComboNotifier              notifier, 
                               Control                   watching, 
                               VisibilityWindow       eventDetect)
        {
            this.watchingControl =  watching;
            this.notifier        =  notifier;
            this.eventDetectObject   =  eventDetect;
            // Creates the control when it is not yet created, so that it has a native handle to
            // subclass.
            if (!Equals (watching.Created, true))
            {   watching.CreateControl (); }
            base.AssignHandle (watching.Handle);
        }

        private void StartSideBehavior (bool start)
        {
            // Skipped unless the notifier keeps a caption log.
            if (!notifier.HaveCaptionLog)
            {   return; }
            notifier.LogCaption (start, watchingControl.Text);
        }

        /// <summary>
        /// Returns false only after moving the subclass onto the combo, edit or list part whose
        /// handle equals WParam. Returns true when the control is not a ComboBox, when
        /// GetComboBoxInfo fails, or when no part matches.
        /// </summary>
        private bool Initializing (Message message)
        {
            if (!(watchingControl is ComboBox)) 
                return true;
          
            Win32Types.ComboBoxInfo cbi =  default (Win32Types.ComboBoxInfo);
            cbi.Size =  (uint) Marshal.SizeOf (typeof (Win32Types.ComboBoxInfo));

            if (!User32Api.GetComboBoxInfo (watchingControl.Handle, ref cbi))
                return true;

            if (message.WParam == cbi.EditHandle)
            {
                // ReleaseHandle comes first because a NativeWindow holds one handle at a time.
                base.ReleaseHandle();
                base.AssignHandle (message.WParam);
                return false;
            }
            else if (message.WParam == cbi.ComboHandle)
            {
                base.ReleaseHandle ();
                base.AssignHandle (message.WParam);
                return false;
            }
            else if (message.WParam == cbi.ListHandle)
            {
                base.ReleaseHandle ();
                base.AssignHandle (message.WParam);
                return false;
            }
            return true;
        }

        /// <summary>
        /// For 0x00050003 this returns 5.
        /// </summary>
        private int HiWord (IntPtr ptr)
        {
            int val =  ptr.ToInt32();
            return (val >> 16) & 0xFFFF; // 上位16ビット出力
        }

        /// <summary>
        /// For 0x00050003 this returns 3.
        /// </summary>
        private int LoWord (IntPtr ptr)
        {
            int val =  ptr.ToInt32();
            return val & 0xFFFF;         // 下位16ビット出力
        }
    }

    public struct TimedEntry
    {
        internal DateTime    Timestamp;
        private  string           text;
        private  ListItem         item;
        private  int             index;

        public TimedEntry (ListItem item, int index, string text)
        {
            this.item      =  item;
            this.index     =  index;
            this.text      =  text;
            this.Timestamp =  DateTime.Now;
        }
    }
}
