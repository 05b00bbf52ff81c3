/*
 * List box entry that pairs a material type number with its caption and maps that number to a
 * visibility type.
 */
using System;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground.Classes
{
    class ListBoxMaterialType
    {
	    public ListBoxMaterialType(int materialTypeNumber, string label)
	    {
		    Label = label;
		    Number = materialTypeNumber;

		    // Looks up the enum member named "MatType" plus the number, so 3 gives MatType3; a
		    // number with no such member leaves VisibilityType null.
		    VisibilityType = Enum.TryParse($"MatType{Number}",out SPHoleVisibilityType holeType) ? holeType : (SPHoleVisibilityType?) null;
	    }

	    public string Label { get; }

	    public int Number { get; }

	    public SPHoleVisibilityType? VisibilityType { get; }

	    /// <summary>
	    /// Illustrate that the control box should display the <see cref="Label"/> caption
	    /// </summary>
	    public override string ToString()
	    {
		    return Label;
	    }
    }
}
