/*
 * Keeps a list of timestamped measurements of one value type, each with an id and the name of who
 * set it, and serializes it with the project's extended XML reader and writer. Reads go through
 * Measurements, which hides anything older than the cut-off IgnoreOldMeasurements sets and can
 * filter by setter; GetLatestMeasure and ValidCount build on it, while MeasurementsList and Count
 * see every item. Non-generic subclasses fix the value type for each kind of history, and
 * DeckTransType and IntersectTransType are values that serialize themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Calnoza.Utils.IO;
using static QuateLio.UndoManager;

namespace Galmevo.CommonDesign
{
    /// <summary>
    /// One dated field measurement: who set it, when, and the value. For a loading transaction
    /// (DeckTransType) the deck, property name and value of the transaction are read through it.
    /// </summary>
    public class MeasureHistoryItem<T>
    {
        public Guid MeasurementGuid { get; set; }
        public DateTime Timestamp { get; set; }
        public string SetBy { get; set; }
        public T DataItem { get; set; }

        /// <summary>
        /// For any DataItem that is not a DeckTransType these give 0 and null.
        /// </summary>
        public int PropertyDeck => (DataItem as DeckTransType)?.PropertyDeck ?? 0;
        public string PropertyName => (DataItem as DeckTransType)?.PropertyName;
        public string PropertyValue => (DataItem as DeckTransType)?.PropertyValue;
    }

    /// <summary>
    /// The dated measurements of one hole property, kept with the hole and written with it.
    /// IgnoreOldMeasurements hides what was measured until now (a design reset) until
    /// StopIgnoringOldMeasurements brings it back.
    /// </summary>
    public class MeasureHistory<T> : IXmlSerializable
    {
        private List<MeasureHistoryItem<T>> _Measurements = new List<MeasureHistoryItem<T>>();
        /// <summary>
        /// Cut-off time; measurements stamped earlier are hidden while it is set.
        /// </summary>
        private DateTime? _IgnoreBefore;

        /// <summary>All measurements, hidden ones included.</summary>
        public List<MeasureHistoryItem<T>> MeasurementsList => _Measurements;
        public int Count => _Measurements.Count;
        /// <summary>The measurements that are not hidden.</summary>
        public int ValidCount => Measurements().Count();

        public IEnumerable<MeasureHistoryItem<T>> Measurements(string setBy = null)
        {
            // A measurement shows when no cut-off is set or it is stamped at or after it, and,
            // when setBy is given, when its setter matches exactly; a null setBy keeps all
            // setters.
            return _Measurements.Where(m => (_IgnoreBefore == null || m.Timestamp >= _IgnoreBefore) && (setBy == null || m.SetBy == setBy));
        }

        public void AddMeasurement(Guid id, DateTime timestamp, string setBy, T value)
        {
            // There is no duplicate check: adding the same id twice keeps both items.
            _Measurements.Add(new MeasureHistoryItem<T> { MeasurementGuid = id, Timestamp = timestamp, SetBy = setBy, DataItem = value });
        }

        public void RemoveMeasurement(Guid id, DateTime timestamp, string setBy, T value)
        {
            // Removes every item matching all four fields; values are compared with object.Equals,
            // so a DeckTransType matches only as the same instance.
            _Measurements.RemoveAll(m => m.MeasurementGuid == id && m.Timestamp == timestamp && m.SetBy == setBy && Equals(m.DataItem, value));
        }

        /// <summary>The newest measurement that is not hidden, or defValue when there is none.</summary>
        public T GetLatestMeasure(T defValue)
        {
            // Scans the visible items rather than relying on list order; with >=, of two items
            // with the same timestamp the one later in the list wins.
            MeasureHistoryItem<T> latest = null;
            foreach (MeasureHistoryItem<T> m in Measurements())
                if (latest == null || m.Timestamp >= latest.Timestamp)
                    latest = m;
            return latest == null ? defValue : latest.DataItem;
        }

        public void IgnoreOldMeasurements()
        {
            // Uses local time, so items stamped from now on stay visible; for example a
            // measurement added after this call still shows.
            _IgnoreBefore = DateTime.Now;
        }

        public void StopIgnoringOldMeasurements()
        {
            _IgnoreBefore = null;
        }

        public void Clear()
        {
            _Measurements.Clear();
            // Clearing also drops the cut-off, so items added afterwards are never hidden by an
            // earlier reset.
            _IgnoreBefore = null;
        }

        public void AssignData(MeasureHistory<T> other, AssignDataType assignType)
        {
            // Copies each item into a new object, but DataItem values of reference types are
            // shared with the other history.
            _Measurements = other._Measurements.Select(m => new MeasureHistoryItem<T> { MeasurementGuid = m.MeasurementGuid, Timestamp = m.Timestamp, SetBy = m.SetBy, DataItem = m.DataItem }).ToList();
            _IgnoreBefore = other._IgnoreBefore;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            _Measurements.Clear();
            // The count written first drives the loop; a missing count reads as 0 and gives an
            // empty history.
            int count = r.ReadInt("Count", 0);
            for (int i = 0; i < count; i++)
            {
                r.ReadWrapper();
                var m = new MeasureHistoryItem<T>();
                m.MeasurementGuid = r.ReadGuid("Id");
                m.Timestamp = r.ReadDateTime("Time");
                m.SetBy = r.ReadString("By");
                // Each item's fields are read inside its own wrapper element, in the order
                // WriteXml writes them.
                m.DataItem = r.ReadValue<T>("Value");
                _Measurements.Add(m);
                r.EndWrapper();
            }
            // A missing cut-off reads as null, which matches WriteXml leaving it out when null.
            _IgnoreBefore = r.ReadNullableDateTime("IgnoreBefore");
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("Count", _Measurements.Count);
            foreach (MeasureHistoryItem<T> m in _Measurements)
            {
                w.WriteWrapper("M");
                w.WriteValue("Id", m.MeasurementGuid);
                w.WriteValue("Time", m.Timestamp);
                // A null setter is written as empty text, so after reading back it is "" rather
                // than null.
                w.WriteValue("By", m.SetBy ?? "");
                w.WriteValue("Value", m.DataItem);
                w.EndWrapper();
            }
            if (_IgnoreBefore != null)
                w.WriteValue("IgnoreBefore", _IgnoreBefore.Value);
        }
    }

    /// <summary>
    /// Each kind of value gets a non-generic history class carrying the XSerializable attribute.
    /// </summary>
    [XSerializable] public class MeasureHistoryDouble : MeasureHistory<double> { }
    [XSerializable] public class MeasureHistoryInteger : MeasureHistory<int> { }
    [XSerializable] public class MeasureHistoryString : MeasureHistory<string> { }
    [XSerializable] public class MeasureHistoryLoading : MeasureHistory<HoleLoading> { }
    [XSerializable] public class MeasureHistoryWetState : MeasureHistory<WetStateType> { }
    [XSerializable] public class MeasureHistoryLoadingTrans : MeasureHistory<DeckTransType> { }
    [XSerializable] public class MeasureHistoryIntersects : MeasureHistory<IntersectTransType> { }

    /// <summary>
    /// A loading transaction from the field: one property (such as "chargeWeight", "horizon",
    /// "productRID" or "comment") of one deck, with its value as text.
    /// </summary>
    [XSerializable]
    public class DeckTransType : IXmlSerializable
    {
        public int PropertyDeck { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }

        public DeckTransType()
        {
        }

        public DeckTransType(int deck, string name, string value)
        {
            PropertyDeck = deck;
            PropertyName = name;
            PropertyValue = value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            // Missing elements read as deck 0 and empty text.
            PropertyDeck = r.ReadInt("Deck", 0);
            PropertyName = r.ReadString("Name", "");
            PropertyValue = r.ReadString("Value", "");
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("Deck", PropertyDeck);
            // Null text is written as empty, so it reads back as "" rather than null.
            w.WriteValue("Name", PropertyName ?? "");
            w.WriteValue("Value", PropertyValue ?? "");
        }
    }

    /// <summary>
    /// A measured intercept of the hole: which of the intercepts (A, B, ...) it is.
    /// </summary>
    [XSerializable]
    public class IntersectTransType : IXmlSerializable
    {
        public int Index { get; set; }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlExtendedReader r = reader as XmlExtendedReader;
            // A missing index reads as 0.
            Index = r.ReadInt("Index", 0);
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlExtendedWriter w = writer as XmlExtendedWriter;
            w.WriteValue("Index", Index);
        }
    }
}
