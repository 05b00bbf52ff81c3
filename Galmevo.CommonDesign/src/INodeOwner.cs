/*
 * Lists an owner's nodes and finds the hole nearest to given view coordinates.
 */
using System.Collections.Generic;
using Galmevo.EVLibrary;

namespace Galmevo.CommonDesign {
	public interface INodeOwner {
		int NodeCount			{get;}
		IEnumerable<BaseNode> Nodes();
		BaseHole FindNearestHole(IEditView EditView, int x, int y);
	}
}
