/*
 * Shows a bound BindingList of Widget tiles in a single row and starts each tile's asynchronous
 * load. Setting DataSource or DataMember subscribes to the list's CurrencyManager, and list
 * changes then add or remove tiles and queue loads for new ones. Each load task is paired with its
 * tile in a synchronized queue, and ProcessWidgetQueries awaits the tasks as they finish, removing
 * and logging them until the queue is empty. Loads start only once the handle exists, from
 * EndReset or OnCreateControl, and disposing with loads pending cancels the token shared by every
 * load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
    [Serializable]
    [ComplexBindingProperties("DataSource", "DataMember")]
    public class TilePanel : FlowLayoutPanel, ISupportInitialize
    {
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// One source serves the whole panel lifetime; its token goes to every widget load, and it
        /// is cancelled only in Dispose.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private BindingList<Widget> _dataSource;
        private string _dataMember;
        /// <summary>
        /// Pairs each pending load task with its tile; tiles are queued from the caller's thread
        /// while ProcessWidgetQueries may run on a pool thread.
        /// </summary>
        private readonly SynchronizedCollection<(Task, Widget)> _widgetQueue = new SynchronizedCollection<(Task, Widget)>();
        private readonly CancellationToken _cancellationToken;

        /// <summary>
        /// True while any load is still queued; ProcessWidgetQueries loops on this.
        /// </summary>
        public bool Updating => _widgetQueue.Count > 0;

        public bool CancellationRequested => _cancellationTokenSource.IsCancellationRequested;

        public CurrencyManager DataManager { get; set; }

        public TilePanel()
        {
            _cancellationToken = _cancellationTokenSource.Token;
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingList<Widget> DataSource
        {
            get => _dataSource;
            set
            {
                // Assigning the same list again does nothing, so its tiles are not reset.
                if (ReferenceEquals(_dataSource, value))
                {
                    return;
                }

                _dataSource = value;

                if (DesignMode) return;

                SetDataConnection();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DataMember
        {
            get => _dataMember;
            set
            {
                if (_dataMember == value)
                {
                    return;
                }

                _dataMember = value;

                if (DesignMode) return;

                SetDataConnection();
            }
        }

        private void SetDataConnection()
        {
            BeginReset();

            // Unsubscribing from the manager bound before keeps the handlers attached once when the
            // same manager is bound again, and lets a list that was replaced change no tiles.
            if (DataManager != null)
            {
                DataManager.ListChanged -= DataManagerListChanged;
                DataManager.PositionChanged -= DataManagerPositionChanged;
            }

            // Without a list, as when the member is named first or the list is taken away, there
            // is nothing to bind.
            if (_dataSource == null) return;

            // BindingContext hands out one manager per list object, so binding the same list again
            // reuses that manager.
            DataManager = (CurrencyManager)BindingContext[_dataSource];
            DataManager.ListChanged += DataManagerListChanged;
            DataManager.PositionChanged += DataManagerPositionChanged;

            // EndReset starts loads for every item of the newly bound list.
            EndReset();
        }

        private void InitializeWidgetProcessing()
        {
            // Each item is added back as a child, since BeginReset may have cleared them, and its
            // load is queued.
            foreach (var widget in DataSource)
            {
                AddWidgetToQueue(widget, addToControls: true);
            }

            // Processing runs on a pool thread and is not awaited, so the caller returns at once.
            Task.Run(async () => await ProcessWidgetQueries());
        }

        public virtual void BeginReset()
        {
            // On the first binding there is no manager yet, so existing children, such as the ones
            // EndInit collected, are kept.
            if (DataManager == null) return;

            Controls.Clear();
        }

        public virtual void EndReset()
        {
            // An empty or missing list starts no loads; before the handle exists,
            // OnCreateControl starts them.
            if (DataSource == null || !DataSource.Any() || !IsHandleCreated) return;

            InitializeWidgetProcessing();
        }

        protected bool Loading { get; set; }

        public virtual void BeginInit()
        {
            // Tiles queued while this is true are hidden by QueueWidget.
            Loading = true;
        }

        public virtual void EndInit()
        {
            Loading = false;
            // Example: with two Widget children and a Label, the list gets the two widgets;
            // assigning it binds them and, once the handle exists, starts their loads.
            var bindingList = new BindingList<Widget>();
            foreach (var control in Controls)
            {
                if (control is Widget widget)
                {
                    bindingList.Add(widget);
                }
            }

            DataSource = bindingList;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Updating)
            {
                // Pending loads see the cancellation through the shared token they were given.
                _cancellationTokenSource.Cancel();

            }

            base.Dispose(disposing);
        }

        protected override void OnCreateControl()
        {
            // The handle exists now, so loads that EndReset skipped start here; a missing or empty
            // list starts nothing.
            if (DataSource == null || !DataSource.Any()) return;

            InitializeWidgetProcessing();
        }

        private async Task ProcessWidgetQueries()
        {
            while (Updating)
            {
                // Stays as two nulls if the finished task cannot be found in the queue.
                var tuple = (default(Task), default(Widget));

                try
                {
                    // Works on a snapshot of the pending tasks and completes when the first of
                    // them finishes.
                    var completedTask = await Task.WhenAny(
                        _widgetQueue.Select(x => x.Item1).ToArray()
                    );

                    // When another pass has already removed the pair, FirstOrDefault gives a pair
                    // of nulls and the removal is skipped.
                    tuple = _widgetQueue.FirstOrDefault(x => x.Item1 == completedTask);
                    if (tuple.Item1 != null && tuple.Item2 != null)
                    {
                        _widgetQueue.Remove(tuple);
                    }

                    // WhenAny does not throw; awaiting the finished task raises its fault or
                    // cancellation, which is logged below.
                    await completedTask;
                }
                catch (OperationCanceledException exception)
                {
                    _logger.ErrorException("OperationCanceledException thrown when processing task for Widget", exception);

                    // Every cancelled pair is dropped at once rather than one per pass, so the
                    // loop can reach an empty queue.
                    RemoveWidgetsByTaskStatus(filter: task => task.IsCanceled);
                }
                catch (Exception exception)
                {
                    _logger.ErrorException("An error occured when processing task for Widget", exception);

                    RemoveWidgetsByTaskStatus(filter: task => task.IsFaulted);
                }
            }
        }

        private void RemoveWidgetsByTaskStatus(Func<Task, bool> filter)
        {
            // ToArray takes a snapshot first, because removing items while enumerating the
            // collection would throw.
            foreach (var tuple in _widgetQueue.Where(t => filter(t.Item1)).ToArray())
            {
                _widgetQueue.Remove(tuple);
            }
        }

        /// <summary>
        /// A tile that is not yet a child is added and queued, a child no longer in the list is
        /// removed, and a child still in the list throws ArgumentException. A processing loop is
        /// started whenever loads are pending.
        /// </summary>
        private void UpdateView(params Widget[] widgets)
        {
            foreach (var widget in widgets)
            {
                if (!Controls.Contains(widget))
                {
                    AddWidgetToQueue(widget, addToControls: true);
                }
                else if (!DataSource.Contains(widget))
                {
                    Controls.Remove(widget);
                }
                else
                {
                    throw new ArgumentException("The control " + widget.Name + " has already been added to the DataSource list.");
                }
            }

            if (!Updating)
            {
                return;
            }

            Task.Run(async () => await ProcessWidgetQueries());
        }

        private void DataManagerPositionChanged(object sender, EventArgs e)
        {
            // Update repaints any invalidated parts of the panel right away.
            Update();
        }

        private void DataManagerListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                    // Tiles still in the list stay; new ones are added and dropped ones removed.
                    var tiles = Controls.OfType<Widget>().ToArray();
                    // Example: with list {A, B, C} and children {A, B, D}, C is added and D is
                    // removed, while A and B stay.
                    UpdateView(DataSource.Except(tiles).Concat(tiles.Except(DataSource)).ToArray());
                    break;
                case ListChangedType.ItemAdded:
                    // NewIndex is the position of the added item in the list.
                    UpdateView(DataSource[e.NewIndex]);
                    break;
                case ListChangedType.ItemDeleted:
                    // With no tiles there is nothing to remove, and indexing them would throw.
                    if (!Controls.OfType<Widget>().Any()) return;

                    // The removed item is no longer in the list, so the tile at the same index is
                    // taken from the Widget children.
                    UpdateView(Controls.OfType<Widget>().ElementAt(e.NewIndex));
                    break;
            }

            // The panel is repainted after every change type, including ones not handled above.
            Update();
        }

        private void AddWidgetToQueue(Widget widget, bool addToControls)
        {
            if (addToControls)
            {
                // The tile becomes a child before its load is queued.
                Controls.Add(widget);
            }

            QueueWidget(widget);
        }

        /// <summary>
        /// Queues a new load for every Widget child, including ones still loading, then awaits
        /// processing on the caller's context until the queue is empty.
        /// </summary>
        public async Task RefreshTiles()
        {
            // Children other than widgets have no load to restart.
            foreach (var control in Controls.OfType<Widget>())
            {
                QueueWidget(control);
            }

            await ProcessWidgetQueries();
        }

        private void QueueWidget(Widget control)
        {
            // Execute gets the shared token, and the task it returns is what the processing loop
            // waits on.
            var task = control.Execute(_cancellationToken);
            // Tiles queued between BeginInit and EndInit are hidden, and the others are shown.
            control.Visible = !Loading;
            _widgetQueue.Add((task, control));
        }

        private void InitializeComponent()
        {
            SuspendLayout();

            Padding = new Padding(12, 4, 12, 4);
            Size = new Size(778, 80);
            WrapContents = false;

            ResumeLayout(false);
        }
    }
}
