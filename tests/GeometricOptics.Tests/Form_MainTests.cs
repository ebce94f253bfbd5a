/*
 * Checks the main window. The buttons inside its first control must carry the nineteen expected
 * captions in the listed order. Clicking each button must open exactly one new visible window,
 * which is closed before the next button is tried.
 */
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
                "Refraction and total internal reflection",
                "Glass plate",
                "Dispersion in triangular prism",
                "Prism (regular polygon)",
                "Dispersion in droplet",
                "Rainbow explanation",
                "Flat mirror",
                "Concave mirror",
                "Image in concave mirror",
                "Image in convex mirror",
                "Spherical aberration",
                "Double convex lens",
                "Image in double convex lens",
                "Double concave lens",
                "Image in double concave lens",
                "Planoconvex lens",
                "Planoconcave lens",
                "Convex meniscus lens",
                "Concave meniscus lens",
            };
            using (Form_Main main = new Form_Main ())
            {
                main.Show ();
                // Only buttons directly inside the first child control are gathered; a button
                // placed anywhere else would not be counted.
                Button [] buttons = main.Controls [0].Controls.OfType<Button> ().ToArray ();
                Assert.Equal (windows, buttons.Select (btn => btn.Text));
                foreach (Button btn in buttons)
                {
                    int nOpen = Application.OpenForms.Count;
                    btn.PerformClick ();
                    Assert.Equal (nOpen + 1, Application.OpenForms.Count);
                    // The new window is taken at index nOpen, which relies on OpenForms listing
                    // forms in opening order.
                    Form opened = Application.OpenForms [nOpen];
                    Assert.True (opened.Visible);
                    // Closing each window brings the count back, so the next button's "one more"
                    // check stays valid.
                    opened.Close ();
                }
            }
        }
    }
}
