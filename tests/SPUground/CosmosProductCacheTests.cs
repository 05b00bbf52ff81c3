/*
 * Tests how the blast gets its products from the cloud service. One test writes a country product
 * file into the local cache and walks the cached-country picker: it chooses the Australia entry,
 * reads the mapping problems and the import summary, then checks the blast's resources and country
 * code. The other two open the online site picker and the resource download, which find the server
 * unreachable and show that in a message box. Dispose deregisters the blast's settings modules,
 * deletes the cache file and restores the country code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cosmos.Authentication;
using Cosmos.Products.Contracts;
using Cosmos.Products.Contracts.Get;
using Galmevo.RMLibrary;
using Galmevo.SPUground.Classes;
using Galmevo.SPUground.Cosmos.XApi;
using Galmevo.SPUground.CountryResources;
using Galmevo.SPUground.Properties;
using Newtonsoft.Json;
using Tests.WinForms;
using Xunit;

namespace Tests.SPUground
{
    /// <summary>
    /// The project's products from the cloud service: picked online (the service cannot be reached
    /// here) or from the country products saved on this computer, and mapped onto its resources.
    /// </summary>
    [Collection("BaseBlastContext")]
    public class CosmosProductCacheTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own blast; Dispose deregisters its four settings modules from
        /// AppSettingsMgr.
        /// </summary>
        private readonly SPUGBlast _Blast = new SPUGBlast();
        /// <summary>
        /// The cache file for country AUS, which only the first test writes and Dispose deletes.
        /// </summary>
        private readonly string _CountryFile = Path.Combine(CosmosProductMgr.GetProductCacheFolderName(), "Countries", "AUS." + CosmosProductMgr.PRODUCT_FILE_EXT);
        /// <summary>
        /// Saved because picking cached country products sets CountryCode to AUS.
        /// </summary>
        private readonly string _Country = CountrySupport.CountryCode;

        public void Dispose()
        {
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(_Blast.SPDefaultValues);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(_Blast.SPDesignData);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(_Blast.OldLoadingRules);
            Calnoza.WinForms.AppSettingsMgr.DeRegisterModule(_Blast.UserSettings);
            File.Delete(_CountryFile);
            CountrySupport.CountryCode = _Country;
        }

        /// <summary>Answers the next message box with OK, handing on its text.</summary>
        private static void AnswerMessage(Action<string> read) => WinFormsTestUtil.Answer<Form>(box =>
        {
            // Reads the box's private msgbox_text field, falling back to the form's caption when
            // that field is absent; the filter below lets only forms whose type is named
            // MessageBoxForm be answered.
            read((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) ?? box.Text);
            box.Close();
        }, f => f.GetType().Name == "MessageBoxForm");

        [Fact]
        public void CachedCountryProductsAreMappedOntoTheProjectAndAProductWithNoNameIsReported()
        {
            var emulsion = new Bulk { Id = Guid.NewGuid(), Name = "Emulsion 70", Abbreviation = "E70", Density = 1.15m };
            // A product with no name, which mapping skips and reports as a problem.
            var nameless = new Bulk { Id = Guid.NewGuid(), Density = 0.8m };
            var products = new SiteProductsArray { Products = { emulsion, nameless } };
            Directory.CreateDirectory(Path.GetDirectoryName(_CountryFile));
            // Written with the manager's own write settings, so the picker reads it the same way
            // it reads its own cache.
            File.WriteAllText(_CountryFile, JsonConvert.SerializeObject(new ProductsCacheData(Guid.Empty, "Australia", "Production", products, "AUS"), CosmosProductMgr.getJsonSerializerSettingsWrite()));

            bool loaded = false;
            string[] offered = null, problems = null;
            string summary = null;
            WinFormsTestUtil.RunSta(() =>
            {
                WinFormsTestUtil.Answer<frmPickCachedCountrySite>(picker =>
                {
                    var list = picker.Controls.OfType<ListBox>().Single();
                    offered = list.Items.Cast<object>().Select(x => x.ToString()).ToArray();
                    // Picked by suffix because each entry carries the stCountryProducts prefix
                    // before the country name.
                    list.SelectedIndex = Array.FindIndex(offered, x => x.EndsWith("Australia"));
                    // Registered inside the picker's handler, before the accept click, since the
                    // problems list opens only after the pick is accepted; the summary box is set
                    // up before that list closes for the same reason.
                    WinFormsTestUtil.Answer<frmListMappingProblems>(shown =>
                    {
                        problems = shown.Controls.OfType<ListBox>().Single().Items.Cast<string>().ToArray();
                        AnswerMessage(text => summary = text);
                        shown.Close();
                    });
                    ((Button)picker.AcceptButton).PerformClick();
                });
                loaded = frmPickCachedCountrySite.Execute(null, _Blast);
            });

            Assert.True(loaded);
            Assert.Contains(strResources.stCountryProducts + "Australia", offered);
            Assert.Equal("AUS", CountrySupport.CountryCode);
            Assert.True(_Blast.Resources.UseCountryResources);
            var mapped = (ExplResource)_Blast.Resources.GetSiteResource(emulsion.Id.ToString());
            Assert.Equal(("Emulsion 70", "Australia"), (mapped.Name, mapped.SiteName));
            // The nameless product is left out of the catalogue and shows up only in the problems
            // list.
            Assert.False(_Blast.Resources.ContainsSiteProductGRID(nameless.Id.ToString()));
            Assert.Equal(new[] { "Product " + nameless.Id + " has no name" }, problems);
            // The summary is stCosmosProductImported3 formatted with 1, 1 and the country name.
            Assert.Equal(string.Format(strResources.stCosmosProductImported3, 1, 1, "Australia"), summary);
        }

        [Fact]
        public void TheOnlineSitePickerReportsTheServerUnreachable()
        {
            bool picked = true;
            string shown = null;
            WinFormsTestUtil.RunSta(() =>
            {
                AnswerMessage(text => shown = text);
                picked = frmPickCountrySite.Execute(null, _Blast);
            });

            Assert.Equal(CosmosAuthenticator.NotReachable, shown);
            Assert.False(picked);
        }

        [Fact]
        public void TheAvailableResourcesDownloadReportsTheServerUnreachable()
        {
            Tuple<bool, List<string>> downloaded = null;
            string shown = null;
            WinFormsTestUtil.RunSta(() =>
            {
                AnswerMessage(text => shown = text);
                downloaded = frmGetAvailableResourcesFromCosmos.ExecuteAsync(null, _Blast, frmGetAvailableResourcesFromCosmos.DownloadOptions.Both).Result;
            });

            Assert.Equal(CosmosAuthenticator.NotReachable, shown);
            // The download reports failure and hands back no list.
            Assert.Equal((false, null), (downloaded.Item1, downloaded.Item2));
        }
    }
}
