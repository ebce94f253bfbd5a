/*
 * Models a glass plate that only moves sideways. Resizing is limited to the west-east direction,
 * and dragging shifts only the corner X coordinates. A left press on the whole area lays a
 * horizontal guide through the cursor.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics {
    public class GlassWall_Vertical: GlassPlate_Vertical {

        public GlassWall_Vertical(Form frm, Mover mvr, RectangleF rc, double coefRefr, Color clr) : base(frm, mvr, rc, coefRefr, clr) {
            Resizing = Resizing.WE;    
        }
              
        public void Press(Point ptMouse, MouseButtons catcher, int iNode) {

            if (catcher == MouseButtons.Left) {
                base.Press(ptMouse, catcher, iNode);
                if (iNode == Node_FullArea) {
                    // The guide runs 4000 pixels to each side of the cursor, at the cursor's own
                    // height.
                    ptEndIn.X = (float)(ptMouse.X - 4000);
                    ptEndOut.X = (float)(ptMouse.X + 4000);
                    ptEndIn.Y = ptEndOut.Y = ptMouse.Y;
                }
            }
        }

        /// <summary>
        /// Vertical motion is discarded: dy is ignored, and all four corners shift by dx only.
        /// </summary>
        public override void Move(int dx, int dy) {
            for (int i = 0; i < 4; i++) {
                m_ptsCorner[i].X += dx;
            }
        }
    }
}
