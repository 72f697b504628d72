/*
 * Adds a child object named Glow under an antibody cell, and gives it a GlowSprite that shows the
 * same sprite as the cell.
 */
using UnityEngine;
using DG.Tweening;

namespace fenlaro.virusgame.view {
    public class Antibody : Cell {

        private Color startColour;
        private Color endColour;
        private SpriteRenderer sr;

        public Antibody() { }

        private void Awake() {
            // Awake runs before Start, so sr is set by the time Start reads sr.sprite.
            sr = GetComponent<SpriteRenderer>();
        }

        private void Start() {
            GameObject glow = new GameObject("Glow");
            glow.transform.parent = transform;
            glow.AddComponent<GlowSprite>().SetSprite(sr.sprite);
        }
    }
}
