using System.ComponentModel;
using VALNEVIK.Huxley.UI.Framework;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtGridViewBehavior
    {
        [DefaultValue("")]
        public string AllowStoreIsolateGridLayoutName
        {
            get { return _allowStoreIsolateGridLayoutName; }
            set { _allowStoreIsolateGridLayoutName = value; }
        }

        private string _allowStoreIsolateGridLayoutName;

        /// <summary>
        /// To get the full name of GridLayout for Load, Save and Delete.
        /// </summary>
        /// <param name="name">User passed GridLayout name.</param>
        /// <returns>Full GridLayout name.</returns>
        public string GetStoreGridLayoutName(string name)
        {
            // An empty or null suffix leaves the name unchanged; otherwise the suffix is appended,
            // e.g. "Main" and "X" give "MainX".
            return string.IsNullOrEmpty(_allowStoreIsolateGridLayoutName) ? name : name + _allowStoreIsolateGridLayoutName;
        }
    }
}
