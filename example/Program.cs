using System;
using System.IO;
using Assets.Scripts.Coins;
using Example.Scenes;
using Ponies;

namespace Example
{
    /// <summary>
    /// The start: plays the game from the main menu on a save folder (the argument, or ~/.pony-care).
    /// Without a save it creates a pony; with one it continues in the saved scene. It runs some
    /// minutes in the house and prints the ponies and the balances, then sends the game to the
    /// background, which saves it.
    /// </summary>
    public static class Program
    {
        public const float Minutes = 5f;

        public static void Main(string[] args)
        {
            string folder = args.Length > 0
                ? Path.GetFullPath(args[0])
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pony-care");
            WalkThrough(folder, Minutes, Console.Out);
        }

        public static void WalkThrough(string folder, float minutes, TextWriter output)
        {
            Host.Start(folder);
            output.WriteLine("save folder: " + folder);
            output.WriteLine("scene: " + Host.SceneName);

            Host.Play();
            output.WriteLine("pressed Play, scene: " + Host.SceneName);
            if (Host.SceneName == PonyCreationScene.Name)
            {
                Host.CreatePony();
                output.WriteLine("pressed Yes, scene: " + Host.SceneName);
            }

            Host.Run(minutes * 60f);
            output.WriteLine("after " + minutes + " minutes, scene: " + Host.SceneName);
            for (int i = 0; i < PoniesManager.Instance.Ponies.Count; i++)
            {
                PonyData pony = PoniesManager.Instance.Ponies[i].ponyData;
                output.WriteLine("pony " + (i + 1) + ": age " + pony.age + ", state " + pony.state + ", mood " + pony.mood);
                output.WriteLine("  needs (of " + PonyConstants.MaxProperty + "): health " + pony.Health.CurrentValue
                    + ", rest " + pony.Rest.CurrentValue + ", toilet " + pony.Toilet.CurrentValue
                    + ", satiety " + pony.Satiety.CurrentValue + ", hygiene " + pony.Hygiene.CurrentValue
                    + ", fun " + pony.Fun.CurrentValue);
            }
            output.WriteLine("coins: " + MasterOfCoin.Instance.CoinValue.CurrentValue);
            output.WriteLine("rubies: " + MasterOfCoin.Instance.RubyValue.CurrentValue);

            Host.Background();
            output.WriteLine("sent to the background (saved)");
        }
    }
}
