/*
 * Object pool that shows need-change icons at a pony's mouth one at a time. Each Show method turns
 * a non-zero delta into a need/sign pair and queues it. ShowNext spawns an icon only while
 * IsShowing is false, and the icon's Disable calls TryShowNext, which clears the flag and shows
 * the next pair. For example, ShowHealth(2) followed at once by ShowFun(-1) shows the health plus
 * icon, and the fun minus waits in the queue until that icon disables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Plugins.RichUnity.Utils;

namespace Ponies
{
    public class ProperyIconSpawner : Assets.Plugins.RichUnity.Spawners.ObjectPool
    {
        public enum IconProperty
        {
            Health,
            Rest,
            Toilet, 
            Satiety,
            Hygiene,
            Fun
        };

        public enum IconSign
        {
            Plus,
            Minus
        }

        /// <summary>
        /// Pending icons in arrival order; a pair leaves the queue only once an icon has been
        /// spawned for it.
        /// </summary>
        private Queue<Pair<IconProperty, IconSign>> iconQueue = new Queue<Pair<IconProperty, IconSign>>();

        public bool IsShowing { get; set; }


        IconSign GetSign(int deltaValue)
        {
            // Callers filter out zero first, so a positive delta gives Plus and a negative one
            // gives Minus.
            return deltaValue > 0 ? IconSign.Plus : IconSign.Minus;
        }


        public void ShowHealth(int deltaValue)
        {
            if (deltaValue == 0)
            {
                return;
            }

            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Health, GetSign(deltaValue)));
            ShowNext();
        }


        public void ShowRest(int deltaValue)
        {
            if (deltaValue == 0)
            {
                return;
            }

            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Rest, GetSign(deltaValue)));
            ShowNext();
        }


        public void ShowToilet(int deltaValue)
        {
            if (deltaValue == 0)
            {
                return;
            }

            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Toilet, GetSign(deltaValue)));
            ShowNext();
        }

        public void ShowSatiety(int deltaValue)
        {
            if (deltaValue == 0)
            {
                return;
            }

            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Satiety, GetSign(deltaValue)));
            ShowNext();
        }


        public void ShowHygiene(int deltaValue)
        {
            if (deltaValue == 0)
            {
                return;
            }

            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Hygiene, GetSign(deltaValue)));
            ShowNext();
        }


        public void ShowFun(int deltaValue)
        {
            if (deltaValue == 0)
            {
                return;
            }

            iconQueue.Enqueue(new Pair<IconProperty, IconSign>(IconProperty.Fun, GetSign(deltaValue)));
            ShowNext();
        }


        public void TryShowNext()
        {
            IsShowing = false;
            ShowNext();
        }


        void ShowNext()
        {
            if (iconQueue.Count > 0 && !IsShowing)
            {

                var go = Spawn();
                // If the pool yields nothing, the pair stays queued and waits for the next
                // ShowNext call.
                if (go == null)
                    return;
                
                var icon = go.GetComponent<PropertyChangedIcon>();
                // Requires a Pony on this same GameObject.
                icon.transform.position = GetComponent<Pony>().MouthPosition;

                var pair = iconQueue.Dequeue();
                icon.Show(pair.Key, pair.Value);
                IsShowing = true;
            }
        }

    }
}
