using UnityEngine;

namespace fenlaro.virusgame.view
{
	/// <summary>
	/// Destroys its own game object the given seconds after it starts.
	/// </summary>
	public class DestroyAfter : MonoBehaviour
	{
		public float seconds;

		private void Start()
		{
			Destroy(gameObject, seconds);
		}
	}
}
