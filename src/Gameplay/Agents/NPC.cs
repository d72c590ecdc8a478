namespace Game.Gameplay
{
    // A scripted, non-hostile agent: SpawnManager spawns it at an NPCSpawnPoint and
    // its AIScriptCommandManager component runs the spawn point's commands.
    public class NPC : Agent
    {
    }
}
