/// <summary>
/// The side a role fights on: the player's heroes, or the enemies (monsters and opposing heroes).
/// </summary>
public enum RoleTypeEnum
{
    Hero,
    Monster
}
