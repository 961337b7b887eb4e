/*
 * Checks single parts of the example outside its scenes: the JSON array, the card sets' sprite
 * indices, card notation and hashes, per-game statistics and sound effects. The constructor runs
 * before each test. It points PlayerPrefs at a fresh file under a random name, then loads and runs
 * an empty scene, so nothing a test stores or builds carries into the next. The assembly attribute
 * turns off parallel runs because these settings are static.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using SolitaireEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ComponentTests
{
    public ComponentTests()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        SceneManager.Register("Empty", delegate { });
        SceneManager.LoadScene("Empty");
        PlayerLoop.RunFrame();
    }

    [Fact]
    public void JSONArrayBuildsPrintsAndSerializes()
    {
        JSONArray array = new JSONArray();
        // An index of -1 and an Add with a key both append, and the key is dropped, so the array
        // ends with two empty children.
        array[-1] = new JSONArray();
        array.Add("ignored", new JSONArray());

        Assert.Equal("[ [  ], [  ] ]", array.ToString());
        Assert.Equal("[ \n   [ \n   ], \n   [ \n   ]\n]", array.ToString(string.Empty));
        Assert.IsType<JSONLazyCreator>(array[2]);

        MemoryStream stream = new MemoryStream();
        array.Serialize(new BinaryWriter(stream));
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0 }, stream.ToArray());

        // Removing an index that does not exist gives null and keeps both children.
        Assert.Null(array.Remove(5));
        array.Remove(0);
        Assert.Equal(1, array.Count);
    }

    [Fact]
    public void CardsetsLoadTheirIndicesAndUnknownFallsBackToSetOne()
    {
        Cardset cardset = new Cardset();
        int spadeAce = new Card(Suit.Spades, Rank.Ace).GetIndex();
        int heartAce = new Card(Suit.Hearts, Rank.Ace).GetIndex();
        int clubAce = new Card(Suit.Clubs, Rank.Ace).GetIndex();
        // The first slot holds the set's first suit, and slots 52 and 53 its placeholder and back.
        int[][] expected =
        {
            new[] { spadeAce, 53, 52 },
            new[] { heartAce, 52, 53 },
            new[] { heartAce, 52, 53 },
            new[] { heartAce, 52, 53 },
            new[] { heartAce, 52, 53 },
            new[] { heartAce, 52, 53 },
        };
        // Set 1 lists indices 53 and 52 in the opposite order to the other sets, and an unknown
        // set name falls back to set 1's order.
        for (int set = 1; set <= Cardset.Count; set++)
        {
            List<int> indices = cardset.LoadIndices("cardset" + set);
            Assert.Equal(56, indices.Count);
            Assert.Equal(expected[set - 1], new[] { indices[0], indices[52], indices[53] });
        }
        Assert.Equal(clubAce, cardset.LoadIndices("cardset4")[39]);
        Assert.Equal(spadeAce, cardset.LoadIndices("cardset9")[0]);
        Assert.Equal(Cardset.Count, Cardset.Titles.Length);
    }

    [Fact]
    public void CardNotationAndHashGoBothWays()
    {
        Card card = new Card("DX");
        Assert.Equal(Suit.Diamonds, card.suit);
        Assert.Equal(Rank.Ten, card.rank);
        Assert.Equal("DX", card.GetNotation());
        Assert.Equal(SuitColor.Red, card.GetColor());

        card.open = false;
        // Face down, the card hashes to 1050, which reads back as a face-down DX, while a hash of
        // 50 reads back face up.
        Assert.Equal(1050, card.GetHash());
        Card back = new Card(1050);
        Assert.False(back.open);
        Assert.Equal("DX", back.GetNotation());
        Assert.True(new Card(50).open);

        Assert.False(new Card("Z9").IsValid());
        Assert.Equal("??", new Card("Z9").GetNotation());
    }

    [Fact]
    public void StatsCountPlayedAndWonPerGame()
    {
        StatsComponent stats = new GameObject("stats").AddComponent<StatsComponent>();
        // The test expects wins to stay at most the games played: a win with none played adds
        // nothing, and two wins after one game count once. The name klondike.txt counts as
        // klondike.
        stats.IncrementGamesWon("klondike.txt");
        Assert.Equal(0, stats.GetGamesWon("klondike"));

        stats.IncrementGamesPlayed("klondike");
        stats.IncrementGamesWon("klondike");
        stats.IncrementGamesWon("klondike");
        stats.IncrementGamesPlayed("spider");
        Assert.Equal(1, stats.GetGamesPlayed("klondike.txt"));
        Assert.Equal(1, stats.GetGamesWon("klondike"));
        Assert.Equal(1, stats.GetGamesPlayed("spider"));

        stats.ResetGame("klondike");
        Assert.Equal(0, stats.GetGamesPlayed("klondike"));
        Assert.Equal(0, stats.GetGamesWon("klondike"));
        Assert.Equal(1, stats.GetGamesPlayed("spider"));
    }

    [Fact]
    public void SoundEffectsPlayTheirClipUnlessSoundsAreOff()
    {
        StringWriter heard = new StringWriter();
        PlayerLoop.Output = heard;
        GameObject sounds = new GameObject("SoundEffects");
        sounds.AddComponent<SoundEffectsComponent>();
        // A frame runs so that the new component is started before the static PlayEffect is
        // called.
        PlayerLoop.RunFrame();
        SoundEffectsComponent.PlayEffect(SoundEffect.Deal);
        SoundEffectsComponent.PlayEffect(SoundEffect.Click);
        Assert.Equal("sound: cardSlide3\nsound: click\n", heard.ToString().Replace("\r", string.Empty));
        // The first component is destroyed and a frame is run before the second is made, so only
        // the second plays; it reads the sounds setting of 0.
        UnityEngine.Object.Destroy(sounds);
        PlayerLoop.RunFrame();

        PlayerPrefs.SetInt("sounds", 0);
        new GameObject("SoundEffects").AddComponent<SoundEffectsComponent>();
        PlayerLoop.RunFrame();
        heard.GetStringBuilder().Clear();
        SoundEffectsComponent.PlayEffect(SoundEffect.Click);
        Assert.Equal(string.Empty, heard.ToString());
    }
}
