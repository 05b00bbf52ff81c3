namespace Galmevo.SPUground.Forms
{
    /// <summary>
    /// Use to inform the owner control that a palette item has been selected
    /// </summary>
    public delegate void ucISPaletteItemSelectedDelegate();

    /// <summary>
    /// Use to inform the owner control that the palette size has changed
    /// </summary>
    public delegate void ucISPaletteSizeChangedDelegate();
}
