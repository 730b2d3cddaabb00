// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;

namespace DevExpress.XtraCharts
{
    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);

    /// <summary>
    /// The pointer has come onto another element: over a point, Object is its series and
    /// AdditionalObject the point; elsewhere in the chart Object is the diagram; off the chart both are null.
    /// </summary>
    public class HotTrackEventArgs : EventArgs
    {
        internal HotTrackEventArgs(object obj, object additionalObject)
        {
            Object = obj;
            AdditionalObject = additionalObject;
        }

        public object Object { get; }

        public object AdditionalObject { get; }
    }
}
