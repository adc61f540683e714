/// <summary>
/// IntInvalid, -1, marks an unset int, such as NetMessage's serial number.
/// </summary>
public class ConstantUtil
{
    public static readonly int IntInvalid = -1;
}
