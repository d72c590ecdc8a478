/*
 * Walks a calm enemy with no emote point to the waypoint SensorWaypoints has planned, re-issuing
 * the move each update until it is within ARRIVAL_DISTANCE; then it stops and calls
 * FinishCurrentWaypoint.
 */
namespace Game.Gameplay.AI
{
    // The robot walks to the patrol waypoint SensorWaypoints has planned; on arrival it releases it (then idles).
    public class PatrolState : AIState
    {
        public PatrolState(IAIEntity aiEntity) : base(aiEntity)
        {
        }

        public override bool IsValid => this.IsCalm && this.Owner.Emotes.EmotePoint == null && this.Waypoints.CurrentWaypoint != null;

        protected override int AnimState => 1;

        public override void EnterState()
        {
            base.EnterState();

            // CurrentWaypoint is read without a check here; IsValid tests it for null.
            this.MoveTo(this.Waypoints.CurrentWaypoint.Position);
            this.PlaySound(this.Config.PatrolSounds);
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            Waypoint waypoint = this.Waypoints.CurrentWaypoint;
            if (this.GetDistance(waypoint.Position) > ARRIVAL_DISTANCE)
            {
                this.MoveTo(waypoint.Position);
                return;
            }

            this.Stop();
            this.Waypoints.FinishCurrentWaypoint();
        }
    }
}
