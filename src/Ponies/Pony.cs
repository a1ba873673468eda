/*
 * Binds a saved pet record (ponyData) to a live body in the scene and keeps the two in step. Start
 * builds the body prefab for the pet's age, applies its appearance and colors, creates named
 * timers that drain or restore needs, and hooks each need's change event to a handler here. Every
 * frame Update advances those timers and copies the remaining grow time and the body position back
 * into ponyData. Need changes go through AddProperty or SetProperty; the hooked handlers then
 * drive icons, eyes, mouth, mood and state. SetState switches between idle, sleep and death, and
 * death pauses the timers until resurrection or burial.
 */
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.Dragging;
using Assets.Scripts.Managers;
using UnityEngine;
using System.Collections;
using System;
using Assets.Plugins.RichUnity.Math;
using Assets.Scripts.Pony.Appearance;
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Properties;
using UnityEngine.SceneManagement;
using Assets.Scripts.Colorizables;
using Assets.Scripts.Items;
using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.UI.Ponies;
using Ponies.Appearance;
using Ponies.DialogTrees;

namespace Ponies
{
    /// <summary>
    /// A MonoBehaviour on the pet's root object; the visible body is a child instantiated at Start,
    /// so body-dependent members work only after Start has run.
    /// </summary>
    public class Pony : MonoBehaviour
    {
        /// <summary>
        /// Persistent state of the pet: read during Start, and written back every frame by
        /// UpdateDataParams (grow time and position) and by every state, mood and property change.
        /// </summary>
        public PonyData ponyData;

        /// <summary>
        /// These four components are taken from this same GameObject in Awake, so they must sit
        /// beside Pony on the prefab.
        /// </summary>
        private MoodConditionManager moodManager;
        private ProperyIconSpawner iconSpawner;
        private NotificationOfNeeds notificationsOfNeeds;
        private PonyRandomPhrases randomPhrases;

        public DialogTree dialogTree;

        /// <summary>
        /// Body, eyes and mouth are looked up among the children of the instantiated body prefab,
        /// and are looked up again after GrowUp swaps that prefab.
        /// </summary>
        public Body body;
        public Eyes eyes;
        public Appearance.Mouth mouth;

        /// <summary>
        /// Body prefabs indexed by the integer value of Age. GrowUp finds the live body by the name
        /// "Body_&lt;age&gt;(Clone)", so the prefab at index n must be named "Body_n" for that
        /// lookup to succeed.
        /// </summary>
        public GameObject[] Bodies = new GameObject[4];

        /// <summary>
        /// Timers are addressed by the string names in PonyConstants; the same name creates,
        /// pauses, resumes and indexes a timer.
        /// </summary>
        private readonly UnityEventTimersBundle<string> eventTimersBundle = new UnityEventTimersBundle<string>();

        /// <summary>
        /// Raised by CheckLocation when the pet belongs to a scene other than the active one and
        /// its body is hidden.
        /// </summary>
        public event Action<Pony> OnDisablePony;
        public PonyPortrait PonyPortrate { get; set; }

        /// <summary>
        /// Position, Scale and Rotation act on the body child, not on this root transform, since
        /// physics moves the body while the root stays put.
        /// </summary>
        public Vector3 Position
        {
            get { return body.transform.position; }
            set { body.transform.position = value; }
        }

        public Vector3 Scale
        {
            get { return body.transform.localScale; }
            set { body.transform.localScale = value; }
        }

        public Quaternion Rotation
        {
            get { return body.transform.rotation; }
            set { body.transform.rotation = value; }
        }

        public Vector3 MouthPosition => mouth.transform.position;
        public Vector3 HeadPositon => body.HeadPosition;
        /// <summary>
        /// True from Bury or BeginRessurection; the resurrection coroutine sets it back to false
        /// just before reviving.
        /// </summary>
        public bool RessurectionBegan { get; private set; }
        /// <summary>
        /// Request flag consumed by Update: CheckLocation raises it, and it stays raised until a
        /// portrait exists to refresh.
        /// </summary>
        public bool UpdatePortraitLocationIcon { get; set; }

        /// <summary>
        /// Awake gives the needs notifier its owner and builds the dialog tree; both come before
        /// Start, which needs the dialog and notification objects ready.
        /// </summary>
        private void Awake()
        {
            moodManager = GetComponent<MoodConditionManager>();
            iconSpawner = GetComponent<ProperyIconSpawner>();

            notificationsOfNeeds = GetComponent<NotificationOfNeeds>();
            notificationsOfNeeds.Init(this);
            randomPhrases = GetComponent<PonyRandomPhrases>();

            dialogTree = new Dialog_0(this);
            dialogTree.InitTree();
        }

        /// <summary>
        /// Pushes the three saved colors into the body's colorable bundles; these bundles belong to
        /// the current body instance, so this runs again after every body swap.
        /// </summary>
        private void Colorize()
        {
            GetBodyBundle().Color = ponyData.BodyColor;
            GetEyesBundle().Color = ponyData.EyesColor;
            GetHairBundle().Color = ponyData.HairColor;
        }

        /// <summary>
        /// ponyData.Init runs first because the whole initialization chain reads from ponyData.
        /// </summary>
        private void Start()
        {
            ponyData.Init();
            InitializeByDataOnEnable();

            float x = ponyData.Position.X;
            float y = ponyData.Position.Y;

            // A saved height below -5 is treated as invalid and replaced by a random height in
            // [-3.5, 5); for example, a saved y of -7 becomes something like 1.2, while a saved y
            // of -4 is kept.
            if (y < -5)
                y = UnityEngine.Random.Range(-3.5f, 5f);

            // Depth is always forced to the play layer, whatever was saved.
            body.transform.position = new Vector3(x, y, PonyConstants.PlayLayerZ);
        }

        /// <summary>
        /// The order matters: the body must exist before OnSetBodyUpdate searches the children, and
        /// the timers must exist before CallEventsOnInitialization, because a satiety of zero
        /// resumes the HealthReduce timer by name.
        /// </summary>
        private void InitializeByDataOnEnable()
        {
            InstantiateBodyOnAge();

            InstantiateBasicTimers();

            OnSetBodyUpdate();

            SetPropertyEvents();

            CallEventsOnInitialization();
        }

        /// <summary>
        /// Freezes dragging, flying and the need timers while the pet is being created.
        /// HealthReduce and RestIncrease are left as they are.
        /// </summary>
        public void OnStartCeration()
        {
            DragEnabled = false;
            PausePropertiesOnCreation();
            CanFly = false;
        }

        public void OnEndCreation()
        {
            DragEnabled = true;
            ResumePropertiesAfterCreation();
            CanFly = true;
        }

        public bool DragEnabled
        {
            get => body.DragEnabled;
            set => body.DragEnabled = value;
        }

        public bool CanFly
        {
            get => body.CanFly;
            set => body.CanFly = value;
        }

        /// <summary>
        /// The new body is parented under this object. The cast uses ponyData.age directly, so
        /// Bodies must hold an entry for every Age value.
        /// </summary>
        private GameObject InstantiateBodyOnAge()
        {
            return Instantiate(Bodies[(int) ponyData.age], transform);
        }

        /// <summary>
        /// Reapplies every saved appearance index, the colors, mood, eye state, race and state to
        /// the current body. It runs at start and after each growth step, because a new body prefab
        /// starts with default visuals.
        /// </summary>
        private void OnSetBodyUpdate()
        {
            GetAppearanceComponents();

            SetHairstyle(ponyData.HairstyleIndex);
            SetHat(ponyData.HatIndex);
            SetGlasses(ponyData.GlassesIndex);
            SetCutieMark(ponyData.CutieMarkIndex);
            SetNeckItem(ponyData.NeckIndex);
            SetEarring(ponyData.EarringIndex);
            SetChestItem(ponyData.ChestItemIndex);
            SetHandItem(ponyData.HandItemIndex);
            SetLegItem(ponyData.LegItemIndex);
            SetFaceItem(ponyData.FaceItemIndex);

            Colorize();
            moodManager.UpdateCondition();
            eyes.SetStateByRest(ponyData.Rest);
            body.SetRace(ponyData.race);
            // Restoring a saved Death state here goes through SetState, which then calls Die
            // without the scream or camera pan because the previous state is already Death.
            SetState(ponyData.state);

            body.SetLayer("Pony");

            // Ends by hiding or showing the body according to the scene the pet is saved in.
            CheckLocation();
        }

        /// <summary>
        /// GetComponentInChildren returns the first match, so only one body may be present when
        /// this runs; GrowUp destroys the old body first for that reason.
        /// </summary>
        private void GetAppearanceComponents()
        {
            eyes = GetComponentInChildren<Eyes>();
            mouth = GetComponentInChildren<Appearance.Mouth>();
            body = GetComponentInChildren<Body>();
        }

        public void SetRace(Race race)
        {
            ponyData.race = race;
            body.SetRace(ponyData.race);
        }

        /// <summary>
        /// Renderer i of the hair bundle receives sprite i of the chosen style, so each style must
        /// supply at least as many sprites as the bundle has renderers.
        /// </summary>
        public void SetHairstyle(int hairstyleIndex)
        {
            ColorizableSpriteBundle hairBundle = GetHairBundle();

            for (var i = 0; i < hairBundle.SpriteRenderers.Length; i++)
            {
                hairBundle.SpriteRenderers[i].sprite =
                    AppearanceManager.Instance.Hairstyles[hairstyleIndex].HairStyleSprites[i];
            }
        }

        public void SetHat(int hatIndex)
        {
            body.SetHat(hatIndex);
        }

        public void SetGlasses(int glassesIndex)
        {
            body.SetGlasses(glassesIndex);
        }

        public void SetCutieMark(int markIndex)
        {
            body.SetCutieMark(markIndex);
        }

        public void SetNeckItem(int index)
        {
            body.SetNeckItem(index);
        }

        public void SetEarring(int index)
        {
            body.SetEarring(index);
        }

        public void SetChestItem(int index)
        {
            body.SetChestItem(index);
        }

        public void SetHandItem(int index)
        {
            body.SetHandItem(index);
        }

        public void SetLegItem(int index)
        {
            body.SetLegItem(index);
        }

        public void SetFaceItem(int index)
        {
            body.SetFaceItem(index);
        }

        /// <summary>
        /// Creates every need timer. Of these, HealthReduce, RestIncrease and PoopOnFloorDelay pass
        /// false as the fourth argument, and those are the ones this class starts or resumes itself
        /// later: on zero satiety, on sleep, and after a poop.
        /// </summary>
        private void InstantiateBasicTimers()
        {
            eventTimersBundle.InstantiateTimer(PonyConstants.HealthReduceTimerName, true, PonyConstants.HealthReducePeriod,
                false, () => { AddProperty(ponyData.Health, -1); });

            // The first growth period is the remaining time saved in ponyData, so growth continues
            // across sessions; after each step GrowUp resets it to GrowingUpPeriod.
            eventTimersBundle.InstantiateTimer(PonyConstants.AgeUpdateTimerName, true, ponyData.TimeRemainingToGrow, true, GrowUp);

            eventTimersBundle.InstantiateTimer(PonyConstants.RestReduceTimerName, true, PonyConstants.RestReducePeriod, true,
                () => { AddProperty(ponyData.Rest, -1); });

            eventTimersBundle.InstantiateTimer(PonyConstants.ToiletReduceTimerName, true, PonyConstants.ToiletReducePeriod, true,
                () => { AddProperty(ponyData.Toilet, -1); });

            eventTimersBundle.InstantiateTimer(PonyConstants.SatietyReduceTimerName, true, PonyConstants.SatietyReducePeriod, true,
                () => { AddProperty(ponyData.Satiety, -1); });

            eventTimersBundle.InstantiateTimer(PonyConstants.HygieneReduceTimerName, true, PonyConstants.HygieneReducePeriod, true,
                () => { AddProperty(ponyData.Hygiene, -1); });

            eventTimersBundle.InstantiateTimer(PonyConstants.FunReduceTimerName, true, PonyConstants.FunReducePeriod, true,
                () => { AddProperty(ponyData.Fun, -1); });

            eventTimersBundle.InstantiateTimer(PonyConstants.RestIncreaseTimerName, true, PonyConstants.RestIncreasePeriod, false,
                () => { AddProperty(ponyData.Rest, 1); });

            // Has no callback; it only serves as a cooldown, checked through TimerOn in
            // OnToiletChangedEvent.
            eventTimersBundle.InstantiateTimer(PonyConstants.PoopOnFloorDelayTimerName, false, PonyConstants.PoopOnFloorDelay,
                false, null);

            // When it fires, it updates the need notifications, shows a random phrase, and
            // re-rolls its own period between Min and Max. While the body is inactive (the pet is
            // in another scene), it does nothing and keeps its old period.
            eventTimersBundle.InstantiateTimer(PonyConstants.NotificationsOfNeedsTimerName, true,
                PonyConstants.NotificationsOfNeedsPeriodMin, true, () =>
            {
                if (body.gameObject.activeInHierarchy)
                {
                    notificationsOfNeeds.UpdateNeeds();
                    randomPhrases.SpawnRandomPhrase();
                    eventTimersBundle[PonyConstants.NotificationsOfNeedsTimerName].TimeLimit =
                        UnityEngine.Random.Range(PonyConstants.NotificationsOfNeedsPeriodMin, PonyConstants.NotificationsOfNeedsPeriodMax);
                }
            });
        }

        private void ResumePropertiesAfterCreation()
        {
            eventTimersBundle.ResumeTimer(PonyConstants.AgeUpdateTimerName, true);
            eventTimersBundle.ResumeTimer(PonyConstants.RestReduceTimerName, true);
            eventTimersBundle.ResumeTimer(PonyConstants.ToiletReduceTimerName, true);
            eventTimersBundle.ResumeTimer(PonyConstants.SatietyReduceTimerName, true);
            eventTimersBundle.ResumeTimer(PonyConstants.HygieneReduceTimerName, true);
            eventTimersBundle.ResumeTimer(PonyConstants.FunReduceTimerName, true);
            eventTimersBundle.ResumeTimer(PonyConstants.NotificationsOfNeedsTimerName, true);
        }

        private void PausePropertiesOnCreation()
        {
            eventTimersBundle.PauseTimer(PonyConstants.AgeUpdateTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.RestReduceTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.ToiletReduceTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.SatietyReduceTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.HygieneReduceTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.FunReduceTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.NotificationsOfNeedsTimerName);
        }

        /// <summary>
        /// Runs every frame. While dead, the saved grow time keeps its last value; the position is
        /// saved in every state.
        /// </summary>
        private void UpdateDataParams()
        {
            if (ponyData.state != State.Death)
                ponyData.TimeRemainingToGrow = eventTimersBundle[PonyConstants.AgeUpdateTimerName].RemainingTime;

            ponyData.Position.X = body.transform.position.x;
            ponyData.Position.Y = body.transform.position.y;
        }

        /// <summary>
        /// The portrait refresh happens at most once per CheckLocation call. If no portrait exists
        /// yet, the flag waits for one.
        /// </summary>
        private void Update()
        {
            if (UpdatePortraitLocationIcon && PonyPortrate != null)
            {
                PonyPortrate.UpdateLocationIcon();
                UpdatePortraitLocationIcon = false;
            }

            // Timers advance only inside this Update, so their callbacks run on the main thread
            // during this component's update.
            eventTimersBundle.UpdateTimers(Time.deltaTime);

            UpdateDataParams();
        }

        /// <summary>
        /// Moves the pet up one age step by swapping its body prefab; for example, a Teen becomes
        /// an Adult and the Teen body is replaced. Once the pet is Adult, the growth timer is
        /// simply paused.
        /// </summary>
        private void GrowUp()
        {
            if (ponyData.age != Age.Adult)
            {
                // A drag on the old body is ended first, since that body is about to be destroyed.
                var draggablePony = GrabPointer.Instance.DraggableObject as DraggablePony;
                if (draggablePony != null &&
                    draggablePony.Pony == this)
                {
                    draggablePony.End();
                }

                Transform beforeGrow = transform.Find("Body_" + (int) ponyData.age + "(Clone)");

                ponyData.age = (Age) ((int) ponyData.age + 1);

                var grownBody = InstantiateBodyOnAge();
                
                // The grown body takes over the old body's position and rotation, so the pet does
                // not jump.
                grownBody.transform.position = beforeGrow.position;
                grownBody.transform.rotation = beforeGrow.rotation;
                
                // DestroyImmediate is used because Destroy would leave the old body in place until
                // the end of the frame, and OnSetBodyUpdate would then pick up its components
                // instead of the new ones.
                DestroyImmediate(beforeGrow.gameObject);
                OnSetBodyUpdate();

                eventTimersBundle[PonyConstants.AgeUpdateTimerName].TimeLimit = PonyConstants.GrowingUpPeriod;
            }
            else
            {
                eventTimersBundle.PauseTimer(PonyConstants.AgeUpdateTimerName);
            }
        }

        /// <summary>
        /// The only place that changes ponyData.state. Death returns early, so its cry and sleep
        /// handling stay separate. Sleep and Idle also adjust the crying and sleep visuals and
        /// timers; any other state is just stored.
        /// </summary>
        public void SetState(State newState)
        {
            if (newState == State.Death)
            {
                // A pet dying asleep wakes first, so its sleep timers are back in place when it is
                // revived.
                if (ponyData.state == State.Sleep)
                    StopSleep();

                // Passes true only for a fresh death. A pet that was already dead, for example
                // when restored from a save, shows as dead without the scream or camera move.
                Die(ponyData.state != State.Death);
                ponyData.state = newState;

                if (PonyPortrate != null)
                    PonyPortrate.EnableFace();

                return;
            }

            // A pet in a bad mood stops crying while asleep and starts crying again on waking to
            // Idle.
            if (newState == State.Sleep)
            {
                if (ponyData.mood == Mood.Bad)
                    StopCry();

                StartSleep();
            }
            else if (newState == State.Idle)
            {
                if (ponyData.mood == Mood.Bad)
                    StartCry();

                if (ponyData.state == State.Sleep)
                    StopSleep();
            }

            ponyData.state = newState;

            if (PonyPortrate != null)
                PonyPortrate.EnableFace();
        }

        /// <summary>
        /// Ignored for a dead pet. The cry visuals and portrait change only when the mood actually
        /// changes, but the mouth is refreshed on every call.
        /// </summary>
        public void SetMood(Mood newMood)
        {
            if (ponyData.state == State.Death)
                return;

            if (ponyData.mood != newMood)
            {
                if (newMood == Mood.Bad)
                {
                    StartCry();
                }
                else if (ponyData.mood == Mood.Bad)
                {
                    StopCry();
                }

                ponyData.mood = newMood;

                if (PonyPortrate != null)
                    PonyPortrate.EnableFace();
            }

            mouth.SetMouthStateByMood(ponyData.mood);
        }

        /// <summary>
        /// All property changes are ignored while dead, which is why Ressurect leaves Death before
        /// setting any property. Mood and HUD update only when the property reports a nonzero
        /// DeltaValue after the change.
        /// </summary>
        public void AddProperty(Property property, int value)
        {
            if (ponyData.state != State.Death)
            {
                property.AddValue(value);
                if (property.DeltaValue != 0)
                    OnAnyPropertyChanged();
            }
        }

        /// <summary>
        /// Same as AddProperty, but sets an absolute value instead of adding to it.
        /// </summary>
        public void SetProperty(Property property, int value)
        {
            if (ponyData.state != State.Death)
            {
                Debug.Log("Hello");
                property.CurrentValue = value;
                if (property.DeltaValue != 0)
                    OnAnyPropertyChanged();
            }
        }

        /// <summary>
        /// Mood is not recomputed while asleep; StopSleep recomputes it on waking. The HUD updates
        /// in every state.
        /// </summary>
        private void OnAnyPropertyChanged()
        {
            if (ponyData.state != State.Sleep)
            {
                moodManager.UpdateCondition();
            }

            if (PonyPortrate != null)
                PonyPortrate.UpdateHudValues();
        }


        /// <summary>
        /// Floating icons appear only while the body is active. Health reaching exactly 0 triggers
        /// death.
        /// </summary>
        public void OnHealthChangedEvent(Property healthProperty)
        {
            if (EnableBody)
                iconSpawner.ShowHealth(healthProperty.DeltaValue);

            if (healthProperty.CurrentValue == 0)
            {
                SetState(State.Death);
            }
        }

        /// <summary>
        /// While awake, the eyes follow the rest level. While asleep, full rest wakes the pet, and
        /// each rest change may also add one health point when HealthIncreaseRandom is true.
        /// </summary>
        public void OnRestChangedEvent(Property restProperty)
        {
            if (EnableBody)
                iconSpawner.ShowRest(restProperty.DeltaValue);

            if (ponyData.state != State.Sleep)
            {
                eyes.SetStateByRest(restProperty);
            }
            else
            {
                if (restProperty.CurrentValue == restProperty.MaxValue)
                    SetState(State.Idle);

                if (PonyConstants.HealthIncreaseRandom)
                    AddProperty(ponyData.Health, 1);
            }
        }

        public void OnToiletChangedEvent(Property toiletProperty)
        {
            if (ponyData.state == State.Death)
                return;

            if (EnableBody)
                iconSpawner.ShowToilet(toiletProperty.DeltaValue);

            // The pet poops when toilet is below 5 and falling, at most once per PoopOnFloorDelay.
            // For example, a toilet value dropping from 5 to 4 triggers PoopOnFloor, which raises
            // it to 7 or 8 and starts the cooldown.
            if (toiletProperty.CurrentValue < 5 && toiletProperty.DeltaValue < 0)
            {
                var poopDelay = eventTimersBundle[PonyConstants.PoopOnFloorDelayTimerName];
                if (!poopDelay.TimerOn)
                {
                    PoopOnFloor();
                    poopDelay.Start();
                }
            }
        }

        /// <summary>
        /// Zero satiety starts the health drain; the property's resurrect event
        /// (OnSatietyRessurectEvent) pauses it again.
        /// </summary>
        public void OnSatietyChangedEvent(Property satietyProperty)
        {
            if (ponyData.state != State.Death)
            {
                if (EnableBody)
                    iconSpawner.ShowSatiety(satietyProperty.DeltaValue);

                if (satietyProperty.CurrentValue == 0)
                {
                    eventTimersBundle.ResumeTimer(PonyConstants.HealthReduceTimerName, true);
                }

                // Repeats once per point of positive DeltaValue; for example, eating 3 gives three
                // chances of one health point each. A zero or negative change skips the loop.
                for (var i = satietyProperty.DeltaValue; i > 0; i--)
                {
                    if (PonyConstants.HealthIncreaseRandom)
                        AddProperty(ponyData.Health, 1);
                }
            }
        }

        /// <summary>
        /// Resumes the health drain, unless the pet is dead.
        /// </summary>
        public void OnSatietyZeroEvent()
        {
            if (ponyData.state != State.Death)
            {
                eventTimersBundle.ResumeTimer(PonyConstants.HealthReduceTimerName, true);
            }
        }

        public void OnSatietyRessurectEvent()
        {
            eventTimersBundle.PauseTimer(PonyConstants.HealthReduceTimerName);
        }

        /// <summary>
        /// Maps the hygiene ratio to the stink level: at most 0.1 gives 1, at most 0.3 gives 0.7,
        /// at most 0.5 gives 0.4, at most 0.6 gives 0.1, and anything above gives 0. For example, 4
        /// of 10 gives a ratio of 0.4, a stink of 0.4 and a dirty diaper.
        /// </summary>
        public void OnHygieneChangedEvent(Property hygieneProperty)
        {
            if (EnableBody)
                iconSpawner.ShowHygiene(hygieneProperty.DeltaValue);

            float stinkFillAmount = 0.0f;

            // The cast to float avoids integer division, which would give 0 for any value below
            // the maximum.
            float value = (float) hygieneProperty.CurrentValue / hygieneProperty.MaxValue;
            if (value <= 0.1f)
            {
                stinkFillAmount = 1f;
            }
            else if (value <= 0.3f)
            {
                stinkFillAmount = 0.7f;
            }
            else if (value <= 0.5f)
            {
                stinkFillAmount = 0.4f;
            }
            else if (value <= 0.6f)
            {
                stinkFillAmount = 0.1f;
            }

            body.SetStink(stinkFillAmount);

            if (value <= 0.6f)
            {
                body.MakeDiaperDirty();
            }
        }

        public void OnFunChangedEvent(Property funProperty)
        {
            if (EnableBody)
                iconSpawner.ShowFun(funProperty.DeltaValue);

            // The pet laughs when fun rose, or when fun is at its maximum with no change (as in
            // the initialization call), and only while idle and in a mood above Normal (this
            // relies on the order of the Mood enum).
            if (funProperty.DeltaValue > 0 || (funProperty.DeltaValue == 0 && funProperty.CurrentValue == funProperty.MaxValue))
            {
                if (ponyData.mood > Mood.Normal && ponyData.state == State.Idle)
                {
                    mouth.StartLaugh();
                }
            }
        }

        /// <summary>
        /// Runs once per Start. Health, rest, toilet, satiety, hygiene and fun get value-change
        /// handlers; satiety also gets its resurrect handler.
        /// </summary>
        private void SetPropertyEvents()
        {
            ponyData.Health.OnValueChangedEvent.AddListener(OnHealthChangedEvent);
            ponyData.Rest.OnValueChangedEvent.AddListener(OnRestChangedEvent);
            ponyData.Toilet.OnValueChangedEvent.AddListener(OnToiletChangedEvent);

            ponyData.Satiety.OnValueChangedEvent.AddListener(OnSatietyChangedEvent);
            ponyData.Satiety.OnRessurectEvent.AddListener(OnSatietyRessurectEvent);

            ponyData.Hygiene.OnValueChangedEvent.AddListener(OnHygieneChangedEvent);

            ponyData.Fun.OnValueChangedEvent.AddListener(OnFunChangedEvent);
        }

        /// <summary>
        /// Runs the handlers once with the loaded values, so eyes, stink, the health drain and the
        /// laugh match the saved state before any change happens.
        /// </summary>
        private void CallEventsOnInitialization()
        {
            if (ponyData.state != State.Death)
            {
                OnRestChangedEvent(ponyData.Rest);
                OnSatietyChangedEvent(ponyData.Satiety);
                OnHygieneChangedEvent(ponyData.Hygiene);
                OnFunChangedEvent(ponyData.Fun);
            }
        }

        /// <summary>
        /// Three outcomes. A sick pet given tablets gains one health point. A sick pet given
        /// anything else vomits and gains no satiety. A healthy pet chews (when mustHrum is true),
        /// vomits if already full, and still has the satiety added.
        /// </summary>
        public void Feed(int value, bool mustHrum = true, bool isTablets = false)
        {
            if (ponyData.IsSick && isTablets)
            {
                AddProperty(ponyData.Health, 1);
            }
            else
            {
                if (mustHrum && !ponyData.IsSick)
                    mouth.Feed();

                if (ponyData.IsSick || ponyData.Satiety.CurrentValue == ponyData.Satiety.MaxValue)
                    Vomit();

                if (!ponyData.IsSick)
                    AddProperty(ponyData.Satiety, value);
            }
        }

        /// <summary>
        /// Each vomit costs 3 hygiene points; it does nothing for a dead pet.
        /// </summary>
        public void Vomit()
        {
            if (ponyData.state != State.Death)
            {
                mouth.Vomit();
                AddProperty(ponyData.Hygiene, -3);
            }
        }

        private void StartCry()
        {
            eyes.StartCry();
            mouth.StartCry();
            body.StartCry();
        }

        private void StopCry()
        {
            eyes.StopCry();
            mouth.StopCry();
            body.StopCry();
        }

        /// <summary>
        /// Refused when rest is already full, because a sleeping pet wakes as soon as rest reaches
        /// its maximum. Returns whether sleep started.
        /// </summary>
        public bool SleepRequest()
        {
            if (ponyData.Rest.CurrentValue != ponyData.Rest.MaxValue)
            {
                SetState(State.Sleep);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Closes an open dialog with this pet, starts restoring rest, and pauses the rest and fun
        /// decay; the other needs keep draining during sleep.
        /// </summary>
        private void StartSleep()
        {
            if (PonyDialogWindowUI.instance.pony == this)
            {
                PonyDialogWindowUI.instance.EndDialog();
            }
            
            eyes.StartSleep();
            mouth.StartSleep();
            body.StartSleep();

            eventTimersBundle.ResumeTimer(PonyConstants.RestIncreaseTimerName, true);
            eventTimersBundle.PauseTimer(PonyConstants.RestReduceTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.FunReduceTimerName);
        }

        /// <summary>
        /// Multiplies the scale by the factor, and CancelOutsideScale divides by it, so calls must
        /// be paired. With a factor of 0.5, Apply halves the scale and Cancel doubles it back; two
        /// Apply calls in a row would leave a quarter.
        /// </summary>
        public void ApplyOutsideScale()
        {
            Scale = body.transform.localScale * PonyConstants.OutsideFurniturePonyScale;
        }

        public void CancelOutsideScale()
        {
            Scale = body.transform.localScale * (1 / PonyConstants.OutsideFurniturePonyScale);
        }

        /// <summary>
        /// Undoes StartSleep's timer changes, then refreshes the eyes and mood that were held while
        /// asleep.
        /// </summary>
        private void StopSleep()
        {
            eyes.StopSleep();
            body.StopSleep();
            eyes.SetStateByRest(ponyData.Rest);
            moodManager.UpdateCondition();

            eventTimersBundle.PauseTimer(PonyConstants.RestIncreaseTimerName);
            eventTimersBundle.ResumeTimer(PonyConstants.RestReduceTimerName, true);
            eventTimersBundle.ResumeTimer(PonyConstants.FunReduceTimerName, true);
        }

        /// <summary>
        /// The integer Random.Range excludes its upper bound, so toilet rises by 3 or 4.
        /// </summary>
        public void PoopOnFloor()
        {
            AddProperty(ponyData.Toilet, UnityEngine.Random.Range(3, 5));
            AddProperty(ponyData.Hygiene, -3);
            body.SpawnShit();
            mouth.PlayPoopSound();
        }

        public void PoopInToilet()
        {
            AddProperty(ponyData.Toilet, UnityEngine.Random.Range(3, 5));
            mouth.PlayPoopSound();
        }

        /// <summary>
        /// needToAaaaah controls the death sound and the camera pan. The camera pans to the pet
        /// only when its head is not drawn by any camera and the pet is in the active scene.
        /// </summary>
        public void Die(bool needToAaaaah = true)
        {
            eyes.Die();
            mouth.Die(needToAaaaah);
            body.Die();

            if (needToAaaaah && !body.Head.gameObject.GetComponent<SpriteRenderer>().isVisible)
            {
                if (SceneManager.GetActiveScene().name == ponyData.Location)
                {
                    var smoothPanningCamera = Camera.main.gameObject.GetComponent<SmoothPanningCamera>();

                    Vector3 pos = smoothPanningCamera.transform.position;
                    pos.x = Position.x;
                    smoothPanningCamera.MoveTo(pos);

                    CameraZoomer.Instance.SetZoom(2);
                }
            }

            // Pauses all timers, including AgeUpdate. Ressurect resumes them, but for HealthReduce
            // and RestIncrease, as the revived pet is awake and fed.
            eventTimersBundle.PauseAll();
        }

        /// <summary>
        /// Reached only from the resurrection coroutine. Leaving Death first lets the SetProperty
        /// calls go through. Health is set to exactly 5, while rest, satiety and hygiene are only
        /// raised to 5 if they are lower.
        /// </summary>
        private void Ressurect()
        {
            SetState(State.Idle);

            eyes.Ressurect();

            if (ponyData.Rest < 5)
                SetProperty(ponyData.Rest, 5);

            eyes.SetStateByRest(ponyData.Rest);

            mouth.Ressurect();
            body.Ressurect();

            SetProperty(ponyData.Health, 5);

            if (ponyData.Satiety < 5)
                SetProperty(ponyData.Satiety, 5);

            if (ponyData.Hygiene < 5)
                SetProperty(ponyData.Hygiene, 5);

            eventTimersBundle.ResumeAll();
            eventTimersBundle.PauseTimer(PonyConstants.HealthReduceTimerName);
            eventTimersBundle.PauseTimer(PonyConstants.RestIncreaseTimerName);
            moodManager.UpdateCondition();
        }

        /// <summary>
        /// Acts only on a dead pet: the camera centres on it, it leaves any seat, and it can no
        /// longer be dragged. After a 2-second timer, the manager buries it and every timer in the
        /// bundle is removed.
        /// </summary>
        public void Bury()
        {
            if (ponyData.state == State.Death)
            {
                var smoothPanningCamera =
                    Camera.main.gameObject.GetComponent<SmoothPanningCamera>();

                Vector3 pos = smoothPanningCamera.transform.position;
                pos.x = Position.x;
                smoothPanningCamera.MoveTo(pos);

                CameraZoomer.Instance.SetZoom(2);

                if (SittingPlace != null)
                    SittingPlace.Undo();

                DragEnabled = false;
                eyes.Bury();
                body.Bury();

                RessurectionBegan = true;

                eventTimersBundle.InstantiateTimer("BuryTimer",
                    false, 2f, true, () =>
                    {
                        PoniesManager.Instance.BuryPony(this);
                        eventTimersBundle.RemoveAll();
                    });
            }
        }

        /// <summary>
        /// Acts only on a dead pet: the camera centres on it and the upward-push coroutine starts,
        /// which revives the pet when it ends.
        /// </summary>
        public void BeginRessurection()
        {
            if (ponyData.state == State.Death)
            {
                var smoothPanningCamera =
                    Camera.main.gameObject.GetComponent<SmoothPanningCamera>();

                Vector3 pos = smoothPanningCamera.transform.position;
                pos.x = Position.x;
                smoothPanningCamera.MoveTo(pos);

                CameraZoomer.Instance.SetZoom(2);

                RessurectionBegan = true;
                StartCoroutine(RessurectionCoroutine());
            }
        }

        /// <summary>
        /// Pushes the head upward once per physics step for 2.5 seconds of fixed time, then revives
        /// the pet. With a fixed step of 0.02 s, that is 125 pushes. The force is 72.1 for Child,
        /// Teen and Adult, and 62.5 for Baby or any other age.
        /// </summary>
        private IEnumerator RessurectionCoroutine()
        {
            float givenTime = 2.5f;
            float elapsedTime = 0f;
            float flyingForce;

            if (SittingPlace != null)
                SittingPlace.Undo();

            switch (ponyData.age)
            {
                case Age.Child:
                    flyingForce = 52.1f + 20f;
                    break;
                case Age.Teen:
                    flyingForce = 52.1f + 20f;
                    break;
                case Age.Adult:
                    flyingForce = 52.1f + 20f;
                    break;
                case Age.Baby:
                    flyingForce = 42.5f + 20f;
                    break;
                default:
                    flyingForce = 42.5f + 20f;
                    break;
            }

            while (elapsedTime < givenTime)
            {
                body.Head.GetComponent<Rigidbody2D>()
                    .AddForce(Vector2.up * flyingForce * 1f, ForceMode2D.Force);

                elapsedTime += Time.fixedDeltaTime;

                yield return new WaitForFixedUpdate();
            }

            RessurectionBegan = false;

            Ressurect();
        }

        public ColorizableSpriteBundle GetBodyBundle()
        {
            return body.GetBodyBundle();
        }

        public ColorizableSpriteBundle GetEyesBundle()
        {
            return body.GetEyesBundle();
        }

        public ColorizableSpriteBundle GetHairBundle()
        {
            return body.GetHairBundle();
        }

        /// <summary>
        /// The seat the pet is on. It is set by SetOnFurniture and cleared by SetFromFurniture;
        /// Bury and resurrection call Undo on it.
        /// </summary>
        public SitAction SittingPlace { get; set; }

        public void SetOnFurniture(SitAction sitAction)
        {
            body.SetOnPlace(sitAction.transform);
            SittingPlace = sitAction;
        }

        public void SetFromFurniture()
        {
            body.SetFromPlace();
            SittingPlace = null;
        }

        public bool BodyIsKinematic()
        {
            return body.Torso.isKinematic;
        }

        /// <summary>
        /// The offset is turned by the negative of the body's z angle and then applied relative to
        /// the body's own axes, which turn it back by that angle.
        /// </summary>
        public void MoveBy(float x, float y)
        {
            Vector3 offset = new Vector3(x, y);
            offset = Vector2Utils.Rotate(offset, -body.transform.localEulerAngles.z);

            body.transform.Translate(offset, body.transform);
        }

        /// <summary>
        /// Uses activeSelf, while the notifications timer checks activeInHierarchy, which is also
        /// false when a parent is inactive.
        /// </summary>
        public bool EnableBody
        {
            get => body.gameObject.activeSelf;
            set => body.gameObject.SetActive(value);
        }

        public void TrampolineJump(Vector3 up)
        {
            body.TrampolineJump(up);
        }

        public void ApplyTrampolineConstraints(bool apply)
        {
            body.ApplyTrampolineConstraints(apply);
        }

        /// <summary>
        /// Compares the saved location with the active scene's name. When they differ, it hides the
        /// body, raises OnDisablePony, and closes the phrase, dialog and appearance editor if they
        /// belong to this pet. When they match, it shows the body.
        /// </summary>
        public void CheckLocation()
        {
            if (ponyData.Location != SceneManager.GetActiveScene().name)
            {
                EnableBody = false;

                OnDisablePony?.Invoke(this);
                PonyPhrasesUISpawner.instance.HidePhrase(this);
                if (PonyDialogWindowUI.instance.pony == this)
                {
                    PonyDialogWindowUI.instance.EndDialog();
                }

                if (PonyAppereanceEditor.Instance.Pony == this)
                {
                    PonyAppereanceEditor.Instance.End(true);
                }
            }
            else
            {
                EnableBody = true;
            }

            UpdatePortraitLocationIcon = true;
        }

        /// <summary>
        /// Only records the new scene name; the body is hidden or shown on the next CheckLocation
        /// call.
        /// </summary>
        public void ChangeLocation(string location)
        {
            ponyData.Location = location;
        }

        /// <summary>
        /// Snaps the held object to the mouth and forces a good mood, which lasts until StopSuck
        /// recomputes the mood from the needs.
        /// </summary>
        public void StartSuck(Transform suckableObject)
        {
            suckableObject.position = mouth.transform.position;
            suckableObject.rotation = mouth.transform.rotation;

            SetMood(Mood.Good);

            Sucking = true;
        }

        public void StopSuck(Transform suckableObject)
        {
            DragEnabled = true;
            moodManager.UpdateCondition();
            Sucking = false;
        }

        public bool Sucking { get; set; }

        public void PutDiaper(Diaper diaper)
        {
            body.PutDiaper(diaper);
        }

        public BubbleContainer BubbleContainer => body.BubbleContainer;
    }
}
