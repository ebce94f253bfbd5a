// Stand-in for MoveGraphLibrary's Comment_Adh (the library can't be had): written from its callers in src/.
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    // A comment placed beside its parent's rectangle (a side, an alignment along it and a gap); the parent moves it along
    public class Comment_Adh : Comment_ToRectangle
    {
        public Comment_Adh (Form frm, Mover mvr, long parentID, RectangleF rcParent, Side side, SideAlignment align, float gap,
                            string txt, Font fnt, double angleDeg, Color clr)
            : base (frm, mvr, parentID, PointF.Empty, txt, fnt, angleDeg, clr)
        {
            SizeF sz = Auxi_Geometry.String_Measure (frm, txt, fnt);
            float x, y;
            if (side == Side.Right)
            {
                x = rcParent.Right + gap + sz.Width / 2;
                y = align == SideAlignment.Left ? rcParent.Top + sz.Height / 2
                  : align == SideAlignment.Right ? rcParent.Bottom - sz.Height / 2 : rcParent.Top + rcParent.Height / 2;
            }
            else
            {
                x = align == SideAlignment.Left ? rcParent.Left + sz.Width / 2
                  : align == SideAlignment.Right ? rcParent.Right - sz.Width / 2 : rcParent.Left + rcParent.Width / 2;
                y = side == Side.Top ? rcParent.Top - gap - sz.Height / 2 : rcParent.Bottom + gap + sz.Height / 2;
            }
            ptCenter = new PointF (x, y);
        }

        // null if nothing was saved under this name
        public static Comment_Adh FromRegistry (Form frm, Mover mvr, long parentID, RegistryKey regkey, string strAdd)
        {
            string [] strs = ValuesFromRegistry (regkey, strAdd);
            if (strs == null) return (null);
            Comment_Adh cmnt = new Comment_Adh (frm, mvr, parentID, RectangleF.Empty, Side.Top, SideAlignment.Center, 0, "", frm.Font, 0, Color.Black);
            cmnt.SetFromValues (strs);
            return (cmnt);
        }
    }
}
