/*
 * Defines two resource kinds identified by name alone: general extras and products the user
 * describes by hand. Both constructors set the type code and clear the Cosmos flag, and each class
 * returns one string for its GRID, RID and RIDNoPack. CustomResource adds a sub type and code,
 * copies them in AssignData and stores them in a wrapper after the base data. Clone in both
 * classes builds on AssignData and then carries over the Cosmos flag.
 */
using System.Xml;
using Calnoza.Utils.IO;
using static QuateLio.UndoManager;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// Anything else a blast uses and is costed by the item (labour, hire, accessories), counted
    /// by hand in the blast outcomes.
    /// </summary>
    [XSerializable]
    public class ExtraResource : BaseResource
    {
        public ExtraResource()
        {
            _ResType = "EXTRA";
            _IsCosmosProduct = false;
        }

        public override string GetGRID()
        {
            // The id text is the bare name, so two extras with the same name get the same id.
            return MakeGRID(this, _Name);
        }

        public override string GetRID()
        {
            return GetGRID();
        }

        public override string GetRIDNoPack()
        {
            // There is no separate pack-free id, since an extra has no packs.
            return GetGRID();
        }

        public override string GetEditStr()
        {
            return _Name;
        }

        public override object Clone()
        {
            // ExtraResource keeps no fields of its own, so the base AssignData and XML handling
            // cover everything it holds.
            ExtraResource res = new ExtraResource();
            res.AssignData(this, AssignDataType.Standard);
            res.IsCosmosProduct = IsCosmosProduct;
            return res;
        }
    }

    /// <summary>
    /// A product the user describes by hand: an explosive ("EXPL"), initiating system ("IS") or
    /// other item, of a sub type such as BULK, PACKAGED, PRIMER, DEVICE, CORD, WIRE, SURF, INHOLE
    /// or DELAY2, counted by the item.
    /// </summary>
    [XSerializable]
    public class CustomResource : BaseResource
    {
        /// <summary>
        /// A free string; the sub types listed in the summary are not enforced here.
        /// </summary>
        private string _SubType = "";
        private string _ICICode = "";

        public CustomResource()
        {
            _ResType = "OTHER";
            _IsCosmosProduct = false;
        }

        public string SubType { get { return _SubType; } set { _SubType = value; } }
        public string ICICode { get { return _ICICode; } set { _ICICode = value; } }

        public override string GetGRID()
        {
            // The "CUSTOM:" prefix makes the text passed to MakeGRID differ from an ExtraResource
            // with the same name.
            return MakeGRID(this, "CUSTOM:" + _Name);
        }

        public override string GetRID()
        {
            return GetGRID();
        }

        public override string GetRIDNoPack()
        {
            return GetGRID();
        }

        public override string GetEditStr()
        {
            return _Name;
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            // SubType and ICICode are copied only from another CustomResource; other sources leave
            // them as they are.
            if (anObj is CustomResource res)
            {
                _SubType = res._SubType;
                _ICICode = res._ICICode;
            }
        }

        public override object Clone()
        {
            CustomResource res = new CustomResource();
            res.AssignData(this, AssignDataType.Standard);
            res.IsCosmosProduct = IsCosmosProduct;
            return res;
        }

        public override void ReadXml(XmlReader reader)
        {
            // The base data comes first and then this wrapper, matching the order WriteXml uses.
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            r.ReadWrapper();
            _SubType = r.ReadString("SubType", "");
            _ICICode = r.ReadString("ICICode", "");
            r.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteWrapper("CustomResource");
            w.WriteValue("SubType", _SubType);
            w.WriteValue("ICICode", _ICICode);
            w.EndWrapper();
        }
    }
}
