using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReportingPTTT.Models
{
    /// <summary>
    /// LastUsedModel.json: for each model folder, the current model [0] and the principal one [1].
    /// The file is shared with ReportingDevis, whose keys are kept as read so that saving does not
    /// erase them.
    /// </summary>
    public class LastModelObject
    {
        public string[] synthesePTTStatus { get; set; } = { "Synthèse PTT par statut", "Synthèse PTT par statut" };
        public string[] synthesePTTType { get; set; } = { "Synthèse PTT par prédominance", "Synthèse PTT par prédominance" };
        public string[] synthesePTTBoth { get; set; } = { "Synthèse PTT par statut et prédominance", "Synthèse PTT par statut et prédominance" };
        public string[] synthesePTTList { get; set; } = { "Synthèse PTT globale", "Synthèse PTT globale" };
        public string[] pttList { get; set; } = { "Liste des PTT", "Liste des PTT" };
        public string[] pttDetails { get; set; } = { "Détails des PTT", "Détails des PTT" };
        [JsonExtensionData]
        public IDictionary<string, JToken> otherKeys { get; set; }
    }
}
