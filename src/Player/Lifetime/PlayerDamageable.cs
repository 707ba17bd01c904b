/*
 * Ignores all damage while the game mode is Discovery; in other modes, damage goes through the
 * base damageable.
 */
using LevelManagement;

namespace Player.Lifetime
{
    public class PlayerDamageable : BaseDamageable
    {
        public override void Damage(int damage)
        {
            if (GameModeManager.Instance.GameMode != GameMode.Discovery)
            {
                base.Damage(damage);
            }
        }
    }
}
