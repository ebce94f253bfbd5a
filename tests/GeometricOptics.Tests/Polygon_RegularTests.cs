/*
 * These tests check Polygon_Regular's vertices and its mouse handling. The polygon is built from a
 * centre, a vertex radius, a vertex count and an angle given in degrees. Its vertices go
 * anticlockwise from that angle, and BorderLoop repeats the first vertex at the end. WithSquare
 * puts a square with radius 100 at 45° into a shown form with a Mover. Left-button drags on a side
 * or a vertex scale it about its centre. A right-button drag turns it about its centre, and both
 * leave the radius or the angle unchanged as the test expects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;

namespace GeometricOptics.Tests
{
    public class Polygon_RegularTests
    {
        // a square standing on its corners 45 degrees off: its top side is horizontal, 70.7 above the centre
        static void WithSquare (Action<Mover, Polygon_Regular> check)
        {
            using (Form form = new Form { ClientSize = new Size (800, 600) })
            {
                form.Show ();
                Mover mover = new Mover (form);
                // The square has vertices at 45°, 135°, 225° and 315°, radius 100, so its top side
                // is at y = 300 − 70.7 = 229.3.
                Polygon_Regular square = new Polygon_Regular (form, mover, new PointF (300, 300), 100, 4, 45, Color.LightCyan);
                square.IntoMover (mover, 0);
                check (mover, square);
            }
        }
        static void Drag (Mover mover, Polygon_Regular polygon, Point ptFrom, Point ptTo, MouseButtons button)
        {
            Assert.True (mover.Catch (ptFrom, button));
            polygon.Press (ptFrom, button, mover.CaughtNode);
            Assert.True (mover.Move (ptTo));
            int iObject, iNode;
            Assert.True (mover.Release (out iObject, out iNode));
        }

        [Fact]
        public void VerticesGoAnticlockwiseFromTheAngle ()
        {
            // No form or mover is passed; only the geometry is used.
            Polygon_Regular polygon = new Polygon_Regular (null, null, new PointF (300, 300), 100, 5, 30, Color.White);
            PointF [] loop = polygon.BorderLoop;
            // Five vertices plus the repeated first one make 6 points.
            Assert.Equal (6, loop.Length);
            Assert.Equal (loop [0], loop [5]);
            for (int i = 0; i < 5; i++)
            {
                // The 30° given to the constructor is π / 6; vertex i lies at π / 6 + 2πi / 5.
                PointF pt = Auxi_Geometry.PointToPoint (polygon.Center, Math.PI / 6 + 2 * Math.PI * i / 5, 100);
                Assert.Equal (pt.X, polygon.Vertices [i].X, 3);
                Assert.Equal (pt.Y, polygon.Vertices [i].Y, 3);
            }
        }

        [Fact]
        public void SideOrVertexDragScalesAboutTheCentre ()
        {
            WithSquare ((mover, square) => {
                // The top side at 70.7 above the centre is pulled to 141 above it, so the radius
                // roughly doubles. The 20 px sideways part of the drag does not turn the square.
                Drag (mover, square, new Point (300, 230), new Point (320, 159), MouseButtons.Left);   // the top side twice as far
                Assert.InRange (square.RadiusVertices, 198, 202);
                Assert.Equal (new PointF (300, 300), square.Center);
                Assert.Equal (Math.PI / 4, square.Angle, 6);
                // Vertex 2 is at 225°, radius about 200, near (158.6, 441.4).
                Point ptVertex = Point.Round (square.Vertices [2]);                                    // bottom left corner
                // Moving the vertex 71 along each axis toward the centre cuts its distance by
                // about 100.4, bringing the radius back to about 100.
                Drag (mover, square, ptVertex, new Point (ptVertex.X + 71, ptVertex.Y - 71), MouseButtons.Left);
                Assert.InRange (square.RadiusVertices, 98, 102);
                Assert.Equal (new PointF (300, 300), square.Center);
            });
        }

        [Fact]
        public void RightDragRotatesAboutTheCentre ()
        {
            WithSquare ((mover, square) => {
                // The drag goes from angle 0 about the centre to π / 2, so the angle rises from π
                // / 4 to 3π / 4.
                Drag (mover, square, new Point (350, 300), new Point (300, 250), MouseButtons.Right);   // a quarter turn
                Assert.Equal (3 * Math.PI / 4, square.Angle, 6);
                Assert.Equal (100, square.RadiusVertices, 6);
                Assert.Equal (new PointF (300, 300), square.Center);
            });
        }
    }
}
