/*
 * Reads a game definition into a SolGame and deals each new game of it. A definition is plain
 * text, one directive a line. Blank lines and lines starting with # are skipped, words are
 * separated by spaces or tabs, and keywords are read in any case.
 *
 *   title <text>              the game's title, the rest of the line
 *   type <text>               the game's type, the group the game list shows it under
 *   size <width> <height>     the layout grid in card slots
 *   decks <count>             decks shuffled together for each game, 1 when not given
 *   stack <kind> <x> <y> <down> <up> [<word> ...]
 *                             a pile at grid place x, y (fractions allowed); ids count from 0 in
 *                             file order. Each new game deals it <down> cards face down, then <up>
 *                             face up. <kind> is talon, waste, foundation, tableau, cell, freecell,
 *                             reserve or discard. The words set the pile's fields, such as
 *                             dealcount:3 maxredeals:2 showcards:1 autofill noplaceholder hidden.
 *   link <id> <id> [<id> ...] links the first pile to the others: a talon deals to them and redeals
 *                             from a single one, a cell is covered by them, an autofill pile
 *                             refills from them
 *   build|move|win|deal <kind or id> <word> ...
 *                             sets that rule of every pile of the kind declared above it, or of
 *                             the pile with that id; the words are Ruleset's fields, such as
 *                             descending alternatecolor startking totalcards:13
 *
 * After the piles are dealt, the talon takes the rest of the deck face down.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SolitaireEngine
{
    public class Interpreter
    {
        static Dictionary<string, Type> kinds = new Dictionary<string, Type>
        {
            { "talon", typeof(Talon) },
            { "waste", typeof(Waste) },
            { "foundation", typeof(Foundation) },
            { "tableau", typeof(Tableau) },
            { "cell", typeof(Cell) },
            { "freecell", typeof(Freecell) },
            { "reserve", typeof(Reserve) },
            { "discard", typeof(Discard) },
        };

        SolGame game;
        int decks;
        List<int> dealDown = new List<int>();
        List<int> dealUp = new List<int>();

        public Interpreter(SolGame g)
        {
            game = g;
        }

        static string[] Words(string line)
        {
            return line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a title, type or size line into info; false for any other line, or a size it
        /// cannot read.
        /// </summary>
        static bool ReadInfo(GameInfo info, string line, string[] words)
        {
            switch (words[0].ToLower())
            {
                case "title":
                    info.title = line.Trim().Substring(words[0].Length).Trim();
                    return true;
                case "type":
                    info.type = line.Trim().Substring(words[0].Length).Trim();
                    return true;
                case "size":
                    return words.Length == 3 && int.TryParse(words[1], out info.width) && int.TryParse(words[2], out info.height);
            }
            return false;
        }

        public static void ExtractGameInfo(GameInfo info, string text)
        {
            foreach (string line in text.Split('\n'))
            {
                string[] words = Words(line);
                if (words.Length > 0) ReadInfo(info, line, words);
            }
        }

        /// <summary>
        /// Replaces the game's piles with those of the definition; false on a line it cannot read
        /// or a definition without piles.
        /// </summary>
        public bool LoadText(string text)
        {
            game.stacks.Clear();
            dealDown.Clear();
            dealUp.Clear();
            decks = 1;

            try
            {
                foreach (string line in text.Split('\n'))
                {
                    string[] words = Words(line);
                    if (words.Length == 0 || words[0].StartsWith("#") || ReadInfo(game, line, words)) continue;

                    string keyword = words[0].ToLower();
                    string rest = string.Join(" ", words, 1, words.Length - 1).ToLower();
                    if (keyword == "decks")
                    {
                        decks = int.Parse(words[1]);
                    }
                    else if (keyword == "stack")
                    {
                        SolStack s = (SolStack)Activator.CreateInstance(kinds[words[1].ToLower()]);
                        s.id = game.stacks.Count;
                        s.x = Number(words[2]);
                        s.y = Number(words[3]);
                        dealDown.Add(int.Parse(words[4]));
                        dealUp.Add(int.Parse(words[5]));
                        Utility.ReflectObject(s, string.Join(" ", words, 6, words.Length - 6).ToLower());
                        game.stacks.Add(s);
                    }
                    else if (keyword == "link")
                    {
                        SolStack s = game.stacks[int.Parse(words[1])];
                        for (int i = 2; i < words.Length; i++)
                            s.attachments.Add(game.stacks[int.Parse(words[i])]);
                    }
                    else if (keyword == "build" || keyword == "move" || keyword == "win" || keyword == "deal")
                    {
                        string rules = string.Join(" ", words, 2, words.Length - 2).ToLower();
                        int id;
                        bool byId = int.TryParse(words[1], out id);
                        Type kind = byId ? null : kinds[words[1].ToLower()];
                        foreach (SolStack s in game.stacks)
                        {
                            if (byId ? s.id != id : s.GetType() != kind) continue;
                            Ruleset rule = keyword == "build" ? s.buildRule : keyword == "move" ? s.moveRule : keyword == "win" ? s.winRule : s.dealRule;
                            Utility.ReflectObject(rule, rules);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is KeyNotFoundException)
            {
                Utility.Log("Cannot read game: " + e.Message);
                return false;
            }

            return game.stacks.Count > 0;
        }

        /// <summary>
        /// Empties every pile, shuffles the decks with r (Rand.Instance when null) and deals them.
        /// </summary>
        public void RunInitCommands(Rand r)
        {
            Stack deck = new Stack();
            for (int i = 0; i < decks; i++)
                deck.AddDeck();
            deck.Shuffle(r);

            foreach (SolStack s in game.stacks)
            {
                s.Init(game);
                Deal(deck, s, dealDown[s.id], false);
                Deal(deck, s, dealUp[s.id], true);
            }

            Talon talon = game.FindStack<Talon>();
            if (talon != null)
                Deal(deck, talon, deck.Count, false);
        }

        void Deal(Stack deck, SolStack to, int count, bool open)
        {
            for (int i = 0; i < count && deck.Count > 0; i++)
            {
                Card c = deck.PopCard();
                c.open = open;
                to.AddCard(c);
            }
        }
    }
}
