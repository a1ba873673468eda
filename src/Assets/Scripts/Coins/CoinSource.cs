/*
 * Spawns a pooled Coin from MasterOfCoin at this object's position, plays its enable sound and
 * gives it this source's Value.
 */
using Assets.Plugins.RichUnity.Audio;
using UnityEngine;

namespace Assets.Scripts.Coins
{
    public class CoinSource : MonoBehaviour
    {
        public int Value;

        public void Spawn()
        {
            Coin coin = MasterOfCoin.Instance.Spawn<Coin>();
            coin.EnableSoundSource.PlaySound();
            coin.Value = Value;
            coin.transform.position = transform.position;
        }
    }
}
