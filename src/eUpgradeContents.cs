/// <summary>
/// The four upgrade tabs, 0 to 3, in the order of UpgradeContentsUI.tab_groups_.
/// </summary>
public enum eUpgradeContents
{
	kError = -1,
	kSpeed,
	kBoost,
	kBounce,
	kOfflineGold,
}
