using System;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.EVLibrary.Forms
{
    /// <summary>
    /// Picks a layer of a layer manager by name; with AllowNew a name that no layer has makes a
    /// new custom layer of that name when the choice is read. Mixed shows no layer (the selected
    /// objects are on different ones) until the user picks one.
    /// </summary>
    public class ucLayerEdit : UserControl
    {
        readonly ComboBox _Combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        ILayer _Layer;
        bool _Mixed;

        public ucLayerEdit()
        {
            _Combo.SelectedIndexChanged += (s, e) =>
            {
                if (_Combo.SelectedItem is ILayer layer) { _Layer = layer; _Mixed = false; }
            };
            _Combo.Format += (s, e) => e.Value = (e.ListItem as ILayer)?.Name ?? e.Value;
            Controls.Add(_Combo);
            Height = _Combo.Height;
        }

        BaseLayerManager _LayerManager;

        /// <summary>The layers offered; setting it fills the list.</summary>
        public BaseLayerManager LayerManager
        {
            get { return _LayerManager; }
            set { _LayerManager = value; RefreshList(); }
        }

        public bool AllowNew
        {
            get { return _Combo.DropDownStyle == ComboBoxStyle.DropDown; }
            set { _Combo.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        /// <summary>Fills the list with the manager's layers by name.</summary>
        public void RefreshList()
        {
            _Combo.Items.Clear();
            if (LayerManager == null)
                return;
            foreach (BaseLayerGroup group in LayerManager.Groups)
                foreach (ILayer layer in group.Layers)
                    _Combo.Items.Add(layer);
            Show(_Layer);
        }

        void Show(ILayer layer)
        {
            _Combo.SelectedItem = layer != null && _Combo.Items.Contains(layer) ? layer : null;
            if (layer == null) _Combo.Text = "";
        }

        public bool Mixed
        {
            get { return _Mixed; }
            set
            {
                _Mixed = value;
                if (value) Show(null);
            }
        }

        public ILayer Layer
        {
            get
            {
                string name = _Combo.Text.Trim();
                if (AllowNew && LayerManager != null && name != "" && (_Layer == null || _Layer.Name != name))
                {
                    _Layer = LayerManager.LayerByName(name) ?? LayerManager.CreateNewLayer();
                    _Layer.Name = name;
                }
                return _Layer;
            }
            set
            {
                _Layer = value;
                _Mixed = false;
                Show(value);
            }
        }

        /// <summary>The chosen layer's ID (-1 for none); setting it chooses that layer of the manager.</summary>
        public int LayerID
        {
            get { return (_Layer as BaseLayer)?.ID ?? -1; }
            set { Layer = value < 0 ? null : LayerManager?.LayerByID(value); }
        }
    }
}
