/*
 * Runs a pony's jointed ragdoll body and its worn items. Three repeating random timers in a shared
 * bundle drive the hinge motors: each hand gets a random motor speed, and the head swings between
 * randomized limits. Update ticks the timers and then damps every limb motor, so each kick fades
 * out. Cry, sleep, death, burial and trampoline calls change the timer intervals, the speeds,
 * which motors are on and which timers run. The rest switches item sprites by index from
 * AppearanceManager, hiding an item when the lookup throws ArgumentOutOfRangeException. It also
 * moves the pony between physics layers and placed or free poses, and swaps diapers.
 */
using System;
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Dragging;
using Assets.Scripts.Effects;
using Assets.Scripts.Items;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Ponies.Appearance
{
    public class Body : MonoBehaviour
    {
        public HingeJoint2D RightHand;
        float rightHandUpLimit;
        public HingeJoint2D LeftHand;
        float leftHandUpLimit;
        public HingeJoint2D LeftLeg;

        public HingeJoint2D RightLeg;

        public HingeJoint2D Head;
        /// <summary>
        /// The head's original lower angle limit, captured in Awake. The head timer uses it as the
        /// end point of its randomized limits.
        /// </summary>
        float headRightLimit;

        /// <summary>
        /// The head layer saved by the most recent SetHeadLayer call. ReestablishHeadLayer writes
        /// it back.
        /// </summary>
        int headLayer;

        /// <summary>
        /// When true, the next firing of a hand timer skips its move, and that firing then clears
        /// the flag for both hands. Only one move is suppressed in total, not one per hand.
        /// </summary>
        public bool handsMovingTimersAreLocked;

        /// <summary>
        /// Cry adds to these values and StopCry resets them. Within this class only baseHeadSpeed
        /// is read, by the head timer.
        /// </summary>
        float baseHandSpeed = PonyConstants.BaseHandSpeed;
        float startMovingPeriod = PonyConstants.HandMovingBasePeriod;
        float baseHeadSpeed = PonyConstants.BaseHeadSpeed;

        /// <summary>
        /// While crying, both hand timers reschedule with intervals of 0.1 to 0.4 s instead of the
        /// normal ones.
        /// </summary>
        bool crying;

        public Rigidbody2D Torso;
        public Transform Wings;
        public Wings wingsBehaviour;
        public Transform Horn;

        public SpriteRenderer Hat;
        public SpriteRenderer Glasses;
        public SpriteRenderer CutieMark;
        public SpriteRenderer NeckItem;
        public SpriteRenderer EarringLeft, EarringRight;
        public SpriteRenderer ChestItemBody;
        public SpriteRenderer ChestItemLeftShoulder, ChestItemRightShoulder;
        public SpriteRenderer HandItemLeft, HandItemRight;
        public SpriteRenderer LegItemLeft, LegItemRight;
        public SpriteRenderer FaceItem;

        public GameObject ShitPrefab;
        public GameObject Shadow;
        public Stink StinkObject;
        public ParticleSystem SleepFX;

        public Transform[] eyes;

        public BubbleContainer BubbleContainer;

        /// <summary>
        /// A named timer bundle that only advances when Update calls UpdateTimers. Sleep, death and
        /// trampoline code pause and resume its timers by name.
        /// </summary>
        private UnityEventTimersBundle<string> eventTimersBundle = new UnityEventTimersBundle<string>();

        private void Awake()
        {
            // The limits are read here, before the head timer first overwrites Head.limits, so
            // headRightLimit keeps the authored value.
            rightHandUpLimit = RightHand.limits.min;
            leftHandUpLimit = LeftHand.limits.min;
            headRightLimit = Head.limits.min;
            wingsBehaviour = Wings.GetComponent<Wings>();
            InstantiateBasicTimers();
            SleepFX.Stop();
        }

        private void OnDisable()
        {
            // Closes the dialog window only when it is showing the Pony that owns this body.
            if (PonyDialogWindowUI.instance != null && PonyDialogWindowUI.instance.pony == GetComponentInParent<Pony>())
            {
                PonyDialogWindowUI.instance.EndDialog();
            }
        }

        /// <summary>
        /// Registers the two hand timers and the head timer. Each callback sets its own TimeLimit
        /// at the end, so every firing picks the delay until the next one.
        /// </summary>
        private void InstantiateBasicTimers()
        {
            float minCryTime = 0.1f;
            float avgCryTime = 0.2f;
            float maxCryTime = 0.4f;

            // The closure captures this local, and nothing changes it, so the non-crying interval
            // always comes from the first branch: startMovingPeriod - 2 to startMovingPeriod +
            // 1.5. With startMovingPeriod = 5, which is the sleep value, that is 3 to 6.5 s.
            bool rightHandUp = true;
            eventTimersBundle.InstantiateTimer(PonyConstants.RightHandMovingTimerName,
                                               true,
                                               Random.Range(startMovingPeriod, startMovingPeriod + 2),
                                               true,
                                               () =>
                                               {
                                                   if (!handsMovingTimersAreLocked)
                                                   {
                                                       // Random.Range with ints returns a value from -100
                                                       // to 99, so the sign picks the direction of rotation
                                                       // at random.
                                                       MoveRightHand(Random.Range(-100, 100));
                                                   }

                                                   // The flag is cleared whether or not it was set,
                                                   // which releases the lock after one skipped firing.
                                                   handsMovingTimersAreLocked = false;
                                                   if (!crying)
                                                   {
                                                       eventTimersBundle[PonyConstants.RightHandMovingTimerName].TimeLimit =
                                                           Random.Range(
                                                               rightHandUp ? startMovingPeriod - 2 : 0.25f,
                                                               rightHandUp
                                                                   ? startMovingPeriod + 1.5f
                                                                   : 0.65f);
                                                   }
                                                   else
                                                   {
                                                       // Here rightHandUp is true, so a crying right hand
                                                       // waits 0.2 to 0.4 s between moves.
                                                       eventTimersBundle[PonyConstants.RightHandMovingTimerName].TimeLimit =
                                                           Random.Range(
                                                               rightHandUp ? avgCryTime : minCryTime,
                                                               rightHandUp ? maxCryTime : avgCryTime);
                                                   }
                                               });

            bool leftHandUp = true;
            eventTimersBundle.InstantiateTimer(PonyConstants.LeftHandMovingTimerName,
                                               true,
                                               Random.Range(startMovingPeriod, startMovingPeriod + 2),
                                               true,
                                               () =>
                                               {
                                                   if (!handsMovingTimersAreLocked)
                                                   {
                                                       // Because MoveLeftHand and MoveRightHand apply
                                                       // opposite signs, the same random value turns the
                                                       // two hands in mirrored directions.
                                                       MoveLeftHand(Random.Range(-100, 100));
                                                   }

                                                   handsMovingTimersAreLocked = false;
                                                   if (!crying)
                                                   {
                                                       eventTimersBundle[PonyConstants.LeftHandMovingTimerName].TimeLimit =
                                                           Random.Range(
                                                               leftHandUp ? startMovingPeriod - 2 : 0.25f,
                                                               leftHandUp
                                                                   ? startMovingPeriod + 1.5f
                                                                   : 0.65f);
                                                   }
                                                   else
                                                   {
                                                       eventTimersBundle[PonyConstants.LeftHandMovingTimerName].TimeLimit =
                                                           Random.Range(
                                                               leftHandUp ? avgCryTime : minCryTime,
                                                               leftHandUp ? maxCryTime : avgCryTime);
                                                   }
                                               });

            bool headRight = true;
            eventTimersBundle.InstantiateTimer(PonyConstants.HeadMovingTimerName,
                                               true,
                                               Random.Range(1, 5.5f),
                                               true,
                                               () =>
                                               {
                                                   // JointAngleLimits2D is a struct, so the copy has to
                                                   // be edited and then assigned back.
                                                   JointAngleLimits2D limits = Head.limits;

                                                   // Take headRightLimit = -30. A swing to the right
                                                   // sets min to a value from -30 to 0 and max to 30. A
                                                   // swing to the left sets min to -30 and max to a
                                                   // value from 0 to 30. One side of the range is
                                                   // always full and the other is shortened at random.
                                                   limits.min = headRight ? Random.Range(0f, headRightLimit) : headRightLimit;
                                                   limits.max = headRight ? -headRightLimit : Random.Range(0f, -headRightLimit);

                                                   Head.limits = limits;

                                                   // While crying adds 100 to baseHeadSpeed, this range
                                                   // moves from base - 40 to base + 20 up to base + 60
                                                   // to base + 120.
                                                   float speed = Random.Range(baseHeadSpeed - 40, baseHeadSpeed + 20);
                                                   ChangeSpeed(Head, speed, headRight);

                                                   // The direction flips on every firing, so the head
                                                   // swings right and left in turn.
                                                   headRight = !headRight;

                                                   // There is a 40% chance of a short pause of 0.2 to
                                                   // 0.45 s before the next swing; otherwise the pause
                                                   // is 1 to 4 s.
                                                   bool shortTime = Random.value < 0.4f;

                                                   eventTimersBundle[PonyConstants.HeadMovingTimerName].TimeLimit =
                                                       Random.Range(
                                                           shortTime ? 0.2f : 1,
                                                           shortTime ? 0.45f : 4);
                                               });
        }

        public void MoveRightHand(float speed, bool normalLimits = false)
        {

            bool up = true;

            // Because up is true, this passes false, so the right hand's motor runs at -speed. The
            // normalLimits parameter is not read.
            ChangeSpeed(RightHand, speed, !up);

            up = !up;
        }

        public void MoveLeftHand(float speed, bool normalLimits = false)
        {
            bool up = true;

            // This passes true, so the left hand runs at +speed, opposite to the right hand for
            // the same input.
            ChangeSpeed(LeftHand, speed, up);

            up = !up;
        }

        public void MoveRightLeg(float speed, bool normalLimits = false)
        {
            ChangeSpeed(RightLeg, speed, true);
        }

        public void MoveLeftLeg(float speed, bool normalLimits = false)
        {
            ChangeSpeed(LeftLeg, speed, true);
        }

        /// <summary>
        /// Sets a joint's motor speed and signs it by direction. The max torque is set to the
        /// speed's absolute value, so faster moves also push harder. For example, speed 80 with
        /// isUpOrRight false gives motorSpeed -80 and maxMotorTorque 80. JointMotor2D is a struct,
        /// so it must be assigned back to joint.motor.
        /// </summary>
        void ChangeSpeed(HingeJoint2D joint, float speed, bool isUpOrRight)
        {
            JointMotor2D motor = joint.motor;
            motor.motorSpeed = speed * (isUpOrRight ? 1 : -1);
            motor.maxMotorTorque = Mathf.Abs(motor.motorSpeed);

            joint.motor = motor;
        }

        public void StartCry()
        {
            crying = true;
            // Each call adds again, so two StartCry calls without a StopCry in between stack the
            // increases.
            baseHandSpeed += 1000;
            baseHeadSpeed += 100;
        }

        public void StopCry()
        {
            crying = false;

            // This also resets startMovingPeriod, which ends the slower hand timing of sleep even
            // if the pony is still asleep.
            startMovingPeriod = PonyConstants.HandMovingBasePeriod;
            baseHandSpeed = PonyConstants.BaseHandSpeed;
            baseHeadSpeed = PonyConstants.BaseHeadSpeed;
        }

        public void StartSleep()
        {
            // Raises the hand period to 5, which only takes effect when each hand timer next
            // reschedules. The head motor is turned off and its timer paused, so the head stays
            // still.
            startMovingPeriod = 5;
            SleepFX.Play();
            Head.useMotor = false;
            eventTimersBundle.PauseTimer(PonyConstants.HeadMovingTimerName);
        }

        public void StopSleep()
        {
            startMovingPeriod = PonyConstants.HandMovingBasePeriod;
            SleepFX.Stop();
            Head.useMotor = true;
            // The head timer is resumed and the head motor switched back on, so head swings start
            // again.
            eventTimersBundle.ResumeTimer(PonyConstants.HeadMovingTimerName, true);
        }

        void Update()
        {
            // Timers are ticked before damping, so a motor speed set by a callback is already
            // damped once in the same frame.
            eventTimersBundle.UpdateTimers(Time.deltaTime);

            JointMotor2D motor = LeftHand.motor;
            // Hand motors keep 99% of their speed and torque per frame, and legs keep 90%, so the
            // fade depends on frame rate. A hand speed of 100 is about 55 after 60 frames, and a
            // leg at 100 is about 35 after 10 frames.
            motor.motorSpeed *= 0.99f;
            motor.maxMotorTorque *= 0.99f;
            LeftHand.motor = motor;

            motor = RightHand.motor;
            motor.maxMotorTorque *= 0.99f;
            motor.motorSpeed *= 0.99f;
            RightHand.motor = motor;

            motor = LeftLeg.motor;
            motor.maxMotorTorque *= 0.9f;
            motor.motorSpeed *= 0.9f;
            LeftLeg.motor = motor;

            motor = RightLeg.motor;
            motor.maxMotorTorque *= 0.9f;
            motor.motorSpeed *= 0.9f;
            RightLeg.motor = motor;
        }

        public void LateUpdate()
        {
            // Resets the sleep particles to a fixed world rotation of (-90, 0, 0) every frame, so
            // their direction ignores how the body is tilted or flipped.
            Vector3 angles = SleepFX.transform.eulerAngles;
            angles.x = -90;
            angles.y = 0;
            angles.z = 0;
            SleepFX.transform.eulerAngles = angles;
        }

        public Vector3 HeadPosition
        {
            get { return Head.transform.position; }
        }

        public void SpawnShit()
        {
            // Spawns nothing while the body is inactive. The new item is placed at the body's x
            // and y on the play-layer z and registered with PlayItemsManager.
            if (gameObject.activeSelf)
            {
                GameObject shit = Instantiate(ShitPrefab,
                                              new Vector3(transform.position.x,
                                                          transform.position.y,
                                                          PonyConstants.PlayLayerZ),
                                              Quaternion.identity);
                PlayItemsManager.Instance.AddPlayItem(shit.GetComponent<PlayItem>());
            }
        }

        public void SetRace(Race race)
        {
            // Both parts are hidden first so a race change does not leave the previous race's horn
            // or wings showing. Any other race shows neither.
            Horn.gameObject.SetActive(false);
            Wings.gameObject.SetActive(false);
            if (race == Race.Unicorn)
            {
                Horn.gameObject.SetActive(true);
            }
            else if (race == Race.Pegas)
            {
                Wings.gameObject.SetActive(true);
            }
            else if (race == Race.Pegicorn)
            {
                Horn.gameObject.SetActive(true);
                Wings.gameObject.SetActive(true);
            }
        }

        public void Die()
        {
            // Pauses every timer in the bundle and turns off the head and hand motors. The leg
            // motors stay on, but nothing here drives them. Ressurect reverses each of these
            // steps.
            wingsBehaviour.Die();
            eventTimersBundle.PauseAll();
            Head.useMotor = false;
            RightHand.useMotor = false;
            LeftHand.useMotor = false;
        }

        public void Ressurect()
        {
            wingsBehaviour.Ressurect();
            eventTimersBundle.ResumeAll();
            Head.useMotor = true;
            RightHand.useMotor = true;
            LeftHand.useMotor = true;
        }

        public void Bury()
        {
            // Wings are switched on even for races without them, and the component is fetched
            // again before BuryFly starts a stronger flight.
            Wings.gameObject.SetActive(true);
            wingsBehaviour = Wings.GetComponent<Wings>();
            wingsBehaviour.BuryFly();

            SpriteRenderer[] renderers = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer rend in renderers)
            {
                // Tints every child sprite, items included, to the same semi-transparent colour.
                // Nothing here restores the original colours.
                rend.color = new Color(0, 0.92f, 1, 0.4f);
            }
        }

        public ColorizableSpriteBundle GetBodyBundle()
        {
            return GetComponent<ColorizableBodySpriteBundle>();
        }

        public ColorizableSpriteBundle GetEyesBundle()
        {
            return GetComponent<ColorizableEyesSpriteBundle>();
        }

        public ColorizableSpriteBundle GetHairBundle()
        {
            return GetComponent<ColorizableHairSpriteBundle>();
        }

        public bool DragEnabled
        {
            get { return Head.GetComponent<DraggablePony>().CanDrag; }
            // Disabling only turns off dragging. Enabling also resets the layer by depth: a z
            // above 5 uses BackgroundPony, and anything else uses Pony.
            set
            {
                if (!value)
                {
                    Head.GetComponent<DraggablePony>().CanDrag = false;
                }
                else
                {
                    Head.GetComponent<DraggablePony>().CanDrag = true;
                    if (transform.position.z > 5)
                    {
                        SetLayer("BackgroundPony");
                    }
                    else
                    {
                        SetLayer("Pony");
                    }
                }

                Head.GetComponent<DraggablePony>().CanDrag = value;
            }
        }

        public bool CanFly
        {
            get { return wingsBehaviour.CanFly; }
            // Clearing CanFly also ends any current flight through the Wings IsFlying setter,
            // which turns off the flapping animation.
            set
            {
                wingsBehaviour.CanFly = value;
                if (!wingsBehaviour.CanFly)
                {
                    wingsBehaviour.IsFlying = false;
                }
            }
        }

        /// <summary>
        /// Changes the layer of the head, torso and legs. The hand objects keep their own layer.
        /// </summary>
        public void SetLayer(string name)
        {
            SetHeadLayer(name);
            Torso.gameObject.layer = LayerMask.NameToLayer(name);
            RightLeg.gameObject.layer = LayerMask.NameToLayer(name);
            LeftLeg.gameObject.layer = LayerMask.NameToLayer(name);
        }

        public void SetHeadLayer(string name)
        {
            // The current head layer is saved before it is overwritten. Two calls in a row save
            // the intermediate layer, so ReestablishHeadLayer undoes only the last change.
            headLayer = Head.gameObject.layer;
            Head.gameObject.layer = LayerMask.NameToLayer(name);
        }

        public void ReestablishHeadLayer()
        {
            Head.gameObject.layer = headLayer;
        }

        public void ClampBody()
        {
            // Both the torso and the root rigidbody are made kinematic and their motion zeroed, so
            // the body stops completely. Setting CanFly to false keeps the wings from lifting it.
            Torso.isKinematic = true;
            Torso.velocity = Vector2.zero;
            Torso.angularVelocity = 0;
            Rigidbody2D bodyRigidbody = GetComponent<Rigidbody2D>();
            bodyRigidbody.isKinematic = true;
            bodyRigidbody.velocity = Vector2.zero;
            bodyRigidbody.angularVelocity = 0;
            CanFly = false;
        }

        public void UnclampBody()
        {
            // Makes both rigidbodies dynamic again and allows flight. Motion starts from rest
            // because ClampBody zeroed it.
            Torso.isKinematic = false;
            GetComponent<Rigidbody2D>().isKinematic = false;
            CanFly = true;
        }

        public void SetOnPlace(Transform newTransform)
        {
            ClampBody();
            transform.position = newTransform.position;
            Quaternion quat = newTransform.rotation;
            // On a mirrored pony, negating the x, y and z of the quaternion inverts the rotation.
            // A target turned 30° about z therefore gives -30°, which looks the same once flipped.
            if (transform.lossyScale.x < 0)
            {
                quat.x = -quat.x;
                quat.y = -quat.y;
                quat.z = -quat.z;
            }
            transform.rotation = quat;
            // 480 draws the placed pony behind free ponies, which SetFromPlace puts back at 600.
            GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 480;
            Shadow.SetActive(false);
            SetLayer("BackgroundPony");
        }

        public void SetFromPlace()
        {
            UnclampBody();
            // Keeps x and y where the pony was placed and returns only the depth to the play
            // layer.
            transform.position = new Vector3(transform.position.x,
                                             transform.position.y,
                                             PonyConstants.PlayLayerZ);
            Shadow.SetActive(true);
            GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 600;
            SetLayer("Pony");
        }

        public void ApplyTrampolineConstraints(bool use)
        {
            // While on the trampoline the torso can only move vertically and cannot rotate.
            Torso.constraints = use ? RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation : RigidbodyConstraints2D.None;
            if (use)
            {
                // UnclampBody sets CanFly to true, so the CanFly = false on the next line must
                // come after it. The hand motors and hand timers stop so the hands swing freely.
                UnclampBody();
                CanFly = false;
                LeftHand.useMotor = false;
                RightHand.useMotor = false;
                eventTimersBundle.PauseTimer(PonyConstants.RightHandMovingTimerName);
                eventTimersBundle.PauseTimer(PonyConstants.LeftHandMovingTimerName);
            }
            else
            {
                CanFly = true;
                LeftHand.useMotor = true;
                RightHand.useMotor = true;
                eventTimersBundle.ResumeTimer(PonyConstants.RightHandMovingTimerName, true);
                eventTimersBundle.ResumeTimer(PonyConstants.LeftHandMovingTimerName, true);
            }
        }

        public void TrampolineJump(Vector3 up)
        {
            // The torso gets an impulse of 25 times the given direction and each hand 15 times.
            // The legs are pushed apart sideways by 15 whatever the direction is. The Vector3
            // values convert to Vector2, dropping z.
            Torso.AddForce(up * 25f, ForceMode2D.Impulse);
            RightHand.GetComponent<Rigidbody2D>().AddForce(up * 15f, ForceMode2D.Impulse);
            LeftHand.GetComponent<Rigidbody2D>().AddForce(up * 15f, ForceMode2D.Impulse);
            LeftLeg.GetComponent<Rigidbody2D>().AddForce(Vector3.left * 15f, ForceMode2D.Impulse);
            RightLeg.GetComponent<Rigidbody2D>().AddForce(Vector3.right * 15f, ForceMode2D.Impulse);
        }

        public void SetHat(int hatIndex)
        {
            // The renderer is activated before the lookup. If indexing throws
            // ArgumentOutOfRangeException, the renderer is hidden instead, so an index outside the
            // list means no hat. Other exceptions leave it active and propagate. The other item
            // setters below follow the same pattern.
            try
            {
                Hat.gameObject.SetActive(true);
                Hat.sprite = AppearanceManager.Instance.Hats[hatIndex].HatSprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                Hat.gameObject.SetActive(false);
            }
        }

        public void SetGlasses(int glassesIndex)
        {
            try
            {
                Glasses.gameObject.SetActive(true);
                Glasses.sprite = AppearanceManager.Instance.Glasses[glassesIndex].GlassSprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                Glasses.gameObject.SetActive(false);
            }
        }

        public void SetNeckItem(int neckItemIndex)
        {
            try
            {
                NeckItem.gameObject.SetActive(true);
                NeckItem.sprite = AppearanceManager.Instance.NeckItems[neckItemIndex].Sprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                NeckItem.gameObject.SetActive(false);
            }
        }

        public void SetCutieMark(int markIndex)
        {
            try
            {
                CutieMark.gameObject.SetActive(true);
                CutieMark.sprite = AppearanceManager.Instance.CutieMarks[markIndex].MarkSprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                CutieMark.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Both ears always show the same earring sprite, or are hidden together.
        /// </summary>
        public void SetEarring(int earringIndex)
        {
            try
            {
                EarringLeft.gameObject.SetActive(true);
                EarringLeft.sprite = AppearanceManager.Instance.Earrings[earringIndex].Sprite;

                EarringRight.gameObject.SetActive(true);
                EarringRight.sprite = AppearanceManager.Instance.Earrings[earringIndex].Sprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                EarringLeft.gameObject.SetActive(false);
                EarringRight.gameObject.SetActive(false);
            }
        }

        public void SetChestItem(int index)
        {
            try
            {
                ChestItemBody.gameObject.SetActive(true);
                ChestItemBody.sprite = AppearanceManager.Instance.ChestItems[index].BodySprite;
                Sprite shoulderSprite = AppearanceManager.Instance.ChestItems[index].ShoulderSprite;
                // Items without a shoulder sprite show only the body part, and both shoulder
                // renderers are hidden.
                if (shoulderSprite != null)
                {
                    ChestItemLeftShoulder.gameObject.SetActive(true);
                    ChestItemLeftShoulder.sprite = AppearanceManager.Instance.ChestItems[index].ShoulderSprite;

                    ChestItemRightShoulder.gameObject.SetActive(true);
                    ChestItemRightShoulder.sprite = AppearanceManager.Instance.ChestItems[index].ShoulderSprite;
                }
                else
                {
                    ChestItemLeftShoulder.gameObject.SetActive(false);
                    ChestItemRightShoulder.gameObject.SetActive(false);
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                ChestItemBody.gameObject.SetActive(false);
                ChestItemLeftShoulder.gameObject.SetActive(false);
                ChestItemRightShoulder.gameObject.SetActive(false);
            }
        }

        public void SetHandItem(int index)
        {
            try
            {
                HandItemLeft.gameObject.SetActive(true);
                HandItemLeft.sprite = AppearanceManager.Instance.HandItems[index].Sprite;

                HandItemRight.gameObject.SetActive(true);
                HandItemRight.sprite = AppearanceManager.Instance.HandItems[index].Sprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                HandItemLeft.gameObject.SetActive(false);
                HandItemRight.gameObject.SetActive(false);
            }
        }

        public void SetLegItem(int index)
        {
            try
            {
                LegItemLeft.gameObject.SetActive(true);
                LegItemLeft.sprite = AppearanceManager.Instance.LegItems[index].Sprite;

                LegItemRight.gameObject.SetActive(true);
                LegItemRight.sprite = AppearanceManager.Instance.LegItems[index].Sprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                LegItemLeft.gameObject.SetActive(false);
                LegItemRight.gameObject.SetActive(false);
            }
        }

        public void SetFaceItem(int index)
        {
            try
            {
                FaceItem.gameObject.SetActive(true);
                FaceItem.sprite = AppearanceManager.Instance.FaceItems[index].Sprite;
            }
            catch (ArgumentOutOfRangeException)
            {
                FaceItem.gameObject.SetActive(false);
            }
        }

        public void SetStink(float value)
        {
            // The value is passed unchanged to the stink effect's Lerp property.
            StinkObject.Lerp = value;
        }

        public void MakeDiaperDirty()
        {
            // Only the first Diaper found under the torso is dirtied. Nothing happens if there is
            // none.
            Diaper diaper = Torso.GetComponentInChildren<Diaper>();
            if (diaper != null)
            {
                diaper.MakeDirty();
            }
        }

        public void PutDiaper(Diaper diaper)
        {
            // Requires a Diaper under the torso, since the result is used without a null check.
            // The old diaper's transform is kept as the pose for the new one.
            Diaper torsoDiaper = Torso.GetComponentInChildren<Diaper>();
            Transform diaperTransform = torsoDiaper.transform;

            // A new diaper is only fitted when the current one is dirty. Otherwise the offered
            // diaper is sent to ShiftLeft and the old one stays on.
            if (torsoDiaper.IsDirty)
            {
                // The new diaper takes the old one's pose under the torso. It becomes a trigger
                // with physics simulation off and zero motion, is marked as worn, and is dropped
                // from the free play items.
                diaper.AddHygiene();
                diaper.transform.parent = Torso.transform;
                diaper.transform.position = diaperTransform.position;
                diaper.transform.rotation = diaperTransform.rotation;
                torsoDiaper.PutOff();
                diaper.GetComponent<Collider2D>().isTrigger = true;
                diaper.GetRigidbody2D.simulated = false;
                diaper.GetRigidbody2D.velocity = Vector2.zero;
                diaper.GetRigidbody2D.angularVelocity = 0;
                diaper.OnPony = true;
                diaper.transform.localScale = Vector3.one;
                PlayItemsManager.Instance.Remove(diaper.GetComponent<PlayItem>());
            }
            else
            {
                diaper.ShiftLeft();
            }
        }
    }
}
