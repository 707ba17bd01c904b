using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Ranking;
using UnityEngine.Networking;

namespace Assets.Scripts.DataAccessLayer.WebAPI
{
    public static class RankingUtils
    {
        /// <summary>
        /// Obtiene la información del ranking
        /// </summary>
        /// <typeparam name="T">Objeto que cumple con la interfaz de IRankeable</typeparam>
        /// <param name="uri">Ruta del endpoint</param>
        /// <param name="callback">Lista de objetos en el ranking</param>
        /// <param name="player">Búsqueda por nombre del jugador</param>
        /// <param name="skip">Número de elementos por omitir (útil para paginación)</param>
        /// <param name="limit">Número máximo de objetivos a retornar (útil para paginación)</param>
        /// <returns>Corrutina</returns>
        public static IEnumerator GetRankingData<T>(Uri uri, Action<IEnumerable<T>> callback, string player = "",
            int skip = 0, int limit = 10) where T : IRankeable
        {
            UriBuilder builder = new UriBuilder(uri);
            // Builds "?player=x&skip=s&limit=l", or "?skip=s&limit=l" without a player.
            // UriBuilder's setter drops a leading "?", and the getter returns one, so each +=
            // keeps a single "?".
            builder.Query += player != "" ? $"?player={Uri.EscapeDataString(player)}&" : "?";
            builder.Query += $"skip={skip}";
            builder.Query += $"&limit={limit}";

            using UnityWebRequest request = UnityWebRequest.Get(builder.Uri);
            yield return request.SendWebRequest();

            if (request.result != UnityWebRequest.Result.Success)
            {
                // On a network or HTTP error the callback gets null, not an empty list.
                callback?.Invoke(null);
                yield break;
            }

            List<T> results = JsonConvert.DeserializeObject<List<T>>(request.downloadHandler.text);

            // Se le asigna a cada ranquedeado una posición
            foreach (T rank in results)
            {
                // Ranks are 1-based and continue across pages: skip 10 gives ranks 11 to 20.
                rank.Rank = ++skip;
            }

            callback?.Invoke(results);
        }
    }
}
