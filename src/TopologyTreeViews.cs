/*
 * Draws a grid of cells, 9 columns by 12 or more rows, into an off-screen bitmap sized from the
 * display, and copies that bitmap onto the view in each OnDraw. Callers pass three row-by-column
 * arrays through SetProgressValue: an int per cell whose bits choose circles, connector lines, a
 * point and a highlight box; an int printed as the cell's label; and strings printed instead of
 * those labels when the flag is set. Grid geometry and text sizes are static and shared by every
 * instance, taken from MainActivity display metrics, while Initialize builds the paints once per
 * instance. Assigning the label matrix calls Invalidate, so Redraw rebuilds the bitmap on the next
 * draw pass.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace IXBENEX.Droid
{
    /// <summary>
    /// Each cell at row j, column i fills a step_w by step_h rectangle whose top-left corner is
    /// (i*step_w, j*step_h) on the buffer.
    /// </summary>
    public class TopologyTreeViews : View
    {
        /// <summary>
        /// Pixel count of one density-independent pixel; every stroke width below is a multiple of
        /// it.
        /// </summary>
        static int px = MainActivity.GetPxfromDP(1);
        /// <summary>
        /// Five sixths of the screen height: a 1920 px display gives 1600 px, and over 12 rows that
        /// is 133 px per row.
        /// </summary>
        static int FullHeight = MainActivity.DisplayHeight * 5 / 6;
        static int FullWidth = MainActivity.DisplayWidth;
        /// <summary>
        /// Column and row counts; being static, the byte constructor's change to cnt_h and step_h
        /// applies to every instance, including ones already created.
        /// </summary>
        static int cnt_w = 9;
        static int cnt_h = 12;
        /// <summary>
        /// Divides by the literal 9 rather than cnt_w, so the two have to change together.
        /// </summary>
        static int step_w = FullWidth / 9;
        static int step_h = FullHeight / 12;
        /// <summary>
        /// Pixel text sizes filled by SetTextSize; static, so the most recently constructed
        /// instance sets them for all.
        /// </summary>
        static int textSize;
        static int textSizeSmall;
        static int textSizeBig;
        /// <summary>
        /// Label matrix indexed [row, column]; a non-zero entry is printed in its cell, and while
        /// the whole matrix is null Redraw draws nothing.
        /// </summary>
        int[,] position;
        /// <summary>
        /// Per-cell bit flags read by Redraw, GetPaintLine and GetPaintFill; it must cover at least
        /// the same rows and columns that Redraw visits in position.
        /// </summary>
        int[,] lines;
        /// <summary>
        /// Strings printed instead of the position numbers when name is true.
        /// </summary>
        string[,] names;
        bool name;

        /// <summary>
        /// One-dp stroke used for the connector lines and the terminal markers.
        /// </summary>
        Paint black;
        Paint black2;
        Paint white;

        Paint red_line;
        Paint green_line;
        Paint orange_line;
        Paint black_line;

        Paint red_fill;
        Paint green_fill;
        Paint orange_fill;
        Paint black_fill;

        Paint red_dot_line;
        Paint green_dot_line;
        Paint orange_dot_line;
        Paint black_dot_line;

        Paint red_dot;
        Paint green_dot;
        Paint orange_dot;
        Paint black_dot;

        Paint textPaintBig;
        Paint textPaintNormal;
        Paint textPaintSmall;
        Paint pointPaint;

        /// <summary>
        /// Drawing target created on the first Redraw at FullWidth by FullHeight and reused after
        /// that.
        /// </summary>
        Bitmap bufferedBitmap;
        Canvas bufferedCanvas;

        public TopologyTreeViews(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            SetTextSize();
            Initialize();
        }

        public TopologyTreeViews(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            SetTextSize();
            Initialize();
        }

        /// <summary>
        /// Raises sizes below 12 to 12, so size 20 gives 20 rows of FullHeight/20 each while size 5
        /// keeps 12 rows; the row count is set before the paints are built.
        /// </summary>
        public TopologyTreeViews(Context context, byte size) : base(context)
        {
            cnt_h = (size > 12) ? size : 12;
            step_h = FullHeight / cnt_h;
            SetTextSize();
            Initialize();
        }

        /// <summary>
        /// Only this setter invalidates the view; the other three just store the reference.
        /// </summary>
        public int[,] ProgressValue
        {
            get
            { return this.position; }
            set
            {
                this.position = value;
                this.Invalidate();
            }
        }

        public int[,] LinesValue
        {
            get
            { return this.lines; }
            set
            { this.lines = value; }
        }

        public string[,] NamesValue
        {
            get
            { return this.names; }
            set
            { this.names = value; }
        }

        public bool BoolValue
        {
            get
            { return this.name; }
            set
            { this.name = value; }
        }

        /// <summary>
        /// Converts MainActivity.TextSize from dp: at 30 px the small size is 30*2/3 = 20 and the
        /// big one 30*5/4 = 37 after integer division. It has to run before Initialize, which
        /// copies these values into the text paints.
        /// </summary>
        void SetTextSize()
        {
            textSize = MainActivity.GetPxfromDP(MainActivity.TextSize);
            textSizeSmall = textSize * 2 / 3;
            textSizeBig = textSize * 5 / 4;
        }

        /// <summary>
        /// Lines are stored before the label matrix because assigning ProgressValue calls
        /// Invalidate; Invalidate only schedules OnDraw, so the names and flag assigned after it
        /// are in place when Redraw runs.
        /// </summary>
        public void SetProgressValue(int[,] _matrix, int[,] _lines, string[,] _names, bool _name)
        {
            LinesValue = _lines;
            ProgressValue = _matrix;
            NamesValue = _names;
            BoolValue = _name;
        }

        /// <summary>
        /// Rebuilds the whole buffer on every draw pass, then copies it unscaled to the view's
        /// top-left corner.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            Redraw();
            canvas.DrawBitmap(bufferedBitmap, 0, 0, null);
        }

        void Redraw()
        {
            if (bufferedCanvas == null)
            {
                bufferedBitmap = Bitmap.CreateBitmap(FullWidth, FullHeight, Bitmap.Config.Argb8888);
                bufferedCanvas = new Canvas(bufferedBitmap);
            }

            float _padding = 4;
            // Circle radius is 3/8 of the smaller cell side, worked out in integer arithmetic:
            // with step_w 120 and step_h 133 it is 120*3/8 = 45.
            float _dot_r = (step_h > step_w ? step_w : step_h) * 3 / 8;

            // Returning before the white fill leaves the buffer untouched: empty on the first
            // draw, or the previous picture afterwards.
            if (position == null) return;

            bufferedCanvas.DrawRect(0, 0, FullWidth, FullHeight, white);

            // The last row (j = cnt_h - 1) is never drawn; the arrays need at least cnt_h - 1 rows
            // and cnt_w columns, and lines[j, 1] is also read while in column 0.
            for (int j = 0; j < cnt_h - 1; j++)
                for (int i = 0; i < cnt_w; i++)
                {
                    // Row 0, column 0 gets the "A" marker whenever the cell to its right holds
                    // line data, and this branch takes precedence over anything in position[0,0]
                    // or lines[0,0]. The marker is a half-radius circle crossed by a diagonal,
                    // with a lead from its right edge to the cell's right edge meeting column 1.
                    if (j == 0 && i == 0 && lines[j, i + 1] != 0)
                    {
                        // textSize / 2 is integer division done before the float padding is added.
                        bufferedCanvas.DrawText("A", textSize / 2 + _padding, step_h / 2 + textSize / 2, textPaintBig);
                        bufferedCanvas.DrawCircle(step_w / 2 + textSize / 2, step_h / 2, _dot_r / 2, black);
                        bufferedCanvas.DrawLine(step_w / 2 + textSize / 2 - _dot_r / 2, step_h / 2 + _dot_r / 2, step_w / 2 + textSize / 2 + _dot_r / 2, step_h / 2 - _dot_r / 2, black);
                        bufferedCanvas.DrawLine(step_w / 2 + textSize / 2 + _dot_r / 2, step_h / 2, step_w, step_h / 2, black);
                    }
                    else if (position[j, i] != 0 || lines[j, i] != 0)
                    {
                        if (lines[j, i] != 0)
                        {
                            // Any of bits 25 to 28 fills the circle; GetPaintFill takes its colour
                            // from bit 25, 26 or 27 in that order, so bit 28 on its own gives the
                            // black fill.
                            if (((lines[j, i] >> 25) & 1) != 0 || ((lines[j, i] >> 26) & 1) != 0 || ((lines[j, i] >> 27) & 1) != 0 || ((lines[j, i] >> 28) & 1) != 0)
                                bufferedCanvas.DrawCircle(i * step_w + step_w / 2, j * step_h + step_h / 2, _dot_r, GetPaintFill(lines[j, i]));

                            // Bits 0, 1 and 22 outline the circle solid, long-dashed or
                            // short-dashed; GetPaintLine cannot return null here because one of
                            // those bits is set.
                            if (((lines[j, i] >> 0) & 1) != 0 || ((lines[j, i] >> 1) & 1) != 0 || ((lines[j, i] >> 22) & 1) != 0)
                                bufferedCanvas.DrawCircle(i * step_w + step_w / 2, j * step_h + step_h / 2, _dot_r, GetPaintLine(lines[j, i]));

                            // Bits 2 to 5 run from the left, right, top or bottom edge and stop at
                            // the circle's rim on that side; bit 2, for example, goes from x =
                            // i*step_w to the center minus _dot_r.
                            if (((lines[j, i] >> 2) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w, j * step_h + step_h / 2, i * step_w + step_w / 2 - _dot_r, j * step_h + step_h / 2, black);

                            if (((lines[j, i] >> 3) & 1) != 0)
                                bufferedCanvas.DrawLine((i + 1) * step_w, j * step_h + step_h / 2, (i + 1) * step_w - step_w / 2 + _dot_r, j * step_h + step_h / 2, black);

                            if (((lines[j, i] >> 4) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, j * step_h, i * step_w + step_w / 2, j * step_h + step_h / 2 - _dot_r, black);

                            if (((lines[j, i] >> 5) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, (j + 1) * step_h, i * step_w + step_w / 2, (j + 1) * step_h - step_h / 2 + _dot_r, black);

                            // Bits 6 to 9 run from the cell center out to the left, right, top or
                            // bottom edge, crossing any circle.
                            if (((lines[j, i] >> 6) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, j * step_h + step_h / 2, i * step_w, j * step_h + step_h / 2, black);

                            if (((lines[j, i] >> 7) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, j * step_h + step_h / 2, (i + 1) * step_w, j * step_h + step_h / 2, black);

                            if (((lines[j, i] >> 8) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, j * step_h + step_h / 2, i * step_w + step_w / 2, j * step_h, black);

                            if (((lines[j, i] >> 9) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, j * step_h + step_h / 2, i * step_w + step_w / 2, (j + 1) * step_h, black);

                            // Bits 10 to 13 each draw half of a horizontal edge: 10 bottom-left,
                            // 11 bottom-right, 12 top-left, 13 top-right.
                            if (((lines[j, i] >> 10) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, (j + 1) * step_h, i * step_w, (j + 1) * step_h, black);

                            if (((lines[j, i] >> 11) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, (j + 1) * step_h, (i + 1) * step_w, (j + 1) * step_h, black);

                            if (((lines[j, i] >> 12) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w, j * step_h, i * step_w + step_w / 2, j * step_h, black);

                            if (((lines[j, i] >> 13) & 1) != 0)
                                bufferedCanvas.DrawLine(i * step_w + step_w / 2, j * step_h, (i + 1) * step_w, j * step_h, black);

                            // Bit 14 puts a pointPaint dot, 5 dp across, on the right edge at
                            // mid-height.
                            if (((lines[j, i] >> 14) & 1) != 0)
                                bufferedCanvas.DrawPoint((i + 1) * step_w, j * step_h + step_h / 2, pointPaint);

                            // Bits 15 and 16 trace the right edge from mid-height down (15) or up
                            // (16).
                            if (((lines[j, i] >> 15) & 1) != 0)
                                bufferedCanvas.DrawLine((i + 1) * step_w, j * step_h + step_h / 2, (i + 1) * step_w, (j + 1) * step_h, black);

                            if (((lines[j, i] >> 16) & 1) != 0)
                                bufferedCanvas.DrawLine((i + 1) * step_w, j * step_h + step_h / 2, (i + 1) * step_w, j * step_h, black);

                            // Bit 17 covers the cell, inset by the 4 px padding, with red_fill; it
                            // is drawn after the circle and lines, so it lies over them but under
                            // the label.
                            if (((lines[j, i] >> 17) & 1) != 0)
                                bufferedCanvas.DrawRect(i * step_w + _padding, j * step_h + _padding, (i + 1) * step_w - _padding, (j + 1) * step_h - _padding, red_fill);
                        }
                        // Labels are drawn last. With name false the integer is printed; with name
                        // true, names[j, i] must be non-null for every non-zero position because
                        // ToString is called on it. The baseline sits textSize/2 - 2 px below the
                        // cell center, which roughly centres the text vertically.
                        if (position[j, i] != 0)
                        {

                            if (!name)
                                bufferedCanvas.DrawText(position[j, i].ToString(), i * step_w + step_w / 2, j * step_h + step_h / 2 + (textSize / 2) - (_padding / 2), textPaintNormal);
                            else
                                bufferedCanvas.DrawText(names[j, i].ToString(), i * step_w + step_w / 2, j * step_h + step_h / 2 + (textSize / 2) - (_padding / 2), textPaintNormal);
                        }
                    }
                    else if (j != 0 && i == 0 && lines[j, i] == 0 && lines[j, i + 1] != 0 && position[j, i] == 0)
                    {
                        // Column 0 of later rows gets the same marker labelled "B" when that cell
                        // is empty and column 1 holds line data; lines[j,0] and position[j,0] are
                        // already zero whenever this branch is reached.
                        bufferedCanvas.DrawText("B", textSize / 2 + _padding, step_h * j + step_h / 2 + textSize / 2, textPaintBig);
                        bufferedCanvas.DrawCircle(step_w / 2 + textSize / 2, step_h * j + step_h / 2, _dot_r / 2, black);
                        bufferedCanvas.DrawLine(step_w / 2 + textSize / 2 - _dot_r / 2, step_h * j + step_h / 2 + _dot_r / 2, step_w / 2 + textSize / 2 + _dot_r / 2, step_h * j + step_h / 2 - _dot_r / 2, black);
                        bufferedCanvas.DrawLine(step_w / 2 + textSize / 2 + _dot_r / 2, step_h * j + step_h / 2, step_w, step_h * j + step_h / 2, black);
                    }
                }
        }

        /// <summary>
        /// The style comes from the first set bit among 0 (solid), 1 (dash 10 on, 3 off) and 22
        /// (dash 5 on, 5 off); the colour comes from the first set bit among 25 red, 26 green and
        /// 27 orange, otherwise black. Data with bits 1 and 26 set gives green_dot_line. Returns
        /// null when none of 0, 1 or 22 is set.
        /// </summary>
        Paint GetPaintLine(int data)
        {
            if (((data >> 0) & 1) != 0)
            {
                if (((data >> 25) & 1) != 0)
                    return red_line;
                else if (((data >> 26) & 1) != 0)
                    return green_line;
                else if (((data >> 27) & 1) != 0)
                    return orange_line;
                else
                    return black_line;
            }
            else if (((data >> 1) & 1) != 0)
            {
                if (((data >> 25) & 1) != 0)
                    return red_dot_line;
                else if (((data >> 26) & 1) != 0)
                    return green_dot_line;
                else if (((data >> 27) & 1) != 0)
                    return orange_dot_line;
                else
                    return black_dot_line;
            }
            else if (((data >> 22) & 1) != 0)
            {
                if (((data >> 25) & 1) != 0)
                    return red_dot;
                else if (((data >> 26) & 1) != 0)
                    return green_dot;
                else if (((data >> 27) & 1) != 0)
                    return orange_dot;
                else
                    return black_dot;
            }
            else
                return null;
        }

        /// <summary>
        /// Colour precedence matches GetPaintLine, so data with bits 25 and 27 both set gives
        /// red_fill.
        /// </summary>
        Paint GetPaintFill(int data)
        {
            if (((data >> 25) & 1) != 0)
                return red_fill;
            else if (((data >> 26) & 1) != 0)
                return green_fill;
            else if (((data >> 27) & 1) != 0)
                return orange_fill;
            else
                return black_fill;
        }

        /// <summary>
        /// Width is the offered size but never less than FullWidth, and height is always FullHeight
        /// whatever the spec says; any width beyond FullWidth is not painted by the buffer.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int desiredWidth = MeasureSpec.GetSize(widthMeasureSpec);
            this.SetMeasuredDimension(desiredWidth < FullWidth ? FullWidth : desiredWidth, FullHeight);
        }

        void Initialize()
        {
            // Stroke multiplier, making the coloured lines and outlines 2 dp wide.
            int line = 2;
            black = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                StrokeWidth = px
            };
            black.SetStyle(Paint.Style.Stroke);

            black2 = new Paint()
            {
                AntiAlias = false,
                Color = Color.ParseColor(Enums.Colors.Black),
                StrokeWidth = line * px
            };
            black2.SetStyle(Paint.Style.Stroke);

            // Fill paint that clears the buffer at the start of each Redraw.
            white = new Paint()
            {
                AntiAlias = false,
                Color = Color.ParseColor(Enums.Colors.White),
                StrokeWidth = px
            };
            white.SetStyle(Paint.Style.Fill);

            red_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Red),
                StrokeWidth = line * px
            };
            green_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Green),
                StrokeWidth = line * px
            };
            orange_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Orange),
                StrokeWidth = line * px
            };
            black_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                StrokeWidth = line * px
            };
            red_line.SetStyle(Paint.Style.Stroke);
            green_line.SetStyle(Paint.Style.Stroke);
            orange_line.SetStyle(Paint.Style.Stroke);
            black_line.SetStyle(Paint.Style.Stroke);

            // Fill-style paints for circle interiors, with red_fill also used for the bit 17 box;
            // StrokeWidth has no effect on filled circles and rectangles.
            red_fill = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Red25),
                StrokeWidth = line * px
            };
            green_fill = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Green25),
                StrokeWidth = line * px
            };
            orange_fill = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Orange25),
                StrokeWidth = line * px
            };
            black_fill = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Black25),
                StrokeWidth = line * px
            };
            red_fill.SetStyle(Paint.Style.Fill);
            green_fill.SetStyle(Paint.Style.Fill);
            orange_fill.SetStyle(Paint.Style.Fill);
            black_fill.SetStyle(Paint.Style.Fill);


            red_dot_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Red),
                StrokeWidth = line * px
            };
            green_dot_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Green),
                StrokeWidth = line * px
            };
            orange_dot_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Orange),
                StrokeWidth = line * px
            };
            black_dot_line = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                StrokeWidth = line * px
            };
            red_dot_line.SetStyle(Paint.Style.Stroke);
            green_dot_line.SetStyle(Paint.Style.Stroke);
            orange_dot_line.SetStyle(Paint.Style.Stroke);
            black_dot_line.SetStyle(Paint.Style.Stroke);
            // Dash lengths are in pixels and are not multiplied by px, so dashes appear shorter on
            // denser screens.
            red_dot_line.SetPathEffect(new DashPathEffect(new float[] { 10, 3 }, 0));
            green_dot_line.SetPathEffect(new DashPathEffect(new float[] { 10, 3 }, 0));
            orange_dot_line.SetPathEffect(new DashPathEffect(new float[] { 10, 3 }, 0));
            black_dot_line.SetPathEffect(new DashPathEffect(new float[] { 10, 3 }, 0));


            red_dot = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Red),
                StrokeWidth = line * px
            };
            green_dot = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Green),
                StrokeWidth = line * px
            };
            orange_dot = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Orange),
                StrokeWidth = line * px
            };
            black_dot = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                StrokeWidth = line * px
            };
            red_dot.SetStyle(Paint.Style.Stroke);
            green_dot.SetStyle(Paint.Style.Stroke);
            orange_dot.SetStyle(Paint.Style.Stroke);
            black_dot.SetStyle(Paint.Style.Stroke);
            red_dot.SetPathEffect(new DashPathEffect(new float[] { 5, 5 }, 0));
            green_dot.SetPathEffect(new DashPathEffect(new float[] { 5, 5 }, 0));
            orange_dot.SetPathEffect(new DashPathEffect(new float[] { 5, 5 }, 0));
            black_dot.SetPathEffect(new DashPathEffect(new float[] { 5, 5 }, 0));

            // Center alignment makes the x passed to DrawText the horizontal middle of the text;
            // Stroke style draws glyph outlines rather than filled glyphs.
            textPaintBig = new Paint
            {
                AntiAlias = true,
                SubpixelText = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                TextSize = textSizeBig,
                TextAlign = Paint.Align.Center
            };
            textPaintBig.SetStyle(Paint.Style.Stroke);

            textPaintNormal = new Paint
            {
                AntiAlias = true,
                SubpixelText = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                TextSize = textSize,
                TextAlign = Paint.Align.Center
            };
            textPaintNormal.SetStyle(Paint.Style.Stroke);

            textPaintSmall = new Paint
            {
                AntiAlias = true,
                SubpixelText = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                TextSize = textSizeSmall,
                TextAlign = Paint.Align.Center
            };
            textPaintSmall.SetStyle(Paint.Style.Stroke);

            // The 5 dp stroke sets the size of the bit 14 dot.
            pointPaint = new Paint
            {
                AntiAlias = true,
                Color = Color.ParseColor(Enums.Colors.Black),
                StrokeWidth = 5 * px
            };
            pointPaint.SetStyle(Paint.Style.Stroke);
        }
    }
}
