/// <summary>
/// Enums for a level's kind and for the game's current phase.
/// </summary>
public enum LevelType { Default, Golden }
public enum GameState { Menu, Game, GameOver }
