// Stand-in for MoveGraphLibrary's Rectangle_CellsInView (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A rectangle of equal cells (row by row) that shows at least MinCellsInView of them; the caller's delegate draws it.
    // Its right side, bottom side and bottom right corner resize it by whole cells, the cells flowing row by row into
    // the new columns or rows; its inside moves it.
    public class Rectangle_CellsInView : GraphicalObject
    {
        const int nodeCorner = 0, nodeRight = 1, nodeBottom = 2, nodeInside = 3;

        PointF ptLT;                // top left of the area; the cells start 1 pixel inside
        int nCells, nColumns, nRows;
        float wCell, hCell;
        Delegate_Draw drawCells;

        public Rectangle_CellsInView (Form frm, Mover mvr, RectangleF rcArea, int cells, float cellWidth, float cellHeight, Delegate_Draw draw)
        {
            ptLT = rcArea.Location;
            nCells = Math.Max (cells, 1);
            wCell = cellWidth;
            hCell = cellHeight;
            drawCells = draw;
            Layout ((int) Math.Round ((rcArea.Width - 2) / wCell), (int) Math.Round ((rcArea.Height - 2) / hCell));
        }

        // columns within 1..MinCellsInView, rows enough for all cells and not more than MinCellsInView
        void Layout (int cols, int rows)
        {
            nColumns = Math.Min (Math.Max (cols, 1), nCells);
            nRows = Math.Min (Math.Max (rows, (nCells + nColumns - 1) / nColumns), nCells);
        }

        public int MinCellsInView { get { return (nCells); } }
        public int Columns { get { return (nColumns); } }
        public int Rows { get { return (nRows); } }
        public float CellWidth { get { return (wCell); } }
        public float CellHeight { get { return (hCell); } }
        public PointF Location { get { return (new PointF (ptLT.X + 1, ptLT.Y + 1)); } }
        public RectangleF Area { get { return (new RectangleF (ptLT, new SizeF (nColumns * wCell + 2, nRows * hCell + 2))); } }
        public RectangleF RectAround { get { return (Area); } }

        public RectangleF CellArea (int iCell)
        {
            return (new RectangleF (ptLT.X + 1 + (iCell % nColumns) * wCell, ptLT.Y + 1 + (iCell / nColumns) * hCell, wCell, hCell));
        }
        // the cell (of the first MinCellsInView) under the point, -1 if none
        public int OccupiedCell (Point pt)
        {
            float x = pt.X - (ptLT.X + 1), y = pt.Y - (ptLT.Y + 1);
            if (x < 0 || y < 0 || x >= nColumns * wCell || y >= nRows * hCell) return (-1);
            int iCell = (int) (y / hCell) * nColumns + (int) (x / wCell);
            return (iCell < nCells ? iCell : -1);
        }

        public override void DefineCover ()
        {
            RectangleF rc = Area;
            PointF rt = new PointF (rc.Right, rc.Top), rb = new PointF (rc.Right, rc.Bottom), lb = new PointF (rc.Left, rc.Bottom);
            cover = new Cover (new CoverNode [] {
                new CoverNode (nodeCorner, rb, 5f, Cursors.SizeNWSE),
                new CoverNode (nodeRight, rt, rb, 3, Cursors.SizeWE),
                new CoverNode (nodeBottom, lb, rb, 3, Cursors.SizeNS),
                new CoverNode (nodeInside, new PointF [] { rc.Location, rt, rb, lb }, Cursors.Hand) });
        }
        // nothing to remember: the sides follow the mouse by whole cells, the window acts on a click in a cell
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
        }
        public override void Move (int dx, int dy)
        {
            ptLT += new Size (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left) return (false);
            int cols = (int) Math.Round ((ptM.X - ptLT.X - 2) / wCell), rows = (int) Math.Round ((ptM.Y - ptLT.Y - 2) / hCell);
            switch (iNode)
            {
                case nodeCorner: Layout (cols, rows); break;
                case nodeRight: Layout (cols, 0); break;                                // as few rows as the cells need
                case nodeBottom:
                    rows = Math.Min (Math.Max (rows, 1), nCells);
                    Layout ((nCells + rows - 1) / rows, 0);                             // as few columns as the cells need
                    break;
                default:
                    if (!Movable) return (false);
                    Move (dx, dy);
                    break;
            }
            return (true);
        }
        public void Draw (Graphics grfx)
        {
            if (drawCells != null) drawCells (grfx);
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                regkey.SetValue ("Cells_" + strAdd, new string [] { ptLT.X.ToString (), ptLT.Y.ToString (), nCells.ToString (),
                        wCell.ToString (), hCell.ToString (), nColumns.ToString (), nRows.ToString () },
                    RegistryValueKind.MultiString);
            }
            catch { }
        }
        public static Rectangle_CellsInView FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd, Delegate_Draw draw)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue ("Cells_" + strAdd);
                if (strs == null || strs.Length != 7) return (null);
                float w = Convert.ToSingle (strs [3]), h = Convert.ToSingle (strs [4]);
                int cols = Convert.ToInt32 (strs [5]), rows = Convert.ToInt32 (strs [6]);
                return (new Rectangle_CellsInView (frm, mvr, new RectangleF (Auxi_Convert.ToPointF (strs, 0), new SizeF (cols * w + 2, rows * h + 2)),
                                                   Convert.ToInt32 (strs [2]), w, h, draw));
            }
            catch { return (null); }
        }
    }
}
