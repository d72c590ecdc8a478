/*
 * Serializable wrapper around an array of script command data entries.
 */
using System;

namespace Game.Gameplay.AI
{
    [Serializable]
    public class AIScriptDataList
    {
        public AIScriptCommandData[] Data;
    }
}
