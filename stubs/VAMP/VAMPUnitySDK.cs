// Stand-in for the VAMP Unity SDK (rewarded video ads): load() makes a video ready and show() plays it to the end, each reported through SendMessage to the object given to initVAMP.
using UnityEngine;

public static class VAMPUnitySDK
{
	const string AdNetwork = "VAMPStandIn";

	static GameObject target;
	static string placementId = "";
	static bool ready;

	public static void initVAMP(GameObject obj, string placementID)
	{
		target = obj;
		placementId = placementID;
		ready = false;
	}

	static void Send(string method, string payload)
	{
		if (target != null) target.SendMessage(method, payload);
	}

	public static void load()
	{
		Send("VAMPLoadStart", placementId + "," + AdNetwork);
		ready = true;
		Send("VAMPDidReceive", placementId + "," + AdNetwork);
		Send("VAMPLoadResult", placementId + ",True," + AdNetwork + ",success");
	}

	public static bool isReady() { return ready; }

	public static bool show()
	{
		if (!ready) return false;
		ready = false;
		Send("VAMPDidComplete", placementId + "," + AdNetwork);
		Send("VAMPDidClose", placementId + "," + AdNetwork);
		return true;
	}

	public static void clearLoaded() { ready = false; }
}
