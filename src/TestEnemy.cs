/// <summary>
/// Adds no members, so it behaves exactly like its CombatEnemy base class.
/// </summary>
public class TestEnemy : CombatEnemy
{
    
}
