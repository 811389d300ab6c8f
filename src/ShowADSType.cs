/// <summary>
/// When an item button offers its rewarded video: always at once, or after a confirmation dialog
/// for the first few times.
/// </summary>
public enum ShowADSType
{
    always,
    severalTimes
}
