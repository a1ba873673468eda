/*
 * Steers an idle, grounded pony toward one goal at a time: another pony to cheer up, food to eat
 * or a ball to play with, checked in that order. Update rescans targets with FindTargets every 102
 * frames. FindTargets picks the nearest candidate of each kind and then discards some at random,
 * and between scans the pony crawls via PonyCrawlAnim. Eating starts in OnCollisionWithFood, which
 * FindTargets subscribes to the chosen food's collision event, and DropFood undoes that setup.
 */
using System.Collections.Generic;
using UnityEngine;

using Ponies;
using Ponies.Appearance;
using Assets.Scripts.Items;

public class PonyCrawlToTarget : MonoBehaviour
{


    private Body body;

    private Pony pony;

    private PonyCrawlAnim crawlAnim;

    public Pony targPony;

    public Food targFood;

    /// <summary>
    /// Food this pony has started eating; while it is set, Update stops crawling toward food.
    /// </summary>
    private Food hrumHrumFood;

    public Ball targBall;

    private int counter = 0;



    void Start()
    {
        body = GetComponent<Body>();
        crawlAnim = GetComponent<PonyCrawlAnim>();
        pony = GetComponentInParent<Pony>();
    }


    void Update()
    {
        // Flying, or any state other than Idle, skips the frame, including the rescan counter.
        if (pony.body.wingsBehaviour.IsFlying || pony.ponyData.state != Ponies.State.Idle)
        {
            return;
        }

        // Post-increment: the check sees 0 to 100 as false and 101 as true, so a rescan happens
        // every 102 idle frames.
        if (counter++ > 100)
        {
            FindTargets();
            counter = 0;
        }

        if (targPony != null)
        {
            if (targPony.body == null || targPony.ponyData.state == Ponies.State.Death)
            {
                // A target without a body, or a dead one, blocks food and ball handling until the
                // next rescan clears it.
                return;
            }

            pony.eyes.LookAtNow(targPony.body.Head.transform.position);
            // Within 1.8 units horizontally of the target's head no crawl is issued. Instead the
            // visit completes: the target gains 1 Fun and is dropped, so one pick gives one
            // cheer-up.
            if (targPony.body.Head.transform.position.x > pony.body.Head.transform.position.x + 1.8f)
            {
                crawlAnim.CrawlRight();
            }
            else if (targPony.body.Head.transform.position.x < pony.body.Head.transform.position.x - 1.8f)
            {
                crawlAnim.CrawlLeft();
            }
            else
            {
                // transform.up.y below 0.6 means the body is tilted by more than about 53 degrees,
                // so the head is pushed up.
                if (pony.body.transform.up.y < 0.6f)
                {
                    pony.body.Head.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 50);
                }

                targPony.eyes.LookAtNow(pony.body.Head.transform.position);
                targPony.AddProperty(targPony.ponyData.Fun, 1);
                targPony = null;
            }
            
        }
        else if (targFood != null)
        {
            // A full Satiety releases the food target instead of moving toward it.
            if (pony.ponyData.Satiety == PonyConstants.MaxProperty)
            {
                DropFood();
                return;
            }

            // Outside a 1-unit band the pony crawls toward the food. Inside it no new crawl is
            // issued, and PonyCrawlAnim's decaying direction lets the pony settle.
            if (pony.ponyData.Satiety <= 4 && targFood != null && hrumHrumFood == null)
            {
                if (targFood.transform.position.x > transform.position.x + 1f)
                {
                    crawlAnim.CrawlRight();
                }
                else if (targFood.transform.position.x < transform.position.x - 1f)
                {
                    crawlAnim.CrawlLeft();
                }
                if (pony.body.transform.up.y < 0.8f)
                {
                    pony.body.Head.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 50);
                }
            }
        }
        else if (pony.ponyData.Fun <= 4 && targBall != null)
        {
            pony.eyes.LookAtNow(targBall.transform.position);

            if (targBall.transform.position.x > transform.position.x + 3)
            {
                crawlAnim.CrawlRight();
            }
            else if (targBall.transform.position.x < transform.position.x - 3)
            {
                crawlAnim.CrawlLeft();
            }
            else
            {                
                // Close play needs the ball within 3 units horizontally and 2 vertically.
                if (Mathf.Abs(targBall.transform.position.y - transform.position.y) < 2)
                {
                    pony.body.MoveLeftHand(1000);
                    pony.body.MoveRightHand(1000);
                    // The negated vector from ball to pony points from the pony to the ball, so
                    // the push of 100 sends the ball away from the pony.
                    targBall.rig.AddForce(-(transform.position - targBall.transform.position).normalized * 100);

                    // The int overload of Random.Range excludes 50, so this is a 1 in 50 chance
                    // per frame.
                    if (Random.Range(0, 50) == 0)
                    {
                        pony.AddProperty(pony.ponyData.Fun, 1);
                    }

                    if (pony.body.transform.up.y < 0.8f)
                    {
                        pony.body.Head.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 50);
                    }
                }
            }
        }
    }


    void DropFood()
    {
        // Reverses OnCollisionWithFood: the collider becomes solid again, drag goes from 1000 back
        // to 1, the mouth lerp is removed and the handler unsubscribed.
        targFood.GetComponent<Collider2D>().isTrigger = false;
        targFood.GetComponent<Rigidbody2D>().drag = 1;

        Destroy(targFood.gameObject.GetComponent<FoodToMounthLerp>());
        targFood.OnCollisionEvent -= OnCollisionWithFood;
        targFood = null;
    }


    void FindTargets()
    {
        targPony = null;
        if (PoniesManager.Instance != null)
        {
            List<Pony> ponies = PoniesManager.Instance.Ponies;

            float minDist = float.MaxValue;
            for (var i = 0; i < ponies.Count; ++i)
            {
                if (ponies[i].body != null && ponies[i].body.gameObject.activeSelf)
                {
                    // The pony doing the scan can never pick itself, since its Fun cannot be both
                    // above 8 and at most 4.
                    if (pony.ponyData.Fun > 8 && ponies[i].ponyData.Fun <= 4)
                    {
                        float dist = (transform.position - ponies[i].body.transform.position).magnitude;
                        if (dist < minDist)
                        {
                            targPony = ponies[i];
                            minDist = dist;
                        }
                    }
                }
            }
        }

        // Random.Range(0, 5) gives 0 to 4, so a found pony survives only one scan in five.
        if (Random.Range(0, 5) > 0)
        {
            targPony = null;
        }

        if (targPony != null)
        {
            // With a pony target, the food and ball targets keep their previous values.
            return;
        }

        if (pony.ponyData.Satiety <= 4)
        {
            Food[] foods = FindObjectsOfType<Food>();
            if (foods != null)
            {
                Food minFood = null;
                float minDist = float.MaxValue;
                for (var i = 0; i < foods.Length; ++i)
                {
                    // Trigger colliders mark food that is already being eaten, so those are
                    // skipped.
                    if (!foods[i].GetComponent<Collider2D>().isTrigger)
                    {
                        float dist = (foods[i].transform.position - body.transform.position).magnitude;
                        if (dist < minDist)
                        {
                            minDist = dist;
                            minFood = foods[i];
                        }
                    }
                }

                // The collision handler moves from the old target only when the nearest food
                // changes.
                if (minFood != null && targFood != minFood)
                {
                    if (targFood != null)
                        targFood.OnCollisionEvent -= OnCollisionWithFood;
                    targFood = minFood;
                    targFood.OnCollisionEvent += OnCollisionWithFood;
                }
            }
        }


        if (pony.ponyData.Fun <= 4)
        {
            Ball[] balls = FindObjectsOfType<Ball>();
            if (balls != null)
            {
                Ball minBall = null;
                float minDist = float.MaxValue;
                for (var i = 0; i < balls.Length; ++i)
                {
                    if (!balls[i].GetComponent<Collider2D>().isTrigger)
                    {
                        float dist = (balls[i].transform.position - body.transform.position).magnitude;
                        if (dist < minDist)
                        {
                            minDist = dist;
                            minBall = balls[i];
                        }
                    }
                }

                if (minBall != null)
                {
                    // If no ball qualifies, the previous targBall is kept, subject to the roll
                    // below.
                    targBall = minBall;
                }
            }
        }

        // Like the pony target, a ball survives only one scan in five.
        if (Random.Range(0, 5) > 0)
        {
            targBall = null;
        }
    }


    void OnCollisionWithFood(Food food, Collision2D foodCollision)
    {
        // Only a collision with this pony's own parts starts eating. The food becomes a trigger
        // with drag 1000, so it passes through and nearly stops while lerping to the mouth, and
        // FindTargets no longer considers it.
        if (foodCollision.gameObject.GetComponentInParent<Pony>() == pony)
        {
            food.GetComponent<Collider2D>().isTrigger = true;
            food.GetComponent<Rigidbody2D>().drag = 1000;
            food.gameObject.AddComponent<FoodToMounthLerp>().SetTarget(pony);

            food.SetPony(pony);
            food.StartEatTimer.Start();                    
            food.HrumHrum();
            hrumHrumFood = food;
        }    
    }
}
