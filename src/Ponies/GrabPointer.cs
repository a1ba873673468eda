/*
 * Shows a grab pointer at a dragged object's target point, with a line sprite stretched and
 * rotated from the pointer to a point on the object. Begin activates it, plays the grab sound and
 * shows either all children or only the star particles. LateUpdate re-lays the line each frame and
 * ticks the disable timer. End plays the release sound, hides the children and starts that timer,
 * which deactivates the object once the release clip's length has passed. One static instance is
 * kept, and later copies are destroyed.
 */
using Assets.Plugins.RichUnity.Audio;
using Assets.Plugins.RichUnity.Math;
using Assets.Plugins.RichUnity.Timers;
using Assets.Scripts.Dragging;
using UnityEngine;

namespace Ponies
{
    public class GrabPointer : MonoBehaviour
    {
        public static GrabPointer Instance;

        public DraggableObject DraggableObject { get; private set; }

        public SpriteRenderer Body;
        public SpriteRenderer Line;
        public AudioClip BeginDragClip;
        public AudioClip EndDragClip;
        private SoundSource audioSource;

        public ParticleSystem StarsPS;

        private UnityEventTimer disableTimer = new UnityEventTimer();

        public float GrabSoundVolume = 1;

        private void Awake()
        {
            // The first instance registers itself and starts hidden until Begin is called.
            if (Instance == null)
            {
                Instance = this;
                gameObject.SetActive(false);
            }
            else
                Destroy(gameObject);

            audioSource = GetComponent<SoundSource>();
            disableTimer.Looped = false;
            // The hide delay equals the release clip's length, so the object stays active that
            // long after End.
            disableTimer.TimeLimit = EndDragClip.length;
            disableTimer.EndedEvent.AddListener(DisableObject);
        }

        public void Begin(DraggableObject draggableObject, bool enableCursor = true)
        {
            DraggableObject = draggableObject;
            gameObject.SetActive(true);

            UpdateProperties();

            if (enableCursor)
                EnableChildren(true);
            else
                EnableOnlyStars();

            // Cancels a countdown left by an earlier End, so a re-grab within that delay is not
            // hidden by it.
            disableTimer.EndNoEvent();
            audioSource.SoundClip = BeginDragClip;
            audioSource.PlaySound(1f, GrabSoundVolume, false);
        }

        private void UpdateProperties()
        {
            Vector3 pos = transform.position;
            pos.Set(DraggableObject.Target.x, DraggableObject.Target.y, pos.z);
            transform.position = pos;
            // The line ends half of DraggingOffsetY along the object's up axis.
            Vector3 endPlace = DraggableObject.transform.position + DraggableObject.transform.up * DraggableObject.DraggingOffsetY / 2;
            // The line sits at the midpoint and is then stretched and rotated to reach from the
            // pointer to the end point.
            Vector3 middlePlace = Vector3.Lerp(transform.position, endPlace, 0.5f);
            Line.gameObject.transform.position = middlePlace;
            Vector3 pointerToEnd = endPlace - transform.position;
            float distance = pointerToEnd.magnitude;
            float lineWidth = Line.sprite.bounds.max.x - Line.sprite.bounds.min.x;
            Vector3 localScale = Line.transform.localScale;
            // The line is stretched to the pointer-to-object distance, divided by the sprite's
            // width and the pointer's own x scale: width 0.5, distance 2, pointer scale 1 gives
            // 2 / 0.5 / 1 = 4.
            localScale.x = distance / lineWidth / transform.localScale.x;
            Line.transform.localScale = localScale;
            Vector3 angles = Line.gameObject.transform.eulerAngles;
            angles.z = Vector3Utils.AngleX(pointerToEnd);
            Line.gameObject.transform.eulerAngles = angles;
        }

        public void LateUpdate()
        {
            if (DraggableObject != null)
                UpdateProperties();

            // The timer is driven only from here, so it advances only while this object is active.
            disableTimer.Update(Time.deltaTime);
        }


        public void End()
        {
            audioSource.SoundClip = EndDragClip;
            audioSource.PlaySound(1f, GrabSoundVolume, false);
            EnableChildren(false);

            disableTimer.Start();
        }


        private void DisableObject()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Other children keep whatever active state they already had.
        /// </summary>
        private void EnableOnlyStars()
        {
            StarsPS.gameObject.SetActive(true);
        }

        private void EnableChildren(bool enable)
        {
            foreach (Transform child in transform)
                child.gameObject.SetActive(enable);
        }
    }
}
