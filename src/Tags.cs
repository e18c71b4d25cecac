/*
 * Holds tag strings compared against GameObject tags, such as the divider check in Tools.
 */
using UnityEngine;

public static class Tags
{
	public static string player = "Player";
	public static string devider = "Devider";
	public static string tools = "Tools";
}
