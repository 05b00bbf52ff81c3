/*
 * Holds the loading settings shared across a design: in-hole and surface waste percentages, primer
 * and deck tolerances, backfill resource IDs, switches for merging and pillow decks, and item
 * count rounding.
 */
namespace Galmevo.CommonDesign {
	public interface IBaseDesignContext {
		double InholeWastePC				{get;set;}
		double SurfaceWastePC				{get;set;}
		double SurfaceTail					{get;set;}
		double MaxPrimerOffset				{get;set;}
		double NewDeckTolerance				{get;set;}
		string BackfillRID					{get;set;}
		string AltBackfillRID				{get;set;}
		double DryBufferDistance			{get;set;}
		bool UseAltBackfill					{get;set;}
		bool MergeDryLoading				{get;set;}
		bool MergeLikeDecks					{get;set;}
		bool UsePillowDecks					{get;set;}
		bool LockDesign						{get;set;}
		bool PackagedPrimers				{get;set;}
		bool InclPrimerWeight				{get;set;}
		/// <summary>
		/// Picks how item counts become whole numbers: Truncate, RoundNearest or RoundToHalf.
		/// </summary>
		ItemCountRounding ItemCountRounding	{get;set;}
	}
}
