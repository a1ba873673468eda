/*
 * Makes the limbs of an idle pony breathe. Start caches the sprite transforms of the four limbs
 * from the sibling Body, along with their starting x scale. While the parent Pony's state is Idle,
 * Update moves a value t back and forth between 0 and 1. That value pushes each limb sprite out
 * along a diagonal and enlarges it, and the hands grow twice as much as the legs.
 */
using Ponies;
using Ponies.Appearance;
using UnityEngine;

public class BodyBreathAnim : MonoBehaviour
{
    public float t;
    public float scale = 0.1f;
    public float positionScale = 0.05f;
    public float frequency = 0.5f;

    Pony pony;

    Body body;
    Transform[] sprites;

    /// <summary>
    /// These hold each sprite's starting x scale, so the breathing scale multiplies the authored
    /// size and does not replace it.
    /// </summary>
    float sprite0Scale = 1f, sprite1Scale = 1f, sprite2Scale = 1f, sprite3Scale = 1f;

    void Start()
    {
        pony = this.GetComponentInParent<Pony>();
        body = this.GetComponent<Body>();


        // The order of the slots matters: Update treats indices 0 and 1 as hands, which get double
        // scale, and indices 2 and 3 as legs.
        sprites = new Transform[4];

        //0 - LeftHand 
        sprites[0] = body.LeftHand.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;

        //1 - RightHand 
        sprites[1] = body.RightHand.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;

        //2 - LeftLeg 
        sprites[2] = body.LeftLeg.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;

        //3 - RightLeg 
        sprites[3] = body.RightLeg.transform.Find("Sprite").GetComponent<SpriteRenderer>().transform;

        sprite0Scale = sprites[0].localScale.x;
        sprite1Scale = sprites[1].localScale.x;
        sprite2Scale = sprites[2].localScale.x;
        sprite3Scale = sprites[3].localScale.x;
    }

    void Update()
    {
        // Outside Idle nothing is written, so the sprites keep whatever offset and scale the last
        // idle frame gave them.
        if (pony.ponyData.state == State.Idle)
        {
            // PingPong with length 1 rises from 0 to 1 and falls back every 2 / frequency seconds.
            // For example, frequency 0.5 and Time.time 3 give PingPong(1.5) = 0.5, and a full
            // breath lasts 4 s.
            t = Mathf.PingPong(Time.time * frequency, 1.0f);

            sprites[0].localPosition = new Vector3(-1, 1, 0) * positionScale * t;
            sprites[1].localPosition = new Vector3(1, 1, 0) * positionScale * t;
            sprites[2].localPosition = new Vector3(-1, -1, 0) * positionScale * t;
            sprites[3].localPosition = new Vector3(1, -1, 0) * positionScale * t;

            // The x scale is applied to all three axes. With scale 0.1 and t = 1, the hands reach
            // 1.2 times their start size and the legs 1.1 times.
            sprites[0].localScale = (Vector3.one + Vector3.one * scale * 2 * t) * sprite0Scale;
            sprites[1].localScale = (Vector3.one + Vector3.one * scale * 2 * t) * sprite1Scale;
            sprites[2].localScale = (Vector3.one + Vector3.one * scale * t) * sprite2Scale;
            sprites[3].localScale = (Vector3.one + Vector3.one * scale * t) * sprite3Scale;
        }
    }

}
