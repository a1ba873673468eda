using System;
using System.Collections.Generic;

namespace Ponies.DialogTrees
{
    /// <summary>
    /// A pony's side of a talk with the player. Each node holds the pony's answer (a localization
    /// key, worked out when the node is reached) and the player phrases (localization keys) that
    /// lead on from it. After an answer whose node offers no phrases the talk goes back to the
    /// root, unless that node ends it.
    /// </summary>
    public abstract class DialogTree
    {
        public class Node
        {
            public readonly Func<string> AnswerKey;
            public readonly Action Effect;
            public readonly bool EndsDialog;

            public readonly List<string> PhraseKeys = new List<string>();
            public readonly List<Node> NextNodes = new List<Node>();

            public Node(Func<string> answerKey, Action effect = null, bool endsDialog = false)
            {
                AnswerKey = answerKey;
                Effect = effect;
                EndsDialog = endsDialog;
            }

            public void AddPhrase(string playerPhraseKey, Node next)
            {
                PhraseKeys.Add(playerPhraseKey);
                NextNodes.Add(next);
            }
        }

        protected readonly Pony pony;

        protected Node Root { get; set; }

        private Node Current { get; set; }

        public bool Ended { get; private set; }

        protected DialogTree(Pony pony)
        {
            this.pony = pony;
        }

        /// <summary>
        /// Builds the nodes and sets Root.
        /// </summary>
        public abstract void InitTree();

        /// <summary>
        /// Starts over at the root and returns the pony's opening line.
        /// </summary>
        public string Begin()
        {
            Ended = false;
            Current = Root;
            return Current.AnswerKey();
        }

        /// <summary>
        /// The phrases the player can say now.
        /// </summary>
        public List<string> PlayerPhraseKeys
        {
            get { return Current.PhraseKeys; }
        }

        /// <summary>
        /// Follows the player's phrase and returns the pony's answer.
        /// </summary>
        public string Answer(string playerPhraseKey)
        {
            Node next = Current.NextNodes[Current.PhraseKeys.IndexOf(playerPhraseKey)];

            string answerKey = next.AnswerKey();
            if (next.Effect != null)
            {
                next.Effect();
            }

            Ended = next.EndsDialog;
            Current = next.PhraseKeys.Count > 0 || next.EndsDialog ? next : Root;

            return answerKey;
        }
    }
}
