// Stand-in for the game's ranking web API: scores kept in memory, rankings computed from them.
// Endpoints, under /api/ (JSON keys as the game's PlayerRanking and CompanyRanking read them):
//   GET  status                                    reachability: 200 {"status":"ok"}
//   GET  ranking/players?player=&skip=&limit=      each player's best, highest first:
//                                                  [{"player","company","score"}]; player = exact name
//   GET  ranking/companies?skip=&limit=            each company's best, highest first: [{"company","score"}]
//   POST scores  {"player","company","score"}      stores a score: 200; 400 without a player name
// skip defaults to 0, limit to 10; other paths answer 404.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    internal sealed class RankingApi
    {
        private sealed record Score(string Player, string Company, int Value);

        private readonly List<Score> scores = new();

        public void Handle(HttpListenerContext ctx, string path)
        {
            var query = ctx.Request.QueryString;
            int skip = int.TryParse(query["skip"], out var s) ? s : 0;
            int limit = int.TryParse(query["limit"], out var l) ? l : 10;
            string player = query["player"];
            int status = 200;
            object body;
            lock (scores)
            {
                switch (ctx.Request.HttpMethod + " " + path.Trim('/'))
                {
                    case "GET status":
                        body = new { status = "ok" };
                        break;
                    case "GET ranking/players":
                        body = Best(scores.Where(x => string.IsNullOrEmpty(player) || x.Player == player), x => x.Player)
                            .Skip(skip).Take(limit)
                            .Select(x => new { player = x.Player, company = x.Company, score = x.Value }).ToList();
                        break;
                    case "GET ranking/companies":
                        body = Best(scores.Where(x => x.Company != ""), x => x.Company)
                            .Skip(skip).Take(limit)
                            .Select(x => new { company = x.Company, score = x.Value }).ToList();
                        break;
                    case "POST scores":
                        body = Post(ctx.Request, ref status);
                        break;
                    default:
                        status = 404;
                        body = new { error = "not found" };
                        break;
                }
            }

            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes);
        }

        // The best score of each group, highest first (ties keep upload order).
        private IEnumerable<Score> Best(IEnumerable<Score> rows, System.Func<Score, string> key) =>
            rows.GroupBy(key).Select(g => g.MaxBy(x => x.Value)).OrderByDescending(x => x.Value);

        private object Post(HttpListenerRequest request, ref int status)
        {
            using var reader = new StreamReader(request.InputStream, Encoding.UTF8);
            using var json = JsonDocument.Parse(reader.ReadToEnd());
            var root = json.RootElement;
            string name = root.TryGetProperty("player", out var p) ? p.GetString()?.Trim() : null;
            if (string.IsNullOrEmpty(name))
            {
                status = 400;
                return new { error = "player name required" };
            }

            string company = root.TryGetProperty("company", out var c) ? c.GetString()?.Trim() ?? "" : "";
            scores.Add(new Score(name, company, root.GetProperty("score").GetInt32()));
            return new { status = "ok" };
        }
    }
}
