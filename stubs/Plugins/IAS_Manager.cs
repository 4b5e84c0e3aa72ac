// Stand-in for the ad banner manager: records each banner refresh.
using System.Collections.Generic;

public static class IAS_Manager {

	public static readonly List<string> Refreshes = new List<string>();

	public static void RefreshBanners (int first, int second, bool force, object target) {
		Refreshes.Add(first + "," + second + "," + force + "," + target);
	}
}
