/// <summary>
/// Holds one static string for the whole program, null until some code assigns it.
/// </summary>
public static class LoadingStr
{
    public static string LoadingName = null;

}
