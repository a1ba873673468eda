/*
 * A pooled coin that rises, then flies away and shrinks before crediting its value to
 * MasterOfCoin. OnEnable resets the counters, scale and animator for reuse. While fewer than
 * RotationNumber rotations have been counted, Update moves the coin up by TakeOffSpeed each frame.
 * Once OnRotationHappened has counted enough rotations, it stops the animator and sends the
 * SmoothMover toward y = 200. Update then shrinks the coin and, after SmoothTime, deactivates it
 * and adds its value, which is scaled in desktop mode. Without a CoinDisplay, the coin credits its
 * value at once.
 */
using Assets.Plugins.RichUnity.Audio;
using static Assets.Plugins.RichUnity.Spawners.ObjectPool;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Coins
{
    public class Coin : PoolableObject
    {
        public int Value;
        public float TakeOffSpeed;
        public int RotationNumber;
        SmoothMover smoothMover;
        Animator animator;
        float toDisplayTime;
        Vector3 initialScale;
        public SoundSource EnableSoundSource;
        int currentRotationNumber;

        public void Awake()
        {
            smoothMover = GetComponent<SmoothMover>();
            animator = GetComponent<Animator>();
            // The scale is captured once, so every reuse from the pool starts from the prefab's
            // size.
            initialScale = transform.localScale;
        }

        public override void OnEnable()
        {
            base.OnEnable();
            currentRotationNumber = 0;
            animator.enabled = true;
            toDisplayTime = 0;
            transform.localScale = initialScale;
            // The mover stays off during the rise, and Update turns it back on when the rotations
            // are done.
            smoothMover.enabled = false;

            // The achievement call is made only outside the MainMenu scene, in desktop mode, and
            // when a Steam manager instance exists.
            if (SceneManager.GetActiveScene().name != "MainMenu" && DesktopManager.Instance.DesktopModeOn && MySteamManager.Instance != null)
            {
                MySteamManager.Instance.OpenAchievement();
            }
        }
        
        public void Update()
        {
            if (RotationHappening)
            {
                Vector3 position = transform.position;
                // The rise is a fixed amount per frame, not scaled by deltaTime.
                position.y += TakeOffSpeed;
                transform.position = position;
            }
            else
            {
                if (!smoothMover.enabled)
                {
                    smoothMover.enabled = true;
                }
                toDisplayTime += Time.deltaTime;
                // Vector3.Lerp clamps t to 1, so the coin reaches zero size after one second
                // whatever SmoothTime is. With a SmoothTime of 0.5, the coin vanishes at half its
                // size.
                transform.localScale = Vector3.Lerp(initialScale, Vector3.zero, toDisplayTime);
                if (toDisplayTime >= smoothMover.SmoothTime)
                {
                    gameObject.SetActive(false);
                    // In desktop mode the value is multiplied by DesktopCoinsCoeff and truncated:
                    // a Value of 5 with a coefficient of 1.5 credits 7.
                    MasterOfCoin.Instance.CoinValue.AddValue(!DesktopManager.Instance.DesktopModeOn ? Value : (int)(Value * Ponies.PonyConstants.DesktopCoinsCoeff));
                }
            }
        }

        public void OnRotationHappened()
        {
            currentRotationNumber++;
            // The branch is entered once the count reaches RotationNumber.
            if (!RotationHappening)
            {
                if (CoinDisplay.Instance != null)
                {
                    animator.enabled = false;

                    Vector3 position = transform.position;
                    // Only y changes, so the coin flies straight up to world y = 200.
                    position.y = 200f;
                    smoothMover.TargetPosition = position;
                    smoothMover.BeginMoving(true);
                }
                else
                {
                    // With no coin display to fly toward, the value is credited immediately.
                    gameObject.SetActive(false);
                    MasterOfCoin.Instance.CoinValue.AddValue(!DesktopManager.Instance.DesktopModeOn ? Value : (int)(Value * Ponies.PonyConstants.DesktopCoinsCoeff));
                }
            }
        }

        bool RotationHappening
        {
            get { return currentRotationNumber < RotationNumber; }
        }
    }
}
