// Stand-in for MoveGraphLibrary's Auxi_Geometry (the library can't be had): written from its callers in src/.
// Angles are "y-up": radians, counter-clockwise on the screen, 0 to the right; arcs are given by their centre,
// radius, start angle and signed sweep (negative: clockwise), in degrees where the callers give degrees.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    public static class Auxi_Geometry
    {
        // a crossing nearer than this (pixels) to the start of a ray is the start itself
        const double AtStart = 1.0;
        const double Eps = 1e-9;

        // ----- points, distances, angles -----
        public static PointF PointToPoint (this PointF pt, double angle, double dist)
        {
            return (new PointF ((float) (pt.X + dist * Math.Cos (angle)), (float) (pt.Y - dist * Math.Sin (angle))));
        }
        public static double Distance (this PointF pt0, PointF pt1)
        {
            double dx = pt1.X - pt0.X, dy = pt1.Y - pt0.Y;
            return (Math.Sqrt (dx * dx + dy * dy));
        }
        public static PointF Middle (this PointF pt0, PointF pt1)
        {
            return (new PointF ((pt0.X + pt1.X) / 2, (pt0.Y + pt1.Y) / 2));
        }
        public static PointF Middle (RectangleF rc)
        {
            return (new PointF (rc.X + rc.Width / 2, rc.Y + rc.Height / 2));
        }
        // point at the part coef of the way from ptFrom to ptTo
        public static PointF PointOnLine (PointF ptFrom, PointF ptTo, double coef)
        {
            return (new PointF ((float) (ptFrom.X + coef * (ptTo.X - ptFrom.X)), (float) (ptFrom.Y + coef * (ptTo.Y - ptFrom.Y))));
        }
        // direction from ptFrom to ptTo, in (-pi, pi]
        public static double Angle (this PointF ptFrom, PointF ptTo)
        {
            double dx = ptTo.X - ptFrom.X, dy = ptFrom.Y - ptTo.Y;
            if (dx == 0 && dy == 0) return (0);
            double a = Math.Atan2 (dy, dx);
            return (a <= -Math.PI ? Math.PI : a);
        }
        // direction from ptFrom to ptTo, in [0, 2pi)
        public static double Angle_Positive (PointF ptFrom, PointF ptTo)
        {
            double a = Angle (ptFrom, ptTo);
            return (a < 0 ? a + 2 * Math.PI : a);
        }
        // signed turn at ptO from the ray to ptA to the ray to ptB, in (-pi, pi]; positive is counter-clockwise
        public static double Angle_AOB (PointF ptA, PointF ptO, PointF ptB)
        {
            return (Auxi_Common.LimitedRadian (Angle (ptO, ptB) - Angle (ptO, ptA)));
        }
        // angle between the rays from ptO to ptA and to ptB, in [0, pi]
        public static double AngleBetweenLines (PointF ptA, PointF ptO, PointF ptB)
        {
            return (AngleBetweenLines (Angle (ptO, ptA), Angle (ptO, ptB)));
        }
        // angle between two directions, in [0, pi]
        public static double AngleBetweenLines (double angle0, double angle1)
        {
            return (Math.Abs (Auxi_Common.LimitedRadian (angle1 - angle0)));
        }
        // direction of the bisector at ptO of the angle between the rays to ptA and to ptB (inside that angle)
        public static double Bisector (PointF ptA, PointF ptO, PointF ptB)
        {
            double a = Angle (ptO, ptA), b = Angle (ptO, ptB);
            double x = Math.Cos (a) + Math.Cos (b), y = Math.Sin (a) + Math.Sin (b);
            if (Math.Abs (x) < Eps && Math.Abs (y) < Eps) return (Auxi_Common.LimitedRadian (a + Math.PI / 2));
            return (Auxi_Common.LimitedRadian (Math.Atan2 (y, x)));
        }

        // ----- lines and segments -----
        // parameter of the foot of the perpendicular from pt on the line pt0-pt1 (0 at pt0, 1 at pt1)
        static double Projection (PointF pt, PointF pt0, PointF pt1)
        {
            double dx = pt1.X - pt0.X, dy = pt1.Y - pt0.Y, len2 = dx * dx + dy * dy;
            return (len2 == 0 ? 0 : ((pt.X - pt0.X) * dx + (pt.Y - pt0.Y) * dy) / len2);
        }
        // distance from pt to the infinite line through pt0 and pt1; ptFoot is the foot of the perpendicular
        public static double Distance_PointLine (PointF pt, PointF pt0, PointF pt1, out PointF ptFoot)
        {
            ptFoot = PointOnLine (pt0, pt1, Projection (pt, pt0, pt1));
            return (Distance (pt, ptFoot));
        }
        public static double Distance_PointLine (PointF pt, PointF pt0, PointF pt1)
        {
            PointF ptFoot;
            return (Distance_PointLine (pt, pt0, pt1, out ptFoot));
        }
        // point of the segment pt0-pt1 nearest to pt
        public static PointF NearestPointOnSegment (PointF pt, PointF pt0, PointF pt1)
        {
            return (PointOnLine (pt0, pt1, Math.Min (Math.Max (Projection (pt, pt0, pt1), 0), 1)));
        }
        public static double Distance_PointSegment (PointF pt, PointF pt0, PointF pt1, out PointF ptNearest)
        {
            ptNearest = NearestPointOnSegment (pt, pt0, pt1);
            return (Distance (pt, ptNearest));
        }
        public static double Distance_PointSegment (PointF pt, PointF pt0, PointF pt1)
        {
            PointF ptNearest;
            return (Distance_PointSegment (pt, pt0, pt1, out ptNearest));
        }
        // point of the polyline nearest to pt
        public static PointF Polyline_NearestPoint (PointF pt, PointF [] pts)
        {
            if (pts.Length == 1) return (pts [0]);
            PointF ptBest = pts [0];
            double dMin = double.MaxValue;
            for (int i = 0; i < pts.Length - 1; i++)
            {
                PointF ptNear = NearestPointOnSegment (pt, pts [i], pts [i + 1]);
                double d = Distance (pt, ptNear);
                if (d < dMin) { dMin = d; ptBest = ptNear; }
            }
            return (ptBest);
        }
        // cross product: its sign tells on which side of the line pt0->pt1 the point is; 0 on the line
        static double Side (PointF pt0, PointF pt1, PointF pt)
        {
            return ((double) (pt1.X - pt0.X) * (pt.Y - pt0.Y) - (double) (pt1.Y - pt0.Y) * (pt.X - pt0.X));
        }
        // both points strictly on one side of the line through pt0 and pt1
        public static bool SameSideOfLine (PointF pt0, PointF pt1, PointF ptA, PointF ptB)
        {
            return (Side (pt0, pt1, ptA) * Side (pt0, pt1, ptB) > 0);
        }
        // the points strictly on the different sides of the line through pt0 and pt1
        public static bool OppositeSideOfLine (PointF pt0, PointF pt1, PointF ptA, PointF ptB)
        {
            return (Side (pt0, pt1, ptA) * Side (pt0, pt1, ptB) < 0);
        }
        // crossing of the infinite lines pt0-pt1 and pt2-pt3; false for parallel lines
        public static bool Line_Crossing (PointF pt0, PointF pt1, PointF pt2, PointF pt3, out PointF ptCross)
        {
            double t, u;
            ptCross = PointF.Empty;
            if (!LinesParameters (pt0, pt1.X - pt0.X, pt1.Y - pt0.Y, pt2, pt3.X - pt2.X, pt3.Y - pt2.Y, out t, out u)) return (false);
            ptCross = PointOnLine (pt0, pt1, t);
            return (true);
        }
        // crossing of the infinite lines through pt0 along angle0 and through pt1 along angle1; false for parallel lines
        public static bool Line_Crossing (PointF pt0, double angle0, PointF pt1, double angle1, out PointF ptCross)
        {
            double t, u;
            ptCross = PointF.Empty;
            if (!LinesParameters (pt0, Math.Cos (angle0), -Math.Sin (angle0), pt1, Math.Cos (angle1), -Math.Sin (angle1), out t, out u)) return (false);
            ptCross = PointToPoint (pt0, angle0, t);
            return (true);
        }
        // parameters of the crossing on the lines pt0 + t * (ax, ay) and pt2 + u * (bx, by)
        static bool LinesParameters (PointF pt0, double ax, double ay, PointF pt2, double bx, double by, out double t, out double u)
        {
            double den = ax * by - ay * bx;
            t = u = 0;
            if (Math.Abs (den) <= Eps * Math.Sqrt ((ax * ax + ay * ay) * (bx * bx + by * by))) return (false);
            double cx = pt2.X - pt0.X, cy = pt2.Y - pt0.Y;
            t = (cx * by - cy * bx) / den;
            u = (cx * ay - cy * ax) / den;
            return (true);
        }
        // crossing of the segments pt0-pt1 and pt2-pt3 (ends included); ptCross is changed only when they cross
        public static bool Crossing_Segments (PointF pt0, PointF pt1, PointF pt2, PointF pt3, ref PointF ptCross)
        {
            double t, u;
            if (!LinesParameters (pt0, pt1.X - pt0.X, pt1.Y - pt0.Y, pt2, pt3.X - pt2.X, pt3.Y - pt2.Y, out t, out u) ||
                t < -Eps || t > 1 + Eps || u < -Eps || u > 1 + Eps) return (false);
            ptCross = PointOnLine (pt0, pt1, t);
            return (true);
        }
        // first crossing along the polyline ptsA with the polyline ptsB; ptCross is changed only when there is one
        public static bool Crossing_Polylines (PointF [] ptsA, PointF [] ptsB, ref PointF ptCross)
        {
            for (int i = 0; i < ptsA.Length - 1; i++)
            {
                bool bFound = false;
                PointF pt = PointF.Empty, ptBest = PointF.Empty;
                for (int j = 0; j < ptsB.Length - 1; j++)
                {
                    if (Crossing_Segments (ptsA [i], ptsA [i + 1], ptsB [j], ptsB [j + 1], ref pt) &&
                        (!bFound || Distance (ptsA [i], pt) < Distance (ptsA [i], ptBest)))
                    {
                        ptBest = pt;
                        bFound = true;
                    }
                }
                if (bFound)
                {
                    ptCross = ptBest;
                    return (true);
                }
            }
            return (false);
        }
        // pt inside the convex polygon or on its border; the polygon may be given closed (last point = first)
        public static bool PointInsideConvexPolygon (PointF pt, PointF [] pts)
        {
            int sign = 0;
            for (int i = 0; i < pts.Length; i++)
            {
                PointF pt0 = pts [i], pt1 = pts [(i + 1) % pts.Length];
                if (pt0 == pt1) continue;
                double s = Side (pt0, pt1, pt);
                if (s == 0) continue;
                if (sign == 0) sign = Math.Sign (s);
                else if (Math.Sign (s) != sign) return (false);
            }
            return (pts.Length > 0);
        }

        // ----- circles and arcs -----
        // both crossings of the infinite line through pt0 and pt1 with the circle, in the order from pt0 to pt1;
        // false (the points unchanged) if the line misses the circle
        public static bool Crossing_LineCircle (PointF pt0, PointF pt1, PointF ptCenter, double radius,
                                                ref PointF ptCross0, ref PointF ptCross1)
        {
            double t0, t1;
            if (!LineCircleParameters (pt0, pt1, ptCenter, radius, out t0, out t1)) return (false);
            ptCross0 = PointOnLine (pt0, pt1, t0);
            ptCross1 = PointOnLine (pt0, pt1, t1);
            return (true);
        }
        // parameters (t0 <= t1) of the crossings of the line pt0-pt1 with the circle
        static bool LineCircleParameters (PointF pt0, PointF pt1, PointF ptCenter, double radius, out double t0, out double t1)
        {
            double dx = pt1.X - pt0.X, dy = pt1.Y - pt0.Y, fx = pt0.X - ptCenter.X, fy = pt0.Y - ptCenter.Y;
            double a = dx * dx + dy * dy, b = 2 * (fx * dx + fy * dy), c = fx * fx + fy * fy - radius * radius;
            double disc = b * b - 4 * a * c;
            t0 = t1 = 0;
            if (a == 0 || disc < 0) return (false);
            double sq = Math.Sqrt (disc);
            t0 = (-b - sq) / (2 * a);
            t1 = (-b + sq) / (2 * a);
            return (true);
        }
        // the point of the circle at the given angle (radians) is on the arc from angleStartDeg sweeping angleSweepDeg
        static bool OnArc (double angle, double angleStartDeg, double angleSweepDeg)
        {
            if (Math.Abs (angleSweepDeg) >= 360) return (true);
            double d = Auxi_Convert.RadianToDegree (angle) - angleStartDeg;
            if (angleSweepDeg < 0) d = -d;
            d = d - 360 * Math.Floor (d / 360);
            return (d <= Math.Abs (angleSweepDeg) + 1e-7 || d >= 360 - 1e-7);
        }
        // crossings of the line pt0-pt1 with the arc, in order from pt0, with the parameter t up to tMax and not at pt0
        static List<PointF> LineArcCrossings (PointF pt0, PointF pt1, PointF ptCenter, double radius,
                                              double angleStartDeg, double angleSweepDeg, double tMax)
        {
            List<PointF> pts = new List<PointF> ();
            double t0, t1, len = Distance (pt0, pt1);
            if (!LineCircleParameters (pt0, pt1, ptCenter, radius, out t0, out t1)) return (pts);
            foreach (double t in (t0 == t1 ? new double [] { t0 } : new double [] { t0, t1 }))
            {
                if (t * len <= AtStart || t > tMax) continue;
                double x = pt0.X + t * (pt1.X - pt0.X), y = pt0.Y + t * (pt1.Y - pt0.Y);
                if (OnArc (Math.Atan2 (ptCenter.Y - y, x - ptCenter.X), angleStartDeg, angleSweepDeg)) pts.Add (new PointF ((float) x, (float) y));
            }
            return (pts);
        }
        // crossings of the ray from ptStart through ptDir with the arc, nearest first (none at ptStart itself)
        public static void RayArc_CrossingsInOrder (PointF ptStart, PointF ptDir, PointF ptCenter, double radius,
                                                    double angleStartDeg, double angleSweepDeg,
                                                    out int nCrossings, out PointF ptCross0, out PointF ptCross1)
        {
            List<PointF> pts = LineArcCrossings (ptStart, ptDir, ptCenter, radius, angleStartDeg, angleSweepDeg, double.MaxValue);
            nCrossings = pts.Count;
            ptCross0 = pts.Count > 0 ? pts [0] : PointF.Empty;
            ptCross1 = pts.Count > 1 ? pts [1] : PointF.Empty;
        }
        // crossings of the segment pt0-pt1 with the arc, nearest to pt0 first (none at pt0 itself)
        public static void Crossing_SegmentArc (PointF pt0, PointF pt1, PointF ptCenter, double radius,
                                                double angleStartDeg, double angleSweepDeg,
                                                ref int nCrossings, ref PointF ptCross0, ref PointF ptCross1)
        {
            List<PointF> pts = LineArcCrossings (pt0, pt1, ptCenter, radius, angleStartDeg, angleSweepDeg, 1 + Eps);
            nCrossings = pts.Count;
            if (pts.Count > 0) ptCross0 = pts [0];
            if (pts.Count > 1) ptCross1 = pts [1];
        }
        // distance from pt to the arc; ptOnCircle: where the line from the centre to pt meets the circle;
        // pos: whether that point is inside the arc or beyond its start or end; ptNearest: the arc's point nearest to pt
        public static double Distance_PointArc (PointF pt, PointF ptCenter, float radius, double angleStartDeg, double angleSweepDeg,
                                                out PointF ptOnCircle, out PointOfSegment pos, out PointF ptNearest)
        {
            double angle = pt == ptCenter ? Auxi_Convert.DegreeToRadian (angleStartDeg + angleSweepDeg / 2) : Angle (ptCenter, pt);
            ptOnCircle = PointToPoint (ptCenter, angle, radius);
            if (OnArc (angle, angleStartDeg, angleSweepDeg))
            {
                pos = PointOfSegment.Inner;
                ptNearest = ptOnCircle;
            }
            else
            {
                PointF ptStart = PointToPoint (ptCenter, Auxi_Convert.DegreeToRadian (angleStartDeg), radius);
                PointF ptEnd = PointToPoint (ptCenter, Auxi_Convert.DegreeToRadian (angleStartDeg + angleSweepDeg), radius);
                bool bStart = Distance (pt, ptStart) <= Distance (pt, ptEnd);
                pos = bStart ? PointOfSegment.Start : PointOfSegment.End;
                ptNearest = bStart ? ptStart : ptEnd;
            }
            return (Distance (pt, ptNearest));
        }

        // ----- rectangles -----
        public static RectangleF RectangleAroundPoints (PointF [] pts)
        {
            if (pts == null || pts.Length == 0) return (RectangleF.Empty);
            float left = pts [0].X, right = left, top = pts [0].Y, bottom = top;
            foreach (PointF pt in pts)
            {
                left = Math.Min (left, pt.X);
                right = Math.Max (right, pt.X);
                top = Math.Min (top, pt.Y);
                bottom = Math.Max (bottom, pt.Y);
            }
            return (RectangleF.FromLTRB (left, top, right, bottom));
        }
        // rectangle around the arc from angleStart sweeping angleSweep (radians; negative: clockwise)
        public static RectangleF RectangleAroundArc (PointF ptCenter, double radius, double angleStart, double angleSweep)
        {
            List<PointF> pts = new List<PointF> { PointToPoint (ptCenter, angleStart, radius), PointToPoint (ptCenter, angleStart + angleSweep, radius) };
            double startDeg = Auxi_Convert.RadianToDegree (angleStart), sweepDeg = Auxi_Convert.RadianToDegree (angleSweep);
            for (int i = 0; i < 4; i++)
            {
                if (OnArc (i * Math.PI / 2, startDeg, sweepDeg)) pts.Add (PointToPoint (ptCenter, i * Math.PI / 2, radius));
            }
            return (RectangleAroundPoints (pts.ToArray ()));
        }
        // closed loop around the rectangle: top left, top right, bottom right, bottom left, top left
        public static PointF [] Rectangle_Border (RectangleF rc)
        {
            return (new PointF [] { new PointF (rc.Left, rc.Top), new PointF (rc.Right, rc.Top), new PointF (rc.Right, rc.Bottom),
                                    new PointF (rc.Left, rc.Bottom), new PointF (rc.Left, rc.Top) });
        }
        // A rectangle (corners ptLT, ptRB) is pressed at corner iCorner (0 top left, 1 top right, 2 bottom right, 3 bottom left)
        // to be resized with the opposite corner fixed: ptCursor is that corner, rcAllowed the area it may go to.
        public static void Rectangle_CornerPress (PointF ptLT, PointF ptRB, float minWidth, float maxWidth, float minHeight, float maxHeight,
                                                  int iCorner, ref PointF ptCursor, ref RectangleF rcAllowed)
        {
            bool bLeft = iCorner == 0 || iCorner == 3, bTop = iCorner == 0 || iCorner == 1;
            float x0 = bLeft ? ptRB.X - maxWidth : ptLT.X + minWidth;
            float y0 = bTop ? ptRB.Y - maxHeight : ptLT.Y + minHeight;
            ptCursor = new PointF (bLeft ? ptLT.X : ptRB.X, bTop ? ptLT.Y : ptRB.Y);
            rcAllowed = new RectangleF (x0, y0, maxWidth - minWidth, maxHeight - minHeight);
        }
        // A rectangle (corners ptLT, ptRB) is pressed at side iSide (4 left, 5 right, 6 top, 7 bottom) to be resized with
        // the opposite side fixed: ptCursor is the point of the side next to ptMouse; the side may move along
        // ptEndIn (the narrowest) - ptEndOut (the widest).
        public static void Rectangle_SidePress (Point ptMouse, PointF ptLT, PointF ptRB,
                                                float minWidth, float maxWidth, float minHeight, float maxHeight,
                                                int iSide, ref PointF ptCursor, ref PointF ptEndIn, ref PointF ptEndOut)
        {
            if (iSide == 4 || iSide == 5)
            {
                float y = Math.Min (Math.Max (ptMouse.Y, ptLT.Y), ptRB.Y);
                bool bLeft = iSide == 4;
                ptCursor = new PointF (bLeft ? ptLT.X : ptRB.X, y);
                ptEndIn = new PointF (bLeft ? ptRB.X - minWidth : ptLT.X + minWidth, y);
                ptEndOut = new PointF (bLeft ? ptRB.X - maxWidth : ptLT.X + maxWidth, y);
            }
            else
            {
                float x = Math.Min (Math.Max (ptMouse.X, ptLT.X), ptRB.X);
                bool bTop = iSide == 6;
                ptCursor = new PointF (x, bTop ? ptLT.Y : ptRB.Y);
                ptEndIn = new PointF (x, bTop ? ptRB.Y - minHeight : ptLT.Y + minHeight);
                ptEndOut = new PointF (x, bTop ? ptRB.Y - maxHeight : ptLT.Y + maxHeight);
            }
        }

        // ----- texts -----
        // corners (top left, top right, bottom right, bottom left) of a text of size sz turned by angleDeg
        // (counter-clockwise) about pt, which is at its top centre (N), centre (M) or bottom centre (S)
        public static PointF [] TextGeometry (SizeF sz, double angleDeg, PointF pt, TextBasis basis)
        {
            double a = Auxi_Convert.DegreeToRadian (angleDeg), down = a - Math.PI / 2;
            double above = basis == TextBasis.N ? 0 : (basis == TextBasis.M ? sz.Height / 2.0 : sz.Height);  // top edge above pt
            PointF ptLT = PointToPoint (PointToPoint (pt, a + Math.PI, sz.Width / 2.0), down, -above);
            PointF ptRT = PointToPoint (ptLT, a, sz.Width);
            return (new PointF [] { ptLT, ptRT, PointToPoint (ptRT, down, sz.Height), PointToPoint (ptLT, down, sz.Height) });
        }
        public static SizeF String_Measure (Control ctrl, string str, Font fnt)
        {
            return (Strings_Measure (ctrl, new string [] { str }, fnt) [0]);
        }
        public static SizeF [] Strings_Measure (Control ctrl, string [] strs, Font fnt)
        {
            SizeF [] sizes = new SizeF [strs.Length];
            using (Bitmap bmp = new Bitmap (1, 1))
            using (Graphics grfx = ctrl != null && ctrl.IsHandleCreated ? ctrl.CreateGraphics () : Graphics.FromImage (bmp))
            {
                for (int i = 0; i < strs.Length; i++) sizes [i] = grfx.MeasureString (strs [i], fnt);
            }
            return (sizes);
        }
    }
}
