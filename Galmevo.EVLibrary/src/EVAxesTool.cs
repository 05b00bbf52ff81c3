using DevExpress.XtraBars;

namespace Galmevo.EVLibrary
{
    /// <summary>
    /// This class defines a button tool for viewing compass
    /// </summary>
    public  class EVAxesTool : BaseTool
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public EVAxesTool()
        {
            // A State tool toggles a view setting on click instead of taking mouse input.
            _ToolType = ToolMode.State;
            _ToolName = Properties.strResources.stEVAxesTool;
            _ToolHint = Properties.strResources.stEVAxesToolHint;
        }
        /// <summary>
        /// Constructor
        /// </summary>
		/// <param name="button">The button associated to this tool</param>
        public EVAxesTool(BarCheckItem button)
            : base(button)
        {
            _ToolType = ToolMode.State;
            _ToolName = Properties.strResources.stEVAxesTool;
            _ToolHint = Properties.strResources.stEVAxesToolHint;
        }
        /// <summary>
        /// Populates the popup menu displayed the the right mouse button click
        /// </summary>
        /// <param name="popup">The popup menu</param>
        public override void PopulatePopupMenu(PopupMenu popup)
        {
            // The menu is cleared and left empty, so this tool offers no right-click entries.
            popup.ClearLinks();
        }
        /// <summary>
        /// Standard tools click message
        /// </summary>
        public override void OnClick()
        {
            _Manager.EditView.ShowAxes = !_Manager.EditView.ShowAxes;
            _Manager.EditView.RefreshViewImmediate();
            // The button is resynced from the view after the toggle, so its check mark follows
            // ShowAxes rather than the click.
            SetState();
        }
        /// <summary>
        /// Update button check position if ShowAxes property has been changed
        /// </summary>
        public override void SetState()
        {
            // Only a check button can show the state; a tool built with the parameterless
            // constructor may have another button or none.
            if (_Button is BarCheckItem)
            {
                (_Button as BarCheckItem).Checked = _Manager.EditView.ShowAxes;
            }
        }
    }
}
