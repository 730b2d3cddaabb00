// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>
    /// Shows the errors of the objects of a data source beside the controls of a container that
    /// are bound to them (objects that tell their errors through IDataErrorInfo).
    /// </summary>
    public class DXErrorProvider : Component
    {
        private readonly ErrorProvider _provider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private ContainerControl _containerControl;
        private object _dataSource;

        public ContainerControl ContainerControl
        {
            get => _containerControl;
            set
            {
                _containerControl = value;
                Bind();
            }
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                Bind();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _provider.Dispose();
            }

            base.Dispose(disposing);
        }

        private void Bind()
        {
            if (_containerControl == null || _dataSource == null)
            {
                return;
            }

            _provider.ContainerControl = _containerControl;
            _provider.DataSource = _dataSource;
        }
    }
}
