/*
 * Level scene subclass; all behaviour comes from GameLevelBase unchanged.
 */
using UnityEngine;

public class GameLevel8 : GameLevelBase {

}
