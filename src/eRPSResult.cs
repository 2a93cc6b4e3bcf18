/// <summary>
/// No member is -1; Util uses -1 for "no result".
/// </summary>
public enum eRPSResult
{
	kWin,
	kLose,
	kDraw,
}
