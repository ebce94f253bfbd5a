using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    public class DispersionPrismTests
    {
        // the default view: a ray at 15 degrees through the equilateral prism; red (n 1.500) is bent least, violet (1.530) most
        [Fact]
        public void SevenColoursAreDispersed ()
        {
            using (Form_Dispersion_Prism form = Open<Form_Dispersion_Prism> ())
            {
                ListView_GR listRays = Field<ListView_GR> (form, "listRays");
                // Red must refract at 28.135 on the 45 degree face: sin 45 * 1.0003 / 1.5 =
                // 0.4715; its next angle, 31.865, is 60 - 28.135, the prism's angle less the
                // refraction.
                Assert.Equal (new [] { "Red", "15.000", "45.000", "28.135", "-1.865", "31.865", "52.340", "-22.340", "37.340" },
                              Rows (listRays) [0]);
                // Violet, with the larger index, refracts to the smaller 27.536, and 27.536 +
                // 32.464 = 60 again.
                Assert.Equal (new [] { "Violet", "15.000", "45.000", "27.536", "-2.464", "32.464", "55.187", "-25.187", "40.187" },
                              Rows (listRays) [6]);
            }
        }

        // while the flashlight's source is inside the prism no ray is drawn and every angle after the source's is blank;
        // on release the flashlight goes back and the rays are traced again
        [Fact]
        public void FlashlightDraggedIntoThePrismIsPutBack ()
        {
            using (Form_Dispersion_Prism form = Open<Form_Dispersion_Prism> ())
            {
                Flashlight light = Field<Flashlight> (form, "flash_light");
                ListView_GR listRays = Field<ListView_GR> (form, "listRays");
                PointF ptSource = light.RaySource;
                PointF ptHandle = Auxi_Geometry.PointToPoint (ptSource, light.Angle + Math.PI, 40);
                // The check runs before release, while the source is inside the prism.
                Drag (form, ptHandle, new PointF (ptHandle.X + 320, ptHandle.Y + 10), checkBetween: () => {
                    Assert.Empty (Field<List<PointF>> (form, "ptsRay_Red"));
                    // Two spaces mark a blank cell; the first two columns keep their values.
                    Assert.All (Enumerable.Range (0, 7), i => Assert.Equal (new [] { "  ", "  ", "  ", "  ", "  ", "  ", "  " },
                                                                            Rows (listRays) [i].Skip (2)));
                });
                // After release the source is back where it started and red's refraction is again
                // that of the default view.
                Assert.Equal (ptSource, light.RaySource);
                Assert.Equal ("28.135", Rows (listRays) [0] [3]);
            }
        }

        // a vertex dragged onto the flashlight is put back on release, and the prism's list shows the prism as it is again
        [Fact]
        public void ReshapeOntoTheFlashlightIsUndone ()
        {
            using (Form_Dispersion_Prism form = Open<Form_Dispersion_Prism> ())
            {
                Prism_Triangle prism = Field<Prism_Triangle> (form, "prism");
                ListView_GR listPrism = Field<ListView_GR> (form, "listPrism");
                PointF ptA = prism.Vertices [0];
                // Checked mid drag: the first angle must change while the vertex is off its place.
                Drag (form, ptA, Field<Flashlight> (form, "flash_light").RaySource,
                      checkBetween: () => Assert.NotEqual ("60.00", Rows (listPrism) [0] [1]));
                Assert.Equal (ptA, prism.Vertices [0]);
                // The prism as built: three angles of 60.00 and the two values after them.
                Assert.Equal (new [] { "60.00", "60.00", "60.00", "0.00", "242.49" }, Enumerable.Range (0, 5).Select (i => Rows (listPrism) [i] [1]));
            }
        }
    }
}
