using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using Galmevo.RMLibrary;
using QuateLio;

namespace Galmevo.SPUground.Classes
{
    /// <summary>
    /// Attributes used in Ground Blasting and Mining Area. Data and serialization relates to the explosive binding.
    /// Resource Usage Data is "private" in that is not for use by the user, - mainly explosive information as defined in the Explosive Library
    /// or as an External SPExpl Dll binding
    /// </summary>
    [XSerializable]
    public class ResourceUsage : IXmlSerializable, ICloneable
    {
        private BaseResource _Resource;
        private double _Quantity;
        private double _DesignQuantity;

        /// <summary>
        /// Property for the used product
        /// </summary>
        public BaseResource Resource { get { return _Resource; } set { _Resource = value; } }
        /// <summary>
        /// Returns the string description of the resource usage - primarily used for the explosive
        /// </summary>
        public string ResourceString
        {
            get
            {
                // The order of these checks matters because the flags can combine. Primer wins
                // over everything; after that, stemming with packaging shows only the pack name.
                if (_Resource is ExplResource)
                {
                    ExplResource explRes = _Resource as ExplResource;
                    if (explRes.Primer)
                    {
                        return string.Format("{0}, {1}", explRes.Name, explRes.PackName);
                    }
                    if (explRes.Stemming && explRes.Decoupled && explRes.Packaged)
                    {
                        return string.Format("{0}", explRes.PackName);
                    }
                    if (explRes.Stemming && explRes.Packaged)
                    {
                        return string.Format("{0}", explRes.PackName);
                    }
                    if (explRes.Stemming)
                    {
                        // Density is shown with two decimals. For example, 1.2 becomes "1.20".
                        return string.Format("{0}, {1}", explRes.Name, explRes.Density.ToString("f2"));
                    }
                    if (explRes.Packaged && explRes.Decoupled)
                    {
                        // Pack diameter and length are converted to the current length unit and
                        // formatted with "f", which gives two decimals under the default culture
                        // settings. The result looks like "Name, 1.20, 32.00x200.00".
                        return string.Format("{0}, {1}, {2}x{3}", explRes.Name, explRes.Density.ToString("f2"), UnitsMgr.Convert(explRes.PackDiam,UnitType.LENGTH).ToString("f"), UnitsMgr.Convert(explRes.PackLen, UnitType.LENGTH).ToString("f"));
                    }
                    if (explRes.Packaged)
                    {
                        return string.Format("{0}, {1}, {2}x{3}", explRes.Name, explRes.Density.ToString("f2"), UnitsMgr.Convert(explRes.PackDiam, UnitType.LENGTH).ToString("f"), UnitsMgr.Convert(explRes.PackLen, UnitType.LENGTH).ToString("f"));
                    }
                    if (explRes.Decoupled)
                    {
                        return string.Format("{0}, {1}", explRes.Name, explRes.Density.ToString("f2"));
                    }
                    return string.Format("{0}, {1}", explRes.Name, explRes.Density.ToString("f2"));
                }

                if (_Resource is ISResource)
                {
                    ISResource isRes = _Resource as ISResource;
                    // TieType is stored as an int, so it is compared against the eTIE_TYPE values
                    // cast to int.
                    if (isRes.TieType == (int)ISResource.eTIE_TYPE.NON_ELECTRIC_LP || isRes.TieType == (int)ISResource.eTIE_TYPE.NON_ELECTRIC)
                    {
                        // ItemsPerCase is followed by the unit string for UnitType.NONE.
                        return string.Format("{0}, {1}{2}", isRes.PackName, isRes.ItemsPerCase.ToString(), UnitsMgr.UnitStr(UnitType.NONE));
                    }
                    if (isRes.TieType == (int)ISResource.eTIE_TYPE.FUSE_LIGHTER || isRes.TieType == (int)ISResource.eTIE_TYPE.SAFETY_FUS_10 || isRes.TieType == (int)ISResource.eTIE_TYPE.COMMS_TUBE || isRes.TieType == (int)ISResource.eTIE_TYPE.SHOCKTUBE)
                    {
                        return string.Format("{0}", isRes.PackName);
                    }

                    if (isRes.TieType == (int)ISResource.eTIE_TYPE.ELECTRIC_SURFACE || isRes.TieType == (int)ISResource.eTIE_TYPE.ELECTRONIC)
                    {
                        // Delay number and nominal time, for example "Pack, #5 100ms".
                        return string.Format("{0}, #{1} {2}ms", isRes.PackName, isRes.DelayNum, isRes.Nom1);
                    }
                    if (isRes.TieType == (int)ISResource.eTIE_TYPE.DETONATING_FUSE)
                    {
                        // Detonating fuse shows a range of nominal times, Nom1 to Nom2, for
                        // example "Pack, 10-25ms".
                        return string.Format("{0}, {1}-{2}ms", isRes.PackName, isRes.Nom1, isRes.Nom2);
                    }
                    if (isRes.TieType == (int)ISResource.eTIE_TYPE.ELECTRIC_DELAY || isRes.TieType == (int)ISResource.eTIE_TYPE.NONELECT_SHOCKTUBE)  
                    {
                        return string.Format("{0}, #{1} {2}ms", isRes.PackName, isRes.DelayNum, isRes.Nom1);
                    }
                    return string.Format("{0}", isRes.PackName);
                }

                if(_Resource is DrillResource)
                {
                    DrillResource drillRes = _Resource as DrillResource;
                    return string.Format("{0}, {1}", drillRes.Name, UnitsMgr.Convert(drillRes.Diameter,UnitType.LENGTH).ToString("f1"));
                }

                // Every other resource type, custom or not, falls back to its Name. A null
                // _Resource throws here.
                CustomResource cr = _Resource as CustomResource;
                if (cr != null)
                {
                    return _Resource.Name; ;
                }
                else
                    return _Resource.Name; ;
            }
        }

        /// <summary>
        /// Property for the used quantity
        /// </summary>
        public double Quantity { get { return _Quantity; } set { _Quantity = value; } }
        /// <summary>
        /// Property for the blast design quantity used to track the quantity required for the blast design
        /// </summary>
        public double DesignQuantity { get { return _DesignQuantity; } set { _DesignQuantity = value; } }

        /// <summary>
        /// Returns a two letter class type for the purpose of seeding factory functions
        /// </summary>
        public string BlisType
        {
            get
            {
                // The checks run in this order: Primer, then Packaged, then Stemming, then air. A
                // packaged stemming item therefore returns "PK", not "ST".
                if (_Resource is ExplResource)
                {
                    ExplResource explRes = _Resource as ExplResource;
                    if (explRes.Primer)
                    {
                        return "PR";
                    }
                    if (explRes.Packaged)
                    {
                        return "PK";
                    }
                    if (explRes.Stemming)
                    {
                        return "ST";
                    }
                    // Air is an explosive resource but is reported as "MS", the same code as
                    // unknown resource types.
                    if (explRes.GetRID() == ExplResource.RID_AIR)
                    {
                        return "MS";
                    }
                    return "EX";
                }
                else if (_Resource is ISResource)
                {
                    return "IS";
                }
                else if (_Resource is DrillResource)
                {
                    return "DR";
                }
                else if (_Resource is CustomResource)
                {
                    return "CU";
                }
                // Also reached when _Resource is null.
                return "MS";
            }

        }
        /// <summary>
        /// Default Constructor
        /// </summary>
        public ResourceUsage() { }
        /// <summary>
        /// Standard ResourceUsage Constructor
        /// </summary>
        /// <param name="resource">the used resource</param>
        /// <param name="quantity">the used quantity</param>
        /// <param name="designQuantity">the required design quantity</param>
        public ResourceUsage(BaseResource resource, double quantity, double designQuantity)
        {
            _Resource = resource;
            _Quantity = quantity;
            _DesignQuantity = designQuantity;
        }


        /// <summary>
        /// serialization method using Ixml
        /// </summary>
        /// <returns>xml schema</returns>
        public XmlSchema GetSchema()
        {
            return null;
        }
        /// <summary>
        /// Restore Serialized Data from XML Stream
        /// </summary>
        /// <param name="reader">the xml reader</param>
        public void ReadXml(XmlReader reader)
        {
            // Expects the reader to be an XmlExtendedReader. With a plain XmlReader, xreader is
            // null and the next line throws NullReferenceException.
            XmlExtendedReader xreader = reader as XmlExtendedReader;
            
            _Resource = (BaseResource)xreader.ReadObjectValue("Resource");
            // The current field values are passed as defaults, so if an element is absent the
            // value set before reading is kept.
            _Quantity = xreader.ReadDouble("Quantity", _Quantity);
            _DesignQuantity = xreader.ReadDouble("DesignQuantity", _DesignQuantity);
            

        }
        /// <summary>
        /// Store Serialized Data
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xwriter = writer as XmlExtendedWriter;
            xwriter.WriteValue("Resource", _Resource);
            xwriter.WriteValue("Quantity", _Quantity);
            xwriter.WriteValue("DesignQuantity", _DesignQuantity);
        }

        public object Clone()
        {
           // The clone shares the same Resource object. Only the two quantities are independent.
           return new ResourceUsage(_Resource, _Quantity, _DesignQuantity);
        }


        /// <summary>
        /// Method used to update resource usage to the blast/site consumption
        /// </summary>
        /// <param name="consumption">the consumption object to update</param>
        public void UpdateConsumption(RMConsumption consumption)
        {
            if (_Resource is CustomResource)
            {
                consumption.Add(_Resource, _DesignQuantity, RMConsumptionType.RID_FACTORY);
            }
            else if (_Resource is ExtraResource)
            {
                consumption.Add(_Resource, _DesignQuantity, RMConsumptionType.RID_FACTORY);
                
            }
        }
    }
}
