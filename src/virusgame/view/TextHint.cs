/*
 * Creates a floating text label from the "TextHint" resource. The label scales up from zero to its
 * prefab scale over a given time and then destroys itself.
 */
using UnityEngine;
using DG.Tweening;

namespace fenlaro.virusgame.view
{
	[RequireComponent(typeof(TextMesh))]
	public class TextHint : MonoBehaviour
	{
		public static TextHint ShowHint(string text, Vector3 position)
		{
			return ShowHint(text, position, 1.2f);
		}
		
		public static TextHint ShowHint(string text, Vector3 position, float time)
		{
			GameObject go = (GameObject) GameObject.Instantiate(Resources.Load<GameObject>("TextHint"), position, Quaternion.identity);
			
			TextHint t = go.GetComponent<TextHint>();
			t.time = time;
			// Awake has already run inside Instantiate, so textMesh is set before SetText uses it.
			// Start runs later, after time has been assigned.
			t.SetText(text);
			
			return t;
		}
		
		private Vector3 scaleTo;
		private TextMesh textMesh;
		private float time = 1.2f;
		
		private void Awake()
		{
			textMesh = GetComponent<TextMesh>();
			
			scaleTo = transform.localScale;
			transform.localScale = Vector3.zero;
		}
		
		private void Start()
		{
			transform.DOScale(scaleTo, time).SetEase(Ease.InExpo).OnComplete(OnComplete);
		}
		
		private void OnComplete()
		{
			Destroy(gameObject);
		}
		
		public void SetText(string text)
		{
			textMesh.text = text;
		}
	}
}
