/*
 * Bridges Android's display listener to a single C# delegate. Each of the three display callbacks
 * packs its display id, together with the kind of event (Added, Changed or Removed), into a
 * DisplayChangedEventArgs. It then invokes DisplayChanged when a handler is set, so one handler
 * can filter by event and display.
 */
using Android.Hardware.Display;
using Java.Lang;
using System;

namespace Garmero.Droid.Views.CameraX.Implementations
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets an instance be registered with Android's DisplayManager.
    /// </summary>
    class DisplayListenerImpl : Java.Lang.Object, DisplayManager.IDisplayListener
    {
        public delegate void DisplayChangedEventHandler(object sender, DisplayChangedEventArgs e);
        public DisplayChangedEventHandler DisplayChanged;

        public void OnDisplayAdded(int displayId)
        {
            DisplayChanged?.Invoke(this, new DisplayChangedEventArgs(DisplayChangedEvent.Added, displayId));
        }

        public void OnDisplayChanged(int displayId)
        {
            DisplayChanged?.Invoke(this, new DisplayChangedEventArgs(DisplayChangedEvent.Changed, displayId));
        }

        public void OnDisplayRemoved(int displayId)
        {
            DisplayChanged?.Invoke(this, new DisplayChangedEventArgs(DisplayChangedEvent.Removed, displayId));
        }
    }

    class DisplayChangedEventArgs : EventArgs
    {
        public DisplayChangedEvent Event { get; private set; }
        public int DisplayId { get; private set; }

        public DisplayChangedEventArgs(DisplayChangedEvent @event, int displayId)
        {
            Event = @event;
            DisplayId = displayId;
        }
    }
}
