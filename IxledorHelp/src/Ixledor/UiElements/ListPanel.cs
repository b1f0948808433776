using System.Drawing;
using System.Windows.Forms;

namespace Ixledor.UiElements
{
    /// <summary>
    /// A one-column table of rows, each added under the last.
    /// </summary>
    internal class ListPanel : TableLayoutPanel
    {
        public bool Sorted { get; set; }

        public void Add(Control row)
        {
            row.Dock = DockStyle.Top;
            RowCount = Controls.Count + 1;
            Controls.Add(row, 0, Controls.Count);
        }

        /// <summary>
        /// Adds a check result as a row: its pass or fail icon and title above its message.
        /// </summary>
        internal void Add(ErrorInfo info)
        {
            Ixledor.Branding.Theme theme = ThemeProvider.GetTheme();
            ResultSplitContainer item = new ResultSplitContainer();
            item.BackColor = theme.ColorBackMediumDark;
            item.Panel2.BackColor = theme.ColorBackMedium;
            PictureBox icon = new PictureBox { Size = new Size(20, 20), SizeMode = PictureBoxSizeMode.Zoom,
                Image = info.wasSuccessful ? ImageLibrary.GetDoneIcon() : ImageLibrary.GetErrorIcon() };
            Label title = new Label { Text = info.GetTitle(), AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
            FlowLayoutPanel header = new FlowLayoutPanel { Dock = DockStyle.Fill };
            header.Controls.Add(icon);
            header.Controls.Add(title);
            item.Panel1.Controls.Add(header);
            item.Panel2.Controls.Add(new Label { Text = info.GetMessage(), Dock = DockStyle.Fill, BackColor = theme.ColorBackLight });
            Add(item);
        }

        public void Clear()
        {
            Controls.Clear();
            RowCount = 1;
        }
    }

    /// <summary>
    /// One row of a result list: a header in Panel1 above a text in Panel2.
    /// </summary>
    internal class ResultSplitContainer : SplitContainer
    {
        public ResultSplitContainer()
        {
            Orientation = Orientation.Horizontal;
            Height = 72;
            SplitterDistance = 28;
            IsSplitterFixed = true;
            SplitterWidth = 1;
        }
    }
}
