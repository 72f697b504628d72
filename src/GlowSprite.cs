/*
 * Pulses the attached sprite endlessly once a sprite is given, tweening its scale up to 1.15 and
 * back to 1, each half taking one second.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class GlowSprite : MonoBehaviour {

    SpriteRenderer sr;

    public static Sprite sprite;

    float size = 1.15f;
    float duration = 1;

    // Use this for initialization
    void Awake () {

        sr = GetComponent<SpriteRenderer>();
    }

    public void SetSprite(Sprite sprite)
    {
        // Centres the object on its parent before the pulse starts.
        transform.localPosition = Vector3.zero;

        sr.sprite = sprite;

        Sequence sequence = DOTween.Sequence();

        sequence.Append(transform.DOScale(Vector3.one * size, duration));
        transform.localScale = Vector3.one*size;
        sequence.Append(transform.DOScale(Vector3.one, duration));
        transform.localScale = Vector3.one;
        // A loop count of -1 repeats the grow-and-shrink cycle without end.
        sequence.SetLoops(-1);
        sequence.Play();
    }
}
