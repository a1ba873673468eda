namespace Ponies.DialogTrees
{
    /// <summary>
    /// The pony's everyday talk: it greets the player, tells how it feels, tells a joke (which
    /// cheers it up) and says goodbye.
    /// </summary>
    public class Dialog_0 : DialogTree
    {
        public Dialog_0(Pony pony) : base(pony)
        {
        }

        public override void InitTree()
        {
            Root = new Node(() => "Dialog_0.Pony.Greeting");

            var howAreYou = new Node(MoodAnswerKey);
            var joke = new Node(() => "Dialog_0.Pony.Joke", () => pony.AddProperty(pony.ponyData.Fun, 1));
            var goodbye = new Node(() => "Dialog_0.Pony.Goodbye", null, true);

            Root.AddPhrase("Dialog_0.Player.HowAreYou", howAreYou);
            Root.AddPhrase("Dialog_0.Player.TellJoke", joke);
            Root.AddPhrase("Dialog_0.Player.Goodbye", goodbye);
        }

        private string MoodAnswerKey()
        {
            if (pony.ponyData.mood == Mood.Good)
            {
                return "Dialog_0.Pony.MoodGood";
            }

            if (pony.ponyData.mood == Mood.Normal)
            {
                return "Dialog_0.Pony.MoodNormal";
            }

            return "Dialog_0.Pony.MoodBad";
        }
    }
}
