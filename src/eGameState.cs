/// <summary>
/// Game states numbered from 0 in declaration order, with kError set apart at -1.
/// </summary>
public enum eGameState
{
	kError = -1,
	kLoading,
	kReady,
	kStart,
	kPlay,
	kInputEnd,
	kResultWin,
	kResultLose,
	kResetPlay,
}
