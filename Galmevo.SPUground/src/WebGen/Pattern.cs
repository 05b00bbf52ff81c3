/*
 * Holds a blast pattern for JSON exchange, with property names fixed by the JsonProperty
 * attributes. The second constructor fills it from an SPUGBlast and an encoder id. WirelessDto
 * serialises it to compute its fingerprint, so any change to these fields changes that
 * fingerprint.
 */
using Newtonsoft.Json;
using Galmevo.SPUground.Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galmevo.SPUground.WebGen
{
    public class Pattern
    {
        [JsonProperty("uuid")]
        public Guid Uuid { get; set; }

        [JsonProperty("created")]
        public DateTime? Created { get; set; }

        [JsonProperty("modified")]
        public DateTime? Modified { get; set; }

        [JsonProperty("info")]
        public Info Info { get; set; }

        [JsonProperty("holeTemplates")]
        public List<HoleTemplate> HoleTemplates { get; set; }

        [JsonProperty("blaster")]
        public Blaster Blaster { get; set; }

        /// <summary>
        /// parameterless ctor for deserialisation
        /// </summary>
        public Pattern()
        {
        }

        public Pattern(SPUGBlast blast, int encoderId)
        {
            Uuid = blast.BlastHeader.Guid;
            // Created is set from local time, and Modified is left null.
            Created = DateTime.Now;
            Info = new Info(blast);
            
            // With no hole type names, HoleTemplates stays null rather than becoming an empty
            // list.
            if (blast.HoleTypeNames.Any())
            {
                HoleTemplates = new List<HoleTemplate>();

                foreach (var holeType in blast.HoleTypeNames)
                {
                    HoleTemplates.Add(new HoleTemplate(holeType));
                }
            }

            Blaster = new Blaster(blast, encoderId);
        }
    }
}
