/*
 * Lists the country and site products saved on this computer and loads the chosen entry into a
 * blast's resources. Country entries come first, each a CachedSite that holds only a country code,
 * and the cached sites follow them. Execute treats any pick that has a country code as a country.
 * A country pick becomes the chosen country and switches the blast to country resources. A site
 * pick is recorded in the blast's cloud settings and then applies exclusions. In both cases the
 * blast is updated afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Calnoza.WinForms;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.CountryResources;
using Galmevo.SPUground.Properties;

namespace Galmevo.SPUground.Cosmos.XApi
{
    /// <summary>
    /// Picks the country or site products saved on this computer, for when the cloud service cannot
    /// be reached, and loads them into the blast's catalogue.
    /// </summary>
    public partial class frmPickCachedCountrySite : XtraForm
    {
        private readonly ListBox lstSites = new ListBox { Name = "lstSites", Dock = DockStyle.Fill };

        public frmPickCachedCountrySite()
        {
            Text = strResources.stSelectCachedCountrySite;
            ClientSize = new Size(420, 260);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            var btnSelect = new SimpleButton { Name = "btnSelect", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // Because of this adding order, the button and the label dock to the bottom and top
            // first, and the list fills the space between them.
            Controls.Add(lstSites);
            Controls.Add(new LabelControl { Name = "lblSite", Text = strResources.stSelectCountry, Dock = DockStyle.Top });
            Controls.Add(btnSelect);
            AcceptButton = btnSelect;
            // Double-clicking an entry closes the dialog with OK, the same as pressing the button.
            lstSites.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            // Countries (no site) first, then the sites
            foreach (string code in CountrySupport.CachedCountryCodes())
                lstSites.Items.Add(new ListItemHelper<CachedSite>(strResources.stCountryProducts + CountrySupport.CountryCodeToName(code), new CachedSite { CountryCode = code }));
            foreach (CachedSite site in CosmosProductMgr.GetSiteList())
                lstSites.Items.Add(new ListItemHelper<CachedSite>(site.ToString(), site));
            // Selecting the first entry lets OK load something even if the user never clicks the
            // list.
            if (lstSites.Items.Count > 0)
                lstSites.SelectedIndex = 0;
        }

        /// <summary>True when saved products were loaded into the blast.</summary>
        public static bool Execute(IWin32Window parent, SPUGBlast blast)
        {
            using (var frm = new frmPickCachedCountrySite())
            {
                // When nothing is saved, the dialog is never shown: the user is told, and the
                // blast is left untouched.
                if (frm.lstSites.Items.Count == 0)
                {
                    XtraMessageBox.Show(parent, strResources.stNoCachedSites, strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
                if (frm.ShowDialog(parent) != DialogResult.OK || frm.lstSites.SelectedItem == null)
                    return false;

                CachedSite picked = ((ListItemHelper<CachedSite>)frm.lstSites.SelectedItem).Payload;
                var problems = new List<string>();
                int numUpdated = 0;
                string environment = null;
                string name;
                if (picked.CountryCode != null)
                {
                    // The picked country becomes the stored choice, so CountrySupport.CountryCode
                    // returns it afterwards.
                    CountrySupport.CountryCode = picked.CountryCode;
                    blast.Resources.UseCountryResources = true;
                    CosmosProductMgr.LoadCountryProductsFromCache(picked.CountryCode, blast.Resources, problems, ref numUpdated, ref environment);
                    name = CountrySupport.CountryCodeToName(picked.CountryCode);
                }
                else
                {
                    CosmosProductMgr.LoadSiteProductsFromCache(blast.Resources, picked.SiteId, problems, ref numUpdated, out name, out environment, out _);
                    // A blast without cloud settings gets new ones before the site's ID, name and
                    // environment are recorded.
                    if (blast.BlastHeader.CosmosSettings == null)
                        blast.BlastHeader.CosmosSettings = new BlastCosmosSettings();
                    blast.BlastHeader.CosmosSettings.SiteID = picked.SiteId;
                    blast.BlastHeader.CosmosSettings.SiteName = name;
                    blast.BlastHeader.CosmosSettings.Environment = environment;
                    blast.Resources.ApplyExclusions();
                }

                if (problems.Count > 0)
                    frmListMappingProblems.Execute(parent, problems);
                // The format receives the number of updated products, the number of problems and
                // the country or site name. The problem version of the message is used whenever
                // any mapping failed.
                XtraMessageBox.Show(parent, string.Format(problems.Count > 0 ? strResources.stCosmosProductImported3 : strResources.stCosmosProductImported4, numUpdated, problems.Count, name),
                                    strResources.stCosmosProducts, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                blast.UpdateAfterLoadingResources();
                return true;
            }
        }
    }
}
