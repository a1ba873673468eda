/*
 * Runs a jumping game on platforms taken from a pool. Each platform is stacked one step higher
 * than the last on a random side, and they are queued in jump order. Each click that is not over
 * the UI and comes before defeat starts the game, takes the next platform, and makes the player
 * jump to the clicked side at that platform's height. The score rises when the clicked side
 * matches the platform's side. Each click also raises the camera's upper limit and spawns a new
 * platform, so the queue keeps PlatformInitialAmount entries.
 */
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Spawners;
using Assets.Scripts.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Games.JumpingPony
{
    public class JumpingPonyMinigameController : TimeLimitedMinigameController
    {
        public ObjectPool PlatformPool;
        public int PlatformsAmountBeforeTimePickUp;
        private int currentPlatformsAmountBeforeTimePickUp;
        public float BrokenPlatformSpawnChance;

        [Space]
        public JumpingPonyPlayer Player;

        [Space]
        public int PlatformInitialAmount = 5;

        [Space]
        public float PlatformPositionDeltaY;
        public float PlatformPositionX;
        public Vector2 PlayerPlatformPositionOffset;
        private float lastSpawnedPlatformPositionY;

        private Queue<JumpingPonyPlatform> platformsToJump;
        
        [Space]
        public float PlayerJumpHeight;
        public float PlayerJumpTime;

        [Space]
        public FollowingSideCamera CameraScript;

        public override void Awake()
        {
            base.Awake();
        }

        public override void Start()
        {
            base.Start();

            // The first platforms are spawned in Start, so the queue is ready before the first
            // click.
            platformsToJump = new Queue<JumpingPonyPlatform>(PlatformInitialAmount);
            for (int i = 0; i != PlatformInitialAmount; ++i)
            {
                SpawnPlatform();
            }

            // The player starts facing the first platform. Peek throws on an empty queue, so
            // PlatformInitialAmount must be at least 1.
            Player.FacingRight = platformsToJump.Peek().transform.position.x > Player.transform.position.x;
        }

        public override bool DefeatHappened
        {
            get
            {
                return base.DefeatHappened;
            }
        }

        protected override void OnDefeatHappened()
        {
            base.OnDefeatHappened();
            Debug.Log("Defeat!!!");
        }

        protected override void Update()
        {
            base.Update();

            // Clicks over UI are ignored so buttons don't cause jumps, and so is any click after
            // the defeat.
            if (Input.GetMouseButtonDown(0) && !UserInterfaceUtils.PointerOverUIObject && State != GameStates.Defeat)
            {
                // Viewport x runs from 0 to 1, so a click in the right half of the screen counts
                // as right.
                Vector3 clickPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                // The first valid click moves State from Preparation to Play; later clicks do
                // nothing in BeginGame.
                BeginGame();

                Vector2 playerDestinationPosition = new Vector2();
                // A platform is used up on every click, even when the clicked side is wrong; a
                // wrong side only misses the point.
                JumpingPonyPlatform platformToJump = platformsToJump.Dequeue();

                bool right = (clickPos.x > 0.5f);
                if (!right)
                {
                    // The destination x is mirrored for the two sides. With PlatformPositionX 2
                    // and offset x 0.5, the player lands at -2.5 or 2.5.
                    playerDestinationPosition.x = -PlatformPositionX - PlayerPlatformPositionOffset.x;
                }
                else
                {
                    playerDestinationPosition.x = PlatformPositionX + PlayerPlatformPositionOffset.x;
                }
                playerDestinationPosition.y = platformToJump.transform.position.y + PlayerPlatformPositionOffset.y;

                if (right == platformToJump.Right)
                {
                    Score.AddValue(1);
                }

                Player.JumpPerformer.Jump(playerDestinationPosition, PlayerJumpHeight, PlayerJumpTime, true);

                //Camera movement adjusting
                {
                    // Only the y of the camera's upper limit changes, and it follows the player's
                    // landing height.
                    Vector3 pos = CameraScript.UpperPositionLimit;
                    pos.y = playerDestinationPosition.y;
                    CameraScript.UpperPositionLimit = pos;
                }

                Player.FacingRight = right;
                // One platform is spawned for each one dequeued, so the queue length stays
                // constant.
                SpawnPlatform();
            }
        }

        public JumpingPonyPlatform SpawnPlatform()
        {
            // Each side has about a 50% chance.
            bool right = (UnityEngine.Random.value > 0.5f);
            JumpingPonyPlatform platform = PlatformPool.Spawn<JumpingPonyPlatform>();
            platform.GameController = this;
            platform.Right = right;
            // lastSpawnedPlatformPositionY starts at 0, so with a delta of 1.5 platforms are
            // placed at y 1.5, 3, 4.5 and so on.
            Vector3 pos = new Vector3(
                !right ? -PlatformPositionX : PlatformPositionX,
                lastSpawnedPlatformPositionY + PlatformPositionDeltaY,
                0);
            platform.transform.position = pos;
            lastSpawnedPlatformPositionY = pos.y;

            currentPlatformsAmountBeforeTimePickUp++;
            // The counter resets when it matches the setting; a setting below 1 is never matched,
            // so no pick-up is spawned.
            if (currentPlatformsAmountBeforeTimePickUp == PlatformsAmountBeforeTimePickUp)
            {
                currentPlatformsAmountBeforeTimePickUp = 0;
                SpawnTimePickUp(platform);
            }

            platformsToJump.Enqueue(platform);

            return platform;
        }

        /// <summary>
        /// This only logs a message and does not use the platform.
        /// </summary>
        public void SpawnTimePickUp(JumpingPonyPlatform platform)
        {
            Debug.Log("TimeUp Spawned");
        }
    }
}
