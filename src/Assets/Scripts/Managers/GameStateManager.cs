using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Holds what the player is doing in the scene. Drags start only in the Play state; the
    /// draggables, the furniture mover, the appearance editor and the camera zoomer switch the
    /// state while they work and give Play back when they end.
    /// </summary>
    public class GameStateManager : MonoBehaviour
    {
        public enum States
        {
            Play,
            DragItem,
            DragPony,
            PonyAppereanceEdit,
            DistanceZoom,
            MoveEdit
        }

        public static GameStateManager Instance;

        public States State { get; set; }

        private void Awake()
        {
            Instance = this;
            State = States.Play;
        }

        public void SetPlayState()
        {
            State = States.Play;
        }
    }
}
