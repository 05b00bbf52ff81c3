using System.Collections;

namespace Calnoza.WinForms {
    /// <summary>
    /// An entry of a list or combo box: the text it shows (Data) and the value it stands for
    /// (Payload).
    /// </summary>
    public class ListItemHelperBase<TData, TPayload> {
        public ListItemHelperBase (TData data, TPayload payload) {
            Data = data;
            Payload = payload;
        }

        public TData Data { get; }
        public TPayload Payload { get; }

        public override string ToString () => Data?.ToString () ?? "";

        /// <summary>The index of the first entry of items standing for payload; -1 when none does.</summary>
        public static int FindInList (IList items, TPayload payload) {
            for (int i = 0; i < items.Count; i++)
                if (items[i] is ListItemHelperBase<TData, TPayload> item && Equals (item.Payload, payload))
                    return i;
            return -1;
        }
    }

    public class ListItemHelper<TPayload> : ListItemHelperBase<string, TPayload> {
        public ListItemHelper (string text, TPayload payload) : base (text, payload) {
        }
    }
}
