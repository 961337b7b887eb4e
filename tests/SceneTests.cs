/*
 * Plays the example as a user would: Player takes typed commands such as click, tap, drag, key,
 * toggle, dropdown, show and frames, and prints what follows, such as scene changes, sounds and
 * widget states. Session gives each run a fresh prefs file, random seed 5, no help game file and
 * an empty scene history. Do then fails any test whose output holds error or cannot. Tests read
 * the piles through the SolGame of the table that is not a preview.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SolitaireEngine;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A run of the example from its menu, with settings of its own, driven by its typed commands.
/// </summary>
class Session
{
    StringWriter output = new StringWriter();
    public Player Player;

    public Session(params string[] commands)
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Rand.Instance.Reinitialise(5);
        HelpComponent.gameFile = string.Empty;
        foreach (string name in new[] { "previousScene", "currentScene" })
            typeof(ScenesComponent).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Player = new Player(output);
        Do(commands);
    }

    /// <summary>
    /// What the commands printed, which holds no error.
    /// </summary>
    public string Do(params string[] commands)
    {
        // Only what these commands print is returned, cut at the writer's length before them.
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands)
            Player.Execute(command);
        string printed = output.ToString().Substring(start);
        Assert.DoesNotContain("error", printed);
        Assert.DoesNotContain("cannot", printed);
        return printed;
    }

    public SolitaireComponent Table
    {
        // The select scene also holds a preview table, so the one that is not previewOnly is
        // taken.
        get { return Object.FindObjectsOfType<SolitaireComponent>().First(t => !t.previewOnly); }
    }

    public SolGame Game
    {
        get { return Table.game; }
    }

    /// <summary>
    /// Lays pile i of the game out as piles[i] says (a card marked * lies face down), as a new table.
    /// </summary>
    public void Lay(params string[] piles)
    {
        for (int i = 0; i < Game.stacks.Count; i++)
            EngineTests.Put(Game.stacks[i], i < piles.Length ? piles[i] : string.Empty);
        // Sprites are made anew for the laid cards, and a frame is run to show them.
        Table.CreateSprites();
        Do("frames 1");
    }
}

public class SceneTests
{
    /// <summary>
    /// A full heart suit; replacing H gives the other three.
    /// </summary>
    const string Foundations = "HA H2 H3 H4 H5 H6 H7 H8 H9 HX HJ HQ HK";

    [Fact]
    public void CardsAreDraggedTappedAndSelectedOntoPiles()
    {
        Session s = new Session("click Play");
        s.Lay("S2* S3*", "", "", "", "", "", "D5* H9", "CX", "S8");

        // H9 is dragged onto CX, and tapping pile 0 deals S3 onto the waste, pile 1.
        s.Do("drag H9 CX", "tap #0");
        Assert.Equal("CX H9", s.Game.stacks[7].Print());
        Assert.Equal("D5", s.Game.stacks[6].Print());
        Assert.Equal("S3", s.Game.stacks[1].Print());

        // Tapping S8 selects it, and tapping H9 moves it onto H9's pile; with the drag and the
        // deal that makes 3 moves, the third word of the Text_Moves line.
        Assert.Contains("selected: S8", s.Do("tap S8", "show"));
        s.Do("tap H9");
        Assert.Equal("CX H9 S8", s.Game.stacks[7].Print());
        Assert.Equal("3", s.Do("show").Split('\n').First(l => l.StartsWith("text Text_Moves")).Split(' ')[2]);
    }

    [Fact]
    public void DoubleTapAutoPlaysToTheFoundations()
    {
        Session s = new Session("click Play");
        s.Lay("", "", "", "", "", "", "D5* HA", "H2");

        // The double tap plays HA to the foundation, and H2 follows it there.
        string printed = s.Do("tap HA", "tap HA");

        Assert.Equal("HA H2", s.Game.stacks[2].Print());
        Assert.Equal("D5", s.Game.stacks[6].Print());
        Assert.Contains("sound: cardPlace2", printed);
    }

    [Fact]
    public void ButtonsAndKeysUndoRedoHintDealAndRestart()
    {
        Session s = new Session("click Play");
        string dealt = s.Game.Print();
        Talon talon = s.Game.FindStack<Talon>();

        Assert.Contains("hint: DA -> pile 2 (Foundation)", s.Do("click Hint", "show"));
        // The talon counts trace the commands: a tap on pile 0 deals one card, Undo and key A give
        // it back, Redo takes it again, and keys B and C bring the talon to 22.
        s.Do("tap #0");
        Assert.Equal(23, talon.Count);
        s.Do("click Undo");
        Assert.Equal(24, s.Game.FindStack<Talon>().Count);
        s.Do("click Redo");
        Assert.Equal(23, s.Game.FindStack<Talon>().Count);
        s.Do("key A");
        Assert.Equal(24, s.Game.FindStack<Talon>().Count);
        s.Do("key B", "key C");
        Assert.Equal(22, s.Game.FindStack<Talon>().Count);

        // Restart deals the same cards again, while New deals others and sets moves back to 0.
        s.Do("click Restart");
        Assert.Equal(dealt, s.Game.Print());
        s.Do("click New");
        Assert.NotEqual(dealt, s.Game.Print());
        Assert.Equal(0, s.Game.Moves);
    }

    [Fact]
    public void WinningSwitchesToTheWinSceneAndCountsTheGame()
    {
        Session s = new Session("click Play");
        // Every foundation is full except for SK, which lies on pile 6; dragging it onto pile 5
        // wins.
        s.Lay("", "", Foundations, Foundations.Replace('H', 'D'), Foundations.Replace('H', 'C'),
            Foundations.Replace('H', 'S').Replace(" SK", string.Empty), "SK");

        Assert.Contains("scene: Scenes/WinScene", s.Do("drag SK #5"));
        // The win is counted as one game played and won under the file's name.
        Assert.Equal(1, PlayerPrefs.GetInt("klondike.played"));
        Assert.Equal(1, PlayerPrefs.GetInt("klondike.won"));
        Assert.Contains("sound: cardPlace2", s.Do("frames 100"));

        Assert.Contains("scene: Scenes/GameScene", s.Do("click New game"));
        Assert.Equal(24, s.Game.FindStack<Talon>().Count);
    }

    [Fact]
    public void OptionsAreSavedAndAppliedToTheKeptGame()
    {
        // A card is dealt first, so the kept game has 1 move for Save to keep.
        Session s = new Session("click Play", "tap #0");
        string table = s.Game.Print();

        Assert.Contains("toggle Toggle_Sounds: on, checkmark shown", s.Do("click Options", "show"));
        // Dropdown indices count from 0: Background 3 and CardColor 5 take ColorScheme.Colors[3]
        // and [5], and CardDesign 2 shows cardset3.
        string shown = s.Do("dropdown Dropdown_Background 3", "dropdown Dropdown_CardColor 5", "dropdown Dropdown_CardDesign 2",
            "toggle Toggle_MessyCards", "toggle Toggle_FancyDrag", "toggle Toggle_Sounds", "show");
        Assert.Contains("image Image_Background: " + ColorScheme.Colors[3], shown);
        Assert.Contains("image Image_CardDesign: " + ColorScheme.Colors[5] + " cardsets/cardset3/54", shown);
        Assert.Contains("image Image_CardBack: RGBA(1.000, 1.000, 1.000, 1.000) cardsets/cardset3/52", shown);
        Assert.Contains("toggle Toggle_MessyCards: on, checkmark shown", shown);
        Assert.Contains("toggle Toggle_Sounds: off, checkmark hidden", shown);

        Assert.Contains("scene: Scenes/GameScene", s.Do("click Save"));
        Assert.Equal(table, s.Game.Print());
        Assert.Equal(1, s.Game.Moves);
        Assert.Contains("background: " + ColorScheme.Colors[3], s.Do("show"));
        // A face-down card that is a valid card is taken; the second renderer found in it carries
        // the card colour, messy cards give it a z rotation, and with sounds off no sound is
        // printed.
        CardComponent faceDown = Object.FindObjectsOfType<CardComponent>().First(c => !c.card.open && c.card.IsValid());
        Assert.Equal(ColorScheme.Colors[5], faceDown.GetComponentsInChildren<SpriteRenderer>()[1].color);
        Assert.StartsWith("cardsets/cardset3/", faceDown.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(s.Table.messyCards && s.Table.fancyDragging);
        Assert.NotEqual(0f, faceDown.transform.rotation.z);
        Assert.DoesNotContain("sound:", s.Do("click Hint", "tap #0"));
    }

    [Fact]
    public void SelectListsFiltersPreviewsAndPlaysGames()
    {
        Session s = new Session("click Select");
        // The counts are stored before the game is chosen, so its stats read won 1 of 4, 25%.
        PlayerPrefs.SetInt("klondike_3.played", 4);
        PlayerPrefs.SetInt("klondike_3.won", 1);

        string all = s.Do("show");
        Assert.Equal(5, all.Split('\n').Count(l => l.StartsWith("button SimpleButton(Clone)")));
        Assert.Contains("button SimpleButton(Clone): Spider, width 82", all);
        Assert.Contains("text PreviewTitle: Klondike", all);

        // Types lists the four game types; choosing Klondike then lists its 2 games.
        string types = s.Do("click Types", "show");
        Assert.Equal(new[] { "FreeCell", "Klondike", "Pyramid", "Spider" },
            types.Split('\n').Where(l => l.StartsWith("button SimpleButton(Clone)")).Select(l => l.Split(": ")[1].Split(',')[0]));
        string shown = s.Do("click Klondike", "click Klondike (draw three)", "toggle ToggleFavorite", "show");
        Assert.Equal(2, shown.Split('\n').Count(l => l.StartsWith("button SimpleButton(Clone)")));
        Assert.Contains("button SimpleButton(Clone): Klondike (draw three), width 187", shown);
        Assert.Contains("text PreviewTitle: Klondike (draw three)", shown);
        Assert.Contains("text GameStats: won 1 of 4 (25%)", shown);
        Assert.Contains("table SolitairePreview: Klondike (draw three)", shown);
        Assert.Contains("toggle ToggleFavorite: on, checkmark shown", shown);

        // Only the game marked favourite stays under Favorites; All, and a resized screen, list
        // all 5 again.
        string favorites = s.Do("click Favorites", "show");
        Assert.Equal(new[] { "button SimpleButton(Clone): Klondike (draw three), width 187" },
            favorites.Split('\n').Where(l => l.StartsWith("button SimpleButton(Clone)")));
        Assert.Equal(5, s.Do("click All", "show").Split('\n').Count(l => l.StartsWith("button SimpleButton(Clone)")));

        Assert.Equal(5, s.Do("screen 800 800", "show").Split('\n').Count(l => l.StartsWith("button SimpleButton(Clone)")));

        // Play starts the game last chosen, which deals 3 cards at a time.
        Assert.Contains("scene: Scenes/GameScene", s.Do("click Play"));
        Assert.Equal("Klondike (draw three)", s.Game.title);
        Assert.Equal(3, s.Game.FindStack<Talon>().dealCount);
    }

    [Fact]
    public void HelpTellsTheRulesOfTheSelectedGame()
    {
        Session s = new Session("click Select", "click Klondike (draw three)");

        // The help text comes from the chosen game's rules, such as its deal of 3 and its 2
        // redeals, and Back returns to the select scene.
        string help = s.Do("click Help", "show");

        Assert.Contains("text Text_Title: Klondike (draw three)", help);
        Assert.Contains("The objective is to move all the cards to the foundations.", help);
        Assert.Contains("Foundations are built in ascending order, and in the same suits. An empty pile must be started with an ace.", help);
        Assert.Contains("Tableau are built in descending order, and in alternating color. An empty pile must be started with a king.", help);
        Assert.Contains("The talon deals 3 cards. 2 redeals are allowed.", help);
        Assert.Contains("scene: Scenes/SelectScene", s.Do("click Back"));
    }

    [Fact]
    public void ScenesFadeInAndNavigateBackToTheMenuAndQuit()
    {
        Session s = new Session();

        Assert.Contains("scene: Scenes/SelectScene", s.Do("click Select"));
        // The camera's fade is off once the select scene is shown; calling Back directly turns it
        // on again.
        FadeInComponent fade = Camera.main.GetComponent<FadeInComponent>();
        Assert.False(fade.enabled);
        Object.FindObjectsOfType<ScenesComponent>().First().Back();
        Assert.True(fade.enabled);
        Assert.Contains("scene: Scenes/MenuScene", s.Do("click Back"));
        Assert.Contains("scene: Scenes/OptionsScene", s.Do("click Options"));
        Assert.Contains("scene: Scenes/MenuScene", s.Do("click Back"));
        // The game scene shows a label with frame time and frames per second.
        Assert.Matches(@"label: [\d.]+ ms \(\d+ fps\)", s.Do("click Play", "show"));
        Assert.Contains("scene: Scenes/MenuScene", s.Do("click Menu"));
        Assert.False(s.Player.Done);
        s.Do("click Quit");
        Assert.True(s.Player.Done);
    }
}
