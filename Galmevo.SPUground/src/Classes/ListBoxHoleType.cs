using System;
using Galmevo.CommonDesign;

namespace Galmevo.SPUground.Classes
{
    class ListBoxHoleType
    {
	    public ListBoxHoleType(int holeTypeNumber, string label)
	    {
		    Label = label;
		    Number = holeTypeNumber;

		    // VisibilityType is null when the number has no HoleType enum member. For example,
		    // number 3 maps to HoleType3 only if that member exists.
		    VisibilityType = Enum.TryParse($"HoleType{Number}",out SPHoleVisibilityType holeType) ? holeType : (SPHoleVisibilityType?) null;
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
