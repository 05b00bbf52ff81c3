/*
 * Stores invalidation flags as the bits of one 64-bit value. Union ORs another set in, Clear
 * removes that set's bits, and IsInvalid tests for any shared bit. Each static mask holds one of
 * bits 0 to 11, and INVLD_ALL holds all 64. Any IInvalidationSet that is not an SPInvalidationSet,
 * or a null one, counts as having no bits.
 */
using System;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// Invalidation flags as bits. The static INVLD_ sets are masks to test or union with; a new
	/// set starts with no flag.
	/// </summary>
	public class SPInvalidationSet : IInvalidationSet
	{
		ulong _Bits;

		public SPInvalidationSet()
		{
		}

		SPInvalidationSet(ulong bits)
		{
			_Bits = bits;
		}

		/// <summary>
		/// The masks are shared instances, so calling Union or Clear on one would change it for
		/// every caller that uses it.
		/// </summary>
		public static readonly SPInvalidationSet INVLD_COORDS = new SPInvalidationSet(1 << 0);
		public static readonly SPInvalidationSet INVLD_ADDDELETE = new SPInvalidationSet(1 << 1);
		public static readonly SPInvalidationSet INVLD_SELECTION = new SPInvalidationSet(1 << 2);
		public static readonly SPInvalidationSet INVLD_LAYERS = new SPInvalidationSet(1 << 3);
		public static readonly SPInvalidationSet INVLD_LAYERPROPS = new SPInvalidationSet(1 << 4);
		public static readonly SPInvalidationSet INVLD_HOLEDATA = new SPInvalidationSet(1 << 5);
		public static readonly SPInvalidationSet INVLD_QUANTITIES = new SPInvalidationSet(1 << 6);
		public static readonly SPInvalidationSet INVLD_MARKOUT = new SPInvalidationSet(1 << 7);
		public static readonly SPInvalidationSet INVLD_HOOKUP = new SPInvalidationSet(1 << 8);
		public static readonly SPInvalidationSet INVLD_TIMING = new SPInvalidationSet(1 << 9);
		public static readonly SPInvalidationSet INVLD_TIMESEQUENCE = new SPInvalidationSet(1 << 10);
		public static readonly SPInvalidationSet INVLD_EBSTIMINGOBJ = new SPInvalidationSet(1 << 11);
		public static readonly SPInvalidationSet INVLD_ALL = new SPInvalidationSet(ulong.MaxValue);

		static ulong BitsOf(IInvalidationSet set)
		{
			// Null or another implementation gives 0, so Union and Clear then do nothing and
			// IsInvalid returns false.
			return (set as SPInvalidationSet)?._Bits ?? 0;
		}

		public void SetAll()
		{
			_Bits = ulong.MaxValue;
		}

		public void ClearAll()
		{
			_Bits = 0;
		}

		public bool IsValid()
		{
			// Valid means no flag is set.
			return _Bits == 0;
		}

		public bool IsInvalid(IInvalidationSet mask)
		{
			// Example: a state of COORDS and LAYERS (0b1001) tested against SELECTION (0b100)
			// gives false, and against LAYERS (0b1000) gives true.
			return (_Bits & BitsOf(mask)) != 0;
		}

		public bool IsInvalid(params IInvalidationSet[] mask)
		{
			// True if any mask matches; an empty array gives false.
			foreach (IInvalidationSet m in mask)
				if (IsInvalid(m))
					return true;
			return false;
		}

		public void Union(IInvalidationSet item)
		{
			_Bits |= BitsOf(item);
		}

		public void Union(params IInvalidationSet[] items)
		{
			foreach (IInvalidationSet item in items)
				Union(item);
		}

		public void Clear(IInvalidationSet mask)
		{
			// Example: bits 0b1001 cleared with LAYERS (0b1000) leave 0b0001.
			_Bits &= ~BitsOf(mask);
		}
	}
}
