using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ReportingDevis.Models
{
  /// <summary>
  /// LastUsedModel.json: for each model folder, the current model [0] and the principal one [1].
  /// The file is shared with ReportingPTTT, whose keys are kept as read so that saving does not
  /// erase them.
  /// </summary>
  public class LastModelObject
  {
    public string[] syntheseDevisStatus { get; set; } = { "Synthèse par statut", "Synthèse par statut" };
    public string[] syntheseDevisType { get; set; } = { "Synthèse par prédominance", "Synthèse par prédominance" };
    public string[] syntheseEFStatus { get; set; } = { "Synthèse par statut d'entente", "Synthèse par statut d'entente" };
    public string[] syntheseDevisBoth { get; set; } = { "Synthèse par statut et prédominance", "Synthèse par statut et prédominance" };
    public string[] syntheseDevisList { get; set; } = { "Synthèse globale", "Synthèse globale" };
    public string[] devisList { get; set; } = { "Liste des devis", "Liste des devis" };
    public string[] devisDetails { get; set; } = { "Détails des devis", "Détails des devis" };
    public string[] devisFinance { get; set; } = { "Ententes financières", "Ententes financières" };
    [JsonExtensionData]
    public IDictionary<string, JToken> otherKeys { get; set; }
  }
}
