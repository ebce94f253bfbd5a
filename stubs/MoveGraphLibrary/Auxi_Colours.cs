// Stand-in for MoveGraphLibrary's Auxi_Colours (the library can't be had): written from its callers in src/.
using System;
using System.Drawing;

namespace MoveGraphLibrary
{
    public static class Auxi_Colours
    {
        public static string [] strRainbowColorNames = { "Red", "Orange", "Yellow", "Green", "Cyan", "Blue", "Violet" };

        static Color [] clrsRainbow = { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Cyan, Color.Blue, Color.Violet };

        // the rainbow colours for 0..6 (red to violet), black for any other number
        public static Color ColorPredefined (int i)
        {
            return (0 <= i && i < clrsRainbow.Length ? clrsRainbow [i] : Color.Black);
        }
        // colour at the part coef (0..1) of the way from clr0 to clr1
        public static Color IntermediateClr (double coef, Color clr0, Color clr1)
        {
            coef = Math.Min (Math.Max (coef, 0), 1);
            Func<int, int, int> mix = (c0, c1) => (int) Math.Round (c0 + coef * (c1 - c0));
            return (Color.FromArgb (mix (clr0.A, clr1.A), mix (clr0.R, clr1.R), mix (clr0.G, clr1.G), mix (clr0.B, clr1.B)));
        }
    }
}
