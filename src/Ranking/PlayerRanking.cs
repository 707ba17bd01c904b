/*
 * Holds one player ranking row, with the JSON fields rank, player, company and score mapped to
 * these properties by Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Scoring;

namespace Ranking{
    public class PlayerRanking : IRankeable{
        [JsonProperty("rank")] public int Rank { get; set; }
        [JsonProperty("player")] public string Player { get; set; }
        [JsonProperty("company")] public string Company { get; set; }
        [JsonProperty("score")] public int Score { get; set; }
    }
}
