using System;
using System.Collections.Generic;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// The quantity of one product a blast uses: items, metres, kilograms or cubic metres as its
    /// Type says. Error is set when a device had to be counted in a length too short for it.
    /// </summary>
    public class ConsumptionItem
    {
        public ConsumptionItem(BaseResource resource, RMConsumptionType type, object payload)
        {
            Resource = resource;
            Type = type;
            Payload = payload;
            // The lengths of one selector's device share the selector's key
            ResourceKey = payload is RMISSelector selector ? resource.ResType + "," + selector.XRID : RMConsumption.KeyOf(resource);
        }

        public BaseResource Resource { get; private set; }
        /// <summary>Type and id of the product (or of the selector it was counted for), e.g. "IS,&lt;grid&gt;"</summary>
        public string ResourceKey { get; private set; }
        public RMConsumptionType Type { get; private set; }
        public double Quantity { get; set; }
        /// <summary>Whole items: the quantity rounded up</summary>
        public int IntQuantity { get { return (int)Math.Ceiling(Quantity - 1e-9); } }
        public bool Error { get; set; }
        /// <summary>The pack weight the product was counted with, kg</summary>
        public double PackWeight { get; set; }
        /// <summary>The diameter of a drill, mm (0 for other products)</summary>
        public double DrillDiameter { get { return (Resource as DrillResource)?.Diameter ?? 0; } }
        /// <summary>What the product was counted for (a tie's selector), if given</summary>
        public object Payload { get; private set; }
        /// <summary>The unit Quantity is counted in: kg for a weight, m for a length, m³ for a volume, "" for items</summary>
        public string RawUnits
        {
            get
            {
                switch (Type)
                {
                    case RMConsumptionType.ExplWeight:
                        return "kg";
                    case RMConsumptionType.ISLength:
                    case RMConsumptionType.ExplLength:
                    case RMConsumptionType.DrillLength:
                    case RMConsumptionType.Upline:
                        return "m";
                    case RMConsumptionType.ExplVolume:
                        return "m³";
                    default:
                        return "";
                }
            }
        }

        /// <summary>Orders items by type, then product name, then key</summary>
        public static int Compare(ConsumptionItem a, ConsumptionItem b)
        {
            int delta = a.Type.CompareTo(b.Type);
            if (delta == 0)
                delta = string.Compare(a.Resource.Name, b.Resource.Name, StringComparison.CurrentCultureIgnoreCase);
            if (delta == 0)
                delta = string.CompareOrdinal(a.ResourceKey, b.ResourceKey);
            return delta;
        }
    }

    /// <summary>
    /// The quantities a blast uses, summed per product as holes, decks, initiation points and ties
    /// add theirs.
    /// </summary>
    public class RMConsumption
    {
        private readonly Dictionary<string, ConsumptionItem> _Consumption = new Dictionary<string, ConsumptionItem>();

        /// <summary>The items by product key</summary>
        public Dictionary<string, ConsumptionItem> Consumption { get { return _Consumption; } }

        public static string KeyOf(BaseResource resource)
        {
            return resource.ResType + "," + resource.GetGRID();
        }

        public void Clear()
        {
            _Consumption.Clear();
        }

        /// <summary>
        /// Adds a quantity of the product (nothing for no product). The product's first addition
        /// decides the item's type.
        /// </summary>
        public void Add(BaseResource resource, double quantity, RMConsumptionType type, bool error = false, object payload = null)
        {
            AddItem(resource, quantity, type, error, payload);
        }

        /// <summary>
        /// Adds a number of packs of a product: a deck hands on its items with their weight, a primer its count
        /// (as a Weight) with the weight of one pack. Both are counted as items of that pack weight.
        /// </summary>
        public void Add(BaseResource resource, double quantity, RMConsumptionType type, bool error, double packWeight, object payload = null)
        {
            ConsumptionItem item = AddItem(resource, quantity, RMConsumptionType.Items, error, payload);
            if (item != null && quantity > 0)
                item.PackWeight = type == RMConsumptionType.Items ? packWeight / quantity : packWeight;
        }

        private ConsumptionItem AddItem(BaseResource resource, double quantity, RMConsumptionType type, bool error, object payload)
        {
            if (resource == null)
                return null;
            string key = KeyOf(resource);
            ConsumptionItem item;
            if (!_Consumption.TryGetValue(key, out item))
            {
                item = new ConsumptionItem(resource, type, payload);
                _Consumption.Add(key, item);
            }
            item.Quantity += quantity;
            item.Error |= error;
            return item;
        }

        /// <summary>The quantity of the product used (0 when none)</summary>
        public double GetConsumption(BaseResource resource)
        {
            ConsumptionItem item;
            return resource != null && _Consumption.TryGetValue(KeyOf(resource), out item) ? item.Quantity : 0.0;
        }
    }
}
