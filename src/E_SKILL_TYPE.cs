/// <summary>The skills a simulated player's crazy mode can fire, in the order the server numbers them.</summary>
public enum E_SKILL_TYPE
{
    E_SKILL_TYPE_NONE,
    E_SKILL_TYPE_ENERGY_LASER,
    E_SKILL_TYPE_MULTIPLE_TARGETS_LASER
}
