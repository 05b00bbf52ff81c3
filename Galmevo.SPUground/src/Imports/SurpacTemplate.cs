/*
 * Maps columns of a Surpac record to fields. It holds six rows in a fixed order: X, Y, Z, ring ID,
 * hole ID and diameter, where -1 means the column is absent. The properties read rows by position,
 * so InternalCreate and AssignData must keep that order. A template is stored as XML with a name
 * and an index array, and reading rebuilds the six rows from that array.
 */
using Calnoza.Utils.IO;
using Galmevo.SPUground.Imports.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.Reflection;

namespace Galmevo.SPUground.Imports
{
	[XSerializable]
	public class SurpacTemplate : IXmlSerializable, ICloneable
	{
		private string _Name;
		public string Name { get => _Name; set => _Name = value; } 
		private List<SurpacTemplateRow> _Data = new List<SurpacTemplateRow>(); 
		/// <summary>
		/// Each accessor reads its row by position, not by the row's Field value.
		/// </summary>
		public int X => _Data[0].Index;
		public int Y => _Data[1].Index;
		public int Z => _Data[2].Index;
		public int RingID => _Data[3].Index;
		public int HoleID => _Data[4].Index;
		/// <summary>
		/// Diameter is the only mapping that has a setter.
		/// </summary>
		public int Diam { get => _Data[5].Index; set => _Data[5].Index = value;}
		public List<SurpacTemplateRow> Data { get => _Data; }
		public static int MAX_LIKELY_COLUMNS = 20;

		public SurpacTemplate()
		{
			// Every column is -1 until indices are assigned.
			InternalCreate(new int[0]);
		}
		public SurpacTemplate(string name, int[] indices)
		{
			_Name = name;
			InternalCreate(indices);
		}
		/// <summary>
		/// Indices are taken by position, and missing trailing entries become -1. For example,
		/// {1,2,3} gives X=1, Y=2 and Z=3, and leaves the rest at -1. Entries after the sixth are
		/// ignored.
		/// </summary>
		private void InternalCreate(int[] indices)
		{
			_Data.Clear();
			_Data.Add(new SurpacTemplateRow(SPTextImporterFieldType.X, (indices.Length >= 1) ? indices[0] : -1));
			_Data.Add(new SurpacTemplateRow(SPTextImporterFieldType.Y, (indices.Length >= 2) ? indices[1] : -1));
			_Data.Add(new SurpacTemplateRow(SPTextImporterFieldType.Z, (indices.Length >= 3) ? indices[2] : -1));
			_Data.Add(new SurpacTemplateRow(SPTextImporterFieldType.RingID, (indices.Length >= 4) ? indices[3] : -1));
			_Data.Add(new SurpacTemplateRow(SPTextImporterFieldType.ID, (indices.Length >= 5) ? indices[4] : -1));
			_Data.Add(new SurpacTemplateRow(SPTextImporterFieldType.Diameter, (indices.Length >= 6) ? indices[5] : -1));
		}

		/// <summary>
		/// The field at each array position sets that row's index to the position; unlisted fields
		/// stay -1 and a repeated field keeps its last position. For example, {ID, X, Y, Z} gives
		/// hole ID 0, X 1, Y 2 and Z 3.
		/// </summary>
		public void SetFromFields(SPTextImporterFieldType[] fields)
		{
			InternalCreate(new int[0]);
			for (int i=0; i<fields.Length; i++)
			{
				SPTextImporterFieldType field = fields[i];
				if (field == SPTextImporterFieldType.X) 
					_Data[0].Index = i;
				if (field == SPTextImporterFieldType.Y)
					_Data[1].Index = i;
				if (field == SPTextImporterFieldType.Z)
					_Data[2].Index = i;
				if (field == SPTextImporterFieldType.RingID)
					_Data[3].Index = i;
				if (field == SPTextImporterFieldType.ID)
					_Data[4].Index = i;
				if (field == SPTextImporterFieldType.Diameter)
					_Data[5].Index = i;
			}
		}


		/// <summary>
		/// Filter for AddDefaultClasses: takes the assembly's simple name, the text before the
		/// first comma, and checks it lowercased against the listed fragments.
		/// </summary>
		private static bool CheckAssemblyForLoad(Assembly asm)
		{
			string[] parts = asm.FullName.Split(',');
			string ownerName = parts[0].ToLower();
			return ownerName.Contains("shotplus") || ownerName.Contains("calnoza") || ownerName.Contains("galmevo")
				|| ownerName.Contains("rmlibrary") || ownerName.Contains("evlibrary") || ownerName.Contains("commondesign")
				|| ownerName.Contains("spcommon") || ownerName.Contains("spuground");
		}

		/// <summary>
		///  Saves this SurpacTemplate to the specified stream.
		/// </summary>
		/// <param name="s"> The stream to save the data to. </param>
		private void SaveToStream(Stream s)
		{
			XmlExtendedWriter wr = new XmlExtendedWriter(s, Encoding.UTF8);

			wr.XmlRootName = "SurpacTemplate";
			wr.Description = "Surpac template";
			wr.BeginDoc();
			wr.WriteValue("SurpacTemplate", this);
			wr.EndDoc();
			wr.Flush();
		}

		/// <summary>
		///  Saves this SurpacTemplate in the specified file.
		/// </summary>
		/// <param name="fileName">The file in which to save this SurpacTemplate.</param>
		public void SaveToFile(string fileName)
		{
			try
			{
				// FileMode.Create overwrites any existing file.
				using (Stream s = new FileStream(fileName, FileMode.Create))
				{
					SaveToStream(s);
					s.Close();
				}
			}
			catch (Exception exc)
			{
				// Write errors go to CheckWritingException instead of reaching the caller.
				Calnoza.WinForms.IOExceptionCheck.CheckWritingException(exc, fileName);
			}
		}


		/// <summary>
		///  Loads the specified stream into a new SurpacTemplate
		/// </summary>
		/// <param name="s"> The stream to load the data from. </param>
		/// <returns>The loaded SurpacTemplate.</returns>
		private static SurpacTemplate LoadFromStream(Stream s)
		{
			XmlExtendedReader rd = new XmlExtendedReader(s);
			rd.AddDefaultClasses(CheckAssemblyForLoad);
			rd.XmlRootName = "SurpacTemplate";
			rd.BeginDoc();
			SurpacTemplate template = (SurpacTemplate)rd.ReadObjectValue("SurpacTemplate");
			rd.EndDoc();
			return template;
		}

		/// <summary>
		///  Creates a new SurpacTemplate from the specified file.
		/// </summary>
		/// <param name="fileName">The file from which to create a SurpacTemplate.</param>
		public static SurpacTemplate CreateFromFile(string fileName)
		{
			try
			{
				using (Stream s = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					SurpacTemplate newTemplate = LoadFromStream(s);
					s.Close();
					return newTemplate;
				}
			}
			catch (Exception exc)
			{
				// Null is returned after the read error has been reported.
				Calnoza.WinForms.IOExceptionCheck.CheckReadingException(exc, fileName);
				return null;
			}
		}

		/// <summary>
		/// This template changes only when the file loads; on failure it stays as it was.
		/// </summary>
		public void LoadFromFile(string fileName)
		{
			SurpacTemplate newTemplate = CreateFromFile(fileName);
			if (newTemplate != null)
			{
				AssignData(newTemplate);
			}
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Needs an XmlExtendedReader. Whatever index array is read goes through InternalCreate, so
		/// an array with fewer than six entries is padded with -1.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			XmlExtendedReader reader1 = reader as XmlExtendedReader;
			_Name = reader1.ReadString("Name", _Name);
			int[] indices = new int[0];
			reader1.ReadArray("Indices", ref indices);
			InternalCreate(indices);
		}

		public void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter writer1 = writer as XmlExtendedWriter;
			writer1.WriteValue("Name", _Name);
			List<int> indexCol = new List<int>();
			foreach (var row in _Data)
				indexCol.Add(row.Index);
			// Written in row order, the same order InternalCreate uses when reading back.
			writer1.WriteArray("Indices", indexCol.ToArray());
		}

		public object Clone()
		{
			SurpacTemplate temp = new SurpacTemplate();
			temp.AssignData(this);
			return temp;
		}

		/// <summary>
		/// Throws ArgumentException for any other type; rows are cloned, so the two templates share
		/// no rows.
		/// </summary>
		public void AssignData(object anObj)
		{
			SurpacTemplate aTemplate = anObj as SurpacTemplate;
			if (aTemplate == null)
				throw new ArgumentException("Attempted AssignData from non SurpacTemplate object");
			_Name = aTemplate._Name;
			_Data.Clear();
			foreach (SurpacTemplateRow row in aTemplate._Data)
				_Data.Add((SurpacTemplateRow)row.Clone());
		}
	}
}
