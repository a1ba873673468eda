/*
 * Base state machine for a game. Awake sets Preparation and BeginGame switches to Play. While the
 * game is in Play, Update checks the victory and defeat conditions every frame and moves to
 * Victory or Defeat, calling the matching hook first. Both conditions return false here, so
 * subclasses must override them for a game to end.
 */
using UnityEngine;

namespace Assets.Scripts.Games
{
    public abstract class GameController : MonoBehaviour
    {
        public GameStates State { get; private set; }

        public virtual void Awake()
        {
            State = GameStates.Preparation;
        }

        public virtual void BeginGame()
        {
            // The guard makes repeated calls harmless. OnGameBegan runs while State still holds
            // the previous value.
            if (State != GameStates.Play)
            {
                OnGameBegan();
                State = GameStates.Play;
            }
        }

        /// <summary>
        /// Called when State changes to Play from another state.
        /// </summary>
        public virtual void OnGameBegan()
        {
        }

        public virtual void Start()
        {
        }

        public virtual bool VictoryHappened
        {
            get
            {
                return false;
            }
        }

        public virtual bool DefeatHappened
        {
            get
            {
                return false;
            }
        }

        protected virtual void OnVictoryHappened()
        {
        }

        protected virtual void OnDefeatHappened()
        {
        }

        protected virtual void Update()
        {
            // Victory and Defeat are final here: once State leaves Play, neither condition is
            // checked again.
            if (State == GameStates.Play)
            {
                // Victory is checked first, so when both conditions are true on the same frame the
                // game counts as a victory.
                if (VictoryHappened)
                {
                    OnVictoryHappened();
                    State = GameStates.Victory;
                }
                else if (DefeatHappened)
                {
                    OnDefeatHappened();
                    State = GameStates.Defeat;
                }
            }
        }

        public enum GameStates
        {
            Preparation,
            Play,
            Victory,
            Defeat
        }
    }
}
