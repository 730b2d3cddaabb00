/*
 * Holds drawing and grid helpers used by the controls: palette-to-colour lookups, a per-channel
 * ARGB image buffer, a three-pass box blur that approximates a Gaussian blur, DevExpress grid
 * grouping behaviour, and checks on input-control display state. GaussianBlur drives ImageChannel:
 * it loads a bitmap into four channel arrays, blurs each channel on its own task and writes the
 * result back as a new bitmap. GroupingHelper takes all its settings from a GroupingHelperContext.
 * When constructed, it configures the grid view and hooks its events, and it shows its group
 * summaries only while the required column leads the grouping. The remaining classes stand alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Utilities
{
    /// <summary>
    /// Maps palette entries to fixed colours. The two lookups cover different sets of entries and
    /// can give different colours for the same entry.
    /// </summary>
    public static class ColourPaletteListExt
    {
        /// <summary>
        /// Returns the start and end colours of a gradient for the entry. None gives null, so
        /// callers must treat null as no gradient. Any entry without a case, such as MidBlue,
        /// throws NotImplementedException.
        /// </summary>
        public static ColourGradientPair AsColorGradient(this ColourPaletteList _this)
        {
            switch (_this)
            {
                case ColourPaletteList.None:
                    return null;
                case ColourPaletteList.LightBlue:
                    return new ColourGradientPair(Color.FromArgb(237, 247, 255), Color.FromArgb(184, 219, 249));
                case ColourPaletteList.LightYellow:
                    return new ColourGradientPair(Color.FromArgb(251, 248, 195), Color.FromArgb(244, 238, 150));
                case ColourPaletteList.MidPink:
                    return new ColourGradientPair(Color.FromArgb(254, 222, 225), Color.FromArgb(246, 183, 191));
                case ColourPaletteList.MidLightGreen:
                    return new ColourGradientPair(Color.FromArgb(235, 245, 200), Color.FromArgb(210, 231, 140));
                case ColourPaletteList.LightentLightGray:
                    return new ColourGradientPair(Color.White, Color.White);
                default:
                    throw new NotImplementedException("Gradient for ColourPalette not implemented");
            }
        }

        /// <summary>
        /// Returns a single colour for the entry. Entries without a case, including None, do not
        /// throw; they fall through to the default Color value, which is Color.Empty with zero
        /// alpha.
        /// </summary>
        public static Color AsColor(this ColourPaletteList _this)
        {
            var foreColor = new Color();
            switch (_this)
            {
                case ColourPaletteList.LightentLightGray:
                    foreColor = Color.FromArgb(255, 255, 255);
                    break;

                case ColourPaletteList.DarkentLightGray:
                    foreColor = Color.FromArgb(220, 230, 245);
                    break;

                case ColourPaletteList.LightBlue:
                    foreColor = Color.FromArgb(238, 245, 251);
                    break;
                case ColourPaletteList.MidBlue:
                    foreColor = Color.FromArgb(233, 246, 255);
                    break;
                case ColourPaletteList.BorderBlue:
                    foreColor = Color.FromArgb(240, 230, 141);
                    break;

                case ColourPaletteList.LightYellow:
                    foreColor = Color.FromArgb(255, 253, 228);
                    break;
                case ColourPaletteList.MidYellow:
                    foreColor = Color.FromArgb(248, 247, 217);
                    break;
                case ColourPaletteList.LightPink:
                    foreColor = Color.FromArgb(246, 183, 191);
                    break;
                case ColourPaletteList.MidPink:
                    foreColor = Color.FromArgb(254, 222, 225);
                    break;
                case ColourPaletteList.LightLightPink:
                    foreColor = Color.FromArgb(249, 242, 245);
                    break;
                case ColourPaletteList.LightGreen:
                    foreColor = Color.FromArgb(170, 216, 163);
                    break;
                case ColourPaletteList.MidLightGreen:
                    foreColor = Color.FromArgb(240, 247, 229);
                    break;
                case ColourPaletteList.MidLightGreen2:
                    foreColor = Color.FromArgb(244, 249, 227);
                    break;
                case ColourPaletteList.Orange:
                    foreColor = Color.FromArgb(249, 209, 173);
                    break;
            }
            return foreColor;
        }
    }

    /// <summary>
    /// Holds an image as four separate int arrays, one per ARGB channel, each Width*Height long and
    /// indexed row by row. Filters can work on one channel at a time, and intermediate values may
    /// leave the 0..255 range until Save clamps them.
    /// </summary>
    public class ImageChannel
    {
        private readonly ParallelOptions _options;

        public int Width { get; private set; }
        public int Height { get; private set; }
        public Size Size
        {
            get { return new Size(Width, Height); }
        }

        public Rectangle Rectangle
        {
            get { return new Rectangle(Point.Empty, Size); }
        }

        public int[] Alpha { get; private set; }
        public int[] Red { get; private set; }
        public int[] Green { get; private set; }
        public int[] Blue { get; private set; }

        /// <summary>
        /// Defaults to at most 16 parallel workers.
        /// </summary>
        public ImageChannel(int width, int height)
            : this(width, height, 16)
        {
        }

        public ImageChannel(int width, int height, int maxDegreeOfParallelism)
            : this(width, height, new ParallelOptions { MaxDegreeOfParallelism = maxDegreeOfParallelism })
        {
        }

        /// <summary>
        /// Allocates all four channel arrays up front, and their length never changes afterwards.
        /// Load and Write both lock exactly this Width by Height area, so a loaded bitmap is
        /// expected to match it.
        /// </summary>
        public ImageChannel(int width, int height, ParallelOptions options)
        {
            this.Width = width;
            this.Height = height;
            this.Alpha = new int[Width * Height];
            this.Red = new int[Width * Height];
            this.Green = new int[Width * Height];
            this.Blue = new int[Width * Height];
            this._options = options;
        }

        /// <summary>
        /// Splits each packed pixel into its channels. Format32bppArgb pixels read as ints have
        /// alpha in the top byte and blue in the bottom, so 0x80FF4020 gives Alpha 128, Red 255,
        /// Green 64 and Blue 32. The alpha mask is unsigned, so the sign bit set by alphas of 128
        /// and above does not leak into the shifted result.
        /// </summary>
        public void Load(Bitmap image)
        {
            var buffer = this.Read(image);
            Parallel.For(0, buffer.Length, _options, i =>
            {
                Alpha[i] = (int)((buffer[i] & 0xff000000) >> 24);
                Red[i] = (int)((buffer[i] & 0x00ff0000) >> 16);
                Green[i] = (int)((buffer[i] & 0x0000ff00) >> 8);
                Blue[i] = (int)((buffer[i] & 0x000000ff));
            });
        }

        /// <summary>
        /// Clamps every channel value into 0..255, packs the four channels back into ARGB ints and
        /// copies them into a new bitmap. Clamping writes back into the channel arrays, so
        /// afterwards they hold the clamped values: a Red of 300 becomes 255 and a Blue of -4
        /// becomes 0.
        /// </summary>
        public Bitmap Save()
        {
            var buffer = CreateBuffer();
            Parallel.For(0, buffer.Length, _options, i =>
            {
                Sanitize(Alpha, i);
                Sanitize(Red, i);
                Sanitize(Green, i);
                Sanitize(Blue, i);
                // Shifting an alpha of 128 or more into the top byte makes the int negative, which
                // is still the right bit pattern for the pixel.
                buffer[i] = Alpha[i] << 24 | Red[i] << 16 | Green[i] << 8 | Blue[i];
            });
            return Write(buffer);
        }

        private void Sanitize(int[] channel, int index)
        {
            if (channel[index] > 255)
            {
                channel[index] = 255;
            }
            if (channel[index] < 0)
            {
                channel[index] = 0;
            }
        }

        /// <summary>
        /// Copies the whole pixel area straight into the int buffer, then releases the lock before
        /// returning. This works because 32bpp rows hold exactly Width ints with no padding, so
        /// Width*Height ints cover the image.
        /// </summary>
        private int[] Read(Bitmap image)
        {
            var buffer = CreateBuffer();
            var data = image.LockBits(this.Rectangle, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Marshal.Copy(data.Scan0, buffer, 0, buffer.Length);
            image.UnlockBits(data);
            return buffer;
        }

        /// <summary>
        /// Creates a fresh Width by Height bitmap and copies the packed buffer into it, using the
        /// same row-by-row layout as Read. The caller owns the returned bitmap.
        /// </summary>
        public Bitmap Write(int[] buffer)
        {
            Bitmap image = new Bitmap(Width, Height);
            var data = image.LockBits(Rectangle, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Marshal.Copy(buffer, 0, data.Scan0, buffer.Length);
            image.UnlockBits(data);
            return image;
        }

        private int[] CreateBuffer()
        {
            return new int[Width * Height];
        }
    }

    /// <summary>
    /// Approximates a Gaussian blur with three successive box blurs. Each box blur is split into a
    /// horizontal and a vertical running-sum pass, so the cost per pixel does not grow with the
    /// radius.
    /// </summary>
    public class GaussianBlur
    {
        private readonly ParallelOptions _options = new ParallelOptions { MaxDegreeOfParallelism = 16 };

        /// <summary>
        /// Blurs the image and returns a new bitmap, using radius as the Gaussian sigma when sizing
        /// the boxes. The four channels run as separate tasks, and each task touches only its own
        /// input and output arrays, so no two tasks write to the same array. The input channel
        /// arrays serve as scratch space and end up overwritten.
        /// </summary>
        public Bitmap Process(Bitmap image, int radius)
        {
            //create our wrappers for each color channel
            ImageChannel input = new ImageChannel(image.Width, image.Height, this._options);
            ImageChannel output = new ImageChannel(image.Width, image.Height, this._options);
            input.Load(image);

            //define the tasks of each color channel
            Parallel.Invoke(new[]
            {
                new Action(delegate() { Gaussian(input.Alpha, output.Alpha, input.Width, input.Height, radius); }),
                new Action(delegate() { Gaussian(input.Red, output.Red, input.Width, input.Height, radius); }),
                new Action(delegate() { Gaussian(input.Green, output.Green, input.Width, input.Height, radius); }),
                new Action(delegate() { Gaussian(input.Blue, output.Blue, input.Width, input.Height, radius); })
            });

            return output.Save();
        }

        private void Gaussian(int[] source, int[] dest, int width, int height, int radius)
        {
            // Box widths are odd, and (width-1)/2 turns each one into the half-width the passes
            // expect, so a width of 5 becomes radius 2.
            var boxes = CreateBoxes(radius, 3);
            // The three calls swap source and dest in turn, and Box leaves its result in dest, so
            // the final blur lands in dest, the output channel.
            Box(source, dest, width, height, (boxes[0] - 1) / 2);
            Box(dest, source, width, height, (boxes[1] - 1) / 2);
            Box(source, dest, width, height, (boxes[2] - 1) / 2);
        }

        /// <summary>
        /// Runs one box blur whose result ends in dest. It copies source into dest, blurs rows from
        /// dest into source, then blurs columns from source back into dest. Afterwards source holds
        /// only the row-blurred intermediate.
        /// </summary>
        private void Box(int[] source, int[] dest, int width, int height, int radius)
        {
            for (int i = 0; i < source.Length; i++) dest[i] = source[i];
            BlurHorizontal(dest, source, width, height, radius);
            BlurVertical(source, dest, width, height, radius);
        }

        /// <summary>
        /// Blurs each row independently with a sliding window of 2*radius+1 pixels, adding the
        /// entering pixel and subtracting the leaving one so each output costs constant work.
        /// Positions past either end of the row take the row's first or last pixel. The three
        /// phases cover the row in order on the assumption that it is wider than 2*radius.
        /// </summary>
        private void BlurHorizontal(int[] source, int[] dest, int width, int height, int radius)
        {
            double weight = 1d / (radius + radius + 1);

            Parallel.For(0, height, this._options, (int i) =>
            {
                int index = i * width;
                int li = index;
                int ri = index + radius;
                int fv = source[index];
                int lv = source[index + width - 1];
                // Seeds the window for a position just left of the row: radius+1 copies of the
                // first pixel plus the first radius pixels. The first step then adds pixel radius
                // and drops one copy, giving position 0. With radius 1 and a row 10, 20, 30, the
                // seed is 2*10+10=30, and position 0 gets 30+20-10=40, which rounds 40/3 to 13.
                int sum = (radius + 1) * fv;
                for (int idx = 0; idx < radius; idx++)
                {
                    sum += source[index + idx];
                }
                for (int pos = 0; pos <= radius; pos++)
                {
                    sum += source[ri++] - fv;
                    dest[index++] = (int)Math.Round(sum * weight);
                }
                // Middle phase: both ends of the window lie inside the row.
                for (int pos = radius + 1; pos < width - radius; pos++)
                {
                    sum += source[ri++] - source[li++];
                    dest[index++] = (int)Math.Round(sum * weight);
                }
                // Last radius positions: each entering pixel is clamped to the row's last value.
                for (int pos = width - radius; pos < width; pos++)
                {
                    sum += lv - source[li++];
                    dest[index++] = (int)Math.Round(sum * weight);
                }
            });
        }

        /// <summary>
        /// Applies the same running-sum blur as BlurHorizontal to each column, stepping indices by
        /// width. Positions above or below the column take its top or bottom pixel.
        /// </summary>
        private void BlurVertical(int[] source, int[] dest, int width, int height, int radius)
        {
            double wieght = 1d / (radius + radius + 1);

            Parallel.For(0, width, this._options, (int i) =>
            {
                int index = i;
                int li = index;
                int ri = index + radius * width;
                int fv = source[index];
                int lv = source[index + width * (height - 1)];
                int sum = (radius + 1) * fv;
                for (int idx = 0; idx < radius; idx++)
                {
                    sum += source[index + idx * width];
                }
                for (int pos = 0; pos <= radius; pos++)
                {
                    sum += source[ri] - fv;
                    dest[index] = (int)Math.Round(sum * wieght);
                    ri += width;
                    index += width;
                }
                for (int pos = radius + 1; pos < height - radius; pos++)
                {
                    sum += source[ri] - source[li];
                    dest[index] = (int)Math.Round(sum * wieght);
                    li += width;
                    ri += width;
                    index += width;
                }
                for (int pos = height - radius; pos < height; pos++)
                {
                    sum += lv - source[li];
                    dest[index] = (int)Math.Round(sum * wieght);
                    li += width;
                    index += width;
                }
            });
        }

        /// <summary>
        /// Works out the widths of count box blurs whose combined effect approximates a Gaussian of
        /// the given sigma. It takes the largest odd width that fits for the first boxes and the
        /// next odd width for the rest. For sigma 2 and count 3: 12*4/3+1=17, the floor of its root
        /// is 4, made odd to 3, and upper is 5. Picker rounds -24/-16=1.5 to 2, because Math.Round
        /// sends halves to even, giving widths 3, 3, 5.
        /// </summary>
        private int[] CreateBoxes(int sigma, int count)
        {
            int floor = (int)Math.Floor(Math.Sqrt((double)(12 * sigma * sigma / count + 1)));
            if (floor % 2 == 0)
            {
                floor--;
            }
            int upper = floor + 2;
            double picker = Math.Round((double)(12 * sigma * sigma - count * floor * floor - 4 * count * floor - 3 * count) / (double)(-4 * floor - 4));
            List<int> boxes = new List<int>();
            for (int idx = 0; idx < count; idx++)
            {
                boxes.Add(idx < picker ? floor : upper);
            }
            return boxes.ToArray();
        }
    }

    /// <summary>
    /// Describes one column summary that GroupingHelper turns into a group summary item. A blank
    /// FieldNameOverride means the column's own field name is used.
    /// </summary>
    public class GridColumnSummaryItemInfo {
        public GridColumn Column;
        public string FieldNameOverride;
        public SummaryItemType SummaryItemType;
    }

    /// <summary>
    /// Settings a GroupingHelper reads for its whole lifetime. GridView and ColumnSummaryInfos must
    /// be set before the helper is constructed, because construction uses both.
    /// </summary>
    public class GroupingHelperContext {
        public bool FileIsReadOnly;

        public string EntityTypeName;
        public bool AllowPluralisationOfEntityTypeName;
        public string LocalCurrencyCode;
        public ExtGridView GridView;
        public GridColumn FirstColumnInGroupingMustBe;
        public bool ResetLayoutIfAnyColumnIsHidden;
        public IList<GridColumnSummaryItemInfo> ColumnSummaryInfos;
    }

    /// <summary>
    /// Adds grouping behaviour to an ExtGridView. Constructing it configures the view, hooks the
    /// view's events and builds one group summary item per column summary info. The items are on
    /// the view only while the first grouped column is FirstColumnInGroupingMustBe, and the same
    /// instances are reused each time.
    /// </summary>
    public class GroupingHelper {
        readonly GroupingHelperContext _context;
        /// <summary>
        /// Filled once in Attach and never cleared. AddOrRemoveGroupSummaryItems adds or removes
        /// these exact instances on the view.
        /// </summary>
        private readonly IList<GridGroupSummaryItem> _groupSummaryItems = new List<GridGroupSummaryItem>();

        public GroupingHelper(GroupingHelperContext context) {
            _context = context;
            Attach();
        }

        /// <summary>
        /// Drops the sort entry of a grouped column, then shows the group panel only while some
        /// column is still grouped. A column that is not grouped leaves the sorting untouched.
        /// </summary>
        public void RemoveColumnFromGroup(ExtGridColumn column) {
            if (_context.GridView.GroupedColumns.Contains(column)) {
                _context.GridView.SortInfo.Remove(column);
            }

            _context.GridView.OptionsView.ShowGroupPanel = _context.GridView.GroupedColumns.Any();
        }

        public void Detach() {
            _context.GridView.StartGrouping -= _extGridView_StartGrouping;
            _context.GridView.EndGrouping -= _extGridView_EndGrouping;
            _context.GridView.CustomDrawRowFooter -= _extGridView_CustomDrawRowFooter;
            _context.GridView.CustomDrawRowFooterCell -= _extGridView_CustomDrawRowFooterCell;
            _context.GridView.CustomDrawGroupRow -= _extGridView_CustomDrawGroupRow;
            _context.GridView.OnResetLayout -= _extGridView_OnResetLayout;
        }

        /// <summary>
        /// Turns the summaries and custom footer drawing on only when at least one column is
        /// grouped and the first grouped column is the required one; otherwise it removes them. The
        /// panel is forced visible here, and EndGrouping hides it again if nothing ended up
        /// grouped.
        /// </summary>
        private void _extGridView_StartGrouping(object sender, EventArgs e) {
            AddOrRemoveGroupSummaryItems(_context.GridView.GroupedColumns.Count > 0 && _context.GridView.GroupedColumns[0] == _context.FirstColumnInGroupingMustBe);

            _context.GridView.OptionsView.ShowGroupPanel = true;
        }

        private void _extGridView_EndGrouping(object sender, EventArgs e) {
            _context.GridView.OptionsView.ShowGroupPanel = _context.GridView.GroupedColumns.Any();
        }

        /// <summary>
        /// Replaces the default footer background with a horizontal gradient between two system
        /// colours. This happens only while grouped and while the footer flag set by
        /// AddOrRemoveGroupSummaryItems is on, and Handled stops the default drawing.
        /// </summary>
        private void _extGridView_CustomDrawRowFooter(object sender, RowObjectCustomDrawEventArgs e) {
            if (_context.GridView.GroupedColumns.Count <= 0 || !_context.GridView.UseModifiedRowFooterDraw)
                return;

            var footerBrush = e.Cache.GetGradientBrush(e.Bounds, SystemColors.ControlLight, SystemColors.Control, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
            e.Cache.FillRectangle(footerBrush, e.Bounds);
            e.Handled = true;
        }

        /// <summary>
        ///     Here is the numpty bit: DevExpress *always* uses 66% transparency background overlay on disabled grid footers.
        ///     There is no other way (other than CustomDrawRowFooterCell).
        ///     https://www.devexpress.com/Support/Center/Question/Details/Q569316
        /// </summary>
        private void _extGridView_CustomDrawRowFooterCell(object sender, FooterCellCustomDrawEventArgs e) {
            if (_context.GridView.GroupedColumns.Count <= 0 || !_context.GridView.UseModifiedRowFooterDraw)
                return;

            // Cells with blank text are still marked handled below, so nothing is drawn for them.
            // A text cell gets its column's back colour over a rectangle 5 pixels narrower than
            // the cell. Its text is drawn right-aligned in bold, a further 2 pixels in from that
            // right edge.
            if (!string.IsNullOrWhiteSpace(e.Info.DisplayText)) {
                var locationX = e.Info.Bounds.X;
                var locationY = e.Info.Bounds.Y;
                var width = e.Info.Bounds.Width;
                var height = e.Info.Bounds.Height;

                var cellRect = new Rectangle(locationX, locationY, width - 5, height);
                var brush = e.Cache.GetSolidBrush(e.Info.ColumnInfo.Appearance.BackColor);
                e.Cache.FillRectangle(brush, cellRect);
                var textRect = new Rectangle(cellRect.X, cellRect.Y, cellRect.Width - 2, cellRect.Height);

                e.Appearance.TextOptions.HAlignment = HorzAlignment.Far;
                e.Appearance.DrawString(e.Cache, e.Info.DisplayText, textRect, GetBoldFont(e.Appearance.Font), e.Appearance.GetTextOptions().GetStringFormat());
            }

            e.Handled = true;
        }

        /// <summary>
        /// Rewrites the group row caption without setting Handled, so the grid still draws the row
        /// using this text. With caption Currency, a blank group value, local currency code EUR, 3
        /// child rows, entity name trade and pluralisation on, the text is Currency: EUR (3
        /// trades). With one child row no s is added, because the null suffix formats as empty.
        /// </summary>
        private void _extGridView_CustomDrawGroupRow(object sender, RowObjectCustomDrawEventArgs e) {
            var info = e.Info as GridGroupRowInfo;
            if (info == null) {
                return;
            }

            var childRowCount = _context.GridView.GetChildRowCount(e.RowHandle);
            info.GroupText = string.Format("{0}: {1} ({2})",
                info.Column.Caption,
                !string.IsNullOrWhiteSpace(info.GroupValueText) ? info.GroupValueText : _context.LocalCurrencyCode,
                string.Format("{0} {1}{2}", childRowCount, _context.EntityTypeName, childRowCount > 1 && _context.AllowPluralisationOfEntityTypeName ? "s" : null));
        }

        /// <summary>
        /// Locks down the column chooser, column removal and advanced sorting while allowing
        /// grouping and column moves, copies the layout-reset setting from the context, then hooks
        /// the events. ColumnSummaryInfos must not be null, since each entry becomes a summary item
        /// here.
        /// </summary>
        private void Attach() {
            _context.GridView.HideAdvancedSorting = true;
            _context.GridView.HideColumnChooser = true;

            _context.GridView.OptionsCustomization.AllowGroup = true;
            _context.GridView.OptionsCustomization.AllowColumnMoving = true;
            _context.GridView.OptionsMenu.EnableColumnMenu = true;
            _context.GridView.OptionsMenu.ShowAutoFilterRowItem = false;
            _context.GridView.OptionsMenu.ShowConditionalFormattingItem = false;

            _context.GridView.PreventColumnChooser = true;
            _context.GridView.PreventColumnRemoval = true;
            _context.GridView.ResetLayoutIfAnyColumnIsHidden = _context.ResetLayoutIfAnyColumnIsHidden;
            _context.GridView.UseMoreAccurateLayoutPersistence = true;
            _context.GridView.WarnOnLayoutReset = true;

            _context.GridView.StartGrouping += _extGridView_StartGrouping;
            _context.GridView.EndGrouping += _extGridView_EndGrouping;
            _context.GridView.CustomDrawRowFooter += _extGridView_CustomDrawRowFooter;
            _context.GridView.CustomDrawRowFooterCell += _extGridView_CustomDrawRowFooterCell;
            _context.GridView.CustomDrawGroupRow += _extGridView_CustomDrawGroupRow;
            _context.GridView.OnResetLayout += _extGridView_OnResetLayout;
            _context.GridView.RequireSaveExtras += _extGridView_RequireSaveExtras;

            _context.ColumnSummaryInfos.ForEach(PrepareColumn);
        }

        /// <summary>
        /// On a layout reset, clears every sort and group entry and hides the panel, so the view
        /// starts ungrouped.
        /// </summary>
        private void _extGridView_OnResetLayout(System.ComponentModel.CancelEventArgs args) {
            _context.GridView.SortInfo.Clear();
            _context.GridView.OptionsView.ShowGroupPanel = false;
        }

        /// <summary>
        /// Saves the view's extra layout data only when the file is writable.
        /// </summary>
        private void _extGridView_RequireSaveExtras() {
            if (_context.FileIsReadOnly) {
                return;
            }

            _context.GridView.SaveGridExtras();
        }

        /// <summary>
        /// Builds the group summary item for one column and shows it in that column's group footer.
        /// The display format wraps the column's format string in a composite placeholder, with
        /// doubled braces producing literal braces, so a format string n2 gives {0:n2}. The item is
        /// only stored here; the view receives it in AddOrRemoveGroupSummaryItems.
        /// </summary>
        private void PrepareColumn(GridColumnSummaryItemInfo columnSummaryInfo) {
            var column = columnSummaryInfo.Column;
            var fieldName = string.IsNullOrWhiteSpace(columnSummaryInfo.FieldNameOverride) ? columnSummaryInfo.Column.FieldName : columnSummaryInfo.FieldNameOverride;

            _groupSummaryItems.Add(new GridGroupSummaryItem {
                SummaryType = columnSummaryInfo.SummaryItemType,
                FieldName = fieldName,
                ShowInGroupColumnFooter = column,
                DisplayFormat = string.Format("{{0:{0}}}", column.DisplayFormat.FormatString)
            });
        }

        /// <summary>
        /// Returns the given font when it is already bold; otherwise returns a new bold font of the
        /// same family and size.
        /// </summary>
        private Font GetBoldFont(Font baseFont) {
            if (baseFont.Bold)
                return baseFont;

            return new Font(baseFont.FontFamily, baseFont.Size, FontStyle.Bold);
        }

        /// <summary>
        /// Sets the custom footer flag and adds or removes the stored summary items. The Contains
        /// checks stop an item being added twice or removed when absent, so repeating a call with
        /// the same value changes nothing.
        /// </summary>
        private void AddOrRemoveGroupSummaryItems(bool add) {
            _context.GridView.UseModifiedRowFooterDraw = add;
            if (add) {
                _groupSummaryItems.ForEach(a => {
                    if (!_context.GridView.GroupSummary.Contains(a)) {
                        _context.GridView.GroupSummary.Add(a);
                    }
                });
            }
            else {
                _groupSummaryItems.ForEach(a => {
                    if (_context.GridView.GroupSummary.Contains(a)) {
                        _context.GridView.GroupSummary.Remove(a);
                    }
                });
            }
        }
    }
    /// <summary>
    /// Reads display-state flags from controls that implement IInputControlState. Both checks
    /// return false for null, for objects without the interface, for a null DisplayState and
    /// whenever CustomStylesEnabled is off.
    /// </summary>
    public static class InputControlStateHelper
    {
        /// <summary>
        /// True when custom styles are on and the control is either mandatory or pre-filled.
        /// </summary>
        public static bool IsMandatoryOrPreFilled(object compoent)
        {
            var state = compoent as IInputControlState;
            return state != null && state.DisplayState != null && (state.DisplayState.CustomStylesEnabled && (state.DisplayState.IsMandatory || state.DisplayState.IsPreFilled));
        }

        public static bool IsInputReadonly(this object compoent)
        {
            var state = compoent as IInputControlState;
            return state != null && state.DisplayState != null && (state.DisplayState.CustomStylesEnabled && state.DisplayState.IsReadOnly);
        }
    }
}
