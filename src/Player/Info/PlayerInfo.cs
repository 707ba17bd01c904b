/*
 * Two infos with the same name and company are equal and hash alike, so they work as set or
 * dictionary keys. Clone copies both string references, which is enough, since strings can't
 * change.
 */
using System;

namespace Player.Info
{
    /// <summary>
    /// The player's name and company, compared by value.
    /// </summary>
    public class PlayerInfo
    {
        public string Name { get; set; } = string.Empty;
        public string Company { get; set; } = string.Empty;

        public PlayerInfo Clone()
        {
            return (PlayerInfo)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            return obj is PlayerInfo other && Name == other.Name && Company == other.Company;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Name, Company);
        }
    }
}
