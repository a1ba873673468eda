/*
 * Serializable minigame entry; MinigameController matches SceneName to the active scene to find
 * Title.
 */
using System;
using UnityEngine;

namespace Games
{
    [Serializable]
    public class MinigameDescriptor
    {
        public Sprite Icon;
        public string Title;
        public bool IsNew;
        public string SceneName;
    }
}
