// Stand-in for the Steam client (Steamworks): it starts, and answers that the app is not paid for.
namespace Steamworks
{
	public struct AppId_t
	{
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
	}

	public static class SteamAPI
	{
		public static bool Init() { return true; }
	}

	public static class SteamApps
	{
		public static bool BIsSubscribedApp(AppId_t appID) { return false; }
	}
}
