/*
 * Draws a regular polygon as a filled shape that the user can move, scale and rotate through the
 * Mover. Vertices are recomputed on each request from the centre, radius, vertex count and angle,
 * and DefineCover builds the grab nodes from them. Press saves the current state for
 * MoveToSavedPosition and stores what MoveNode later uses: the pressed direction and scale factor
 * for a left-button resize, or an angle offset for a right-button rotation. IntoRegistry writes
 * the state as ten strings, and FromRegistry reads them back into a new polygon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using MoveGraphLibrary;

namespace GeometricOptics
{
    /// <summary>
    /// Regular polygon (a prism): vertex i = PointToPoint(Center, Angle + 2*pi*i/n, RadiusVertices), anticlockwise.
    /// Moved by the inside, scaled about the centre by any vertex or side, rotated by the right button.
    /// </summary>
    public class Polygon_Regular : GraphicalObject
    {
        const string nameMain = "Polygon_Regular_";
        /// <summary>
        /// Written as the first string of the registry record; FromRegistry rejects any record
        /// whose version is below 802.
        /// </summary>
        const int m_version = 802;
        /// <summary>
        /// Lower bound for the radius, both at construction and while scaling, so dragging towards
        /// or past the centre stops at this size.
        /// </summary>
        const double minRadius = 20;

        Form m_form;
        Mover m_supervisor;
        PointF ptCenter;
        double m_radius;
        int nVertices;
        double m_angle;                 // to vertex 0, radians
        SolidBrush m_brush;

        PointF ptCenter_saved;
        double radius_saved, angle_saved;
        double anglePressed;            // from the centre to the pressed point of a vertex or side
        double scaling;                 // radius / distance from the centre to the pressed point
        double compensation;            // of the angle for rotation

        public Polygon_Regular(Form frm, Mover mvr, PointF center, double radius, int vertices, double angleDeg, Color clr)
        {
            m_form = frm;
            m_supervisor = mvr;
            ptCenter = center;
            // A negative radius is first made positive and then raised to the minimum; for
            // example, -10 becomes 10 and then 20.
            m_radius = Math.Max(minRadius, Math.Abs(radius));
            // Any count below 3 gives a triangle.
            nVertices = Math.Max(3, vertices);
            m_angle = Auxi_Common.LimitedRadian(Auxi_Convert.DegreeToRadian(angleDeg));
            m_brush = new SolidBrush(clr);
        }

        public PointF Center { get { return ptCenter; } }
        public double RadiusVertices { get { return m_radius; } }
        public int VerticesNumber { get { return nVertices; } }
        public double Angle { get { return m_angle; } }
        public Color Color
        {
            get { return m_brush.Color; }
            set { m_brush.Color = value; }
        }
        public PointF[] Vertices
        {
            get
            {
                PointF[] pts = new PointF[nVertices];
                for (int i = 0; i < nVertices; i++)
                    pts[i] = Auxi_Geometry.PointToPoint(ptCenter, m_angle + 2 * Math.PI * i / nVertices, m_radius);
                return pts;
            }
        }
        public PointF[] BorderLoop
        {
            get
            {
                PointF[] pts = Vertices;
                // Repeating vertex 0 at the end lets side i use pts[i] and pts[i + 1], including
                // the last side back to vertex 0.
                Array.Resize(ref pts, nVertices + 1);
                pts[nVertices] = pts[0];
                return pts;
            }
        }
        public RectangleF RectAround { get { return Auxi_Geometry.RectangleAroundPoints(Vertices); } }

        public void MoveToSavedPosition()
        {
            ptCenter = ptCenter_saved;
            m_radius = radius_saved;
            m_angle = angle_saved;
            DefineCover();
        }

        public void Draw(Graphics grfx)
        {
            PointF[] pts = Vertices;
            grfx.FillPolygon(m_brush, pts);
            grfx.DrawPolygon(Pens.DarkGray, pts);
        }

        void AdjustCursorPosition(PointF pt)
        {
            m_supervisor.MouseTraced = false;
            Cursor.Position = m_form.PointToScreen(Point.Round(pt));
            m_supervisor.MouseTraced = true;
        }

        // nodes: [0, n) vertices, [n, 2n) sides (i: from vertex i to i+1), 2n the inside
        public override void DefineCover()
        {
            PointF[] pts = BorderLoop;
            // Node numbers must stay in the ranges that Press and MoveNode test: vertices, then
            // sides, then the inside as the last node.
            CoverNode[] nodes = new CoverNode[2 * nVertices + 1];
            for (int i = 0; i < nVertices; i++)
            {
                nodes[i] = new CoverNode(i, pts[i], 5f);
                nodes[nVertices + i] = new CoverNode(nVertices + i, pts[i], pts[i + 1], 3f);
            }
            nodes[2 * nVertices] = new CoverNode(2 * nVertices, Vertices);
            cover = new Cover(nodes);
        }

        public void Press(Point ptMouse, MouseButtons catcher, int iNode)
        {
            ptCenter_saved = ptCenter;
            radius_saved = m_radius;
            angle_saved = m_angle;

            // A vertex is pressed at the vertex itself, and a side at its point nearest the mouse;
            // the cursor is then moved onto that point.
            if (catcher == MouseButtons.Left && iNode < 2 * nVertices)
            {
                PointF[] pts = BorderLoop;
                PointF ptPressed = iNode < nVertices ? pts[iNode]
                    : Auxi_Geometry.NearestPointOnSegment(ptMouse, pts[iNode - nVertices], pts[iNode - nVertices + 1]);
                anglePressed = Auxi_Geometry.Angle(ptCenter, ptPressed);
                scaling = m_radius / Auxi_Geometry.Distance(ptCenter, ptPressed);
                AdjustCursorPosition(ptPressed);
            }
            else if (catcher == MouseButtons.Right)
                compensation = Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(ptCenter, ptMouse) - m_angle);
        }

        public override void Move(int dx, int dy)
        {
            ptCenter += new SizeF(dx, dy);
        }

        public override bool MoveNode(int iNode, int dx, int dy, Point ptMouse, MouseButtons catcher)
        {
            if (catcher == MouseButtons.Left)
            {
                if (iNode < 2 * nVertices)
                {   // the pressed point goes along its line from the centre; the polygon scales with it
                    // Projects the mouse onto the line from the centre at anglePressed. Past the
                    // centre the cosine turns negative, and the clamp below then holds the radius
                    // at minRadius.
                    double dist = Auxi_Geometry.Distance(ptCenter, ptMouse) *
                                  Math.Cos(Auxi_Geometry.Angle(ptCenter, ptMouse) - anglePressed);
                    // Example: a square of radius 100 pressed mid-side lies 70.7 from the centre,
                    // so scaling is 1.414; dragging that point out to 100 gives a radius of 141.4.
                    m_radius = Math.Max(minRadius, dist * scaling);
                    // Puts the cursor back on the pressed line at the point's new place, so the
                    // grabbed point follows the mouse along that line only.
                    AdjustCursorPosition(Auxi_Geometry.PointToPoint(ptCenter, anglePressed, m_radius / scaling));
                    return true;
                }
                // Only node 2n, the inside, is left here; it moves the whole polygon when Movable
                // is set.
                if (Movable)
                {
                    Move(dx, dy);
                    return true;
                }
            }
            else if (catcher == MouseButtons.Right)
            {
                // Example: with a compensation of 0.5, a mouse at angle 1.2 from the centre puts
                // vertex 0 at angle 0.7.
                m_angle = Auxi_Common.LimitedRadian(Auxi_Geometry.Angle(ptCenter, ptMouse) - compensation);
                return true;
            }
            return false;
        }

        public void IntoRegistry(RegistryKey regkey, string strAdd)
        {
            try
            {
                // The record holds the version, the centre X and Y, the radius, the vertex count,
                // the angle in degrees and then A, R, G, B. Any exception during the write is
                // ignored.
                regkey.SetValue(nameMain + strAdd, new string[] { m_version.ToString(),
                        ptCenter.X.ToString(), ptCenter.Y.ToString(), m_radius.ToString(), nVertices.ToString(),
                        Auxi_Convert.RadianToDegree(m_angle).ToString(),
                        Color.A.ToString(), Color.R.ToString(), Color.G.ToString(), Color.B.ToString() },
                    RegistryValueKind.MultiString);
            }
            catch { }
        }

        public static Polygon_Regular FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                string[] strs = (string[])regkey.GetValue(nameMain + strAdd);
                // A missing argument, a wrong record length or an older version gives null, and a
                // parse failure is caught and also gives null. The constructor then clamps the
                // stored radius and vertex count again.
                if (frm == null || mvr == null || strs == null || strs.Length != 10 || Convert.ToInt32(strs[0]) < 802)
                    return null;
                return new Polygon_Regular(frm, mvr, Auxi_Convert.ToPointF(strs, 1), Convert.ToDouble(strs[3]),
                        Convert.ToInt32(strs[4]), Convert.ToDouble(strs[5]), Auxi_Convert.ToColor(strs, 6));
            }
            catch { return null; }
        }
    }
}
