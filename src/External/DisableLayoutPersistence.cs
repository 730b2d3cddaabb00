using System;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Keeps a grid view from saving its layout while the scope is open, e.g. while it adds its
    /// own helper columns; disposing it puts the view's setting back.
    /// </summary>
    public class DisableLayoutPersistence : IDisposable
    {
        private readonly ExtGridView _view;
        private readonly bool _previous;

        public DisableLayoutPersistence(ExtGridView view)
        {
            _view = view;
            _previous = view.DisableLayoutPersistence;
            view.DisableLayoutPersistence = true;
        }

        public void Dispose()
        {
            _view.DisableLayoutPersistence = _previous;
        }
    }
}
