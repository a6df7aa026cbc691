/// <summary>
/// Two values telling the player apart from the enemy.
/// </summary>
public enum PlayerOrEnemy
{
    Player,
    Enemy,
}
