/*
 * Serializable record of one sprite change: whether a sprite is added or removed, with the object
 * and SPSpriteInfo it concerns.
 */
using UnityEngine;
using System;

using Object = UnityEngine.Object;

namespace SimpleSpritePacker
{
    [Serializable]
    public class SPAction
    {
        public enum ActionType
        {
            Sprite_Add = 0,
            Sprite_Remove = 1
        };


        public ActionType actionType;
        public Object resource;
        public SPSpriteInfo spriteInfo;
    }
}
