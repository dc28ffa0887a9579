/*
 * Level scene subclass; all behaviour comes from GameLevelBase unchanged.
 */
using UnityEngine;

public class GameLevel2 : GameLevelBase {
}
