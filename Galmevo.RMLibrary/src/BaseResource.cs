/*
 * Defines the shared base for resources: identity, catalogue and site fields are held here,
 * written and read through the extended XML writer and reader, copied for undo by AssignData,
 * ordered by type, source and name, and checked by Verify. Derived classes supply the edit string
 * and the global and non-pack ids, and usually the resource id. MakeGRID builds the global id from
 * the catalogue ids, or falls back to MakeRID when there is no product id. Usage works as a
 * reference count: AddRef raises it, and ReadXml sets it to zero instead of loading it.
 * MissingProduct is a small key naming a catalogue product and variant.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using QuateLio;
using static QuateLio.UndoManager;
using System.Collections;
using static QuateLio.UndoOperation;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// Equality and hashing use only ProductId and VariantId, so entries that differ only in Name
    /// count as equal and collapse to one in a set or dictionary key.
    /// </summary>
    public class MissingProduct
    {
        public Guid? ProductId;
        public Guid? VariantId;
        public string Name;

        public MissingProduct(Guid? productId, Guid? variantId, string name)
        {
            ProductId = productId;
            VariantId = variantId;
            Name = name;
        }

        public override int GetHashCode()
        {
            // A null Guid? hashes to 0, so (null, null) gives 0, and (p, null) gives 17 times the
            // hash of p.
            return ProductId.GetHashCode() * 17 + VariantId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is MissingProduct other)
            {
                // Nullable Equals treats two nulls as equal and a null against a value as unequal.
                return ProductId.Equals(other.ProductId) && VariantId.Equals(other.VariantId);
            }

            return false;
        }
    }

    [XSerializable]
    public abstract class BaseResource : IXmlSerializable, IComparable, IUndoDataObject, ICloneable
    {
        /// <summary>
        /// Per-instance serial number taken from _Generator at construction and shown in ToString;
        /// it is neither serialized nor copied by AssignData.
        /// </summary>
        public int AAA;

        #region Variables
        protected string _Name;
        protected string _Source;
        protected string _ResType;
        protected string _Group;
        protected string _Abbrev;
        private int _Usage;
        protected double _Cost;
        protected bool _IsCosmosProduct;
        protected bool _Disabled;
        protected string _SiteName;
        protected Guid? _CosmosID = null;
        protected Guid? _CosmosVariantID = null;
        protected Guid? _SiteGuid = null;
        protected string _CosmosRID;

        protected bool _Deleted;

        #endregion

        #region Properties
        public static double ANFO_MJperKG = 2.3;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }
        public string ResType
        {
            get { return _ResType; }
            set { _ResType = value; }
        }

        public string Abbrev
        {
            get { return _Abbrev; }
            set { _Abbrev = value; }
        }
        public string Group
        {
            get { return _Group; }
            set { _Group = value; }
        }
        public int Usage
        {
            get { return _Usage; }
            set { _Usage = value; }
        }

        public Double Cost
        {
            get { return _Cost; }
            set { _Cost = value; }
        }

        public Guid? CosmosID
        {
            get { return _CosmosID; }
            set { _CosmosID = value; }
        }

        public Guid? CosmosVariantID
        {
            get { return _CosmosVariantID; }
            set { _CosmosVariantID = value; }
        }

        public bool IsCosmosProduct
        {
            get { return _IsCosmosProduct; }
            set { _IsCosmosProduct = value; }
        }

        public bool Disabled
        {
            get { return _Disabled; }
            set { _Disabled = value; }
        }


        public string SiteName
        {
            get { return _SiteName; }
            set { _SiteName = value; }
        }

        public Guid? SiteGuid
        {
            get { return _SiteGuid; }
            set { _SiteGuid = value; }
        }

        /// <summary>
        /// New resources start with this site name, and ReadXml uses it when SiteName is absent; it
        /// is a static field, so changing it affects every later default.
        /// </summary>
        public static string UNKNOWN_SITE = "Unknown";
        public static string DEFAULT_SITE = "Default";

        /// <summary>
        /// A resource that is not a catalogue product is never valid. A catalogue product passes if
        /// no context or no site check is set; otherwise the callback decides, given the GRID.
        /// </summary>
        public bool IsValidCosmos
        {
            get
            {
                return
                    IsCosmosProduct &&
                    (BaseBlastContext.Context == null ||
                     BaseBlastContext.Context.CheckForSiteResources == null ||
                     BaseBlastContext.Context.CheckForSiteResources(GetGRID()));
            }
        }


        public string CosmosRID
        {
            get { return _CosmosRID; }
            set { _CosmosRID = value; }
        }

        public bool IsDeleted
        { get { return _Deleted; } set { _Deleted = value; } }
        #endregion

        /// <summary>
        /// Static counter shared by all resources and raised once per construction, so the first
        /// resource built gets AAA = 1, the next 2, and so on.
        /// </summary>
        public static int _Generator = 0;
        public BaseResource()
        {
            _Source = "AUS";
            _Cost = 0.0;
            _Usage = 0;
            _IsCosmosProduct = true;
            _SiteName = UNKNOWN_SITE;
            _Generator++;
            AAA = _Generator;
            _Deleted = false;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            // The reader must be an XmlExtendedReader; with any other reader, the `as` cast yields
            // null and the next call throws NullReferenceException.
            XmlExtendedReader xtReader = reader as XmlExtendedReader;
            xtReader.ReadWrapper();

            // The RID that WriteXml writes first is not read back here.
            _Name = xtReader.ReadString("Name");
            _Source = xtReader.ReadString("Source");
            _ResType = xtReader.ReadString("ResType");
            _Abbrev = xtReader.ReadString("Abbrev");
            // Usage is never persisted, so after loading it starts at zero and grows only through
            // AddRef.
            _Usage = 0;
            _Cost = xtReader.ReadDouble("Cost", 0.0);
            _Group = xtReader.ReadString("Group");
            _CosmosID = xtReader.ReadNullableGuid("CosmosID");
            _CosmosVariantID = xtReader.ReadNullableGuid("CosmosVariantID");
            // Missing elements take the same defaults the constructor gives: catalogue product
            // true, Disabled false, SiteName Unknown, Deleted false.
            _IsCosmosProduct = xtReader.ReadBool("IsCosmosProduct", true);
            _Disabled = xtReader.ReadBool("Disabled", false);
            _SiteName = xtReader.ReadString("SiteName", UNKNOWN_SITE);
            _SiteGuid = xtReader.ReadNullableGuid("SiteGuid");
            _CosmosRID = xtReader.ReadString("CosmosRID");
            _Deleted = xtReader.ReadBool("Deleted", false);
            xtReader.EndWrapper();
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            // The writer must be an XmlExtendedWriter, for the same reason the reader must be an
            // XmlExtendedReader in ReadXml.
            XmlExtendedWriter xtWriter = writer as XmlExtendedWriter;
            xtWriter.WriteWrapper("BaseResource");

            // GetRID returns an empty string unless a derived class overrides it, so the base
            // writes an empty RID.
            xtWriter.WriteValue("RID", GetRID());
            xtWriter.WriteValue("Name", _Name);
            xtWriter.WriteValue("Source", _Source);
            xtWriter.WriteValue("ResType", _ResType);
            xtWriter.WriteValue("Abbrev", _Abbrev);
            xtWriter.WriteValue("Cost", _Cost);
            xtWriter.WriteValue("Group", _Group);
            xtWriter.WriteValue("CosmosID", _CosmosID);
            xtWriter.WriteValue("CosmosVariantID", _CosmosVariantID);
            xtWriter.WriteValue("IsCosmosProduct", _IsCosmosProduct);
            xtWriter.WriteValue("Disabled", _Disabled);
            xtWriter.WriteValue("SiteName", _SiteName);
            xtWriter.WriteValue("SiteGuid", _SiteGuid);
            xtWriter.WriteValue("CosmosRID", _CosmosRID);
            xtWriter.WriteValue("Deleted", _Deleted);

            xtWriter.EndWrapper();
        }

        public abstract string GetGRID();
        public abstract string GetRIDNoPack();

        /// <summary>
        /// Orders by ResType, then Source, then Name, with culture-aware string comparison. For
        /// example, EXPL/AUS/ANFO and EXPL/AUS/Emulsion tie on the first two keys, so Name decides.
        /// obj must be a BaseResource, and ResType, Source and Name must be non-null, or a
        /// NullReferenceException follows.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            int delta;
            delta = _ResType.CompareTo((obj as BaseResource)._ResType);
            if (delta != 0)
                return delta;
            delta = _Source.CompareTo((obj as BaseResource)._Source);
            if (delta != 0)
                return delta;
            delta = _Name.CompareTo((obj as BaseResource)._Name);
            return delta;
        }

        public override string ToString()
        {
            // For example, the third resource built, with type EXPL, source AUS and name ANFO,
            // prints "[3]EXPL:AUS ANFO".
            return "[" + AAA.ToString() + "]" + _ResType + ":" + _Source + " " + _Name;
        }
        public void AddRef()
        {
            _Usage++;
        }
        /// <summary>
        /// Static form that quietly ignores a null resource.
        /// </summary>
        public static void AddRef(BaseResource resource)
        {
            if (resource != null)
                resource.AddRef();
        }


        #region IUndoObject Methods
        /// <summary>
        /// Undo entry point; delegates with the Standard assign type.
        /// </summary>
        public void AssignData(object anObj)
        {
            AssignData(anObj, AssignDataType.Standard);
        }
        #endregion

        /// <summary>
        /// True only when the product id, in Guid.ToString's lowercase hyphenated form, equals one
        /// of four fixed GRID constants; the variant id is not considered.
        /// </summary>
        public bool FixedProduct()
        {
            if (!CosmosID.HasValue)
                return false;

            if (CosmosID.Value.ToString() == ExplResource.GRID_AIR || CosmosID.Value.ToString() == ExplResource.GRID_STEMMING || CosmosID.Value.ToString() == ExplResource.GRID_BACKFILL ||
                CosmosID.Value.ToString() == ISResource.GRID_CORDPRIMED)
                return true;
            return false;
        }

        #region SHEMeters.LW.IO Methods

        /// <summary>
        /// Checks every rule without stopping at the first failure, adds one message per failed
        /// rule, and returns false if any rule failed; messages must be non-null. The missing-name
        /// message omits GetEditStr, unlike the others.
        /// </summary>
        public virtual bool Verify(List<string> messages)
        {
            var verifies = true;
            if (string.IsNullOrEmpty(_Name))
            {
                messages.Add("Null or missing name in resource");
                verifies = false;
            }
            if (string.IsNullOrEmpty(_Source))
            {
                messages.Add(string.Format("Null or missing source in resource {0}", GetEditStr()));
                verifies = false;
            }
            if (string.IsNullOrEmpty(_Abbrev))
            {
                messages.Add(string.Format("Null or missing abbreviation in resource {0}", GetEditStr()));
                verifies = false;
            }
            if (_Usage < 0)
            {
                // Placeholder {0} is the edit string and {1} is the offending usage value.
                messages.Add(string.Format("Invalid usage value {1} in resource {0}", GetEditStr(), _Usage));
                verifies = false;
            }
            if (_Cost < 0)
            {
                messages.Add(string.Format("Invalid cost value {1} in resource {0}", GetEditStr(), _Cost));
                verifies = false;
            }
            return verifies;
        }

        public abstract string GetEditStr();

        public virtual string GetResourceData()
        {
            return "";    // Derived Classes to implment.
        }

        public virtual string GetRID()
        {
            return "";
        }

        /// <summary>
        /// A resource id made of its parts, e.g. "EXPL,AUS,ANFO" (type, source, pack or name).
        /// </summary>
        public static string MakeRID(string resType, string source, string name)
        {
            // Parts are joined as given; string concatenation turns a null part into an empty one,
            // so MakeRID(null, "AUS", "X") gives ",AUS,X".
            return resType + "," + source + "," + name;
        }

        /// <summary>
        /// A catalogue product is known by its product id, and a variant by "product,variant";
        /// any other resource by its resource id made with the given name.
        /// </summary>
        protected static string MakeGRID(BaseResource res, string name)
        {
            // With no product id, the id falls back to type, source and name. For example, name ""
            // and _Name "ANFO" give "EXPL,AUS,ANFO". The variant id is used only when a product id
            // is present.
            if (!res._CosmosID.HasValue)
                return MakeRID(res._ResType, res._Source, string.IsNullOrEmpty(name) ? res._Name : name);
            if (!res._CosmosVariantID.HasValue)
                return res._CosmosID.Value.ToString();
            return res._CosmosID.Value.ToString() + "," + res._CosmosVariantID.Value.ToString();
        }
        #endregion

        /// <summary>
        /// Always returns null, and the setter discards its value.
        /// </summary>
        public IList Collection
        {
            get { return null; }
            set { }
        }
        /// <summary>
        /// Copies every persisted field plus Usage from the source; AAA is not copied, so the
        /// target keeps its own serial. Any non-BaseResource argument, including null, throws
        /// ArgumentException before any field changes.
        /// </summary>
        public virtual void AssignData(object anObj, AssignDataType assignType)
        {
            var resource = anObj as BaseResource;
            if (resource == null)
            {
                throw (new ArgumentException("Attempted AssignData from non BaseResource object"));
            }
            _Name = resource._Name;
            _Source = resource._Source;
            _ResType = resource._ResType;
            _Abbrev = resource._Abbrev;
            _Usage = resource._Usage;
            _Cost = resource._Cost;
            _Group = resource._Group;
            _CosmosID = resource._CosmosID;
            _CosmosVariantID = resource._CosmosVariantID;
            _IsCosmosProduct = resource._IsCosmosProduct;
            _Disabled = resource._Disabled;
            _SiteName = resource._SiteName;
            _SiteGuid = resource._SiteGuid;
            _CosmosRID = resource._CosmosRID;
            _Deleted = resource._Deleted;
        }

        /// <summary>
        /// The base returns null, so callers get a copy only where a derived class overrides Clone.
        /// </summary>
        public virtual object Clone()
        {
            return null;
        }

        /// <summary>
        /// Link, Unlink, MarkEdit and Invalidate do nothing in the base and act only where a
        /// derived class overrides them.
        /// </summary>
        public virtual void Link() { }

        public virtual void Unlink() { }

        public virtual void MarkEdit() { }

        /// <summary>
        /// Invalidate cached drawings of the object
        /// </summary>
        public virtual void Invalidate(UndoOperationType uType) { }

        /// <summary>
        /// Approximate byte size of object for undo budget
        /// </summary>
        public int UndoSize()
        {
            // Every resource reports the same size of 1 to the undo budget, whatever its contents.
            return 1;
        }
    }
}
