// Stand-in for MoveGraphLibrary's ListView_GR (the library can't be had): written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A table drawn on the form: a header row and rows of cells (texts given row by row), moved by any point of it;
    // it may have a comment beside it, which moves with it and also on its own
    public class ListView_GR : GraphicalObject
    {
        const string nameMain = "ListView_GR_";

        Form form;
        Mover supervisor;
        PointF ptLT;
        float width, height;
        string [] heads;
        float [] widths;
        List<string []> rows = new List<string []> ();
        Font fntHead, font;
        Color clrText = Color.Black, clrBack = Color.White, clrHeadBack = Color.Gainsboro;
        bool bVerGrid = false;
        int [] underlined = new int [0];
        ListMaxHeight maxHeight = ListMaxHeight.None;
        Comment_Adh comment;
        Form_ElementTuning formTuning;

        // items: the cells row by row (null: no rows); sortDefault: the column that orders the rows, -1 for none
        // (every caller gives -1: the rows stay in the given order)
        public ListView_GR (Form frm, Mover mvr, RectangleF rc, string [] header, Font fntHeader, string [] items, Font fnt,
                            int sortDefault = -1)
        {
            form = frm;
            supervisor = mvr;
            ptLT = rc.Location;
            width = rc.Width;
            height = rc.Height;
            heads = (string []) header.Clone ();
            widths = new float [heads.Length];
            for (int i = 0; i < widths.Length; i++) widths [i] = rc.Width / widths.Length;
            fntHead = fntHeader;
            font = fnt;
            SetRows (items);
        }

        void SetRows (string [] items)
        {
            rows.Clear ();
            int nCols = heads.Length;
            for (int k = 0; items != null && k < items.Length; k += nCols)
            {
                string [] row = new string [nCols];
                for (int j = 0; j < nCols; j++) row [j] = k + j < items.Length ? items [k + j] : "";
                rows.Add (row);
            }
        }

        public PointF Location { get { return (ptLT); } }
        public float Left { get { return (ptLT.X); } }
        public float Top { get { return (ptLT.Y); } }
        public float Right { get { return (ptLT.X + width); } }
        public float Bottom { get { return (ptLT.Y + height); } }
        public RectangleF RectAround { get { return (new RectangleF (ptLT, new SizeF (width, height))); } }
        public float Width { get { return (width); } set { float w = width; width = Math.Max (value, 10); KeepComment (w, height); DefineCover (); } }
        public float Height { get { return (height); } set { float h = height; height = Math.Max (value, Height_Header); KeepComment (width, h); DefineCover (); } }
        // the comment keeps its place to the list that was w0 x h0: beyond a side it goes with that side, over the list it scales
        void KeepComment (float w0, float h0)
        {
            if (comment == null) return;
            Func<float, float, float, float, float> follow = (c, start, s0, s1) => c >= start + s0 ? c + s1 - s0 : c > start ? start + (c - start) * s1 / s0 : c;
            comment.Location = new PointF (follow (comment.Location.X, ptLT.X, w0, width), follow (comment.Location.Y, ptLT.Y, h0, height));
        }
        public int ColumnsNumber { get { return (heads.Length); } }
        public int ItemsNumber { get { return (rows.Count); } }
        public float [] ColumnsWidth { get { return ((float []) widths.Clone ()); } }
        public float ColumnsSumWidth
        {
            get
            {
                float sum = 0;
                foreach (float w in widths) sum += w;
                return (sum);
            }
        }
        public float Height_Header
        {
            get
            {
                int nLines = 1;
                foreach (string str in heads) nLines = Math.Max (nLines, str.Split ('\n').Length);
                return (nLines * fntHead.GetHeight () + 6);
            }
        }
        public float Height_SingleLine { get { return (font.GetHeight () + 4); } }
        public Font Font_Head { get { return (fntHead); } }
        // a new font: the list fits its texts again
        public Font Font { get { return (font); } set { font = value; OptimalWidth (); OptimalHeight (); } }
        public bool ShowVerGrid { get { return (bVerGrid); } set { bVerGrid = value; } }
        // the rows with a line under them
        public int [] UnderlinedItems { get { return (underlined); } set { underlined = value ?? new int [0]; } }
        // None: the list is as tall as its rows (OptimalHeight), also when their number changes
        public ListMaxHeight MaximumHeightLimit { get { return (maxHeight); } set { maxHeight = value; } }
        public Comment_Adh Comment { get { return (comment); } }

        public void SetColumnWidth (int iCol, float w)
        {
            if (iCol >= 0 && iCol < widths.Length) widths [iCol] = Math.Max (w, 4);
        }
        // each column as wide as its widest text, the list as wide as its columns
        public void OptimalWidth ()
        {
            for (int j = 0; j < heads.Length; j++)
            {
                float w = Auxi_Geometry.String_Measure (form, heads [j], fntHead).Width;
                foreach (string [] row in rows) w = Math.Max (w, Auxi_Geometry.String_Measure (form, row [j], font).Width);
                widths [j] = w + 8;
            }
            Width = ColumnsSumWidth;
        }
        public void OptimalHeight ()
        {
            Height = Height_Header + rows.Count * Height_SingleLine + 2;
        }
        public void Subitem (int iRow, int iCol, string str)
        {
            if (iRow >= 0 && iRow < rows.Count && iCol >= 0 && iCol < heads.Length) rows [iRow] [iCol] = str;
        }
        // new cells row by row; the number of rows follows them
        public void RenewText (string [] items)
        {
            int nRows = rows.Count;
            SetRows (items);
            if (rows.Count != nRows && maxHeight == ListMaxHeight.None) OptimalHeight ();
        }
        // every cell blank, the rows kept
        public void RemoveText ()
        {
            foreach (string [] row in rows)
                for (int j = 0; j < row.Length; j++) row [j] = "";
        }
        public void SetComment (Side side, SideAlignment align, float gap, string txt, Font fnt, double angleDeg, Color clr)
        {
            comment = new Comment_Adh (form, supervisor, ID, RectAround, side, align, gap, txt, fnt, angleDeg, clr);
        }

        public override void DefineCover ()
        {
            cover = new Cover (new CoverNode [] { new CoverNode (0, Auxi_Geometry.Rectangle_Border (RectAround)) });
            if (TransparentForMover) cover.SetBehaviour (Behaviour.Transparent);
        }
        // the comment goes above the list, so that it is caught on its own
        public new void IntoMover (Mover mover, int iPos)
        {
            mover.Insert (iPos, this);
            if (comment != null) mover.Insert (iPos, comment);
        }
        public void Draw (Graphics grfx)
        {
            RectangleF rc = RectAround;
            float hHead = Height_Header, hLine = Height_SingleLine;
            using (SolidBrush brush = new SolidBrush (clrBack)) grfx.FillRectangle (brush, rc);
            using (SolidBrush brush = new SolidBrush (clrHeadBack)) grfx.FillRectangle (brush, rc.X, rc.Y, rc.Width, Math.Min (hHead, rc.Height));
            Region clipOld = grfx.Clip;
            grfx.SetClip (rc);
            using (SolidBrush brush = new SolidBrush (clrText))
            using (Pen pen = new Pen (Color.DarkGray))
            using (StringFormat fmtHead = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (StringFormat fmtCell = new StringFormat (StringFormatFlags.NoWrap) { LineAlignment = StringAlignment.Center })
            {
                float x = rc.X;
                for (int j = 0; j < heads.Length; j++)
                {
                    grfx.DrawString (heads [j], fntHead, brush, new RectangleF (x, rc.Y, widths [j], hHead), fmtHead);
                    for (int i = 0; i < rows.Count; i++)
                        grfx.DrawString (rows [i] [j], font, brush, new RectangleF (x + 3, rc.Y + hHead + i * hLine, widths [j] - 4, hLine), fmtCell);
                    x += widths [j];
                    if (bVerGrid) grfx.DrawLine (pen, x, rc.Y, x, rc.Bottom);
                }
                grfx.DrawLine (pen, rc.X, rc.Y + hHead, rc.Right, rc.Y + hHead);
                foreach (int i in underlined)
                    grfx.DrawLine (pen, rc.X, rc.Y + hHead + (i + 1) * hLine, rc.Right, rc.Y + hHead + (i + 1) * hLine);
            }
            grfx.Clip = clipOld;
            grfx.DrawRectangle (Pens.Gray, rc.X, rc.Y, rc.Width, rc.Height);
            if (comment != null) comment.Draw (grfx);
        }
        // nothing to prepare: the list is only moved
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
        }
        public override void Move (int dx, int dy)
        {
            ptLT += new Size (dx, dy);
            if (comment != null)
            {
                comment.Move (dx, dy);
                comment.DefineCover ();
            }
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left || !Movable) return (false);
            Move (dx, dy);
            return (true);
        }

        public void ParametersDialog (Form owner, EventHandler onChange, Point ptScreen)
        {
            CloseTuningForm ();
            formTuning = new Form_ElementTuning (owner, this, onChange, ptScreen, "List");
            formTuning.AddFont ("Header", () => fntHead, fnt => { fntHead = fnt; OptimalWidth (); OptimalHeight (); });
            formTuning.AddFont ("Cells", () => font, fnt => Font = fnt);
            formTuning.AddColor ("Text", () => clrText, clr => clrText = clr);
            formTuning.AddColor ("Background", () => clrBack, clr => clrBack = clr);
            formTuning.AddColor ("Header background", () => clrHeadBack, clr => clrHeadBack = clr);
            formTuning.Show ();
        }
        public void CloseTuningForm ()
        {
            Form_ElementTuning.Close (ref formTuning);
        }

        // the values: position and size, fonts, colours, grid, numbers of columns, rows and underlined rows,
        // then the column widths, the header, the underlined rows and the cells row by row
        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                List<string> strs = new List<string> {
                        ptLT.X.ToString (), ptLT.Y.ToString (), width.ToString (), height.ToString (),
                        fntHead.Name, fntHead.SizeInPoints.ToString (), ((int) fntHead.Style).ToString (),
                        font.Name, font.SizeInPoints.ToString (), ((int) font.Style).ToString () };
                foreach (Color clr in new Color [] { clrText, clrBack, clrHeadBack })
                    strs.AddRange (new string [] { clr.A.ToString (), clr.R.ToString (), clr.G.ToString (), clr.B.ToString () });
                strs.AddRange (new string [] { bVerGrid.ToString (), heads.Length.ToString (), rows.Count.ToString (), underlined.Length.ToString () });
                foreach (float w in widths) strs.Add (w.ToString ());
                strs.AddRange (heads);
                foreach (int i in underlined) strs.Add (i.ToString ());
                foreach (string [] row in rows) strs.AddRange (row);
                regkey.SetValue (nameMain + strAdd, strs.ToArray (), RegistryValueKind.MultiString);
                if (comment != null) comment.IntoRegistry (regkey, nameMain + strAdd);
            }
            catch { }
        }
        public static ListView_GR FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue (nameMain + strAdd);
                if (strs == null || strs.Length < 26) return (null);
                for (int i = 0; i < strs.Length; i++) strs [i] = strs [i] ?? "";     // Mono's registry reads back blank texts as null
                int nCols = Convert.ToInt32 (strs [23]), nRows = Convert.ToInt32 (strs [24]), nUnder = Convert.ToInt32 (strs [25]);
                int k = 26;
                if (nCols < 1 || strs.Length != k + 2 * nCols + nUnder + nRows * nCols) return (null);
                string [] header = new string [nCols], items = new string [nRows * nCols];
                Array.Copy (strs, k + nCols, header, 0, nCols);
                Array.Copy (strs, k + 2 * nCols + nUnder, items, 0, items.Length);
                ListView_GR list = new ListView_GR (frm, mvr, Auxi_Convert.ToRectangleF (strs, 0), header,
                                                    Auxi_Convert.ToFont (strs, 4), items, Auxi_Convert.ToFont (strs, 7));
                list.clrText = Auxi_Convert.ToColor (strs, 10);
                list.clrBack = Auxi_Convert.ToColor (strs, 14);
                list.clrHeadBack = Auxi_Convert.ToColor (strs, 18);
                list.bVerGrid = Convert.ToBoolean (strs [22]);
                for (int j = 0; j < nCols; j++) list.widths [j] = Convert.ToSingle (strs [k + j]);
                list.underlined = new int [nUnder];
                for (int i = 0; i < nUnder; i++) list.underlined [i] = Convert.ToInt32 (strs [k + 2 * nCols + i]);
                list.comment = Comment_Adh.FromRegistry (frm, mvr, list.ID, regkey, nameMain + strAdd);
                return (list);
            }
            catch { return (null); }
        }
    }
}
