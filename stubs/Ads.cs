// Stand-ins for the ad and tracking SDKs (ADGUnitySDK, ZucksMeasurePlugin, AdtechStudioPlugin): no ad service is reached; the settings are kept and what would be shown or hidden is printed.
using System;

public static class ADGUnitySDK
{
	public static string IOSLocationID;
	public static string AndroidLocationID;
	public static string AdType;
	public static bool IsIOSEasyPosition;
	public static string Vertical;
	public static string IOSInterLocationID;
	public static string AndroidInterLocationID;
	public static int BackgroundType;
	public static int CloseButtonType;

	public static void initADG ()
	{
	}

	public static void initInterADG ()
	{
	}

	public static void showADG ()
	{
		Console.WriteLine ("[ad] banner shown");
	}

	public static void hideADG ()
	{
		Console.WriteLine ("[ad] banner hidden");
	}

	public static void showInterADG ()
	{
		Console.WriteLine ("[ad] interstitial shown");
	}
}

public static class ZucksMeasurePlugin
{
	public static void setConversionWithcode (string programId, string securityKey)
	{
	}
}

public static class AdtechStudioPlugin
{
	public static void initialize ()
	{
	}

	public static void setObject (string key, string value)
	{
	}

	public static void launchIfNeeded ()
	{
	}
}
