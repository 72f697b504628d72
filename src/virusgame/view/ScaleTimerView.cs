/*
 * Shows a countdown by scaling target along one chosen axis in proportion to the time remaining,
 * and by shifting the image colour from startColour toward endColour as time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlaro.virusgame.view
{
	public class ScaleTimerView : TimerView
	{
		public Transform target;
		public Axis axis;

		
		private Vector3 originalScale;
		private Image image;
		
		[SerializeField]
		private Color startColour = Color.green;
		[SerializeField]
		private Color endColour = Color.red;
		public enum Axis{X, Y, Z}
		
		protected override void Start ()
		{
			originalScale = transform.localScale;

			image = GetComponent<Image>();

			base.Start ();
		}
		
		protected override void UpdateGraphic ()
		{
			Vector3 scale = target.localScale;
			
			switch(axis)
			{
				case Axis.X:
					// With percent 0.25 and an original x scale of 2, the target's x scale becomes
					// 0.5; the other axes keep the target's current values.
					scale.x = percent * originalScale.x;
					break;
				
				case Axis.Y:
					scale.y = percent * originalScale.y;
					break;
				
				case Axis.Z:
					scale.z = percent * originalScale.z;
					break;
			}
			
			target.localScale = scale;

			// Only three components are passed, so alpha is always 1.
			image.color = new Color(getPercentValue(startColour.r, endColour.r), getPercentValue(startColour.g, endColour.g), getPercentValue(startColour.b, endColour.b));
		}

		private float getPercentValue( float start, float end)
		{
			// Gives start at percent 1 and end at percent 0: halfway, with start 0 and end 1, the
			// result is 0.5.
			return end + (start - end) * percent;
		}
	}
}
