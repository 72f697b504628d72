// Stands in for the Chartboost ad SDK (ChartboostSDK).
// A plain stand-in written from the game's calls: caches arrive a frame later, an ad stays up 1s of unscaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBImpressionError { Internal, NoAdFound, ImpressionAlreadyVisible }

	/// <summary>A named ad placement; equal when the names are equal.</summary>
	public sealed class CBLocation
	{
		public static readonly CBLocation HomeScreen = new CBLocation("HomeScreen");
		public static readonly CBLocation GameOver = new CBLocation("GameOver");

		readonly string name;

		public CBLocation(string name) { this.name = name ?? string.Empty; }

		public override string ToString() { return name; }

		public override bool Equals(object obj)
		{
			CBLocation other = obj as CBLocation;
			return !ReferenceEquals(other, null) && other.name == name;
		}

		public override int GetHashCode() { return name.GetHashCode(); }
	}

	/// <summary>The SDK's component; the live one delivers caches and closes shown ads.</summary>
	public class Chartboost : MonoBehaviour
	{
		public const float AdSeconds = 1f;

		public static event Action<CBLocation> didCacheInterstitial;
		/// <summary>
		/// Never raised in this stub, while the SDK raises it when the player taps an ad.
		/// </summary>
		public static event Action<CBLocation> didClickInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		static Chartboost current;
		static bool hadCurrent;
		static readonly List<CBLocation> pending = new List<CBLocation>();
		static readonly List<CBLocation> cached = new List<CBLocation>();
		static CBLocation showing;
		static float showLeft;

		/// <summary>
		/// Caching always succeeds here, so didFailToLoadInterstitial comes only from
		/// showInterstitial, while the SDK can also report a cache that failed.
		/// </summary>
		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: caching interstitial at " + location);
			if (!pending.Contains(location)) pending.Add(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (!ReferenceEquals(showing, null))
			{
				Debug.Log("Chartboost: cannot show at " + location + ", an ad is already up");
				Fail(location, CBImpressionError.ImpressionAlreadyVisible);
				return;
			}
			if (!cached.Remove(location))
			{
				Debug.Log("Chartboost: no ad cached at " + location);
				Fail(location, CBImpressionError.NoAdFound);
				return;
			}
			showing = location;
			showLeft = AdSeconds;
			Debug.Log("Chartboost: displaying interstitial at " + location);
			if (didDisplayInterstitial != null) didDisplayInterstitial(location);
		}

		static void Fail(CBLocation location, CBImpressionError error)
		{
			if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, error);
		}

		void Awake()
		{
			// A fresh component after the old one was destroyed starts a fresh session.
			if (current == null && hadCurrent)
			{
				pending.Clear();
				cached.Clear();
				showing = null;
			}
			if (current == null) current = this;
			hadCurrent = true;
		}

		void Update()
		{
			if (current == null) current = this;
			if (current != this) return;
			if (pending.Count > 0)
			{
				CBLocation[] ready = pending.ToArray();
				pending.Clear();
				foreach (CBLocation location in ready)
				{
					if (!cached.Contains(location)) cached.Add(location);
					Debug.Log("Chartboost: interstitial cached at " + location);
					if (didCacheInterstitial != null) didCacheInterstitial(location);
				}
			}
			if (!ReferenceEquals(showing, null))
			{
				showLeft -= Time.unscaledDeltaTime;
				if (showLeft <= 0f)
				{
					CBLocation location = showing;
					showing = null;
					Debug.Log("Chartboost: interstitial closed at " + location);
					if (didCloseInterstitial != null) didCloseInterstitial(location);
					Debug.Log("Chartboost: interstitial dismissed at " + location);
					if (didDismissInterstitial != null) didDismissInterstitial(location);
				}
			}
		}
	}
}
