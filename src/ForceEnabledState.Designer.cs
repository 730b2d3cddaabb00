using System.ComponentModel;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls
{
    partial class ForceEnabledState
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
        }

        #endregion
    }
}
