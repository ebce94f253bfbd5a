/*
 * A filled circle that the mouse can drag by its inside and, while resizable, resize by its rim;
 * its centre and radius are its whole geometry. DefineCover turns them into two nodes. Press
 * records the centre and radius before a drag. MoveNode shifts the centre or sets the radius from
 * the cursor's distance, and MoveToSavedPosition puts back what Press recorded. IntoRegistry and
 * FromRegistry store and rebuild it as a list of nine strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Circle of one colour (a droplet): moved by the inside, resized by the rim if Resizable.
    /// </summary>
    public class Circle_Unicoloured : GraphicalObject
    {
        const string nameMain = "Circle_Unicoloured_";
        const int m_version = 802;
        /// <summary>
        /// Smallest radius anywhere: both the constructor and the rim drag clamp up to it.
        /// </summary>
        const float minRadius = 10;
        /// <summary>
        /// Half the width of the grab band around the edge. With radius 40 the inside node spans 37
        /// and the rim node 43, so a press 37 to 43 px from the centre falls on the rim.
        /// </summary>
        const float rimHalfWidth = 3;

        PointF ptCenter;
        float m_radius;
        SolidBrush m_brush;
        bool bResizable = true;

        /// <summary>
        /// Filled by Press and read only by MoveToSavedPosition.
        /// </summary>
        PointF ptCenter_saved;
        float radius_saved;

        public Circle_Unicoloured(Form frm, Mover mvr, PointF center, float radius, Color clr)
        {
            ptCenter = center;
            // The sign is dropped, then the minimum applies: -25 gives 25 and 4 gives 10.
            m_radius = Math.Max(minRadius, Math.Abs(radius));
            m_brush = new SolidBrush(clr);
        }

        public PointF Center
        {
            get { return ptCenter; }
            set { ptCenter = value; DefineCover(); }
        }
        public float Radius { get { return m_radius; } }
        public RectangleF RectAround
        {
            get { return new RectangleF(ptCenter.X - m_radius, ptCenter.Y - m_radius, 2 * m_radius, 2 * m_radius); }
        }
        public Color Color
        {
            get { return m_brush.Color; }
            set { m_brush.Color = value; }
        }
        public bool Resizable
        {
            get { return bResizable; }
            set { bResizable = value; DefineCover(); }
        }

        /// <summary>
        /// Direction of the tangent at the point of the circle: the outside is on its Angle + pi/2 side
        /// </summary>
        public double Tangent(PointF ptOnCircle)
        {
            // Angle from the centre to the point, turned back a quarter turn and brought into the
            // library's standard range.
            return Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(ptCenter, ptOnCircle) - Math.PI / 2);
        }

        public void MoveToSavedPosition()
        {
            ptCenter = ptCenter_saved;
            m_radius = radius_saved;
            DefineCover();
        }

        public void Draw(Graphics grfx)
        {
            RectangleF rc = RectAround;
            grfx.FillEllipse(m_brush, rc);
            grfx.DrawEllipse(Pens.DarkGray, rc.X, rc.Y, rc.Width, rc.Height);
        }

        // node 0: the inside (moves), node 1: the rim (resizes)
        public override void DefineCover()
        {
            // When the circle is not resizable, the inside covers the whole disc and the rim node
            // gets zero radius.
            cover = new Cover(new CoverNode[] {
                new CoverNode(0, ptCenter, bResizable ? m_radius - rimHalfWidth : m_radius, Cursors.SizeAll),
                new CoverNode(1, ptCenter, bResizable ? m_radius + rimHalfWidth : 0f) });
        }

        public void Press(Point ptMouse, MouseButtons catcher, int iNode)
        {
            ptCenter_saved = ptCenter;
            radius_saved = m_radius;
        }

        public override void Move(int dx, int dy)
        {
            // Only the centre moves; the cover is not rebuilt here.
            ptCenter += new SizeF(dx, dy);
        }

        public override bool MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            if (catcher != MouseButtons.Left)
                return false;
            // The inside drags only when Movable. A rim drag sets the radius to the cursor's
            // distance from the centre, so a cursor 6 px from the centre gives the minimum 10.
            if (iNode == 0 && Movable)
                Move(dx, dy);
            else if (iNode == 1)
                m_radius = (float)Math.Max(minRadius, Auxi_Geometry.Distance(ptCenter, ptMouse));
            else
                return false;
            return true;
        }

        public void IntoRegistry(RegistryKey regkey, string strAdd)
        {
            try
            {
                // Nine strings: version, centre X and Y, radius, the colour's A, R, G and B, and
                // the resizable flag. FromRegistry reads them back by these positions.
                regkey.SetValue(nameMain + strAdd, new string[] { m_version.ToString(),
                        ptCenter.X.ToString(), ptCenter.Y.ToString(), m_radius.ToString(),
                        Color.A.ToString(), Color.R.ToString(), Color.G.ToString(), Color.B.ToString(),
                        bResizable.ToString() },
                    RegistryValueKind.MultiString);
            }
            catch { }
        }

        public static Circle_Unicoloured FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string[] strs = (string[])regkey.GetValue(nameMain + strAdd);
                // Anything other than exactly nine strings, or a version below 802, yields null,
                // as does any parse failure caught below.
                if (frm == null || mvr == null || strs == null || strs.Length != 9 || Convert.ToInt32(strs[0]) < 802)
                    return null;
                Circle_Unicoloured circle = new Circle_Unicoloured(frm, mvr, Auxi_Convert.ToPointF(strs, 1),
                        Convert.ToSingle(strs[3]), Auxi_Convert.ToColor(strs, 4));
                circle.Resizable = Convert.ToBoolean(strs[8]);
                return circle;
            }
            catch { return null; }
        }
    }
}
