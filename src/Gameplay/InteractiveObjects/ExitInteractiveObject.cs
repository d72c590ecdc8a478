/*
 * An exit that can only be used when the director allows finishing the game. Using it finishes the
 * game, and its hint shows the director's count of remaining wishes.
 */
namespace Game.Gameplay
{
    using RPG;

    public class ExitInteractiveObject : InteractiveObject
    {
        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);
            GameplayDirector.FinishGame(this);
        }

        protected override bool OnCanInteract(Agent agent)
        {
            return GameplayDirector.CanFinishGame();
        }

        protected override string GetHintText()
        {
            return GameplayDirector.GetRemainingWishes().ToString();
        }
    }
}
