/// <summary>
/// Names the axes X, Y and Z, with implicit values 0, 1 and 2.
/// </summary>
public enum VecEnum
{
    X,
    Y,
    Z
}
