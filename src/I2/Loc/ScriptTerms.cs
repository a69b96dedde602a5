/*
 * Holds term keys as string constants, each value equal to its own name.
 */
using UnityEngine;

namespace I2.Loc
{
    public static class ScriptTerms
    {
        public const string BTN_CONTINUE = "BTN_CONTINUE";
        public const string BTN_START_GAME = "BTN_START_GAME";
    }
}
