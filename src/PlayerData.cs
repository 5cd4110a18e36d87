/*
 * Serializable record pairing a character's name with its controller, menu sprite and selection
 * effect.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData
{
    public string Name;
    public PlayerController    PlayerController;
    public Sprite              MenuSelectionSprite;
    public CharacterSelectionEffect CharacterSelectionEffect;
}
