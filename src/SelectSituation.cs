/// <summary>
/// Where the speaker stands: alone on one side, beside the others on one side, or not shown.
/// </summary>
public enum SelectSituation
{
    None,
    Single_Left,
    Single_Right,
    Single_Center,
    Multi_Left,
    Multi_Right,
    Multi_Center,
    TextOnly
}
