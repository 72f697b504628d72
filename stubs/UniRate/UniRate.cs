// Stands in for the UniRate rate-prompt plug-in (UniRate).
// A plain stand-in written from the game's calls: the prompt is only logged.
using UnityEngine;

public class UniRate : MonoBehaviour
{
	static UniRate instance;

	/// <summary>Made on first use on a hidden object, and again after that object is destroyed.</summary>
	public static UniRate Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("UniRate");
				go.hideFlags = HideFlags.HideInHierarchy;
				instance = go.AddComponent<UniRate>();
			}
			return instance;
		}
	}

	/// <summary>How many prompts have been shown.</summary>
	public int PromptCount { get; private set; }

	public void PromptIfNetworkAvailable()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("UniRate: no network, rate prompt skipped");
			return;
		}
		ShowPrompt();
	}

	public void ShowPrompt()
	{
		PromptCount++;
		Debug.Log("UniRate: rate prompt shown (\"Rate Fight The Virus?\")");
	}
}
