using UnityEngine;

// anim states
public enum AnimStates { Init, MoveUp, LetGo }
/// <summary>
/// Player phases from being unable to throw, through throwing, to winning a level or the game.
/// </summary>
public enum PlayerStates { Inactive, CanThrow, Throwing, WonLevel, ChangingPosition, WonGame }
