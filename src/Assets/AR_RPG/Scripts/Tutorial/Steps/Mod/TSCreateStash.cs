/*
 * Places a stash near the player, with id idstash and the all-items subtype, by sending it as an
 * event.stash_info web event through LocalHookServer. The step then exits at once.
 */
using Assets.AR_RPG.Scripts.DataFromApi;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Tutorial.Steps.Mod
{
	public class TSCreateStash : TutorialStepBase
	{
		public long idstash;

		public PlayerCharacterMarker playerMarker;

		public double maxDistanceToPlayer = 0.004;
		public double dist;

		public override void EnterStep(TutorialSteps learningSteps)
		{
			var position = new MapCoordinates();
			AccessController<PositionGPSController>.instance.GetLocation(ref position);

			var stash = new StashInfo();
			stash.objectId = idstash;
			stash.subType = StashInfo.StashType.stash_all_items;
			stash.position = ServerTypes.GeoPosition.FromMapCoordinates(CalculateCoordBesidePlayer());

			AccessController<LocalHookServer>.instance.SendWebEvent(stash, "event.stash_info");
			
			ExitStep();
		}

		private MapCoordinates CalculateCoordBesidePlayer()
		{
			var playerPosition = playerMarker.GetPosition();
			// GetLocation takes playerPosition by reference, so the value used below is whatever
			// it leaves there.
			AccessController<PositionGPSController>.instance.GetLocation(ref playerPosition);
			var origin = new MapCoordinates(0,0);
			dist = MapUtils.DistanceBetweenPointsKm(playerPosition, origin);

			// The point lies on the line from (0,0) to the player at t = 1 - maxDistanceToPlayer /
			// dist. For a dist of 2000 km and the default 0.004, t = 0.999998, just short of the
			// player.
			var linearPoint = MapCoordinates.Lerp(origin, playerPosition, (float) (1d - maxDistanceToPlayer / dist));
			return linearPoint;
		}
	}
}
