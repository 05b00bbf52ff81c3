/*
 * Offers one settings page, named by OPTION_PAGE_OLR, to the module settings framework.
 */
using Galmevo.CommonDesign.Forms;

namespace Galmevo.CommonDesign
{
  public class HoleLoadingSettings : Calnoza.WinForms.IModuleAppSettings
  {
    public static string OPTION_PAGE_OLR = "OldHoleLoadingRules";

    public Calnoza.WinForms.IModuleAppSettingsPage CreateSettingsPage(string name)
    {
      // Whatever name is requested, a new loading-rules preferences control is returned.
      return new ucLoadingRulesPrefs();
    }

    public Calnoza.WinForms.ModuleAppSettingsItem[] GetSettingPageNames()
    {
      Calnoza.WinForms.ModuleAppSettingsItem[] items = new Calnoza.WinForms.ModuleAppSettingsItem[1];
      items[0].PageName = OPTION_PAGE_OLR;
      items[0].DataContainer = null;
      return items;
    }

  }
}
