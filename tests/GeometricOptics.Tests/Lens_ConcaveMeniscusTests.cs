/*
 * Checks the concave meniscus lens, both in its window and standing alone on a bare form driven
 * through a Mover. In the window, a ray is reflected totally three times inside and then leaves;
 * with flat-side absorption turned on, it ends on the flat side A-D instead. On the bare form, the
 * lens is reshaped by dragging its corners and edge. Each face's arc must then run from corner to
 * corner, and clamping must keep the inner curve more curved than the outer by at least
 * MinimumSagittaDifference, for drags and for property setters alike.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class Lens_ConcaveMeniscusTests
    {
        // presses the point as the window does, drags it to the other point, releases
        static void Drag (Mover mover, Lens_ConcaveMeniscus lens, PointF ptFrom, PointF ptTo)
        {
            // The point is rounded once and used for both Catch and Press, so the two agree on the
            // pixel.
            Point pt = Point.Round (ptFrom);
            Assert.True (mover.Catch (pt, MouseButtons.Left));
            // Press is called between Catch and Move because a bare Form has nothing that would
            // call it.
            lens.Press (pt, MouseButtons.Left, mover.CaughtNode);
            mover.Move (Point.Round (ptTo));
            int iObject, iNode;
            mover.Release (out iObject, out iNode);
        }
        static void AssertNear (PointF pt0, PointF pt1)
        {
            // Allows 0.01 pixel between the points; the message shows both points if the check
            // fails.
            Assert.True (Auxi_Geometry.Distance (pt0, pt1) < 0.01, pt0 + " != " + pt1);
        }
        [Fact]
        public void WindowTracesTheRayInReflectedTotallyInsideAndOutOrAbsorbedByTheFlatSide ()
        {
            using (Form_Lens_ConcaveMeniscus form = Open<Form_Lens_ConcaveMeniscus> ())
            {
                Lens_ConcaveMeniscus lens = Field<Lens_ConcaveMeniscus> (form, "m_lens");
                Flashlight flash = Field<Flashlight> (form, "flash_light");
                // The source and angle are chosen so that the first hit inside the lens is the
                // flat side; moving either one can change the number of route points below.
                flash.RaySource = new PointF (lens.Point_M.X - 260, lens.Point_M.Y + 67);      // below the axis, aimed up at the corner A
                flash.Angle = Auxi_Convert.DegreeToRadian (50.6);
                form.RayRoute ();
                List<PointF> pts = Field<List<PointF>> (form, "ptsRay");
                // in through the inner face; reflected totally by the flat side A-D, the outer face and the inner face; out through the outer face
                Assert.Equal (7, pts.Count);
                // pts[2], the first reflection, must lie within half a pixel of A-D.
                Assert.True (Auxi_Geometry.Distance_PointSegment (pts [2], lens.Point_A, lens.Point_D) < 0.5);
                // Equal and opposite direction angles mean a mirror bounce off a side parallel to
                // the x axis.
                Assert.Equal (-Auxi_Geometry.Angle (pts [1], pts [2]), Auxi_Geometry.Angle (pts [2], pts [3]), 3);
                // onArc tests whether route point i lies within half a pixel of the circle with
                // centre ptC and radius r.
                Func<int, PointF, double, bool> onArc = (i, ptC, r) => Math.Abs (Auxi_Geometry.Distance (ptC, pts [i]) - r) < 0.5;
                Assert.True (onArc (1, lens.Center_InnerCurve, lens.RadiusInner) && onArc (3, lens.Center_OuterCurve, lens.RadiusOuter) &&
                             onArc (4, lens.Center_InnerCurve, lens.RadiusInner) && onArc (5, lens.Center_OuterCurve, lens.RadiusOuter));
                // pts still refers to the same list object, so the command is expected to refill
                // that list in place.
                Click (form, "Click_miFlatSidesAbsorption");
                Assert.Equal (4, pts.Count);                                                   // ends on the flat side
                Assert.True (Auxi_Geometry.Distance_PointSegment (pts [3], lens.Point_A, lens.Point_D) < 0.5);
            }
        }

        [Fact]
        public void FacesArcsRunFromCornerToCornerAfterReshaping ()
        {
            using (Form form = new Form ())
            {
                form.ClientSize = new Size (900, 700);
                form.Show ();
                Mover mover = new Mover (form);
                Lens_ConcaveMeniscus lens = new Lens_ConcaveMeniscus (form, mover, new PointF (450, 350), 400, 750, 400, 30, Color.LightBlue);
                lens.IntoMover (mover, 0);
                // Each drag starts from the point's current position, which is read only after the
                // previous reshape.
                Drag (mover, lens, lens.Point_A, Auxi_Geometry.PointToPoint (lens.Point_A, Math.PI + Math.PI / 6, 30));   // inner curve
                Drag (mover, lens, lens.Point_E, Auxi_Geometry.PointToPoint (lens.Point_E, Math.PI + Math.PI / 6, 10));   // outer curve
                Drag (mover, lens, Auxi_Geometry.Middle (lens.Point_B, lens.Point_E),
                      Auxi_Geometry.PointToPoint (Auxi_Geometry.Middle (lens.Point_B, lens.Point_E), -Math.PI / 3, 40)); // diameter
                // The band of ±2 around 480 allows for Point.Round applied to both drag points.
                Assert.InRange (lens.Diameter, 478, 482);
                // The corners are listed in the order A, D, E, B.
                Assert.Equal (new PointF [] { lens.Point_A, lens.Point_D, lens.Point_E, lens.Point_B }, lens.Corners);
                // the window traces each face as the arc from A (D) sweeping -2 * Alpha: it must end at B (E)
                AssertNear (lens.Point_A, Auxi_Geometry.PointToPoint (lens.Center_InnerCurve, lens.AngleInnerCenterToA, lens.RadiusInner));
                // The arc from A sweeps -2·AlphaInner, so AlphaInner is half the angle the inner
                // face subtends at its centre.
                AssertNear (lens.Point_B, Auxi_Geometry.PointToPoint (lens.Center_InnerCurve, lens.AngleInnerCenterToA - 2 * lens.AlphaInner, lens.RadiusInner));
                AssertNear (lens.Point_D, Auxi_Geometry.PointToPoint (lens.Center_OuterCurve, lens.AngleOuterCenterToD, lens.RadiusOuter));
                AssertNear (lens.Point_E, Auxi_Geometry.PointToPoint (lens.Center_OuterCurve, lens.AngleOuterCenterToD - 2 * lens.AlphaOuter, lens.RadiusOuter));
                // glass between the faces on the axis: inner face first, the thickness apart
                PointF ptBehind = Auxi_Geometry.PointToPoint (lens.Point_M, Math.PI + Math.PI / 6, 1000);
                int nCross;
                PointF ptInner, ptOuter, pt;
                // The arc's start angle and sweep are passed in degrees, hence the conversions
                // from radians.
                Auxi_Geometry.RayArc_CrossingsInOrder (ptBehind, lens.Point_M, lens.Center_InnerCurve, lens.RadiusInner,
                    Auxi_Convert.RadianToDegree (lens.AngleInnerCenterToA), Auxi_Convert.RadianToDegree (-2 * lens.AlphaInner), out nCross, out ptInner, out pt);
                // The ray must cross each face's arc exactly once.
                Assert.Equal (1, nCross);
                Auxi_Geometry.RayArc_CrossingsInOrder (ptBehind, lens.Point_M, lens.Center_OuterCurve, lens.RadiusOuter,
                    Auxi_Convert.RadianToDegree (lens.AngleOuterCenterToD), Auxi_Convert.RadianToDegree (-2 * lens.AlphaOuter), out nCross, out ptOuter, out pt);
                Assert.Equal (1, nCross);
                // The outer crossing lies farther from ptBehind than the inner one by the
                // thickness: crossings 900 and 930 away would give 30.
                Assert.Equal (lens.Thickness, Auxi_Geometry.Distance (ptBehind, ptOuter) - Auxi_Geometry.Distance (ptBehind, ptInner), 2);
            }
        }

        [Fact]
        public void ReshapesAreClampedSoThatTheInnerCurveStaysMoreCurved ()
        {
            using (Form form = new Form ())
            {
                form.ClientSize = new Size (900, 700);
                form.Show ();
                Mover mover = new Mover (form);
                Lens_ConcaveMeniscus lens = new Lens_ConcaveMeniscus (form, mover, new PointF (450, 350), 400, 750, 400, 0, Color.LightBlue);
                lens.IntoMover (mover, 0);
                double diff = Lens_ConcaveMeniscus.MinimumSagittaDifference;
                PointF ptEdge = Auxi_Geometry.Middle (lens.Point_A, lens.Point_D);
                // Each 500 drag goes far past any limit, so the shape ends at the clamp rather
                // than at the mouse.
                Drag (mover, lens, ptEdge, new PointF (ptEdge.X, ptEdge.Y + 500));                       // diameter: not below twice the inner sagitta
                // A diameter of twice the inner sagitta means the inner face is then a full
                // hemisphere.
                Assert.Equal (2 * lens.SagittaInner, lens.Diameter, 3);
                Drag (mover, lens, lens.Point_B, new PointF (lens.Point_B.X + 500, lens.Point_B.Y));     // inner curve flatter: stops short of the outer
                // A flatter face has a smaller sagitta, so flattening the inner face stops at the
                // outer sagitta plus the minimum difference.
                Assert.Equal (lens.SagittaOuter + diff, lens.SagittaInner, 3);
                Drag (mover, lens, lens.Point_A, new PointF (lens.Point_A.X - 500, lens.Point_A.Y));     // and more curved: up to the hemisphere
                Assert.Equal (lens.Diameter / 2, lens.SagittaInner, 3);
                Drag (mover, lens, lens.Point_D, new PointF (lens.Point_D.X - 500, lens.Point_D.Y));     // outer curve stays flatter
                Assert.Equal (lens.SagittaInner - diff, lens.SagittaOuter, 3);

                lens.Diameter = 300;
                // A radius of 1 is below half of the 300 diameter, so it clamps to 150, the
                // hemisphere.
                lens.RadiusInner = 1;
                Assert.Equal (150, lens.RadiusInner, 3);
                // An outer radius of 1 would curve the outer face more than the inner one, so its
                // sagitta is held at the inner sagitta minus diff.
                lens.RadiusOuter = 1;
                Assert.Equal (lens.SagittaInner - diff, lens.SagittaOuter, 3);
                // A very large inner radius would flatten the inner face past the outer one, so
                // its sagitta stops at the outer sagitta plus diff.
                lens.RadiusInner = 5000;
                Assert.Equal (lens.SagittaOuter + diff, lens.SagittaInner, 3);
                // A nearly flat outer radius stops at MinimumSagittaOuter.
                lens.RadiusOuter = 1e6;
                Assert.Equal (Lens_ConcaveMeniscus.MinimumSagittaOuter, lens.SagittaOuter, 3);
                // A diameter of 1 is not accepted here: the lens keeps its 300.
                lens.Diameter = 1;
                Assert.Equal (300, lens.Diameter, 3);
                // A larger radius means a flatter face, so the inner radius stays below the outer
                // one.
                Assert.True (lens.RadiusInner < lens.RadiusOuter);
            }
        }
    }
}
