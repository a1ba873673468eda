using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Base of the tests that run the game: a fresh save folder per test, the engine started on it
    /// through the example host, and no script error left when the test ends.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveFolder;

        protected GameTest()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "pony-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            UnityEngine.Random.InitState(1);
            Host.Start(SaveFolder);
        }

        /// <summary>Starts the game again on the same folder, as a new launch of the app.</summary>
        protected void Restart()
        {
            Host.Start(SaveFolder);
        }

        /// <summary>Plays from the menu into the home scene, creating a pony when there is none.</summary>
        protected void EnterHome()
        {
            Host.Play();
            if (Host.SceneName == Example.Scenes.PonyCreationScene.Name)
            {
                Host.CreatePony();
            }
        }

        public virtual void Dispose()
        {
            try
            {
                Assert.Empty(Engine.Errors);
            }
            finally
            {
                Engine.Reset();
                Directory.Delete(SaveFolder, true);
            }
        }
    }
}
