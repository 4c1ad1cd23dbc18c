/// <summary>
/// Names three kinds of props, with implicit values 0, 1 and 2.
/// </summary>
public enum PropEnum
{
    HPPotion,
    MPPotion,
    Ticket
}
