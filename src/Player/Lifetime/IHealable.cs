/*
 * Anything that can be healed by an integer amount.
 */
namespace Player.Lifetime
{
    public interface IHealable
    {
        void Heal(int amount);
    }
}
