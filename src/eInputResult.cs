/// <summary>
/// Grade of a gear tap, worst to best; analytics reports the value + 1.
/// </summary>
public enum eInputResult
{
	kError = -1,
	kOk,
	kGood,
	kPerfect,
	kCrazy,
}
