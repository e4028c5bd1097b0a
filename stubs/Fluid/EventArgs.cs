// Stand-in replacement for the Fluid touch-UI library, written from its callers.
// Event argument classes, delegates' payloads and enums of Fluid.Controls.
namespace Fluid.Controls
{
    using System;
    using System.Drawing;

    public enum ShowTransition { FromBottom, Slide, Fade, HardSet, MoveLeft, MoveRight, SlideBottom, SlideLeft, SlideOff, SlideTop }

    public enum Transition { SlideLeft, SlideInFromBottom, ShiftRight }

    public enum ButtonShape { Flat, Ellipse, None, Pill, Circle }

    public enum Gesture { RightSweep, FlickLeft, Hold3, LeftSweep, FlickRight }

    /// <summary>Implemented by panels that take commands from their buttons.</summary>
    public interface ICommandContainer { }

    public class FluidPaintEventArgs : EventArgs
    {
        public FluidPaintEventArgs(Graphics graphics, Rectangle controlBounds)
        {
            Graphics = graphics;
            ControlBounds = controlBounds;
        }

        public Graphics Graphics { get; private set; }

        /// <summary>The control's Bounds, in the coordinates of the Graphics.</summary>
        public Rectangle ControlBounds { get; internal set; }
    }

    public class ListBoxItemEventArgs : EventArgs
    {
        public ListBoxItemEventArgs(object item, int itemIndex) { Item = item; ItemIndex = itemIndex; }

        public object Item { get; private set; }

        public int ItemIndex { get; private set; }
    }

    public class TemplateEventArgs : EventArgs { }

    public class GestureEventArgs : EventArgs
    {
        public GestureEventArgs(Gesture gesture) { Gesture = gesture; }

        public Gesture Gesture { get; private set; }

        public bool Handled { get; set; }
    }

    public class PointEventArgs : EventArgs
    {
        public PointEventArgs(int x, int y) { X = x; Y = y; }

        /// <summary>Control-local coordinates of the tap.</summary>
        public int X { get; private set; }

        internal int Y { get; private set; }
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string command) { Command = command; }

        public string Command { get; private set; }
    }

    public class ChangedEventArgs<T> : EventArgs
    {
        public ChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }
}
