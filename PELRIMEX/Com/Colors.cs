using System;
using System.Drawing;
using System.IO;

namespace PELRIMEX.Com
{
    /// <summary>
    /// The colours of one theme group, kept in a fixed order: a theme file holds them as ARGB ints
    /// in that order, with no field markers.
    /// </summary>
    internal sealed class Palette
    {
        private readonly Color[] Defaults;
        private readonly Color[] Colors;

        internal Palette(params Color[] defaults)
        {
            Defaults = defaults;
            Colors = (Color[])defaults.Clone();
        }

        internal Color this[int i] => Colors[i];

        internal void Reset()
        {
            Array.Copy(Defaults, Colors, Colors.Length);
        }

        internal void Read(BinaryReader br)
        {
            for (int i = 0; i < Colors.Length; i++)
                Colors[i] = Color.FromArgb(br.ReadInt32());
        }

        internal void Write(BinaryWriter bw)
        {
            foreach (Color c in Colors)
                bw.Write(c.ToArgb());
        }
    }

    public static class BtnColors
    {
        private static readonly Palette P = new Palette(SystemColors.Control, SystemColors.ControlText, SystemColors.ControlDark);

        public static Color Back => P[0];
        public static Color Fore => P[1];
        /// <summary>Border of flat buttons.</summary>
        public static Color Border => P[2];

        public static void Reset() => P.Reset();
        public static void Read(BinaryReader br) => P.Read(br);
        public static void Write(BinaryWriter bw) => P.Write(bw);
    }

    public static class CBtnColors
    {
        private static readonly Palette P = new Palette(SystemColors.Control, SystemColors.ControlText);

        public static Color Back => P[0];
        public static Color Fore => P[1];

        public static void Reset() => P.Reset();
        public static void Read(BinaryReader br) => P.Read(br);
        public static void Write(BinaryWriter bw) => P.Write(bw);
    }

    public static class FormColors
    {
        private static readonly Palette P = new Palette(SystemColors.Control, SystemColors.ControlText, SystemColors.Window, SystemColors.WindowText);

        public static Color Back => P[0];
        public static Color Fore => P[1];
        /// <summary>Text boxes and rich text boxes.</summary>
        public static Color TextBack => P[2];
        public static Color TextFore => P[3];

        public static void Reset() => P.Reset();
        public static void Read(BinaryReader br) => P.Read(br);
        public static void Write(BinaryWriter bw) => P.Write(bw);
    }

    public static class GridColors
    {
        private static readonly Palette P = new Palette(SystemColors.Window, SystemColors.ControlText, SystemColors.AppWorkspace, SystemColors.Highlight, SystemColors.ControlDark);

        /// <summary>Cells.</summary>
        public static Color Back => P[0];
        public static Color Fore => P[1];
        /// <summary>The area without cells.</summary>
        public static Color Background => P[2];
        public static Color Selection => P[3];
        public static Color Lines => P[4];

        public static void Reset() => P.Reset();
        public static void Read(BinaryReader br) => P.Read(br);
        public static void Write(BinaryWriter bw) => P.Write(bw);
    }

    public static class LabColors
    {
        private static readonly Palette P = new Palette(SystemColors.Control, SystemColors.ControlText);

        public static Color Back => P[0];
        public static Color Fore => P[1];

        public static void Reset() => P.Reset();
        public static void Read(BinaryReader br) => P.Read(br);
        public static void Write(BinaryWriter bw) => P.Write(bw);
    }

    public static class MenuColors
    {
        private static readonly Palette P = new Palette(SystemColors.Menu, SystemColors.MenuText);

        public static Color Back => P[0];
        public static Color Fore => P[1];

        public static void Reset() => P.Reset();
        public static void Read(BinaryReader br) => P.Read(br);
        public static void Write(BinaryWriter bw) => P.Write(bw);
    }
}
