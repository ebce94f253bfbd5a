using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // 1/d + 1/d' = 2/R (R < 0 for the convex mirror); the ray to the pole and the ray along the radius cross
    // exactly there, so their crossing is the one marked nearest to the ideal image
    public class MirrorImageTests
    {
        [Theory]
        [InlineData (typeof (Form_Mirror_Concave_Image), "arrow", "ptCross_24", 6, 1)]
        [InlineData (typeof (Form_Mirror_Convex_Image), "arrowObject", "ptCross_23", 4, -1)]
        public void IdealImageIsWhereTheRaysToThePoleAndAlongTheRadiusCross (Type type, string nameArrow, string nameCross, int iRow, int sign)
        {
            using (Form form = Open (type))
            {
                object mirror = Field<object> (form, "mirror");
                ArrowVertical arrow = Field<ArrowVertical> (form, nameArrow);
                PointF ptM = (PointF) Prop (mirror, "Point_M");
                PointF ptLeg = new PointF (arrow.Location.X, ptM.Y - 20);
                Drag (form, ptLeg, new PointF (ptLeg.X + 100, ptLeg.Y));     // the arrow moves along the axis
                double d = ptM.X - arrow.Location.X, h = ptM.Y - arrow.Location.Y;
                Assert.InRange (d, ptM.X - ptLeg.X - 101, ptM.X - ptLeg.X - 99);
                double R = sign * (double) Prop (mirror, "RadiusCurvature");
                // With R = 200 and d = 300, d' = 150. With R = -200, d' = -75, behind the mirror.
                double dImage = 1 / (2 / R - 1 / d);
                Assert.Equal (dImage, Field<float> (form, "dist_ImageTheory"), 2);
                PointF ptCross = Field<PointF> (form, nameCross);
                // A positive d' is in front of the mirror, to the left of M.
                Assert.Equal (dImage, ptM.X - ptCross.X, 1);
                Assert.Equal (-h * dImage / d, ptM.Y - ptCross.Y, 1);
                // This must be the row of that exact crossing.
                Assert.Equal (iRow, Field<int> (form, "iRow_NearestImage"));
            }
        }
    }
}
