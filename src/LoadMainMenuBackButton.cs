/*
 * Loads scene build index 1 through LevelManager whenever Escape is pressed.
 */
using UnityEngine;

public class LoadMainMenuBackButton : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            LevelManager.WhatLevelToLoadStatic(1);
        }
    }
}
