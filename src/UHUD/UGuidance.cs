/*
 * Eight directions, four straight then four diagonal, valued zero to seven by order.
 */
namespace UHUD
{
    public enum UGuidance
    {
        Up,
        Down,
        Left,
        Right,
        LeftUp,
        RightUp,
        LeftDown,
        RightDown
    }
}
