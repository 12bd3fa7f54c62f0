/*
 * Static names for the menu and play scenes, plus a BOUGHT string.
 */
using UnityEngine;

public class Constants
{
    public static string menuSceneName = "StartScene";
    public static string playSceneName = "PlayScene";
    public static string BOUGHT = "BOUGHT";
}
