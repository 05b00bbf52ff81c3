/*
 * Provides a named view manipulation tool for cycling cardinal views; all rotation behaviour is
 * inherited from EVRotateViewsTool.
 */
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.WinForms;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
    /// <summary>
    /// Both constructors only set the tool type, name and hint, so they differ only in whether the
    /// button is passed to the base class.
    /// </summary>
    public class RotateCardinalViewsTool : EVRotateViewsTool
    {
        public RotateCardinalViewsTool()
            : base()
        {
            _ToolType = ToolMode.ViewManipulationTool;
            _ToolName = strResources.stCycleCardinalViewsTool;
            _ToolHint = strResources.stCycleCardinalViewsToolHint;
        }

        public RotateCardinalViewsTool(BarButtonItem button)
            : base(button)
        {
            _ToolType = ToolMode.ViewManipulationTool;
            _ToolName = strResources.stCycleCardinalViewsTool;
            _ToolHint = strResources.stCycleCardinalViewsToolHint;
        }
    }
}
