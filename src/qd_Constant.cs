/// <summary>
/// Holds a single shared string constant named ParentToHitTransform.
/// </summary>
public class qd_Constant
{
    public const string ParentToHitTransform = "qd_ParentToHitTransform";
}
