using UnityEngine;
using UnityEngine.UI;

namespace fenlaro.extensions.facebook.api
{
	/// <summary>
	/// Loads a user's profile picture through the Graph API and shows it on this Image.
	/// </summary>
	[RequireComponent(typeof(Image))]
	public class FacebookUIImage : MonoBehaviour
	{
		public void Load(string id)
		{
			FB.API(id + "/picture", Facebook.HttpMethod.GET, OnPicture);
		}

		void OnPicture(FBResult result)
		{
			if (result.Error != null && result.Error != string.Empty)
			{
				Debug.Log("Picture error: " + result.Error);
				return;
			}
			Texture2D texture = result.Texture;
			GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}
}
