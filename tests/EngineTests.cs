/*
 * Drives the solitaire engine without scenes. Load reads a shipped game file next to the test
 * binary, lets its game info pick the SolGame class and makes a seeded deal, and Put lays chosen
 * cards. The tests cover moves, builds, dealing, undo, autoplay, the solver, winning, the
 * FreeCell, Spider and Pyramid rules, the interpreter and ReflectObject. Piles are indexed in file
 * order: in klondike pile 0 is the talon, 1 the waste, 2 to 5 the foundations and 6 to 12 the
 * tableaus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolitaireEngine;
using Xunit;

public class EngineTests
{
    static string GamePath(string file)
    {
        return Path.Combine(AppContext.BaseDirectory, "Resources", "games", file + ".txt");
    }

    /// <summary>
    /// As SolitaireComponent.LoadGame does: the class from the file's game info, then a seeded deal.
    /// </summary>
    static SolGame Load(string file, int seed = 7)
    {
        GameInfo info = new GameInfo();
        Interpreter.ExtractGameInfo(info, File.ReadAllText(GamePath(file)));
        SolGame game = SolGame.InstantiateGame(file, info.type);
        Assert.True(game.LoadFile(GamePath(file)));
        game.NewGame(seed);
        return game;
    }

    /// <summary>
    /// Lays cards on a pile, bottom first; a card marked * lies face down.
    /// </summary>
    internal static void Put(SolStack stack, string cards)
    {
        // Clearing first means the pile holds only the listed cards, and an empty string empties
        // it; a card whose notation ends in * lies face down, every other one face up.
        stack.Clear();
        foreach (string nota in cards.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            stack.AddCard(new Card(nota)).open = !nota.EndsWith("*");
    }

    static void ClearTable(SolGame game)
    {
        foreach (SolStack s in game.stacks)
            s.Clear();
    }

    static void Settle(SolGame game)
    {
        // The body is empty, so the loop relies on each HasQueuedMoves call to carry the queued
        // moves forward.
        while (game.HasQueuedMoves())
        {
        }
    }

    static void Move(SolGame game, SolStack from, int index, SolStack to)
    {
        Assert.True(game.CanMove(from, index));
        Assert.True(game.CanBuild(to, from.CardsAt(index), from));
        game.MoveAndBuild(from, index, to);
        Settle(game);
    }

    /// <summary>
    /// Klondike deals 1 to 7 cards to its tableaus, 28 with 7 tops up, and 24 to the talon;
    /// FreeCell deals 4 piles of 7 and 4 of 6, all 52 up; Spider deals 4 of 6 and 6 of 5, one up on
    /// each, and 50 to the talon; Pyramid puts one card up on each of 28 cells.
    /// </summary>
    [Theory]
    [InlineData("klondike", "Klondike", "24 0 0 0 0 0 1 2 3 4 5 6 7", 7)]
    [InlineData("klondike_3", "Klondike", "24 0 0 0 0 0 1 2 3 4 5 6 7", 7)]
    [InlineData("freecell", "FreeCell", "0 0 0 0 0 0 0 0 7 7 7 7 6 6 6 6", 52)]
    [InlineData("spider", "Spider", "50 0 0 0 0 0 0 0 0 6 6 6 6 5 5 5 5 5 5", 10)]
    [InlineData("pyramid", "Pyramid", "24 0 0 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1", 28)]
    public void ShippedGamesDealTheirCounts(string file, string type, string counts, int open)
    {
        SolGame game = Load(file);
        Assert.Equal(type, game.type, ignoreCase: true);
        Assert.Equal(counts, string.Join(" ", game.stacks.Select(s => s.Count)));
        Assert.Equal(open, game.stacks.Sum(s => s.CountOpenCards));
        Assert.All(game.stacks.Where(s => s.Count > 0 && !(s is Talon)), s => Assert.True(s.TopCard().open));

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        game.VerifyGame(file);
        Console.SetOut(console);
        Assert.Equal(string.Empty, log.ToString());

        Assert.Equal(game.Print(), Load(file).Print());
        Assert.NotEqual(game.Print(), Load(file, 8).Print());
    }

    [Fact]
    public void KlondikeMovesARunAndTurnsUpTheCardBeneath()
    {
        SolGame game = Load("klondike");
        Put(game.stacks[6], "D5* H9 S8");
        Put(game.stacks[7], "C4* CX");

        // H9 moves with S8 on it onto CX, a red nine on a black ten; D5, now on top, is turned up,
        // while the hidden C4 prints as ??.
        Move(game, game.stacks[6], 1, game.stacks[7]);

        Assert.Equal("D5", game.stacks[6].Print());
        Assert.Equal("?? CX H9 S8", game.stacks[7].Print());
        Assert.Equal(1, game.Moves);
    }

    [Fact]
    public void KlondikeRefusesIllegalMovesAndDrops()
    {
        SolGame game = Load("klondike");
        ClearTable(game);
        SolStack waste = game.stacks[1], foundation = game.stacks[2], tableau = game.stacks[6], empty = game.stacks[8];
        Put(game.stacks[0], "C3*");
        Put(waste, "HK S3");
        Put(tableau, "D5* CX");

        // Refused: the talon's card, the waste's HK beneath S3 and the face-down D5; then a black
        // nine on a black ten, an eight on a ten, anything on the waste, and a non-king or non-ace
        // on an empty tableau or foundation.
        Assert.False(game.CanMove(game.stacks[0], 0));
        Assert.False(game.CanMove(waste, 0));
        Assert.False(game.CanMove(tableau, 0));
        Assert.False(game.CanBuild(tableau, new Stack("C9"), waste));
        Assert.False(game.CanBuild(tableau, new Stack("H8"), waste));
        Assert.False(game.CanBuild(waste, new Stack("D2"), tableau));
        Assert.False(game.CanBuild(empty, new Stack("HQ"), waste));
        Assert.False(game.CanBuild(foundation, new Stack("H2"), waste));
        Assert.True(game.CanBuild(empty, new Stack("HK"), waste));
        Assert.True(game.CanBuild(foundation, new Stack("HA"), waste));
    }

    [Fact]
    public void KlondikeTalonDealsAndRedealsFromTheWaste()
    {
        SolGame game = Load("klondike");
        Talon talon = game.FindStack<Talon>();
        Waste waste = game.FindStack<Waste>();
        string order = string.Join(" ", talon.cards.Select(c => c.GetNotation()));

        // Each deal turns one card up onto the waste, so 24 deals empty the talon.
        Assert.True(game.ReshuffleAndDeal());
        Assert.Equal(23, talon.Count);
        Assert.True(waste.TopCard().open);
        while (talon.Count > 0)
            Assert.True(game.ReshuffleAndDeal());
        Assert.Equal(24, waste.Count);

        // With the talon empty, the call turns the whole waste back face down in the order first
        // dealt.
        Assert.True(game.ReshuffleAndDeal());
        Assert.Equal(0, waste.Count);
        Assert.Equal(0, talon.CountOpenCards);
        Assert.Equal(order, string.Join(" ", talon.cards.Select(c => c.GetNotation())));
    }

    [Fact]
    public void KlondikeDrawThreeRefusesAThirdRedeal()
    {
        SolGame game = Load("klondike_3");
        Assert.True(game.ReshuffleAndDeal());
        Assert.Equal(3, game.FindStack<Waste>().Count);

        int deals = 1;
        while (game.ReshuffleAndDeal())
            deals++;
        // Draw three deals 24 cards in 8 deals a pass; two redeals make 8 + 1 + 8 + 1 + 8 = 26
        // calls that succeed, and a third redeal is refused.
        Assert.Equal(8 + 1 + 8 + 1 + 8, deals);
        Assert.Equal(0, game.FindStack<Talon>().Count);
        Assert.False(game.CanDeal());
    }

    [Fact]
    public void UndoAndRedoRestoreTheTable()
    {
        SolGame game = Load("klondike");
        Put(game.stacks[6], "D5* H9");
        Put(game.stacks[7], "CX");
        string before = game.Print();

        Move(game, game.stacks[6], 1, game.stacks[7]);
        string after = game.Print();

        // Undo restores the table from before the move and Redo the one after; with nothing left
        // to redo, Redo gives false.
        Assert.True(game.Undo());
        Assert.Equal(before, game.Print());
        Assert.True(game.Redo());
        Assert.Equal(after, game.Print());
        Assert.False(game.Redo());
    }

    [Fact]
    public void AutoPlayMovesTopCardsToTheFoundations()
    {
        SolGame game = Load("klondike");
        ClearTable(game);
        Put(game.stacks[6], "D5* HA");
        Put(game.stacks[7], "H2");

        // The click sends HA to foundation 2, turning up D5, and AutoPlay then moves H2 there; D5
        // can go nowhere, so a further click gives false.
        Assert.True(game.OnClickCard(game.stacks[6]));
        Settle(game);
        Assert.True(game.CanAutoPlay());
        Assert.True(game.AutoPlay());
        Settle(game);

        Assert.Equal("HA H2", game.stacks[2].Print());
        Assert.Equal("D5", game.stacks[6].Print());
        Assert.False(game.OnClickCard(game.stacks[6]));
    }

    [Fact]
    public void SolverFindsFoundationAndTableauMoves()
    {
        SolGame game = Load("klondike");
        ClearTable(game);
        Put(game.stacks[6], "C4* HA");
        Put(game.stacks[7], "S9");
        Put(game.stacks[8], "C2* H8");
        Put(game.stacks[9], "H8* C7");

        List<Move> moves = game.solver.FindMoves();

        // Moves print as pile:card index>pile: HA to the first foundation, H8 onto S9 and C7 onto
        // H8; the face-down cards give none.
        Assert.Equal(new[] { "6:1>2", "8:1>7", "9:1>8" }, moves.Select(m => m.fromStack.id + ":" + m.cardIndex + ">" + m.toStack.id));
    }

    [Fact]
    public void GameIsWonOnceEveryFoundationHoldsThirteen()
    {
        SolGame game = Load("klondike");
        ClearTable(game);
        string[] suits = { "H", "D", "C", "S" };
        // Each foundation gets ace to king in one suit; popping the spade king leaves 51 placed,
        // so the game is not yet won.
        for (int i = 0; i < 4; i++)
            Put(game.stacks[2 + i], string.Join(" ", "A23456789XJQK".Select(r => suits[i] + r)));
        game.stacks[5].PopCard();
        Put(game.stacks[6], "SK");
        Assert.False(game.CheckWin());

        Move(game, game.stacks[6], 0, game.stacks[5]);

        Assert.True(game.IsWon());
    }

    [Fact]
    public void FreeCellMovesARunThroughTheFreeCells()
    {
        SolGame game = Load("freecell");
        Assert.IsType<SolGame_freecell>(game);
        Assert.IsType<SolGame_freecell>(SolGame.InstantiateGame("custom", "FreeCell"));
        SolStack from = game.stacks[8], to = game.stacks[9];
        Put(from, "D3 C5 DK S9 H8 C7");
        Put(to, "DX");

        // Alone only the top card C7 can move, and it does not fit on DX; with free cells the run
        // S9 H8 C7 is found to fit and is carried over through the empty cells, which end empty.
        Assert.True(game.CanMove(from, 5));
        Assert.False(game.CanMove(from, 4));
        Stack run = from.CardsAt(5);
        Assert.False(game.CanBuild(to, run, from));
        Assert.True(game.CanBuildWithFreecells(to, run, from));
        Assert.True(game.MoveAndBuildWithFreecells(from, 5, to));
        Settle(game);

        Assert.Equal("DX S9 H8 C7", to.Print());
        Assert.Equal("D3 C5 DK", from.Print());
        Assert.All(game.FindStacks<Freecell>(), cell => Assert.Equal(0, cell.Count));

        // A pile shorter than the free places, and a pile that is no run
        Put(from, "S6 H5 C4");
        Put(to, "D7");
        Assert.True(game.CanMove(from, 2));
        Assert.True(game.CanBuildWithFreecells(to, from.CardsAt(2), from));
        Assert.True(game.MoveAndBuildWithFreecells(from, 2, to));
        Settle(game);
        Assert.Equal("D7 S6 H5 C4", to.Print());
        Put(from, "S9 HK C7");
        Put(to, "DX");
        Assert.True(game.CanMove(from, 2));
        Assert.False(game.CanBuildWithFreecells(to, from.CardsAt(2), from));
    }

    [Fact]
    public void FreeCellClickSendsACardToAFreeCell()
    {
        SolGame game = Load("freecell");
        Put(game.stacks[8], "D3 S9");

        // The click sends S9 to the free cell at pile 0, which then takes no other card.
        Assert.True(game.OnClickCard(game.stacks[8]));
        Settle(game);

        Assert.Equal("S9", game.stacks[0].Print());
        Assert.Equal("D3", game.stacks[8].Print());
        Assert.False(game.CanBuild(game.stacks[0], new Stack("H8"), game.stacks[8]));
    }

    [Fact]
    public void SpiderClearsACompleteRunAndDealsOnlyOntoFullTableaus()
    {
        SolGame game = Load("spider");
        // In spider pile 0 is the talon, 1 to 8 the foundations and 9 to 18 the tableaus; SA
        // completes a spade run from king to ace, which goes to foundation 1, and H5 is turned up.
        Put(game.stacks[9], "H5* SK SQ SJ SX S9 S8 S7 S6 S5 S4 S3 S2");
        Put(game.stacks[10], "DA SA");

        Move(game, game.stacks[10], 1, game.stacks[9]);

        Assert.Equal("H5", game.stacks[9].Print());
        Assert.Equal("SK SQ SJ SX S9 S8 S7 S6 S5 S4 S3 S2 SA", game.stacks[1].Print());

        // A deal is refused while a tableau is empty; after that each of the 10 tableaus gets one
        // card, taking the talon from 50 to 40.
        Put(game.stacks[12], string.Empty);
        Assert.False(game.ReshuffleAndDeal());
        Put(game.stacks[12], "C4");
        Assert.True(game.ReshuffleAndDeal());
        Assert.Equal(40, game.FindStack<Talon>().Count);
        Assert.Equal(2, game.stacks[12].Count);
    }

    [Fact]
    public void PyramidDiscardsPairsOfThirteenAndKings()
    {
        SolGame game = Load("pyramid");
        Assert.IsType<SolGame_pyramid>(game);
        SolStack discard = game.FindStack<Discard>();
        List<Cell> cells = game.FindStacks<Cell>();
        // Cells 21 to 27 are the bottom row; cell 15 lies beneath cells 21 and 22.
        Put(cells[15], "D4");
        for (int i = 0; i < 7; i++)
            Put(cells[21 + i], new[] { "H6", "S7", "D8", "D2", "C3", "HQ", "S5" }[i]);

        // Cell 0 is covered and cannot move, and D2 with C3 makes 5, not 13; H6 and S7 make 13 and
        // go to the discard, target first, uncovering cell 15.
        Assert.False(game.CanMove(cells[0], 0));
        Assert.False(game.CanBuild(cells[24], cells[23].CardsAt(0), cells[23]));
        Move(game, cells[21], 0, cells[22]);
        Assert.Equal("S7 H6", discard.Print());
        Assert.Equal(0, cells[21].Count + cells[22].Count);
        Assert.True(game.CanMove(cells[15], 0));

        Put(cells[23], "CK");
        game.OnClickCard(cells[23]);
        Settle(game);
        Assert.Equal("S7 H6 CK", discard.Print());
    }

    [Fact]
    public void InterpreterBuildsReserveAutofillAndBaseCardFoundations()
    {
        SolGame game = new SolGame();
        Assert.True(game.LoadText(
            "# a test game\n" +
            "Title Base Test\n" +
            "size 3 2\n" +
            "stack reserve 0 0 0 3\n" +
            "stack tableau 1 0 0 1 autofill\n" +
            "stack foundation 2 0 0 0\n" +
            "stack foundation 2 1 0 0\n" +
            "stack talon 0 1 0 0\n" +
            "link 1 0\n" +
            "move reserve singlecardonly\n" +
            "move 1 singlecardonly\n" +
            "build foundation ascending samesuit startbasecard\n"));
        game.NewGame(3);
        Assert.Equal("Base Test", game.title);
        Assert.Equal("3 1 0 0 48", string.Join(" ", game.stacks.Select(s => s.Count)));
        Assert.Equal(StackOrientation.Horizontal, game.stacks[0].orientation);

        Put(game.stacks[0], "C2 D9 H4");
        Put(game.stacks[1], "S7");
        Assert.False(game.CanMove(game.stacks[0], 1));
        // Moving S7 off the autofill tableau refills it from the reserve it is linked to, with H4,
        // the reserve's top card.
        Move(game, game.stacks[1], 0, game.stacks[2]);

        Assert.Equal("H4", game.stacks[1].Print());
        Assert.Equal("C2 D9", game.stacks[0].Print());
        // S7, the first foundation card, sets the rank the other foundation must start with, so H7
        // is taken and D9 is not, while pile 2 builds up in spades.
        Assert.False(game.CanBuild(game.stacks[3], new Stack("D9"), game.stacks[0]));
        Assert.True(game.CanBuild(game.stacks[3], new Stack("H7"), game.stacks[0]));
        Assert.True(game.CanBuild(game.stacks[2], new Stack("S8"), game.stacks[0]));
    }

    /// <summary>
    /// Refused in turn: a shuffle line it cannot read, an unknown pile type, a coordinate that is
    /// no number, a link to pile 4 that does not exist and a game with no piles.
    /// </summary>
    [Theory]
    [InlineData("shuffle twice\nstack tableau 0 0 0 1")]
    [InlineData("stack pile 0 0 0 1")]
    [InlineData("stack tableau x 0 0 1")]
    [InlineData("stack tableau 0 0 0 1\nlink 0 4")]
    [InlineData("title No Piles")]
    public void InterpreterRefusesATextItCannotRead(string text)
    {
        Assert.False(new SolGame().LoadText(text));
    }

    [Fact]
    public void ReflectObjectMatchesWholeWords()
    {
        Ruleset rule = new Ruleset();
        // Words match fields by whole name in any case, and name:value sets a number, so
        // descending leaves ascending false, noemptylinks leaves emptyLinks false and hidden
        // leaves id at 0.
        Utility.ReflectObject(rule, "descending noemptylinks totalcards:13");
        Assert.True(rule.descending);
        Assert.False(rule.ascending);
        Assert.True(rule.noEmptyLinks);
        Assert.False(rule.emptyLinks);
        Assert.Equal(13, rule.totalCards);

        Talon talon = new Talon();
        Utility.ReflectObject(talon, "hidden maxredeals:2");
        Assert.True(talon.hidden);
        Assert.Equal(2, talon.maxRedeals);
        Assert.Equal(0, talon.id);
    }
}
