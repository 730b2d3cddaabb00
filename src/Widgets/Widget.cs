using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Custom;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.Utilities;
using System;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
   public partial class Widget : UserControl
   {
      /// <summary>
      /// Content serialisation lets the designer persist the border's own properties; the default
      /// radius is 8.
      /// </summary>
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public Custom.Border.Border Border { get; set; } = new Custom.Border.Border(radius: 8);

      public Widget()
      {
         InitializeComponent();
         DoubleBuffered = true;
         TabStop = false;
         Disposed += OnDispose;
         // Lazy creation lets a derived CreateBorderPainter read state set after this constructor
         // has run.
         _borderPainter = new Lazy<IPainter>(CreateBorderPainter);
      }

      protected virtual IPainter CreateBorderPainter()
      {
         return new CachedControlBorderPainter(Border);
      }

      protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
      {
         // Only the background is painted, and the border goes on top of it.
         base.OnPaintBackground(e);
         _borderPainter.Value.Paint(this, e.Graphics);
      }

      private void OnDispose(object sender, EventArgs e)
      {
         // This is so we don't make up a border painter just to unhook.
         if (_borderPainter.IsValueCreated && _borderPainter.Value is IDisposable disposable)
            disposable.Dispose();
      }

      private Lazy<IPainter> _borderPainter;
      /// <summary>To be overridden by derived Widget when they need to set off some work to do and need the cancellation token</summary>
      public virtual System.Threading.Tasks.Task Execute(System.Threading.CancellationToken cancellationToken = default)
      {
         return System.Threading.Tasks.Task.CompletedTask;
      }
   }
}
