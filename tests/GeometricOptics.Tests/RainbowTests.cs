using System.Collections.Generic;
using System.Drawing;
using MoveGraphLibrary;
using Xunit;
using static GeometricOptics.Tests.DropletTests;
using static GeometricOptics.Tests.WindowReach;

namespace GeometricOptics.Tests
{
    // "Rainbow explanation": seven droplets, one per colour, each meeting the same ray with its colour's index
    public class RainbowTests
    {
        [Fact]
        public void EachColourScattersBySnellsLawWithItsIndex ()
        {
            // default view: the ray along 0 degrees passes 0.6 radius above the centre of each droplet
            WithDefaultView<Form_RainbowExplanation> (form => {
                List<string []> rows = Rows (Field<ListView_GR> (form, "listAngles"));
                // One index per droplet, in the order of the list's rows.
                double [] index = { 1.330, 1.332, 1.333, 1.335, 1.337, 1.341, 1.344 };
                Assert.Equal ("0.60", Field<Label_GR> (form, "m_label").Text);
                for (int k = 0; k < 7; k++)
                {
                    double i, r;
                    // Only the result of Scattering is compared; i and r are not used.
                    Near (Scattering (0.6, index [k], out i, out r), rows [k] [1]);
                }
            });
        }

        [Fact]
        public void DragOnARimMovesAllSevenDroplets ()
        {
            WithDefaultView<Form_RainbowExplanation> (form => {
                Circle_Unicoloured [] circles = Field<Circle_Unicoloured []> (form, "circle");
                // The fourth droplet's centre starts at (900, 200), so the press is 16 from its
                // centre, inside the rim at 18. The drag of (-20, 30) moves all seven, and no
                // radius changes.
                Drag (form, new Point (916, 200), new Point (896, 230));       // near the rim of the fourth droplet (not resizable)
                for (int k = 0; k < 7; k++)
                {
                    Assert.Equal (new PointF (880, 110 + 40 * k), circles [k].Center);
                    Assert.Equal (18, circles [k].Radius);
                }
            });
        }
    }
}
