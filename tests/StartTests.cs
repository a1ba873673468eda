/*
 * Runs Program.WalkThrough twice on one save folder. The first run creates a pony, pressing Yes
 * and reaching the home scene, and writes PPNGameData.json. The second run, with zero seconds,
 * skips creation and goes home through Play. It restores the pony with the same Rest, which its
 * log prints as "rest N,".
 */
using System.IO;
using System.Linq;
using Example;
using Example.Scenes;
using Ponies;
using Assets.Plugins.RichUnity.Save;
using Assets.Scripts.Save.Data;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void WalkThroughCreatesSavesAndRestoresThePony()
        {
            var first = new StringWriter();
            Program.WalkThrough(SaveFolder, 5f, first);
            Assert.Contains("pressed Yes, scene: " + HomeScene.Name, first.ToString());
            PonyData saved = DataSaveManager.Instance.GetData<PPNGameData>().PoniesData.Ponies.Single();
            int rest = saved.Rest.CurrentValue;
            Assert.True(File.Exists(Path.Combine(SaveFolder, "PPNGameData.json")));

            var second = new StringWriter();
            Program.WalkThrough(SaveFolder, 0f, second);
            Assert.DoesNotContain("pressed Yes", second.ToString());
            Assert.Contains("pressed Play, scene: " + HomeScene.Name, second.ToString());
            Pony restored = PoniesManager.Instance.Ponies.Single();
            Assert.Equal(rest, restored.ponyData.Rest.CurrentValue);
            Assert.Contains("rest " + rest + ",", second.ToString());
        }
    }
}
