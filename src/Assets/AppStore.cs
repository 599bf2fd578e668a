// The store a build is made for: Generic is the game's own site; 1 to 5 are the in-app-billing stores.
public enum AppStore
{
	/// <summary>
	/// The numbers are fixed values, so existing entries must not be renumbered.
	/// </summary>
	Generic = 0,
	Unlocked = 6,
	Steam = 7,
	TresDm = 8
}
