public static class Settings
{
	// The free build: nothing sets it true.
	public static bool proVersion = false;

	public static int time_attack_timer = 60;
	public static int tournament_timer = 60;

	public static string[] facebookPermissions = new string[] { "user_photos", "publish_actions" };

	public static string duelServer = "http://localhost:8080/";
}
