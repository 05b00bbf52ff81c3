/*
 * Bundles a string with the font, bounds, options, alignment and direction that decide its layout,
 * and gives it value equality so that it can key the rasterizer's measurement cache.
 */
using System;
using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>
    /// A string to measure or print with its font and layout settings; equal blocks share one
    /// measurement in the cache.
    /// </summary>
    internal struct TextBlock : IEquatable<TextBlock>
    {
        public readonly string Text;
        public readonly Font Font;
        public readonly RectangleF Bounds;
        public readonly TextPrinterOptions Options;
        public readonly TextAlignment Alignment;
        public readonly TextDirection Direction;

        public TextBlock(string text, Font font, RectangleF bounds, TextPrinterOptions options, TextAlignment alignment, TextDirection direction)
        {
            // Null text or font throws here, so Equals and GetHashCode can use both without null
            // checks.
            Text = text ?? throw new ArgumentNullException(nameof(text));
            Font = font ?? throw new ArgumentNullException(nameof(font));
            Bounds = bounds;
            Options = options;
            Alignment = alignment;
            Direction = direction;
        }

        public bool Equals(TextBlock other)
        {
            return Text == other.Text && Font.Equals(other.Font) && Bounds == other.Bounds && Options == other.Options &&
                   Alignment == other.Alignment && Direction == other.Direction;
        }

        public override bool Equals(object obj) => obj is TextBlock other && Equals(other);

        public override int GetHashCode()
        {
            // Options is left out of the hash, so blocks that differ only in their options share a
            // hash value and are told apart by Equals.
            return Text.GetHashCode() ^ (Font.GetHashCode() * 31) ^ (Bounds.GetHashCode() * 17) ^ ((int)Alignment << 4) ^ ((int)Direction << 8);
        }
    }
}
