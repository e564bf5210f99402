/*
 * Custom-drawn WinForms controls. TSmartProgressBar paints its own fill, an optional border or
 * 10-pixel segment lines, and percent text; it clamps Value and Maximum to non-negative and
 * repaints on each change. DataGridViewGroupCell links child cells to a group parent and paints
 * group cells with a running group number and child cells with an indented marker, in place of
 * their value. LRTabControl fills each tab white when selected and in the control colour
 * otherwise, and centers its caption.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Obremex.ThirdPart.WinForm.Control
{
    public enum TProgressBarBorderStyle
    {
        None,
        Single,
        Sgement
    }

    /// <summary>
    /// 自绘进度条
    /// </summary>
    public class TSmartProgressBar : System.Windows.Forms.Control
    {
        private int maximum = 100;
        private int value = 0;

        public TSmartProgressBar()
        {
            // UserPaint with double buffering lets OnPaint draw everything without flicker, and
            // ResizeRedraw repaints on any size change.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public TProgressBarBorderStyle ProgressBarBoderStyle { get; set; }
        public Color ProgressBarFillColor { get; set; } = Color.LightSkyBlue;
        public bool ProgressBarPercent { get; set; }

        public int Maximum
        {
            get { return maximum; }
            set { maximum = Math.Max(0, value); Invalidate(); }
        }

        public int Value
        {
            get { return value; }
            // Value may exceed Maximum; Ratio caps the drawn fraction at 1.
            set { this.value = Math.Max(0, value); Invalidate(); }
        }

        /// <summary>
        /// 已完成的比例，Maximum为0时为0
        /// </summary>
        public double Ratio
        {
            // With Maximum 120, a value of 30 gives 0.25 and a value of 150 gives 1; Maximum 0
            // gives 0 and avoids a division by zero.
            get { return maximum == 0 ? 0 : Math.Min(1d, (double)value / maximum); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, Width - 1, Height - 1);
            using (Brush fill = new SolidBrush(ProgressBarFillColor))
            {
                // The fill is inset by one pixel on each side; a width of 202 at ratio 0.5 fills
                // 100 pixels starting at x = 1.
                e.Graphics.FillRectangle(fill, 1, 1, (int)((Width - 2) * Ratio), Height - 2);
            }
            switch (ProgressBarBoderStyle)
            {
                case TProgressBarBorderStyle.Single:
                    e.Graphics.DrawRectangle(Pens.Gray, rect);
                    break;
                case TProgressBarBorderStyle.Sgement:
                    e.Graphics.DrawRectangle(Pens.Gray, rect);
                    // Lines in the control colour every 10 pixels divide the fill into segments; a
                    // width of 35 draws lines at x = 10, 20 and 30.
                    for (int x = 10; x < Width - 1; x += 10)
                    {
                        e.Graphics.DrawLine(SystemPens.Control, x, 1, x, Height - 2);
                    }
                    break;
            }
            if (ProgressBarPercent)
            {
                // The percent is rounded to a whole number, so ratio 0.256 gives "26%".
                TextRenderer.DrawText(e.Graphics, Math.Round(Ratio * 100) + "%", Font, rect, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }

    public class DataGridViewEx : DataGridView
    {
    }

    public class DataGridViewGroupColumn : DataGridViewColumn
    {
        public DataGridViewGroupColumn() : base(new DataGridViewGroupCell())
        {
        }
    }

    /// <summary>
    /// 分组单元格: 组行显示序号，子行缩进
    /// </summary>
    public class DataGridViewGroupCell : DataGridViewTextBoxCell
    {
        private readonly Dictionary<string, DataGridViewGroupCell> children = new Dictionary<string, DataGridViewGroupCell>();

        public DataGridViewGroupCell GroupParent { get; private set; }

        public void AddChildCell(string key, DataGridViewGroupCell cell)
        {
            // Null cells and repeated keys are ignored, so the first cell added under a key stays.
            if (cell == null || children.ContainsKey(key))
            {
                return;
            }
            children.Add(key, cell);
            // Setting GroupParent is what switches the child cell to the indented painting.
            cell.GroupParent = this;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base draws background, borders and selection with an empty formatted value, so
            // the cell's own value is never shown.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, "", errorText, cellStyle, advancedBorderStyle, paintParts);
            string text;
            Rectangle bounds = cellBounds;
            if (GroupParent == null)
            {
                // The number counts parentless group cells in this column from row 0 up to this
                // row. With group cells in rows 0 and 3 and children in rows 1 and 2, row 3 shows
                // 2.
                int number = 1;
                for (int i = 0; i < rowIndex; i++)
                {
                    DataGridViewGroupCell cell = DataGridView[ColumnIndex, i] as DataGridViewGroupCell;
                    if (cell != null && cell.GroupParent == null)
                    {
                        number++;
                    }
                }
                text = number.ToString();
            }
            else
            {
                text = "└";
                // Child cells are shifted 12 pixels right and shown as "└".
                bounds.X += 12;
                bounds.Width -= 12;
            }
            TextRenderer.DrawText(graphics, text, cellStyle.Font, bounds, cellStyle.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}

namespace Obremex.Download
{
    /// <summary>
    /// 选项卡在左侧，标题横向绘制
    /// </summary>
    public class LRTabControl : TabControl
    {
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // TabControl raises DrawItem only when DrawMode is OwnerDrawFixed, so this painting
            // applies only in that mode.
            Rectangle bounds = GetTabRect(e.Index);
            bool selected = e.Index == SelectedIndex;
            e.Graphics.FillRectangle(selected ? Brushes.White : SystemBrushes.Control, bounds);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, bounds, Color.Black, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            // The base call comes last and raises the DrawItem event, so handlers can draw over
            // this painting.
            base.OnDrawItem(e);
        }
    }
}
