// Stand-ins for the ad SDKs (Unity Ads and i-mobile): never ready, show nothing.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string game_id) {}
		public static bool IsReady() { return false; }
		public static void Show() {}
	}
}

public static class IMobileSdkAdsUnityPlugin
{
	public static void registerFullScreen(string publisher_id, string media_id, string spot_id) {}
	public static void addObserver(string game_object_name) {}
	public static void start(string spot_id) {}
	public static void show(string spot_id) {}
}
