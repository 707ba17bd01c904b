/*
 * Holds one company ranking row, with the JSON fields rank, company and score mapped by
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Scoring;

namespace Ranking{
    public class CompanyRanking : IRankeable{
        [JsonProperty("rank")] public int Rank { get; set; }
        [JsonProperty("company")] public string Company { get; set; }
        [JsonProperty("score")] public int Score { get; set; }
    }
}
