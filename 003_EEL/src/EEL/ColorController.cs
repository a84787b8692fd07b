/*
 * Converts a six-digit hex color code, with or without a leading "#", into an opaque
 * System.Drawing.Color.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Rhino;

namespace EEL
{
    class ColorController
    {
        public static Color ToColorFromHexColorCode(string hex)
        {
            if (hex.StartsWith("#"))
            {
                hex = hex.Substring(1);
            }

            // The length check applies after the "#" is removed. Three-digit or alpha forms throw
            // here. Non-hex characters make int.Parse throw FormatException.
            if (hex.Length != 6)
            {
                throw new ArgumentException("Invalid hex color code length.");
            }

            int r = int.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            // Takes characters 2 to 5, then their first two, which is the green pair. For example,
            // "#FF8000" gives r 255, g 128 and b 0.
            int g = int.Parse(hex.Substring(2, 4).Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            int b = int.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

            return Color.FromArgb(r, g, b);
        }
    }
}
