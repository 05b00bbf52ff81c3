/*
 * Runs a multi-select tool limited to SPUGHole entities alongside a frmLoadingTool form. OnClick
 * creates the form for the owning blast and shows it owned by the main form. Each single selection
 * of a hole is forwarded to the form's SelectHole. Closing closes the form and clears the field
 * before the base closing runs.
 */
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Entities;
using Galmevo.SPUground.Forms;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Tools
{
  public class SPUGLoadingTool : EVBaseSelectTool
  {
    private frmLoadingTool _WorkBox;

    private SPUGBlast Blast
      {
        get
          {
          return Manager.EntityOwner as SPUGBlast;
          }
      }

    public SPUGLoadingTool()
      {
      Initialise();
      }

    public SPUGLoadingTool(BarButtonItem button) : base(button)
      {
      Initialise();
      }

    private void Initialise()
      {
      _ToolName = strResources.stLoadingTool;
      _ToolHint = strResources.stLoadingToolHint;
      AllowMultipleSelect = true;
      TypeFilter = typeof(SPUGHole);
      }

    public override void OnClick()
    {
      _WorkBox = new frmLoadingTool(Blast, this);
            _WorkBox.Show(AppUtils.MainForm);
    }

    public override void Closing()
    {
      // The null check lets Closing run more than once, or before OnClick, without touching a
      // form.
      if (_WorkBox != null)
      {
        _WorkBox.Close();
        _WorkBox = null;
      }
      base.Closing();
    }

      public override void OnSingleObjectSelect(BaseEntity entity)
      {
          base.OnSingleObjectSelect(entity);
          SPUGHole hole = entity as SPUGHole;
          if (hole != null)
          {
            _WorkBox.SelectHole(hole);
          }
        }
      }
  }
