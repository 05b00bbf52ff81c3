/*
 * One column mapping: a field type and a zero-based column index, where -1 means absent. Clone
 * goes through AssignData, so a copied SurpacTemplate gets rows of its own.
 */
using Galmevo.SPUground.Imports.Text;
using System;
using System.Linq;

namespace Galmevo.SPUground.Imports
{
	public class SurpacTemplateRow : ICloneable
	{
		public SurpacTemplateRow()
		{
		}
		public SurpacTemplateRow(SPTextImporterFieldType field, int index)
		{
			Field = field;
			Index = index;
		}
		public SPTextImporterFieldType Field { get; set; }
		public int Index { get; set; }

		public object Clone()
		{
			SurpacTemplateRow temp = new SurpacTemplateRow();
			temp.AssignData(this);
			return temp;
		}

		/// <summary>
		/// Throws ArgumentException unless the source is a SurpacTemplateRow.
		/// </summary>
		public void AssignData(object anObj)
		{
			SurpacTemplateRow aRow = anObj as SurpacTemplateRow;
			if (aRow == null)
				throw new ArgumentException("Attempted AssignData from non SurpacTemplateRow object");
			Field = aRow.Field;
			Index = aRow.Index;
		}
	}
}
