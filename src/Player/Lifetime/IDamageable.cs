/*
 * Anything that takes damage given as an integer amount.
 */
namespace Player.Lifetime
{
    public interface IDamageable
    {
        void Damage(int damage);
    }
}
