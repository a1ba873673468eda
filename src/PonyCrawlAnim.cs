/*
 * Drives a crawl through physics. Each fixed step pushes the body sideways by crawlForce times
 * direction, and while direction is strong it also turns the body toward travel and swings the
 * limbs. direction decays by 0.9 each step, so CrawlLeft or CrawlRight gives a short burst unless
 * called again.
 */
using UnityEngine;
using Ponies;

public class PonyCrawlAnim : MonoBehaviour
{

    public float direction = 0;

    public float crawlForce = 10;

    private Ponies.Appearance.Body body;

    private Rigidbody2D rig;

    private int counter = 0;

    private int rotationDir = 1;

    private Quaternion rotL, rotR;


    void Start()
    {
        body = GetComponent<Ponies.Appearance.Body>();
        rig = GetComponent<Rigidbody2D>();

        rotL = Quaternion.Euler(0, 0, 90);
        rotR = Quaternion.Euler(0, 0, -90);
    }


    void FixedUpdate()
    {        
        rig.AddForce(new Vector2(crawlForce * direction, 0));

        if (Mathf.Abs(direction) > 0.5f)
        {
            if (Vector2.Angle(transform.up, Vector2.right * direction) > 45)
            {
                rig.AddTorque(-direction * 100);
            }

            // counter is post-incremented, so the swing fires on the seventh step from a fresh
            // counter. Starting at 1, direction is 0.9^6 ≈ 0.53 on that step and 0.9^7 ≈ 0.48 on
            // the next, so one call yields one swing and one flip of rotationDir.
            if (counter++ > 5)
            {
                rotationDir *= -1;

                // Set here and never cleared in this class.
                body.handsMovingTimersAreLocked = true;
                body.MoveLeftLeg(10f * crawlForce * rotationDir, true);
                body.MoveRightLeg(10f * crawlForce * rotationDir, true);

                body.MoveLeftHand(1000 * rotationDir, true);
                body.MoveRightHand(1000 * rotationDir, true);

                counter = 0;
            }
        }


        direction *= 0.9f;
    }


    void Update()
    { }

    public void CrawlLeft()
    {
        direction = -1;
    }

    public void CrawlRight()
    {
        direction = 1;
    }

    public void CrawlStop()
    {
        direction = 0;
    }
}
