/*
 * Keeps per-game played and won counts in PlayerPrefs, under keys built from the game name with
 * ".txt" removed.
 */
using UnityEngine;
public class StatsComponent : MonoBehaviour {
  

  private string _gameId(string game) {
    return game.Replace(".txt", string.Empty);
  }
  public int GetGamesPlayed(string game) {
    return PlayerPrefs.GetInt(_gameId(game) + ".played", 0);
  }
  public int GetGamesWon(string game) {
    return PlayerPrefs.GetInt(_gameId(game) + ".won", 0); 
  }
  public void IncrementGamesWon(string game) {
    int currentWon = GetGamesWon(game);
    int currentPlayed = GetGamesPlayed(game);
    // Caps won at played before adding one: played 3 and won 3 stores 3 again, and played 0 stores
    // 0.
    if (currentWon >= currentPlayed) currentWon = currentPlayed - 1;
    PlayerPrefs.SetInt(_gameId(game) + ".won", currentWon + 1);
  }
  public void IncrementGamesPlayed(string game) {
    int currentPlayed = GetGamesPlayed(game);
    PlayerPrefs.SetInt(_gameId(game) + ".played", currentPlayed + 1);
  }
  public void ResetGame(string game) {
    // Deleting the keys makes both counts read back as 0.
    PlayerPrefs.DeleteKey (_gameId (game) + ".played");
    PlayerPrefs.DeleteKey (_gameId (game) + ".won");
  }
}
