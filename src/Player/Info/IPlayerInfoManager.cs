/*
 * Holds the current player's name and company, set whole or one field at a time, with an event for
 * updates.
 */
using System;
using Unity.VisualScripting;

namespace Player.Info
{
    public interface IPlayerInfoManager
    {
        PlayerInfo CurrentPlayer { get; }
        event EventHandler<EmptyEventArgs> OnInfoUpdated;
        void UpdatePlayerContext(PlayerInfo newPlayer);
        void SetName(string name);
        void SetCompany(string company);
    }
}
