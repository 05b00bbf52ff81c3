using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary.Forms;
using static QuateLio.UndoManager;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// A drill (bit) of a diameter in mm; holes drilled with it take its diameter and their
    /// drilled length counts against it.
    /// </summary>
    [XSerializable]
    public class DrillResource : BaseResource
    {
        private double _Diameter;

        public DrillResource()
        {
            _ResType = "DRILL";
        }

        /// <summary>mm</summary>
        public double Diameter { get { return _Diameter; } set { _Diameter = value; } }

        /// <summary>
        /// A drill of the diameter for counting drilled length, not added to any resources.
        /// </summary>
        public static DrillResource MakeDrill(double diameter)
        {
            return new DrillResource { Name = Properties.StrResources.stDrill, Abbrev = Properties.StrResources.stDrill, Diameter = diameter };
        }

        /// <summary>
        /// The drill of the diameter in the resources, added as a custom drill when there is none.
        /// </summary>
        public static DrillResource GetCustomDrill(RMResourceMgr mgr, double diameter)
        {
            DrillResource drill = mgr.OfType<DrillResource>().FirstOrDefault(x => System.Math.Abs(x.Diameter - diameter) < 0.05);
            if (drill == null)
            {
                drill = MakeDrill(diameter);
                drill.Name = string.Format(Properties.StrResources.stCustomDrill, diameter);
                drill.IsCosmosProduct = false;
                mgr.AddResource(drill);
            }
            return drill;
        }

        /// <summary>
        /// Asks the user for a new drill and adds it to the resources; null when cancelled.
        /// </summary>
        public static DrillResource CreateCustomDrill(RMResourceMgr mgr)
        {
            BaseResource res;
            if (!frmCustomResource.ExecuteNewDrill(null, mgr, out res))
                return null;
            return res as DrillResource;
        }

        public override string GetGRID()
        {
            return MakeGRID(this, _Name + "@" + _Diameter.ToString("F1", CultureInfo.InvariantCulture));
        }

        public override string GetRID()
        {
            return GetGRID();
        }

        public override string GetRIDNoPack()
        {
            return MakeRID(_ResType, _Source, _Name);
        }

        public override string GetEditStr()
        {
            return _Name;
        }

        public override bool Verify(List<string> messages)
        {
            bool verifies = base.Verify(messages);
            if (_Diameter <= 0)
            {
                messages.Add(string.Format("Invalid diameter {1} in resource {0}", GetEditStr(), _Diameter));
                verifies = false;
            }
            return verifies;
        }

        public override void AssignData(object anObj, AssignDataType assignType)
        {
            base.AssignData(anObj, assignType);
            if (anObj is DrillResource drill)
                _Diameter = drill._Diameter;
        }

        public override object Clone()
        {
            DrillResource res = new DrillResource();
            res.AssignData(this, AssignDataType.Standard);
            res.IsCosmosProduct = IsCosmosProduct;
            return res;
        }

        public override void ReadXml(XmlReader reader)
        {
            base.ReadXml(reader);
            XmlExtendedReader r = reader as XmlExtendedReader;
            r.ReadWrapper();
            _Diameter = r.ReadDouble("Diameter", 0);
            r.EndWrapper();
        }

        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteWrapper("DrillResource");
            w.WriteValue("Diameter", _Diameter);
            w.EndWrapper();
        }
    }
}
