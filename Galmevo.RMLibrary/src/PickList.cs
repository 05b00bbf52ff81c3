using System.Collections;
using System.Collections.Generic;
using Calnoza.Utils;

namespace Galmevo.RMLibrary
{
    /// <summary>
    /// A product offered in a pick list: its label, its id (XRID) and the data the list was built
    /// with (resource data, catalogue id or a value such as the delay), its sub type (the EBS family
    /// for initiating systems), whether it is a valid catalogue product and whether it is
    /// electronic.
    /// </summary>
    public class PickListItem
    {
        public PickListItem(string name, string xrid, string data, string subType, bool fromCosmos, bool isEBS)
        {
            Name = name;
            XRID = xrid;
            Data = data;
            SubType = subType;
            FromCosmos = fromCosmos;
            IsEBS = isEBS;
        }

        public string Name { get; set; }
        public string XRID { get; set; }
        public string Data { get; set; }
        public string SubType { get; set; }
        public bool FromCosmos { get; set; }
        public bool IsEBS { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>Index of the item of the id in a list of items; -1 when it holds none</summary>
        public static int SearchPickList(IList items, string xrid)
        {
            for (int i = 0; i < items.Count; i++)
                if (items[i] is PickListItem item && item.XRID == xrid)
                    return i;
            return -1;
        }
    }

    /// <summary>
    /// The products offered for a choice, as RMPickListMgr builds them.
    /// </summary>
    public class PickList
    {
        private readonly List<PickListItem> _Items = new List<PickListItem>();

        public List<PickListItem> Items { get { return _Items; } }

        public void AddItem(string name, string xrid, string data, string subType = "", bool fromCosmos = true, bool isEBS = false)
        {
            _Items.Add(new PickListItem(name, xrid, data, subType, fromCosmos, isEBS));
        }

        public void AddItemAtStart(string name, string xrid, string data, string subType, bool fromCosmos, bool isEBS)
        {
            _Items.Insert(0, new PickListItem(name, xrid, data, subType, fromCosmos, isEBS));
        }

        public bool ContainsRID(string xrid)
        {
            return _Items.Exists(x => x.XRID == xrid);
        }

        /// <summary>Orders the items by label, numbers in labels by value</summary>
        public void Sort()
        {
            _Items.Sort((a, b) => StringLogicalComparer.Compare(a.Name, b.Name));
        }

        /// <summary>Puts the items in a list (a combo box's items), replacing what it held</summary>
        public void FillList(IList list)
        {
            list.Clear();
            foreach (PickListItem item in _Items)
                list.Add(item);
        }

        public static int FindRIDinList(IList list, string xrid)
        {
            return PickListItem.SearchPickList(list, xrid);
        }
    }
}
