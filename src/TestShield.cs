/// <summary>
/// Card with no effect when played.
/// </summary>
public class TestShield : Card
{
    protected override void CardAction()
    {
    }
}
