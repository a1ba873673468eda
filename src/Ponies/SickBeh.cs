/*
 * Each frame decides from a pony's Health and Hygiene whether it is sick, and keeps a thermometer
 * on its head to match. The first frame only caches the Pony. From then on the sickness flag is
 * updated with separate thresholds for falling sick and recovering. The thermometer is created
 * while the pony is sick and alive, and destroyed otherwise.
 */
using UnityEngine;

namespace Ponies
{
    public class SickBeh : MonoBehaviour
    {
        public GameObject term_prefab;


        private Pony pony;

        private GameObject thermometer;




        void Update()
        {
            if (pony == null)
            {
                pony = GetComponent<Pony>();
            }

            else
            {
                if (pony.ponyData.IsSick)
                {
                    // && binds tighter than ||, so death always clears sickness; otherwise both
                    // needs must be above 5. Between the thresholds the flag holds: Health 4 with
                    // Hygiene 6 keeps a sick pony sick and a well pony well.
                    if (pony.ponyData.Health > 5 && pony.ponyData.Hygiene > 5 || pony.ponyData.state == State.Death)
                    {
                        pony.ponyData.IsSick = false;
                    }
                }
                else
                {
                    // Falling sick needs both values at 3 or below.
                    if (pony.ponyData.Health <= 3 && pony.ponyData.Hygiene <= 3 && pony.ponyData.state != State.Death)
                    {
                        pony.ponyData.IsSick = true;
                    }
                }

                if (pony.ponyData.state != State.Death)
                {
                    if (pony.ponyData.IsSick && thermometer == null)
                    {
                        AddToPony();
                    }
                }

                if (pony.ponyData.state == State.Death || !pony.ponyData.IsSick)
                {
                    DropFromPony();
                }
            }
        }


        void AddToPony()
        {
            if (thermometer == null)
            {
                thermometer = Instantiate(term_prefab);            
            }

            thermometer.transform.SetParent(pony.body.Head.transform);
            Vector3 thermometerPos = pony.body.Head.transform.position;
            // The thermometer is placed 1.6 units along the head's up axis, with its local
            // rotation zeroed so it turns with the head.
            thermometerPos += pony.body.Head.transform.up * 1.6f;
            thermometer.transform.position = thermometerPos;
            thermometer.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }


        void DropFromPony()
        {
            if (thermometer != null)
            {
                // The thermometer is destroyed and forgotten, and a later sickness creates a new
                // one.
                Destroy(thermometer);
                thermometer = null;
            }
        }
    }
}
