/*
 * Gives each bubble a random sprite whenever it is enabled; the bundle must hold at least one
 * sprite.
 */
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public SpriteBundle BubbleSprites;

    void OnEnable()
    {
        var spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = BubbleSprites.Sprites[Random.Range(0, BubbleSprites.Sprites.Length)];
    }
}
