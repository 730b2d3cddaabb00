/*
 * Disposable contract tying a control to its blinky, tip behaviour, icon, severity and header
 * text, with methods to show or hide the tip and get the icon area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    public interface IControlInfo : IDisposable
    {
        void DisplayTip();
        void HideTip();
        Control Control { get; }
        CusBlinky Blinky { get; }
        BlinkyTipBehavior TipBehavior { get; }
        Image Icon { get; }
        Severity Severity { get; }
        string HeaderText { get; }
        Rectangle GetIconAreaRect();
        bool IsVisible { get; }
    }
}
