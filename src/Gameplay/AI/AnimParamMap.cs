namespace Game.Gameplay.AI
{
    // Names of the robot Animator's parameters that the AI states drive (AIConfig.AnimMapping).
    [System.Serializable]
    public class AnimParamMap
    {
        /// <summary>
        /// Each string must name a parameter in the robot's Animator controller.
        /// </summary>
        public string Speed = "Speed";   // float: how fast the robot moves (m/s)
        public string State = "State";   // int: the AI state (AIState.AnimState)
    }
}
