/*
 * Represents the back wall of one room. It chooses one of several prebuilt meshes according to
 * which of its three window slots are open. It also copies its sprite, and a slightly darker
 * version of its color, onto the two neighbouring side-wall renderers. UpdateMesh switches the
 * active mesh and carries the sprite and color over to it. RechangeColor must run whenever
 * LeftWall or RightWall is reassigned, because it looks up the side renderers again from those
 * objects.
 */
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Rooms {
    public class BackWall : RoomElement {
        public GameObject LeftWall;
        public GameObject RightWall;
        public SpriteMeshRenderer spriteMeshRenderer;
        private SpriteRenderer leftWallSpriteRenderer;
        private SpriteRenderer rightWallSpriteRenderer;
        /// <summary>
        /// These are counts of windows in each slot, kept up to date by WindowSlot. Only zero
        /// versus positive affects which mesh is chosen.
        /// </summary>
        public int LeftWindowOpenNumbers;
        public int CenterWindowOpenNumbers;
        public int RightWindowOpenNumbers;

        public override Color Color {
            get { return spriteMeshRenderer.Color; }
            set {
                spriteMeshRenderer.Color = value;
                float h, s, v;
                Color.RGBToHSV(value, out h, out s, out v);
                // The side walls are 0.05 darker in HSV value, clamped at 0. For example, v 0.8
                // becomes 0.75 and v 0.03 becomes 0.
                v -= 0.05f;
                if(v < 0f) v = 0f;
                Color wallColor = Color.HSVToRGB(h, s, v);
                leftWallSpriteRenderer.color = wallColor;
                rightWallSpriteRenderer.color = wallColor;
            }
        }

        public override Sprite Sprite {
            get { return spriteMeshRenderer.Sprite; }
            set {
                spriteMeshRenderer.Sprite = value;
                RechangeSprite();
            }
        }

        public void Awake() {
            UpdateMesh();
        }

        public void UpdateMesh() {
            // The mesh name has one digit per slot, left to right. With the left and right slots
            // open and the center closed, it gives "101".
            string meshName = (LeftWindowOpenNumbers > 0 ? "1" : "0")
                              + (CenterWindowOpenNumbers > 0 ? "1" : "0")
                              + (RightWindowOpenNumbers > 0 ? "1" : "0");
            Transform meshTransform = transform.Find("Meshes").Find(meshName);
            SpriteMeshRenderer newSpriteMeshRenderer = meshTransform.GetComponent<SpriteMeshRenderer>();
            if(spriteMeshRenderer != newSpriteMeshRenderer) {
                // This is null on a first call with no renderer assigned, and then there is
                // nothing to copy over or hide.
                if(spriteMeshRenderer != null) {
                    newSpriteMeshRenderer.Sprite = spriteMeshRenderer.Sprite;
                    newSpriteMeshRenderer.Color = spriteMeshRenderer.Color;
                    spriteMeshRenderer.gameObject.SetActive(false);
                }
                spriteMeshRenderer = newSpriteMeshRenderer;
                RechangeSprite();
                spriteMeshRenderer.gameObject.SetActive(true);
            }
        }

        public void RechangeSprite() {
            // Both side renderers stay null until RechangeColor has looked them up, so earlier
            // calls change nothing.
            if(leftWallSpriteRenderer != null) {
                leftWallSpriteRenderer.sprite = spriteMeshRenderer.Sprite;
            }
            if(rightWallSpriteRenderer != null) {
                rightWallSpriteRenderer.sprite = spriteMeshRenderer.Sprite;
            }
        }

        public void RechangeColor() {
            // The left neighbour contributes its "Back" body sprite and the right neighbour its
            // "Front" one. Reapplying Color then pushes the darkened tint onto them.
            leftWallSpriteRenderer = LeftWall.transform.Find("Body").Find("Back").GetComponent<SpriteRenderer>();
            rightWallSpriteRenderer = RightWall.transform.Find("Body").Find("Front").GetComponent<SpriteRenderer>();
            RechangeSprite();
            Color = spriteMeshRenderer.Color;
        }
    }
}
