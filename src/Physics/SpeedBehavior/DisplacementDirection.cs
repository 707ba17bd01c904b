/*
 * The side a body moves to, left or right.
 */
namespace Physics.SpeedBehavior
{
    public enum DisplacementDirection
    {
        Left,
        Right
    }
}
