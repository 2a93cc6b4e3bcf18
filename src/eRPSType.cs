/// <summary>
/// kScissors is 0, kRock 1 and kPaper 2; kError follows at 3 rather than -1.
/// </summary>
public enum eRPSType
{
	kScissors,
	kRock,
	kPaper,
	kError,
}
