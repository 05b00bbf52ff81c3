using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Calnoza.Utils.IO;

namespace Galmevo.SPUground.Classes
{
	/// <summary>
	/// This is a storage class holding the visibility of a particular visibility type
	/// together with the controls attached to it.
	/// </summary>
	[XSerializable]
	public class SPHoleVisibilityData : IXmlSerializable
	{
		/// <summary>
		/// Only the type and the flag are serialized. The control references are runtime-only.
		/// </summary>
		private SPHoleVisibilityType _VisType;
		private bool _IsVisible;
		private BarCheckItem _MenuItem;
		private CheckEdit _CheckEdit;


		/// <summary>
		/// For serialisation of objects, do not use
		/// </summary>
		public SPHoleVisibilityData()
		{
		}

		/// <summary>
		/// Constructor for this storage objects
		/// </summary>
		/// <param name="atype"></param>
		public SPHoleVisibilityData(SPHoleVisibilityType atype)
		{
			_VisType = atype;
			_IsVisible = false;
		}

		/// <summary>
		/// Constructor for this storage objects
		/// </summary>
		/// <param name="atype"></param>
        /// <param name="startVisible">if true, then the visibility type will start visible.</param>
        public SPHoleVisibilityData(SPHoleVisibilityType atype, bool startVisible)
		{
			_VisType = atype;
			_IsVisible = startVisible;
		}

		public SPHoleVisibilityType VisType
		{
			get
			{
				return _VisType;
			}
		}

		public bool IsVisible
		{
			get
			{
				return _IsVisible;
			}
			set
			{
				_IsVisible = value;
			}
		}
		/// <summary>
		/// Reference to the associated menu item. Needs to be set up before the menu items are added to the menu.
		/// </summary>
		public BarCheckItem MenuItem
		{
			get
			{
				return _MenuItem;
			}
			set
			{
				_MenuItem = value;
			}
		}

		public CheckEdit CheckEdit
		{
			get
			{
				return _CheckEdit;
			}
			set
			{
				_CheckEdit = value;
			}
		}

		/// <summary>
		/// Called after all the menu items have been dropped onto the menu. This method
		/// makes sure the menu item's checked property reflects the visibility setting.
		/// </summary>
		public void SetMenuItem()
		{
			// Setting Checked raises CheckedChanged on the item, and SPHoleVisibility handles that
			// event while it is attached.
			if (_MenuItem != null)
				_MenuItem.Checked = _IsVisible;
		}

		public void SetCheckEdit()
		{
			if (_CheckEdit != null)
				_CheckEdit.Checked = _IsVisible;
		}

		/// <summary>
		/// Copies over all other attributes to maintain bindings.
		/// </summary>
		/// <param name="copyFrom"></param>
		public void AssignData(SPHoleVisibilityData copyFrom)
		{
			_IsVisible = copyFrom._IsVisible;
			_MenuItem = copyFrom._MenuItem;
			_CheckEdit = copyFrom._CheckEdit;
		}


		#region XMLSerializable

		public XmlSchema GetSchema()
		{
			return null;
		}
        /// <summary>
        /// Reads the XML which represents the specified object.
        /// </summary>
        /// <param name="reader">Source XML reader.</param>
        public void ReadXml(XmlReader reader)
		{
			XmlExtendedReader attr = reader as XmlExtendedReader;
			// The reader is assumed to be an XmlExtendedReader.
			_VisType = (SPHoleVisibilityType)attr.ReadEnum("VisType", typeof(SPHoleVisibilityType));
			_IsVisible = attr.ReadBool("IsVisible");
		}
        /// <summary>
        /// Writes the XML which represents the specified object.
        /// </summary>
        /// <param name="writer">Target XML writer.</param>
        public void WriteXml(XmlWriter writer)
		{
			XmlExtendedWriter attr = writer as XmlExtendedWriter;
			attr.WriteValue("VisType", _VisType);
			attr.WriteValue("IsVisible", _IsVisible);
		}
		#endregion XMLSerializable
	}
}
