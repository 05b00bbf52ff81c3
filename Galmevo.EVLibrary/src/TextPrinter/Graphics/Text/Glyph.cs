using System;
using System.Drawing;

namespace Galmevo.EVLibrary.TextPrinter.Graphics.Text
{
    /// <summary>One character in one font: the unit that is rasterized and cached.</summary>
    internal class Glyph : IEquatable<Glyph>
    {
        public readonly char Character;
        public readonly Font Font;

        public Glyph(char character, Font font)
        {
            Character = character;
            Font = font ?? throw new ArgumentNullException(nameof(font));
        }

        public bool Equals(Glyph other) => other != null && Character == other.Character && Font.Equals(other.Font);

        public override bool Equals(object obj) => Equals(obj as Glyph);

        public override int GetHashCode() => Character.GetHashCode() ^ Font.GetHashCode();
    }

    /// <summary>Where a cached glyph's bitmap lives: its texture and its size in pixels.</summary>
    internal struct CachedGlyphInfo
    {
        public readonly int Texture;
        public readonly Rectangle Rectangle;

        public CachedGlyphInfo(int texture, Rectangle rectangle)
        {
            Texture = texture;
            Rectangle = rectangle;
        }
    }
}
