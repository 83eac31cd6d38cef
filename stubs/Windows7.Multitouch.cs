// Stand-in for the Windows7.Multitouch touch-device library, which is not served for this
// platform. It holds only the members the program calls. No touch device reports to it, so a
// handler made by the factory never raises its events and the canvas works by mouse alone.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Windows7.Multitouch
{
    public class TouchEventArgs : EventArgs
    {
        public int Id { get; private set; }
        public Point Location { get; private set; }

        public TouchEventArgs(int aId, Point aLocation)
        {
            Id = aId;
            Location = aLocation;
        }
    }

    /// <summary>
    /// Touch events of one control; nothing raises them, since no device is attached.
    /// </summary>
    public class TouchHandler
    {
        public event EventHandler<TouchEventArgs> TouchDown;
        public event EventHandler<TouchEventArgs> TouchUp;
        public event EventHandler<TouchEventArgs> TouchMove;
    }
}

namespace Windows7.Multitouch.WinForms
{
    public static class Factory
    {
        public static T CreateHandler<T>(Control aControl) where T : Windows7.Multitouch.TouchHandler, new()
        {
            return new T();
        }
    }
}

namespace Windows7.Multitouch.Manipulation
{
    [Flags]
    public enum ProcessorManipulations
    {
        None = 0,
        TranslateX = 1,
        TranslateY = 2,
        Scale = 4,
        Rotate = 8,
    }

    public class ManipulationDeltaEventArgs : EventArgs
    {
        public PointF Location { get; set; }
        public float ExpansionDelta { get; set; }
        public float CumulativeExpansion { get; set; }
        public float ScaleDelta { get; set; }
    }

    public class ManipulationCompletedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Turns touch contacts into manipulation events. Only the touch handler feeds it, and that
    /// handler never fires, so it raises nothing here.
    /// </summary>
    public class ManipulationProcessor
    {
        public event EventHandler<ManipulationDeltaEventArgs> ManipulationDelta;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        public float PivotRadius { get; set; }

        public ProcessorManipulations SupportedManipulations { get; private set; }

        public ManipulationProcessor(ProcessorManipulations aManipulations)
        {
            SupportedManipulations = aManipulations;
        }

        public void ProcessDown(uint aId, PointF aLocation) { }
        public void ProcessUp(uint aId, PointF aLocation) { }
        public void ProcessMove(uint aId, PointF aLocation) { }
    }
}
