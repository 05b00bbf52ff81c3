/*
 * Contracts for objects exposing one coordinate or a list of them, for calculations refreshed
 * against an invalidation mask that collect problem messages, and for data views.
 */
using System.Collections.Generic;

namespace Galmevo.EVLibrary
{
	public interface ICoordinate
	{
		T3DVector Coords
		{
			get;
		}
	}

	public interface ICoordinateList
	{
		List<T3DVector> CoordsList
		{
			get;
		}
	}

	public interface ICalculation
	{
		void Update(IInvalidationSet mask, List<string> problems);

		IEntityOwner Owner
		{
			get;
			set;
		}
	}

	public interface IDataView
	{
		string UniqueID
		{
			get;
			set;
		}
		void Update(IInvalidationSet mask);
		void RefreshView();
		IEntityOwner DataOwner
		{
			get;
			set;
		}
		ToolManager ToolManager
		{
			get;
			set;
		}
	}

}
