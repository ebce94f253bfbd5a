using System.Linq;
using System.Windows.Forms;
using GeometricOptics;
using Xunit;

namespace GeometricOptics.Tests
{
    public class Form_MainTests
    {
        [Fact]
        public void EveryButtonOpensItsWindow ()
        {
            string [] windows = {
                "Convex meniscus lens",
                "Planoconvex lens",
                "Planoconcave lens",
                "Concave meniscus lens",
                "Dispersion in droplet",
                "Rainbow explanation",
                "Concave mirror",
                "Image in concave mirror",
                "Image in convex mirror",
                "Spherical aberration", "Double convex lens", "Double concave lens",
                "Image in double convex lens", "Image in double concave lens",
            };
            using (Form_Main main = new Form_Main ())
            {
                main.Show ();
                Button [] buttons = main.Controls [0].Controls.OfType<Button> ().ToArray ();
                Assert.Equal (windows, buttons.Select (btn => btn.Text));
                foreach (Button btn in buttons)
                {
                    int nOpen = Application.OpenForms.Count;
                    btn.PerformClick ();
                    Assert.Equal (nOpen + 1, Application.OpenForms.Count);
                    Form opened = Application.OpenForms [nOpen];
                    Assert.True (opened.Visible);
                    opened.Close ();
                }
            }
        }
    }
}
