namespace CommonDesign
{
        /// <summary>
        /// Declares no members, so a SelectType variable only ever holds values produced by
        /// casting.
        /// </summary>
        public enum SelectType
        {
        }
        public enum GasAmountType
        {
            Variable,
            Fix,
            Maximum,
            VariableDensity
        }
        /// <summary>
        /// The members have explicit numbers starting at 1, so a default (zero) value matches none
        /// of them, and renumbering changes what any stored number maps to.
        /// </summary>
        public enum HoleDeckType
        {
            Standard = 1,         //IEI normal, gassed, sensitised - any GRID
            StemTo = 2,           //Stem to defined height
            Air = 3,              //Air hi-density
            GasOnly = 4,          //Gas inert deck - ungas empty
            AnfoBottom = 5,       //Anfo from bottom to defined height
            StemFrom = 6,         //Stem from defined height to above pt
            UngassedCollar = 7    //Column from defined height to the pt
        }
        public enum HoleLoadingType
        {
            AsDrilled,
            Actual
        }
        public enum HoleLoadingStyle
        {
            StemFrom,
            StemTo
        }
        public enum SequenceTextBoxType
    {
        SequenceText,
        ValidationText
    }
}
