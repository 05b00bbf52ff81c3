/*
 * Models a surface tie between two blast nodes, with its behaviour driven by its RMISSelector. The
 * selector's item type decides the tie's delay, its timing statistics, the products it consumes,
 * the product length chosen, its summary text and its printed symbol. Beyond the base tie, it
 * holds the selector, a product-length index (negative meaning the longest available length), a
 * program ID and delay for programmable types, and a bend direction. ReadXml and WriteXml use
 * matching field names, and SetNewManager rebinds the selector by XRID to the new owner's
 * resources. AddTie deletes any tie between the two nodes in either direction, then creates, links
 * and registers an undoable replacement, and PrintRender draws heads, ticks and a label, bent
 * along the curve from GetBendDisp.
 */
using System;
using System.Collections.Generic;
using Calnoza.Utils.IO;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.ViewObjects;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Tools;
using Galmevo.SPUground.Forms;
using Calnoza.WinForms;
using Galmevo.WinForms;

namespace Galmevo.SPUground.Entities
{
    /// <summary>
    /// SPTie
    /// </summary>
    [XSerializableAttribute]
    public class SPTie : BaseTie
    {
        /// <summary>
        /// BendTypes
        /// </summary>
        public enum BendType
        {
            /// <summary>
            /// 0 - None
            /// </summary>
            None = 0,

            /// <summary>
            /// 1 - Clockwise
            /// </summary>
            Clockwise,

            /// <summary>
            /// 2 - Anticlockwise
            /// </summary>
            AntiClockwise
        }

        /// <summary>
        /// Label styles
        /// </summary>
        public enum _LabelStyle
        {
            /// <summary>
            /// 0 - Normal
            /// </summary>
            Normal = 0,

            /// <summary>
            /// 1 - Boxed
            /// </summary>
            Boxed,

            /// <summary>
            /// 2 - Solid
            /// </summary>
            Solid
        }

        /// <summary>
        /// Line styles
        /// </summary>
        public enum _LineStyle
        {
            /// <summary>
            /// 0 - Normal
            /// </summary>
            Normal = 0,

            /// <summary>
            /// 1 - Wire
            /// </summary>
            Wire
        }

        /* * STATIC DATA MEMBERS * */
        private static float[] BENDY_DISPS = { 0f, 0.125f, 0.2f, 0.225f, 0.2f, 0.125f, 0.0f };

        /// <summary>
        /// MAX_HEAD_SIZE
        /// </summary>
        private const float MAX_HEAD_SIZE = 15.0f;

        /// <summary>
        /// FIXED_HEAD_SIZE
        /// </summary>
        private const float FIXED_HEAD_SIZE = 15.0f;

        /// <summary>
        /// BEND_SCALE
        /// </summary>
        private const float BEND_SCALE = 1.0f;

        /* * INSTANCE DATA MEMBERS * */

        // IKON selector
        protected RMISSelector _Selector;

        // Index to length in selector
        protected int _ISLengthInx;

        // IKON program
        protected ulong _ProgramID = ISResource.EBS_UNDEF_ID;

        // Program delay override
        protected double _ProgDelay = ISResource.EBS_UNDEF_TIME;

        // Flag to indicate the tie is not straight
        protected BendType _Bent;

        /// <summary>
        /// Constructor
        /// </summary>
        public SPTie()
            : base()
        {
        }

        /// <summary>
        /// IKON selector
        /// </summary>
        public RMISSelector Selector
        {
            get { return _Selector; }
            set { _Selector = value; }
        }

        /// <summary>
        /// IKON program delay
        /// </summary>
        public double ProgramDelay
        {
            get { return _ProgDelay; }
            set { _ProgDelay = value; }
        }

        /// <summary>
        /// IKON program ID
        /// </summary>
        public ulong ProgramID
        {
            get { return _ProgramID; }
            set { _ProgramID = value; }
        }

        /// <summary>
        /// Unique identifier of ISResource
        /// </summary>
        /// <returns>ISResource XRID</returns>
        public override string GetRID()
        {
            // Identity comes from the selector's XRID, so Selector must be set before this is
            // called.
            return Selector.XRID;
        }

        /// <summary>
        ///  IKON Length Index
        /// </summary>
        public int ISLengthInx { get { return _ISLengthInx; } }

        /// <summary>
        /// Bend type of the tie
        /// </summary>
        public BendType Bent
        {
            get { return _Bent; }
            set { _Bent = value; }
        }

        /// <summary>
        /// GetSelector
        /// </summary>
        /// <returns>RMISSelector</returns>
        public override RMISSelector GetSelector()
        {
            return Selector;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // Tolerates a null selector, so it can describe a tie that Verify would reject.
            return string.Format("SPTie {0} {1}, length {2}, inx {3}, delay {4} ID {5}", 
                GetID(), (_Selector != null) ? _Selector.ToString() : "null selector", 
                Length, _ISLengthInx, _ProgDelay, _ProgramID);
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>object</returns>
        public override object Clone()
        {
            // A fresh tie receives every field through AssignData, so the clone shares the
            // original's selector reference rather than a copy of it.
            SPTie obj = new SPTie();
            obj.AssignData(this);
            return obj;
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="withUndo">Keep in undo list</param>
        /// <param name="massive">Massive operation</param>
        /// <returns>bool</returns>
        public override bool Delete(bool withUndo, bool massive)
        {
            return base.Delete(withUndo, massive);
        }

        /// <summary>
        /// InvalidateCalculations
        /// </summary>
        public override void InvalidateCalculations()
        {
            base.InvalidateCalculations();
            Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
        }

        /// <summary>
        /// Copy data
        /// </summary>
        /// <param name="anObj">Object to get data from</param>
        /// <param name="assignType">Type of assign operation</param>
        public override void AssignData(object anObj, QuateLio.UndoManager.AssignDataType assignType)
        {
            // Base fields are copied before the type check, so a non-SPTie argument has already
            // overwritten the base part when the exception is thrown.
            base.AssignData(anObj, assignType);
            SPTie tie = anObj as SPTie;
            if (tie == null)
            {
                throw new Exception("SPTie.AssignData anObj is not a SPTie");
            }
            // Pointers can be linked at this point
            _Selector = tie._Selector;
            // The remaining fields are value types, so later changes to either tie's index,
            // program or bend do not affect the other.
            _ISLengthInx = tie._ISLengthInx;
            _ProgramID = tie._ProgramID;
            _ProgDelay = tie._ProgDelay;
            _Bent = tie._Bent;
        }

        /// <summary>
        /// Set new ITriggerOwner
        /// </summary>
        /// <param name="newOwner">New owner object</param>
        public override void SetNewManager(IEntityOwner newOwner)
        {
            // After the base reassignment, the selector is looked up again by its XRID in the new
            // owner's resources, so the tie refers to that owner's instance. newOwner must
            // implement IResourceOwner and Selector must already be set.
            base.SetNewManager(newOwner);
            IResourceOwner owner = newOwner as IResourceOwner;
            Selector = owner.Resources.GetSelector(Selector.XRID, false);
        }

        /// <summary>
        /// Relink after load
        /// </summary>
        public override void Link()
        {
            base.Link();
        }

        /// <summary>
        /// Unlink before save
        /// </summary>
        public override void Unlink()
        {
            base.Unlink();
        }

        /// <summary>
        /// Read from XML
        /// </summary>
        /// <param name="reader">XmlReader</param>
        public override void ReadXml(XmlReader reader)
        {
            // The reader is expected to be an XmlExtendedReader, and the base part is read before
            // the tie's own fields.
            XmlExtendedReader xreader = reader as XmlExtendedReader;
            base.ReadXml(reader);
            // The selector is restored as an object value and its reference count raised with
            // AddRef, pairing with the WriteObjectRef call in WriteXml.
            _Selector = (RMISSelector)xreader.ReadObjectValue("Selector");
            RMISSelector.AddRef(_Selector);
            _ISLengthInx = xreader.ReadInt("LengthInx");
            // The element names Selector, LengthInx, IkonID, ProgramDelay and Bent must stay in
            // step with WriteXml, or saved data will not read back into the same fields.
            _ProgramID = xreader.ReadUInt32("IkonID");
            _ProgDelay = xreader.ReadDouble("ProgramDelay");
            _Bent = (BendType)xreader.ReadEnum("Bent", typeof(BendType));
        }

        /// <summary>
        /// Write XML
        /// </summary>
        /// <param name="writer">XmlWriter</param>
        public override void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter xwriter = writer as XmlExtendedWriter;
            base.WriteXml(writer);
            // The selector is written as an object reference rather than inline; ReadXml reads it
            // back through ReadObjectValue.
            xwriter.WriteObjectRef("Selector", _Selector);
            xwriter.WriteValue("LengthInx", _ISLengthInx);
            xwriter.WriteValue("IkonID", _ProgramID);
            xwriter.WriteValue("ProgramDelay", _ProgDelay);
            xwriter.WriteValue("Bent", _Bent);
        }

        /// <summary>
        /// Move entity
        /// </summary>
        /// <param name="offset">Offset to move</param>
        /// <param name="grip">Grip being moved</param>
        public override void Move(T3DVector offset, int grip)
        {
            // Offset and grip are not applied here; only the post-move hook runs.
            AfterMove();
        }

        /// <summary>
        /// Open the editor to edit this entity
        /// </summary>
        /// <param name="manager">Tool manager</param>
        /// <param name="group">Entity grouping for multi edits</param>
        /// <param name="editViewObj">View object</param>
        /// <param name="grip">Grip number</param>
        /// <returns>true when the tie dialog closed with OK</returns>
        public override bool Edit(ToolManager manager, List<BaseEntity> group, IViewObject editViewObj, int grip)
        {
            // Opens the tie dialog over the main form with the owner and the whole edit group;
            // manager, editViewObj and grip are not passed on.
            return frmEditTieDlg.Execute(AppUtils.MainForm, Owner, group);
        }

        /// <summary>
        /// Get copy text
        /// </summary>
        /// <returns>The text to copy to the clipboard</returns>
        public override string CopyText()
        {
            // Copies the selector's nominal delay as text, or an empty string when no selector is
            // set.
            if (_Selector != null)
            {
                return _Selector.NomDelay.ToString();
            }
            return "";
        }

        /// <summary>
        /// Add information to a string list
        /// </summary>
        /// <param name="info">String list to add identifiers</param>
        /// <param name="grip">Grip number to show (-1 indicates no grip)</param>
        public override void AddInformation(List<string> info, int grip)
        {
            // Without a selector nothing is added, not even the base information.
            if (_Selector == null)
            {
                return;
            }
            // Each inhole tie type picks its own resource string, filled with the selector
            // abbreviation and the formatted length. Any other TieType value adds no line here.
            switch (TieType)
            {
                case InholeTieType.Standard:
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo1, 
                        _Selector.Abbreviation, UIEditControlsMgr.DecimalFormatStr("MEASURE", Length)));
                    break;
                case InholeTieType.DetToCollar:
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo2, 
                        _Selector.Abbreviation, UIEditControlsMgr.DecimalFormatStr("MEASURE", Length)));
                    break;
                case InholeTieType.DetToSurface:
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo3, 
                        _Selector.Abbreviation, UIEditControlsMgr.DecimalFormatStr("MEASURE", Length)));
                    break;
            }

            // Display size information if this tie is sold in lengths
            if (_Selector.SoldInLengths())
            {
                // A negative index means no specific length was chosen, so the longest available
                // unit length is shown instead of a pack name.
                if (_ISLengthInx < 0)
                {
                    ISResource res1 = _Selector[_Selector.LongestAvailable()];
                    info.Add(string.Format(
                        Galmevo.SPUground.Properties.strResources.stTieInfo4, 
                        UIEditControlsMgr.DecimalFormatStr("MEASURE", res1.UnitLength)));
                }
                else
                {
                    ISResource res2 = _Selector[_ISLengthInx];
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo5, res2.PackName));
                }
                // The list of available lengths is added in both cases.
                info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo10, _Selector.AvailableLengths()));
            }

            // Display time overidde information if there is any
            if (_Selector.IsEBS())
            {
                // EBS selectors report either that no program delay is set or the delay together
                // with its program ID.
                if (_ProgDelay == ISResource.EBS_UNDEF_TIME)
                {
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo6));
                }
                else
                {
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo7, _ProgDelay, _ProgramID));
                }
            }
            else if (_Selector.NomDelay > 0)
            {
                // Non-EBS selectors with a positive nominal delay show that delay. When the collar
                // is firing, the first node's nominal time is shown as well.
                if (Node1.IsCollarIsFiring())
                {
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo8, 
                        _Selector.NomDelay, Node1.NominalTime));
                }
                else
                {
                    info.Add(string.Format(Galmevo.SPUground.Properties.strResources.stTieInfo9, _Selector.NomDelay));
                }
            }
            // Base information is appended last, after all tie-specific lines.
            base.AddInformation(info, grip);
        }

        /// <summary>
        /// Get status string
        /// </summary>
        /// <returns>Full status string</returns>
        public override string GetStatusString()
        {
            return Galmevo.SPUground.Properties.strResources.stSurfaceTie;
        }

        /// <summary>
        /// Get a view object
        /// </summary>
        /// <param name="viewer">IDataView (an OpenGLControl)</param>
        /// <returns>IViewObject</returns>
        public override IViewObject GetViewObject(IDataView viewer)
        {
            // Only the OpenGL control gets a view object; any other viewer receives null.
            if (viewer is EVOpenGLControl)
            {
                return new SPTieViewObj(this, viewer, null);
            }
            return null;
        }

        /// <summary>
        /// ID string
        /// </summary>
        /// <returns>A unique identification string</returns>
        public override string GetID()
        {
            // With both ends known, the ID names the two nodes, as in "Tie A -> B"; otherwise the
            // base ID is used.
            if (Node1 != null && Node2 != null)
            {
                return string.Format("Tie {0} -> {1}", Node1.GetID(), Node2.GetID());
            }
            return base.GetID();
        }

        /// <summary>
        /// Verify this entity against consistency criteria
        /// </summary>
        /// <param name="messages">List of messages</param>
        /// <returns>Verified</returns>
        public override bool Verify(List<string> messages)
        {
            // Every check runs even after an earlier failure, so all problems are collected into
            // messages; ok ends false if any check failed.
            bool ok = base.Verify(messages);
            string idStr = GetID();
            // A program delay that is set must be zero or more. The negated comparison also
            // rejects NaN, because NaN fails every comparison.
            if (_ProgDelay != ISResource.EBS_UNDEF_TIME && !(_ProgDelay >= 0.0))
            {
                messages.Add(string.Format("Invalid program delay {1} in tie {0}", idStr, _ProgDelay));
                ok = false;
            }
            if (_Selector == null)
            {
                messages.Add(string.Format("Null selector in tie {0}", idStr));
                ok = false;
            }
            if (_Selector != null && _Selector.IsEmpty())
            {
                messages.Add(string.Format("Non active selector in tie {0}", idStr));
                ok = false;
            }
            // The index may not exceed the last resource position; with 4 resources, 3 is the
            // highest allowed.
            if (_Selector != null && _ISLengthInx > (_Selector.Resources.Count - 1))
            {
                messages.Add(string.Format("Length index {1} invalid in tie {0}", idStr, _ISLengthInx));
                ok = false;
            }
            // -1 is the only negative index accepted; elsewhere in this class any negative index
            // selects the longest available length.
            if (_Selector != null && _ISLengthInx < 0 && _ISLengthInx != -1)
            {
                messages.Add(string.Format("Length index {1} invalid in tie {0}", idStr, _ISLengthInx));
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Compare entities
        /// </summary>
        /// <param name="testEntity">Entity to compare</param>
        /// <returns>bool</returns>
        public override bool IsExact(IEntity testEntity)
        {
            // Two ties match when both are SPTie and their selectors compare equal with ==; nodes,
            // length and delays are ignored.
            return testEntity is SPTie && (_Selector == (testEntity as SPTie)._Selector);
        }

        /// <summary>
        /// IsEBS
        /// </summary>
        /// <returns>bool</returns>
        public override bool IsEBS()
        {
            // Delegates to the selector, which must be set.
            return _Selector.IsEBS();
        }

        /// <summary>
        /// Check program constraints
        /// </summary>
        /// <returns>bool</returns>
        public bool IsProgramable()
        {
            return _Selector.IsProgramable();
        }

        /// <summary>
        /// Nominal delay
        /// </summary>
        /// <returns>double (milliseconds)</returns>
        public override double NomDelay()
        {
            // EBS types return their program delay, which may still be the undefined marker.
            // Detonator-to-collar ties contribute no nominal delay, and all other ties use the
            // selector's nominal delay.
            if (_Selector.ItemType == SelectorType.EBSIKON || _Selector.ItemType == SelectorType.EBSSTAR)
            {
                return _ProgDelay;
            }
            if (TieType == InholeTieType.DetToCollar)
            {
                return 0;
            }
            return _Selector.NomDelay;
        }

        /// <summary>
        /// Mean observed delay
        /// </summary>
        /// <returns>double (milliseconds)</returns>
        public override double MeanDelay()
        {
            // Exactly one branch below sets the mean; a negative result falls back to NomDelay at
            // the end.
            double mean = 0;
            if (_Selector.ItemType == SelectorType.EBSIKON || _Selector.ItemType == SelectorType.EBSSTAR)
            {
                // A negative program delay is replaced by BaseNode.MAX_FIRING_TIME.
                if (_ProgDelay >= 0)
                {
                    mean = _ProgDelay;
                }
                else
                {
                    mean = BaseNode.MAX_FIRING_TIME;
                }
            }
            else if (_Selector.ItemType == SelectorType.IKON &&
                InitiationPt != null &&
                Node1 is BaseHole)
            {
                double len;
                // The product length comes from the chosen resource, or from the longest available
                // one when the index is negative.
                if (_ISLengthInx < 0)
                {
                    len = _Selector[_Selector.LongestAvailable()].UnitLength;
                }
                else
                {
                    len = _Selector[_ISLengthInx].UnitLength;
                }
                // Depth is capped at the product length, so len minus depth is never negative
                // before compensation is subtracted.
                double depth = InitiationPt.Depth;
                if (depth > len)
                {
                    depth = len;
                }
                // Example: mean 10, propagation 0.5 per unit, length 20, depth 12 and compensation
                // 2 give 10 + 0.5 × (20 − 12 − 2) = 13.
                mean = _Selector.MeanDelay + _Selector.PropagationDelay * (len - depth - _Selector.CompensationLength);
            }
            else if (TieType == InholeTieType.DetToCollar)
            {
                // Detonator-to-collar ties count only propagation along the tie, without the
                // selector's mean delay.
                mean = _Selector.PropagationDelay * (Length - _Selector.CompensationLength);
            }
            else
            {
                mean = _Selector.MeanDelay + _Selector.PropagationDelay * (Length - _Selector.CompensationLength);
            }
            // A negative result, for example when compensation exceeds the remaining length, falls
            // back to the nominal delay.
            if (mean < 0)
            {
                mean = NomDelay();
            }
            return mean;
        }

        /// <summary>
        /// Variance
        /// </summary>
        /// <returns>double</returns>
        public override double Variance()
        {
            // EBS variance adds a coefficient term on the mean delay to a fixed term from the
            // first resource. For example, PropCV 2, mean 100 and PropDel 1 give (2 × 100 / 100)²
            // + 1² = 5.
            if (_Selector.ItemType == SelectorType.EBSIKON || _Selector.ItemType == SelectorType.EBSSTAR)
            {
                return Math.Pow(_Selector[0].PropCV * MeanDelay() / 100, 2.0) + Math.Pow(_Selector[0].PropDel, 2.0);
            }
            // Other types add the squared propagation spread over the tie length, PropagationDelay
            // × Length × PropagationCV / 100; detonator-to-collar ties leave out the selector's
            // own variance.
            if (TieType == InholeTieType.DetToCollar)
            {
                return Math.Pow(_Selector.PropagationDelay * Length * _Selector.PropagationCV / 100, 2.0);
            }
            return _Selector.Variance + Math.Pow(_Selector.PropagationDelay * Length * _Selector.PropagationCV / 100, 2.0);
        }

        /// <summary>
        /// IsBidirectional
        /// </summary>
        /// <returns>bool</returns>
        public override bool IsBidirectional()
        {
            // These four selector types return true; every other type returns false.
            return _Selector.ItemType == SelectorType.DET_CORDLESS ||
                _Selector.ItemType == SelectorType.DET_CORD ||
                _Selector.ItemType == SelectorType.SURF_CORD ||
                _Selector.ItemType == SelectorType.EBSSTAR;
        }

        /// <summary>
        /// Perform load time calculations
        /// </summary>
        public override void AfterLoad()
        {
            // Only the position is recomputed on load; the product length is not recalculated
            // here.
            UpdatePosition();
        }

        /// <summary>
        /// Update product length
        /// </summary>
        public override void UpdateProductLength()
        {
            if (BlastContext.Context == null) // The blast context can be null when importing
            {
                return;
            }
            // A detonator-to-surface tie from a hole, or a detonator-to-collar tie to a hole,
            // sizes from the initiation depth plus the tie length. Both need an initiation point.
            if (TieType == InholeTieType.DetToSurface && InitiationPt != null && 
                (Node1 is BaseHole))
            {
                if (_Selector != null)
                {
                    // The required length is grown by the surface waste percentage before the
                    // selector picks an index. For example, depth 15, length 3 and 10 percent
                    // waste give (15 + 3) × 1.1 = 19.8.
                    _ISLengthInx = _Selector.GetBestLength((InitiationPt.Depth + Length) * 
                        (1 + (BlastContext.Context.BaseDesignData.SurfaceWastePC / 100.0)));
                }
            }
            else if (TieType == InholeTieType.DetToCollar && InitiationPt != null && 
                (Node2 is BaseHole))
            {
                if (_Selector != null)
                {
                    _ISLengthInx = _Selector.GetBestLength((InitiationPt.Depth + Length) * 
                        (1 + (BlastContext.Context.BaseDesignData.SurfaceWastePC / 100.0)));
                }
            }
            else if (_Selector != null)
            {
                // Other ties size from their own length alone. With no selector, no branch changes
                // the stored index.
                _ISLengthInx = _Selector.GetBestLength(Length * 
                    (1 + (BlastContext.Context.BaseDesignData.SurfaceWastePC / 100.0)));
            }
        }

        /// <summary>
        /// UpdateConsumption
        /// </summary>
        /// <param name="consumption">RMConsumption</param>
        public override void UpdateConsumption(RMConsumption consumption)
        {
            // With no selector, nothing is consumed.
            if (_Selector == null)
            {
                return;
            }
            // IKON, and any type not listed below, adds nothing to consumption.
            switch (_Selector.ItemType)
            {
                case SelectorType.DET_NONEL:
                case SelectorType.EBSIKON:
                case SelectorType.EBSSTAR:
                case SelectorType.STAR:
                    // For these types a detonator-to-collar tie adds nothing. Otherwise one unit
                    // of the chosen length is added; when the index is negative, one unit of the
                    // longest length is added, with the fourth argument true.
                    if (TieType == InholeTieType.DetToCollar)
                    {
                        break;
                    }
                    else if (ISLengthInx < 0)
                    {
                        consumption.Add(_Selector[_Selector.LongestAvailable()], 1.0, RMConsumptionType.Standard, true, null);
                    }
                    else
                    {
                        consumption.Add(_Selector[_ISLengthInx], 1.0, RMConsumptionType.Standard, false, null);
                    }
                    break;
                case SelectorType.DET_CORDLESS:
                case SelectorType.SURF_CORD:
                    // Cord types consume metres of the first resource: the tie length plus waste,
                    // so 10 with 5 percent waste gives 10.5.
                    consumption.Add(_Selector[0], 
                        Length * (1 + (BlastContext.Context.BaseDesignData.SurfaceWastePC / 100.0)), 
                        RMConsumptionType.Meters, false, null);
                    break;
                case SelectorType.DET_CORD:
                    // Detonating cord adds one delay unit, passing the selector as the last
                    // argument, and then metres of cord by the same waste rule.
                    consumption.Add(_Selector.CordDelayResource, 1.0, RMConsumptionType.Standard, false, _Selector);
                    consumption.Add(_Selector.CordResource, 
                        Length * (1 + (BlastContext.Context.BaseDesignData.SurfaceWastePC / 100.0)), 
                        RMConsumptionType.Meters, false, null);
                    break;
                case SelectorType.DET_ELECTRONIC:
                    // Electronic detonators add one unit of the first resource regardless of
                    // length.
                    consumption.Add(_Selector[0], 1.0, RMConsumptionType.Standard, false, null);
                    break;
            }
        }

        /// <summary>
        /// Print render override
        /// </summary>
        /// <param name="gr">Graphics object</param>
        /// <param name="rect">Full extents rect</param>
        /// <param name="viewport">Props (scale, colour etc)</param>
        /// <param name="screenPrint">Flag to indicate on screen display</param>
        public override void PrintRender(Graphics gr, Rectangle rect, IScalePrintViewport viewport, float screenPrint)
        {
            // Nothing is printed unless both end nodes are visible. The node coordinates are
            // mapped into the page rectangle and drawn at line weight 1.
            if (!Node1.IsVisible() || !Node2.IsVisible())
            {
                return;
            }

            PrintRender(gr, viewport, viewport.WorldToRect(Node1.Coords, rect), 
                viewport.WorldToRect(Node2.Coords, rect), 1.0F);
        }

        /// <summary>
        /// Returns the print color of the tie
        /// </summary>
        /// <param name="viewport">The printing viewport</param>
        /// <param name="color">The color to print if not printing in black and white</param>
        /// <returns>The color to be used for printing</returns>
        private Color CheckPrintColor(IScalePrintViewport viewport, Color color)
        {
            // Only need to print in black and white
            if (viewport.BlackAndWhite)
            {
                return Color.Black;
            }
            return color;
        }

        /// <summary>
        /// Paint this object
        /// </summary>
        /// <param name="gr">The GDI graphics object</param>
        /// <param name="viewport">IScalePrintViewport</param>
        /// <param name="lineWeight">The weight of the lines to be drawn</param>
        /// <param name="node1">The location of node 1 (reduced)</param>
        /// <param name="node2">The location of node 2 (reduced)</param>
        public void PrintRender(Graphics gr, IScalePrintViewport viewport, Point node1, Point node2, float lineWeight)
        {
            // Compute normalised vector components
            float dx = node2.X - node1.X;
            float dy = node2.Y - node1.Y;
            // ln is the length of the tie on the page. A zero-length tie draws nothing, which also
            // prevents the divisions below from dividing by zero.
            float ln = (float)Math.Sqrt(Convert.ToDouble(dx * dx) + Convert.ToDouble(dy * dy));
            if (ln == 0)
            {
                return;
            }
            // dxn and dyn form the unit direction from node1 to node2.
            float dxn = dx / ln;
            float dyn = dy / ln;

            // The vector normal to the line
            float p2x = -dy;
            // The perpendicular keeps the tie's full length rather than unit length, so a bend
            // value of 0.225 shifts a point sideways by 22.5 percent of the tie length.
            float p2y = dx;

            // With and colour
            float tieWidth = (Layer == null) ? (lineWeight * 2) : Layer.LineWeight * 0.2f;

            // The colour is the selector's device colour, unless printing is in black and white or
            // coloured ties are switched off in the default values.
            Color brushColor = CheckPrintColor(viewport, _Selector.DeviceColor);
            if (!BlastContext.Context.SPDefaultValues.UseColorTies)
            {
                brushColor = Color.Black;
            }

            int nHeads = 0;
            int nShaft = 0;
            string label;
            _LabelStyle labelStyle;
            bool solidArrow;
            _LineStyle lineStyle;
            bool cordTick;

            // The selector type and program delay decide the head count, tick count, label, label
            // style, arrow fill, dashing and tick shape.
            GetTieDisplayProperties(_Selector, _ProgDelay, out nHeads, out nShaft,
                out label, out labelStyle, out solidArrow, out lineStyle, out cordTick);

            using (Brush penBrush = new SolidBrush(brushColor))
            using (Pen p = new Pen(brushColor))
            {
                // Draw the distributors
                float fDist = (Layer == null) ? 
                    MAX_HEAD_SIZE * (lineWeight + 1) / 4 : 
                    MAX_HEAD_SIZE * (Layer.LineWeight + 1) / 4;
                // dist2 is the fraction of the tie the shaft covers. It stays 1 with no heads and
                // otherwise ends at the base of the last head. The head length fDist at line
                // weight 1 is 15 × 2 / 4 = 7.5.
                float dist2 = 1.0f;
                PointF fPt1, fPt2;
                // Heads are stacked back from node2 towards node1, each one fDist long; head ih
                // spans from ih to ih + 1 head lengths behind the tip.
                for (int ih = 0; ih < nHeads; ih++)
                {
                    fPt2 = new PointF(node2.X - fDist * ih * dxn, node2.Y - fDist * ih * dyn);
                    fPt1 = new PointF(node2.X - fDist * (ih + 1) * dxn, node2.Y - fDist * (ih + 1) * dyn);
                    dist2 = 1.0f - (fDist * (ih + 1) / ln);
                    // On a bent tie, each end of a head is shifted sideways by the bend curve at
                    // its own position along the tie, so the heads follow the curve.
                    if (_Bent != BendType.None) // Account for bends
                    {
                        float disp;
                        disp = -GetBendDisp(1.0f - (fDist * ih / ln));
                        fPt2.X += Convert.ToInt32(disp * p2x);
                        fPt2.Y += Convert.ToInt32(disp * p2y);

                        disp = -GetBendDisp(dist2);
                        fPt1.X += Convert.ToInt32(disp * p2x);
                        fPt1.Y += Convert.ToInt32(disp * p2y);
                    }
                    // The normal to the arrow head
                    PointF fVec = new PointF(fPt1.X - fPt2.X, fPt1.Y - fPt2.Y);
                    // hVec is the head vector turned sideways and halved, so the triangle's base
                    // is as wide as the head is long.
                    PointF hVec = new PointF(fVec.Y / 2, fVec.X / 2);
                    using (System.Drawing.Drawing2D.GraphicsPath myArrow = 
                        new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        myArrow.AddPolygon(new PointF[] { 
                            new Point(Convert.ToInt32(fPt2.X), Convert.ToInt32(fPt2.Y)),
                            new Point(Convert.ToInt32(fPt1.X + hVec.X), Convert.ToInt32(fPt1.Y - hVec.Y)),
                            new Point(Convert.ToInt32(fPt1.X - hVec.X), Convert.ToInt32(fPt1.Y + hVec.Y)) });
                        // Solid arrows are filled, and every head is also outlined.
                        if (solidArrow)
                        {
                            gr.FillPath(penBrush, myArrow);
                        }
                        gr.DrawPath(p, myArrow);
                    }
                }


                // Add the shaft of the DET
                if (lineStyle == _LineStyle.Wire)
                {
                    // Wire-style ties get a dashed shaft. The dash style is reset to solid after
                    // the shaft, so ticks and label boxes are drawn solid.
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                }
                else
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                }
                p.Width = tieWidth;
                if (_Bent != BendType.None)
                {
                    // Draw a bent shaft
                    Point lastPt = node1;
                    // The bent shaft is six straight segments sampled along the curve up to dist2.
                    // With dist2 at 1, the end of segment 3 lands on the midpoint, pushed sideways
                    // by the peak of the curve.
                    const int segs = 6; // 6 segments
                    for (int seg = 1; seg <= segs; seg++)
                    {
                        float fseg = seg * dist2 / segs;
                        float fDisp = -GetBendDisp(fseg);
                        Point nextPt = new Point(
                            Convert.ToInt32(node1.X + fseg * dx + fDisp * p2x),
                            Convert.ToInt32(node1.Y + fseg * dy + fDisp * p2y));
                        gr.DrawLine(p, lastPt, nextPt);
                        lastPt = nextPt;
                    }
                }
                else
                {
                    // A straight shaft runs from node1 to the base of the heads.
                    gr.DrawLine(p, node1, new Point(Convert.ToInt32(node1.X + dist2 * dx), 
                        Convert.ToInt32(node1.Y + dist2 * dy)));
                }
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

                // Add ticks to the shaft
                PointF tickPos = new PointF((node1.X + node2.X) / 2f - nShaft * fDist * dxn / 4,
                    (node1.Y + node2.Y) / 2f - nShaft * fDist * dyn / 4);
                // Ticks start nShaft × fDist / 4 behind the midpoint and are spaced fDist / 2
                // apart along the tie.
                for (int i = 0; i < nShaft; ++i)
                {
                    float dx4 = fDist * dxn / 2;
                    float dy4 = fDist * dyn / 2;

                    PointF ptPos = new PointF(tickPos.X + i * dx4, tickPos.Y + i * dy4);
                    if (_Bent != BendType.None)
                    {
                        // On bent ties every tick takes the midpoint displacement, not the
                        // displacement at its own position.
                        float offset = -GetBendDisp(0.5f);
                        ptPos.X += offset * p2x;
                        ptPos.Y += offset * p2y;
                    }
                    PointF pt = new PointF(ptPos.X, ptPos.Y);
                    PointF pt1 = new PointF(ptPos.X - dx4 - dy4, ptPos.Y + dx4 - dy4);
                    PointF pt2 = new PointF(ptPos.X - dx4 + dy4, ptPos.Y - dx4 - dy4);
                    PointF pt3 = new PointF(ptPos.X + dx4 + dy4, ptPos.Y - dx4 + dy4);
                    
                    // Without cordTick each tick is a chevron through pt; with it, each tick is a
                    // single slanted stroke from pt1 to pt3.
                    if (!cordTick)
                    {
                        gr.DrawLine(p, pt1, pt);
                        gr.DrawLine(p, pt, pt2);
                    }
                    else
                    {
                        gr.DrawLine(p, pt1, pt3);
                    }
                }

                // Add label
                if (label != "")
                {
                    // The label is centred on the midpoint and moves with the curve on bent ties.
                    PointF textPos = new PointF((node1.X + node2.X) / 2f, (node1.Y + node2.Y) / 2f);
                    if (_Bent != BendType.None)
                    {
                        float disp = -GetBendDisp(0.5f);
                        textPos.X += Convert.ToInt32(disp * p2x);
                        textPos.Y += Convert.ToInt32(disp * p2y);
                    }
                    // The box is sized from the full print font, while the text is drawn in a font
                    // two thirds that size.
                    SizeF strSize = gr.MeasureString(label, viewport.TextPrintFont);
                    textPos.X -= strSize.Width / 2;
                    textPos.Y -= strSize.Height / 2;
                    Font smallFont = new Font(viewport.TextPrintFont.FontFamily.Name, viewport.TextPrintFont.Size * 0.66f);
                    // Boxed draws a white box with an outline and tie-coloured text; Solid draws a
                    // black box with white text; Normal draws a white box with black text.
                    if (labelStyle == _LabelStyle.Boxed)
                    {
                        gr.FillRectangle(Brushes.White, textPos.X, textPos.Y, strSize.Width, strSize.Height);
                        gr.DrawRectangle(p, textPos.X, textPos.Y, strSize.Width, strSize.Height);
                        gr.DrawString(label, smallFont, penBrush, textPos);
                    }
                    else if (labelStyle == _LabelStyle.Solid)
                    {
                        gr.FillRectangle(Brushes.Black, textPos.X, textPos.Y, strSize.Width, strSize.Height);
                        gr.DrawString(label, smallFont, Brushes.White, textPos);
                    }
                    else
                    {
                        gr.FillRectangle(Brushes.White, textPos.X, textPos.Y, strSize.Width, strSize.Height);
                        gr.DrawString(label, smallFont, Brushes.Black, textPos);
                    }
                }
            }
        }

        /// <summary>
        /// Determine whether this object is visible
        /// </summary>
        /// <returns>Visibility flag</returns>
        public override bool IsVisible()
        {
            // A tie shows only when it and both of its end nodes are visible.
            return base.IsVisible() && Node1.IsVisible() && Node2.IsVisible();
        }

        /* * STATIC MEMBERS * */

        /// <summary>
        /// GetTieDisplayProperties
        /// </summary>
        /// <param name="_Selector">RMISSelector</param>
        /// <param name="_ProgDelay">double</param>
        /// <param name="nheads">int</param>
        /// <param name="nticks">int</param>
        /// <param name="label">string</param>
        /// <param name="labelStyle">_LabelStyle</param>
        /// <param name="solidArrow">bool</param>
        /// <param name="linestyle">_LineStyle</param>
        /// <param name="cordtick">bool</param>
        public static void GetTieDisplayProperties(RMISSelector _Selector, double _ProgDelay, out int nheads, 
            out int nticks, out string label, out _LabelStyle labelStyle, out bool solidArrow, 
            out _LineStyle linestyle, out bool cordtick)
        {
            // Defaults are no heads or ticks, no label, normal label and line styles, a filled
            // arrow, and single-stroke ticks.
            nheads = 0;
            nticks = 0;
            label = "";
            labelStyle = _LabelStyle.Normal;
            solidArrow = true;
            linestyle = _LineStyle.Normal;
            cordtick = true;
            switch (_Selector.ItemType)
            {
                case SelectorType.DET_NONEL:
                case SelectorType.IKON:
                    // The delay index picks the symbol. Indices 1 to 3 give 1 to 3 heads, 4 to 6
                    // repeat 1 to 3 heads with one tick, and above 6 there is one head with the
                    // number as a label; index 5, for example, gives 2 heads and a tick.
                    nheads = ((_Selector.Index - 1) % 3) + 1;
                    if (_Selector.Index > 3)
                    {
                        nticks = 1;
                    }
                    if (_Selector.Index > 6)
                    {
                        nheads = 1;
                        label = " " + _Selector.Index.ToString() + " ";
                        labelStyle = _LabelStyle.Normal;
                    }
                    break;
                case SelectorType.DET_CORDLESS:
                    if (_Selector.Index > 1)
                    {
                        label = _Selector.Index.ToString();
                    }
                    labelStyle = _LabelStyle.Normal;
                    break;
                case SelectorType.DET_CORD:
                    // Detonating cord uses ticks instead of heads. Indices 1 to 3 give that many
                    // ticks, and higher indices give one tick plus a number label.
                    nticks = ((_Selector.Index - 1) % 3) + 1;
                    if (_Selector.Index > 3)
                    {
                        nticks = 1;
                        label = " " + _Selector.Index.ToString() + " ";
                        labelStyle = _LabelStyle.Normal;
                    }
                    break;
                case SelectorType.SURF_CORD:
                    // Index 1 draws one chevron tick and no label, while higher indices show the
                    // number; the shaft is dashed.
                    if (_Selector.Index > 1)
                    {
                        label = " " + _Selector.Index.ToString() + " ";
                    }
                    else
                    {
                        cordtick = false;
                        nticks = 1;
                    }
                    linestyle = _LineStyle.Wire;
                    break;
                case SelectorType.STAR:
                    // Uses the same head and tick scheme as the first group, but with a dashed
                    // shaft.
                    nheads = ((_Selector.Index - 1) % 3) + 1;
                    if (_Selector.Index > 3)
                    {
                        nticks = 1;
                    }
                    if (_Selector.Index > 6)
                    {
                        nheads = 1;
                        label = " " + _Selector.Index.ToString() + " ";
                        labelStyle = _LabelStyle.Normal;
                    }
                    linestyle = _LineStyle.Wire;
                    break;
                case SelectorType.EBSIKON:
                    // The boxed label shows the program delay with no decimals, or ? while the
                    // delay is undefined.
                    if (_ProgDelay == ISResource.EBS_UNDEF_TIME)
                    {
                        label = " ? ";
                    }
                    else
                    {
                        label = " " + _ProgDelay.ToString("F0") + " ";
                    }
                    labelStyle = _LabelStyle.Boxed;
                    linestyle = _LineStyle.Wire;
                    break;
                case SelectorType.DET_ELECTRONIC:
                    // Electronic detonators show one head and their nominal delay in a box.
                    nheads = 1;
                    labelStyle = _LabelStyle.Boxed;
                    label = " " + _Selector.NomDelay.ToString("F0") + " ";
                    break;
                case SelectorType.EBSSTAR:
                    if (_Selector.Index > 1)
                    {
                        label = " " + _Selector.Index.ToString() + " ";
                    }
                    else
                    {
                        cordtick = false;
                        nticks = 1;
                    }
                    linestyle = _LineStyle.Wire;
                    break;
                default:
                    // Any other type draws a single plain head.
                    nheads = 1;
                    break;
            }
        }

        /// <summary>
        /// GetTie
        /// </summary>
        /// <param name="aNode1">BaseNode</param>
        /// <param name="aNode2">BaseNode</param>
        /// <returns>SPTie</returns>
        public static SPTie GetTie(BaseNode aNode1, BaseNode aNode2)
        {
            // Only aNode1's forward ties are searched, so a tie running from aNode2 to aNode1 is
            // not found. The first match is returned, or null if there is none.
            foreach (SPTie tie in aNode1.ForwardTies)
            {
                if (tie.Node2 == aNode2)
                {
                    return tie;
                }
            }
            return null;
        }

        /// <summary>
        /// AddTie overload
        /// </summary>
        /// <param name="aNode1">BaseNode</param>
        /// <param name="aNode2">BaseNode</param>
        /// <param name="selector">The selector</param>
        /// <param name="bend">BendType</param>
        /// <returns>SPTie</returns>
        public static SPTie AddTie(BaseNode aNode1, BaseNode aNode2, RMISSelector selector, BendType bend)
        {
            SPTie tie = GetTie(aNode1, aNode2);
            InitiationPoint initPt = null;
            // An IKON selector needs a hole as the first node with an unassigned initiation point
            // for that selector. Without one, it proceeds only when the existing tie already uses
            // the same selector, and that tie is then replaced without an initiation point.
            if (selector.ItemType == SelectorType.IKON)
            {
                if (!(aNode1 is BaseHole))
                {
                    return null;
                }
                initPt = (aNode1 as BaseHole).GetUnassignedGolddet(selector);
                if (initPt == null)
                {
                    if ((tie == null) || tie.Selector != selector)
                    {
                        return null;
                    }
                }
            }
            // Any tie already joining the nodes, in either direction, is deleted with undo before
            // the new one is made.
            if (tie != null)
            {
                tie.Delete(true, false);
            }
            tie = GetTie(aNode2, aNode1);
            if (tie != null)
            {
                tie.Delete(true, false);
            }
            return AddTie(aNode1, aNode2, selector, bend, initPt);
        }

        /// <summary>
        /// AddTie overload
        /// </summary>
        /// <param name="aNode1">BaseNode</param>
        /// <param name="aNode2">BaseNode</param>
        /// <param name="selector">The selector</param>
        /// <param name="bend">BendType</param>
        /// <param name="initPt">InitiationPoint</param>
        /// <returns>SPTie</returns>
        public static SPTie AddTie(BaseNode aNode1, BaseNode aNode2, RMISSelector selector, BendType bend, 
            InitiationPoint initPt)
        {
            // With an initiation point the new tie becomes detonator-to-surface; otherwise TieType
            // keeps the value set by the base constructor.
            SPTie tie = new SPTie();
            tie.Node1 = aNode1;
            tie.Node2 = aNode2;
            tie.Selector = selector;
            tie.Bent = bend;
            if (initPt != null)
            {
                tie.TieType = InholeTieType.DetToSurface;
                tie.InitiationPt = initPt;
            }

            // Requires the current blast context to be an SPUGBlast.
            SPUGBlast blast = BlastContext.Context as SPUGBlast;

            // Link, add to the blast, make undoable
            tie.Link();
            // The steps run in this order: link, assign the layer with ID 8, add to the blast,
            // mark for undo, flag creation, update the position, then invalidate blast timing.
            tie.Layer = blast.LayerManager.LayerByID(8);
            blast.AddEntity(tie, false);
            blast.UndoManager.MarkForAddUndo(tie);
            tie.Invalidate(QuateLio.UndoOperation.UndoOperationType.Create);
            tie.UpdatePosition();
            blast.Invalidate(SPInvalidationSet.INVLD_TIMING);
            return tie;
        }

        /// <summary>
        /// GetBendDisp
        /// </summary>
        /// <param name="dist">float</param>
        /// <returns>float</returns>
        public float GetBendDisp(float dist)
        {
            // Positions outside 0 to 1 give no displacement.
            if (dist < 0.0f || dist > 1.0f)
            {
                return 0;
            }
            // Get two bend values to interpolate 
            float bdist = 1.0f / (BENDY_DISPS.Length - 1);
            // With seven samples the step is 1/6. Dist 0.25 gives index 1 and fraction 0.5, so the
            // result is 0.125 × 0.5 + 0.2 × 0.5 = 0.1625.
            int binx = Convert.ToInt32(Math.Truncate(dist / bdist));
            float fint = dist / bdist - binx;
            float disp = 0;
            // At dist 1 the index reaches the last sample, so the displacement stays 0, the same
            // as the curve's end value.
            if (binx < BENDY_DISPS.Length - 1)
            {
                disp = BEND_SCALE * (BENDY_DISPS[binx] * (1.0f - fint) + BENDY_DISPS[binx + 1] * fint);
            }
            // Anticlockwise mirrors the curve to the other side, while clockwise keeps the sign.
            // The drawing code negates the result before scaling it by the perpendicular.
            if (_Bent == BendType.AntiClockwise)
            {
                return -disp;
            }
            return disp;
        }
    }
}
