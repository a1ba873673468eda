/*
 * Scales a particle effect's emission rate between MinRate and MaxRate according to Lerp, and
 * stops the effect when Lerp is about zero. Setting Lerp applies the new rate at once, and Awake
 * and OnEnable apply it again. LateUpdate fixes the world rotation at (-90, 0, 0) every frame, so
 * the emitter ignores any rotation from its parent.
 */
using UnityEngine;

namespace Assets.Scripts.Effects
{
    [RequireComponent(typeof(ParticleSystem))]
    public class Stink : MonoBehaviour
    {
        public float Lerp
        {
            get
            {
                return lerp;
            }
            set
            {
                lerp = value;
                SetEffectRate();
            }
        }

        [SerializeField]
        private float lerp;

        private ParticleSystem effect;

        public float MinRate;
        public float MaxRate;

        public void Awake()
        {
            effect = GetComponent<ParticleSystem>();
            SetEffectRate();
        }

        public void OnEnable()
        {
            SetEffectRate();
        }

        private void SetEffectRate()
        {
            // Any value within 0.0001 of zero counts as off.
            if (Mathf.Abs(lerp) < 0.0001f)
            {
                effect.Stop();
            }
            else
            {
                var emission = effect.emission;
                // Mathf.Lerp clamps Lerp to the range 0 to 1; with MinRate 2, MaxRate 10 and Lerp
                // 0.5 the rate is 6. Only constantMax is assigned on the new curve.
                emission.rateOverTime = new ParticleSystem.MinMaxCurve
                {
                    constantMax = Mathf.Lerp(MinRate, MaxRate, Lerp)
                };

                effect.Play();
            }
        }

        public void LateUpdate()
        {
            Vector3 rot = transform.eulerAngles;
            rot.x = -90f;
            rot.y = 0;
            rot.z = 0;
            transform.eulerAngles = rot;
        }
    }
}
