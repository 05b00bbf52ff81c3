/*
 * Picks the colour used to draw an explosive or a hole loading deck. GetExplosiveColor and
 * GetDeckColor first make air transparent. They then use the shared LoadingVisualisationPrefs in
 * BlastContext to look up a user colour by GRID, or the resource's own CosmosColor. When neither
 * gives a colour they fall back to the rule-based defaults from GetDefaultExplosiveColor or
 * GetDefaultDeckColor. The out flag validColour tells the caller whether a specific colour was
 * found or a fallback was used. GetDefaultShotplusColor is a separate scheme that picks a colour
 * from the deck explosive type and substrings of the product name.
 */
using System;
using System.Drawing;
using System.Linq;




using Galmevo.RMLibrary;

using Galmevo.CommonDesign;

namespace Galmevo.CommonDesign.Classes 
{
	public static class LoadingColourLookup
	{
        /// <summary>
        /// Returns a colour for one explosive resource. With custom colours on, only the user table
        /// counts: a GRID missing from it gives the default colour with validColour false, even if
        /// the resource has a CosmosColor. With custom colours off, CosmosColor is used when set.
        /// For example, with custom colours on and no entry for the GRID, a packaged product gives
        /// Firebrick and false.
        /// </summary>
        public static Color GetExplosiveColor(ExplResource expl, out bool validColour)
        {
            // Air is checked first, so it is transparent and counted as valid under every
            // preference setting.
            if (expl.GetGRID() == ExplResource.GRID_AIR)
            {
                validColour = true;
                return Color.Transparent;
            }

            // The preferences are read on each call, so a change to the shared object shows on the
            // next lookup with no cache to clear.
            LoadingVisualisationPrefs prefs = BlastContext.Context.SPDefaultValues.LoadingVisualisationPrefs;
            if (prefs.EnableCustomColours)
            {
                // validColour is set before the branch so that both exits of this block assign it,
                // as an out parameter requires.
                validColour = prefs.CustomColours.ContainsKey(expl.GetGRID());
                if (!validColour)
                    return GetDefaultExplosiveColor(expl);
                return prefs.CustomColours[expl.GetGRID()].DisplayColor;
            }

            if (expl.CosmosColor.HasValue)
            {
                validColour = true;
                return expl.CosmosColor.Value;
            }

            validColour = false;
            return GetDefaultExplosiveColor(expl);
        }

	    /// <summary>
	    /// Convenience overload for callers that do not need to know whether a fallback colour was
	    /// used.
	    /// </summary>
	    public static Color GetDeckColor(HoleLoadingDeck deck)
	    {
            bool temp;
	        return GetDeckColor(deck, out temp);
	    }

        /// <summary>
        /// Follows the same order as GetExplosiveColor, but falls back to GetDefaultDeckColor so
        /// that the deck's own decoupled flag is taken into account.
        /// </summary>
        public static Color GetDeckColor(HoleLoadingDeck deck, out bool validColour)
        {
            if (deck.ExplosiveGRID == ExplResource.GRID_AIR)
            {
                validColour = true;
                return Color.Transparent;
            }

            LoadingVisualisationPrefs prefs = BlastContext.Context.SPDefaultValues.LoadingVisualisationPrefs;
            if (prefs.EnableCustomColours)
            {
                // A GRID missing from the user table falls through to the default with validColour
                // false; CosmosColor is not tried while custom colours are on.
                if (prefs.CustomColours.ContainsKey(deck.Explosive.GetGRID()))
                {
                    validColour = true;
                    return prefs.CustomColours[deck.Explosive.GetGRID()].DisplayColor;
                }
            }
            else
            {
                // Consulted only while custom colours are off.
                if (deck.Explosive.CosmosColor.HasValue)
                {
                    validColour = true;
                    return deck.Explosive.CosmosColor.Value;
                }
            }

            // Reached when neither the user table nor CosmosColor gave a colour.
            validColour = false;
            return GetDefaultDeckColor(deck);
        }

        /// <summary>
        /// Colours by kind: transparent for air, gray for stemming, Firebrick for any packaged
        /// product whatever its own or the deck's decoupled flags, and Red for everything else.
        /// Stemming is tested before packaging, so a product flagged as both is gray.
        /// </summary>
        public static Color GetDefaultDeckColor(HoleLoadingDeck deck)
        {
            if (deck.Explosive.GetGRID() == ExplResource.GRID_AIR)
                return Color.Transparent;
            if (deck.Explosive.Stemming)
                return Color.Gray;
            else if (deck.Explosive.Packaged && (deck.Explosive.Decoupled || deck.Decoupled))
                return Color.Firebrick;
            else if (deck.Explosive.Packaged && !deck.Explosive.Decoupled && !deck.Decoupled)
                return Color.Firebrick;
            else if (!deck.Explosive.Packaged && deck.Explosive.Decoupled)
                return Color.Red;
            return Color.Red;
        }

        /// <summary>
        /// Applies the same rules as GetDefaultDeckColor but uses only the resource's own flags,
        /// since there is no deck to mark it decoupled.
        /// </summary>
        public static Color GetDefaultExplosiveColor(ExplResource expl)
        {
            if (expl.GetGRID() == ExplResource.GRID_AIR)
                return Color.Transparent;
            if (expl.Stemming)
                return Color.Gray;
            else if (!expl.Stemming && expl.Packaged && expl.Decoupled)
                return Color.Firebrick;
            else if (!expl.Stemming && expl.Packaged && !expl.Decoupled)
                return Color.Firebrick;
            else if (!expl.Stemming && !expl.Packaged && expl.Decoupled)
                return Color.Red;
            return Color.Red;
        }

        // Default colour when all else fails
        public static Color DefaultColor = Color.FromArgb(227, 133, 152);

        // Derived from SHOTPlus
        public static Color GetDefaultShotplusColor(ExplResource expl, out bool validColour)
        {
            // Set to true up front; only the fall-through at the end resets it to false.
            validColour = true;
            // The deck explosive type decides which name table is searched.
            switch (HoleLoadingDeck.ExplosiveType(expl))
	        {
                case DeckExplosiveType.Empty:
                    return Color.Transparent;
                case DeckExplosiveType.BulkStemming:
                case DeckExplosiveType.AirBagDeck:
                case DeckExplosiveType.StemmingDevice:
                    // A stemming-like product whose name contains "water", in any letter case,
                    // gets a colour of its own, separate from other stemming.
                    if (expl.Name.IndexOf("water", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(108, 189, 227);
                    else
                        return Color.FromArgb(205, 196, 166);
                case DeckExplosiveType.DecoupledPackaged:
                case DeckExplosiveType.CoupledPackaged:
                case DeckExplosiveType.PackagedPrimer:
                // Packaged and primer products are matched by name substrings in order, and the
                // first match wins. An unmatched name gets a fixed packaged colour, still with
                // validColour true.
                case DeckExplosiveType.Primer:
                {
                    // Subset of SHOTPlus default colours used for packaged products

                    if (expl.Name.IndexOf("Magnum", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(255, 238, 50, 36);
                    else if (expl.Name.IndexOf("Powerfrag", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(255, 1, 93, 169);
                    else if (expl.Name.IndexOf("Powersplit", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(255, 90, 62, 153);
                    else if (expl.Name.IndexOf("Pyromex", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(255, 251, 176, 64);
                    else if (expl.Name.IndexOf("Pyrosplit", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(255, 178, 187, 31);
                    else
                        return Color.FromArgb(172, 115, 56);
                }
                // Bulk products are matched the same way. Longer names are tested before the
                // shorter names they contain, so a name holding both gets the more specific
                // colour. An unmatched bulk name breaks out to the final fallback.
                case DeckExplosiveType.DecoupledBulk:
                case DeckExplosiveType.Bulk:
                {
                    // Subset of SHOTPlus default colours used for bulk explosives
                    if (expl.Name.IndexOf("Subtek 4D 50", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(237, 246, 251);
                    else if (expl.Name.IndexOf("Subtek 4D 60", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(219, 237, 247);
                    else if (expl.Name.IndexOf("Subtek 4D 70", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(202, 228, 244);
                    else if (expl.Name.IndexOf("Subtek 4D 80", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(179, 216, 239);
                    else if (expl.Name.IndexOf("Subtek 4D 90", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(141, 197, 231);
                    else if (expl.Name.IndexOf("Subtek 4D 100", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(83, 168, 218);
                    else if (expl.Name.IndexOf("Subtek 4D 110", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(79, 147, 209);
                    else if (expl.Name.IndexOf("Subtek 4D 120", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(45, 117, 197);
                    else if (expl.Name.IndexOf("Subtek 4D 130", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(43, 108, 167);
                    else if (expl.Name.IndexOf("Subtek 4D 140", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(36, 93, 144);
                    else if (expl.Name.IndexOf("Subtek 4D 150", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(33, 84, 131);
                    else if (expl.Name.IndexOf("Subtek 4D 160", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(29, 73, 113);
                    else if (expl.Name.IndexOf("Subtek 4D 170", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(24, 61, 94);
                    else if (expl.Name.IndexOf("ANFO", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(171, 68, 153);
                    else if (expl.Name.IndexOf("Subtek", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(164, 18, 63);
                    else if (expl.Name.IndexOf("Civec", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(  0, 142, 170);
                    else if (expl.Name.IndexOf("Nitroprill", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(200, 16, 46);
                    else if (expl.Name.IndexOf("Aquacharge", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(104, 200, 198);
                    else if (expl.Name.IndexOf("Centra", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(255, 184, 28);
                    else if (expl.Name.IndexOf("Flexigel", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(221, 79, 5);
                    else if (expl.Name.IndexOf("Fortan", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(75, 119, 56);
                    else if (expl.Name.IndexOf("Fortis Clear", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(84, 138, 200);
                    else if (expl.Name.IndexOf("Fortis F", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb (182, 228, 250);
                    else if (expl.Name.IndexOf("Fortis", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(23, 69, 122);
                    else if (expl.Name.IndexOf("Vistan", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(153, 27, 30);
                    else if (expl.Name.IndexOf("Vistis", StringComparison.InvariantCultureIgnoreCase) >= 0)
                        return Color.FromArgb(227, 133, 152);
                    // Only a bulk name that matches none of the entries reaches here.
                    break;
                }
            }
            // Also reached by any explosive type that the switch does not list.
            validColour = false;
            return DefaultColor;
        }
    }
}
