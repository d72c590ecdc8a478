namespace Game.Gameplay
{
    // Base of the agent's component sensors (InteractiveObjectSensor, PickupSensor):
    // the agent's ComponentSensors finds them and runs them.
    public abstract class ComponentSensor : AgentComponent
    {
    }
}
