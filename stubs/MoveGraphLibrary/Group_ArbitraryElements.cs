// Stand-in for MoveGraphLibrary's Group_ArbitraryElements (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A frame with a title on its top line round the elements that the Delegate_Bounds gives. The frame follows the
    // elements; moving the group (or setting Location, the frame's top left) moves the elements through the
    // Delegate_Move. Draw draws the frame, then the elements through the Delegate_Draw. IntoMover only calls the
    // Delegate_IntoMover, which inserts the group and then its elements above it, so that they are caught on their own.
    public class Group_ArbitraryElements : GraphicalObject
    {
        const float spaceSide = 10, spaceBelowTitle = 6, titleIndent = 12;

        Form form;
        GroupParameters prms;
        string title;
        Delegate_Bounds elemsBounds;
        Delegate_Draw drawElems;
        Delegate_Move moveElems;
        Delegate_IntoMover intoMover;
        Form_ElementTuning formTuning;

        // the elements are moved so that the frame's top left is at ptLT
        public Group_ArbitraryElements (Form frm, Mover mvr, PointF ptLT, GroupParameters gp, string txt,
                                        Delegate_Bounds bounds, Delegate_Draw draw, Delegate_Move move, Delegate_IntoMover into)
        {
            form = frm;
            prms = gp;
            title = txt;
            elemsBounds = bounds;
            drawElems = draw;
            moveElems = move;
            intoMover = into;
            Location = ptLT;
        }

        public Font TitleFont { get { return (prms.TitleFont); } set { prms.TitleFont = value; DefineCover (); } }

        SizeF TitleSize { get { return (Auxi_Geometry.String_Measure (form, title, prms.TitleFont)); } }
        // how far the title rises above the frame's top line
        public float TitleProminence { get { return (TitleSize.Height / 2); } }
        public RectangleF FrameArea
        {
            get
            {
                RectangleF rc = elemsBounds ();
                SizeF sz = TitleSize;
                float left = rc.Left - spaceSide;
                return (RectangleF.FromLTRB (left, rc.Top - sz.Height / 2 - spaceBelowTitle,
                                             Math.Max (rc.Right + spaceSide, left + 2 * titleIndent + sz.Width), rc.Bottom + spaceSide));
            }
        }
        public RectangleF RectAround
        {
            get
            {
                RectangleF rc = FrameArea;
                float h = TitleProminence;
                return (new RectangleF (rc.Left, rc.Top - h, rc.Width, rc.Height + h));
            }
        }
        public float Left { get { return (FrameArea.Left); } }
        public float Right { get { return (FrameArea.Right); } }
        public float Bottom { get { return (FrameArea.Bottom); } }
        public PointF Location
        {
            get { return (FrameArea.Location); }
            set
            {
                PointF pt = Location;
                int dx = (int) Math.Round (value.X - pt.X), dy = (int) Math.Round (value.Y - pt.Y);
                if (dx != 0 || dy != 0) Move (dx, dy);
            }
        }

        // after the elements or the title changed their sizes
        public void Update ()
        {
            DefineCover ();
        }
        public override void DefineCover ()
        {
            cover = new Cover (new CoverNode [] { new CoverNode (0, Auxi_Geometry.Rectangle_Border (RectAround)) });
        }
        // nothing to remember: a left drag moves the group
        public void Press (Point ptMouse, MouseButtons catcher, int iNode)
        {
        }
        public override void Move (int dx, int dy)
        {
            moveElems (dx, dy);
        }
        public override bool MoveNode (int iNode, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left || !Movable) return (false);
            Move (dx, dy);
            return (true);
        }
        public new void IntoMover (Mover mover, int iPos)
        {
            intoMover (mover, iPos);
        }
        public void Draw (Graphics grfx)
        {
            RectangleF rc = FrameArea;
            SizeF sz = TitleSize;
            using (Pen pen = new Pen (prms.FrameColor))
            {
                grfx.DrawRectangle (pen, rc.X, rc.Y, rc.Width, rc.Height);
            }
            RectangleF rcTitle = new RectangleF (rc.Left + titleIndent, rc.Top - sz.Height / 2, sz.Width, sz.Height);
            using (SolidBrush brushBack = new SolidBrush (prms.BackColor), brushText = new SolidBrush (prms.TitleColor))
            {
                grfx.FillRectangle (brushBack, RectangleF.Inflate (rcTitle, 2, 0));
                grfx.DrawString (title, prms.TitleFont, brushText, rcTitle.Location);
            }
            drawElems (grfx);
        }

        public void ParametersDialog (Form frmOwner, EventHandler onChange, Point ptScreen)
        {
            CloseTuningForm ();
            formTuning = new Form_ElementTuning (frmOwner, this, onChange, ptScreen, "Group");
            formTuning.AddFont ("Title", () => prms.TitleFont, fnt => TitleFont = fnt);
            formTuning.AddColor ("Title", () => prms.TitleColor, clr => prms.TitleColor = clr);
            formTuning.AddColor ("Frame", () => prms.FrameColor, clr => prms.FrameColor = clr);
            formTuning.Show ();
        }
        public void CloseTuningForm ()
        {
            Form_ElementTuning.Close (ref formTuning);
        }

        public void IntoRegistry (RegistryKey regkey, string strAdd)
        {
            try
            {
                PointF pt = Location;
                Font fnt = prms.TitleFont;
                Color clrT = prms.TitleColor, clrF = prms.FrameColor;
                regkey.SetValue ("Group_" + strAdd, new string [] { pt.X.ToString (), pt.Y.ToString (), title,
                        fnt.Name, fnt.SizeInPoints.ToString (), ((int) fnt.Style).ToString (),
                        clrT.A.ToString (), clrT.R.ToString (), clrT.G.ToString (), clrT.B.ToString (),
                        clrF.A.ToString (), clrF.R.ToString (), clrF.G.ToString (), clrF.B.ToString () },
                    RegistryValueKind.MultiString);
            }
            catch { }
        }
        // the elements must be restored before their group
        public static Group_ArbitraryElements FromRegistry (Form frm, Mover mvr, RegistryKey regkey, string strAdd,
                            Delegate_Bounds bounds, Delegate_Draw draw, Delegate_Move move, Delegate_IntoMover into)
        {
            try
            {
                string [] strs = (string []) regkey.GetValue ("Group_" + strAdd);
                if (strs == null || strs.Length != 14) return (null);
                GroupParameters gp = new GroupParameters (frm, Auxi_Convert.ToFont (strs, 3));
                gp.TitleColor = Auxi_Convert.ToColor (strs, 6);
                gp.FrameColor = Auxi_Convert.ToColor (strs, 10);
                return (new Group_ArbitraryElements (frm, mvr, Auxi_Convert.ToPointF (strs, 0), gp, strs [2], bounds, draw, move, into));
            }
            catch { return (null); }
        }
    }
}
