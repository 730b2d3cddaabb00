/*
 * An empty Control subclass whose constructor adds nothing to base construction.
 */
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Standard;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public class CusLine : Control
    {
        public CusLine()
        { 
         
        }
    }
}
