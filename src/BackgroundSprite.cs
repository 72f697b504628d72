/*
 * Drifts a sprite upward across the main camera's view and recycles it below the bottom edge, with
 * a new random speed, scale and tilt, once it passes the top. Start caches the camera half-extents
 * before ResetPosition uses them, then scatters the first placement anywhere on screen.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BackgroundSprite : MonoBehaviour
{

	private float hCameraWidth;
	private float hCameraHeight;
	private float hSpriteSize;
	private float speed = 5;

	// Use this for initialization
	void Start()
	{
		hCameraHeight = Camera.main.orthographicSize;
		hCameraWidth = hCameraHeight * Camera.main.aspect;
		ResetPosition();
		transform.position = new Vector3(Random.Range(-hCameraWidth, hCameraWidth), Random.Range(-hCameraHeight, hCameraHeight), 0);
	}

	public void SetSprite(Sprite sprite)
	{
		GetComponent<SpriteRenderer>().sprite = sprite;
		GetComponent<SpriteRenderer>().sortingOrder = -1;
	}
	// Update is called once per frame
	void Update()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);

		// The half-width margin keeps the sprite until it has fully left the view.
		if (transform.position.y > hCameraHeight + hSpriteSize)
		{
			ResetPosition();
		}
	}

	private void ResetPosition()
	{
		speed = Random.Range(1f, 3f);
		// Scale follows speed, so faster sprites look larger; a speed of 2 gives a scale of 1.
		transform.localScale = Vector3.one * speed * 0.5f;
		hSpriteSize = renderer.bounds.size.x * 0.5f;
		transform.position = new Vector3(Random.Range(-hCameraWidth, hCameraWidth), -hCameraHeight - hSpriteSize, transform.position.z);
		transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
	}
}
