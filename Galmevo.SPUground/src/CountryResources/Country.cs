using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Galmevo.SPUground.CountryResources
{
    /// <summary>A country the cloud service keeps products for, by its ISO 3166 three-letter code.</summary>
    public class Country
    {
        private static List<Country> _List;

        public string Name { get; private set; }
        public string ThreeLetterCode { get; private set; }

        /// <summary>The countries the system knows, by name.</summary>
        public static List<Country> List => _List ?? (_List = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
            .Select(c => new RegionInfo(c.Name))
            .GroupBy(r => r.ThreeLetterISORegionName)
            .Select(g => new Country { Name = g.First().EnglishName, ThreeLetterCode = g.Key })
            .OrderBy(c => c.Name)
            .ToList());
    }
}
