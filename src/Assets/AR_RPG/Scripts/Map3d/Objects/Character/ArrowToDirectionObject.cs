/*
 * Turns an arrow toward the tracked object and gives its particles the arrow material. When
 * nothing is tracked (id -1) or the id matches no stash or place, the normal material is shown.
 * Stash info is searched before place info.
 */
using UnityEngine;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using UnityEngine.Rendering;

namespace Assets.AR_RPG.Scripts.Map3d.Objects.Character
{
public class ArrowToDirectionObject : MonoBehaviour
{
    public ParticleSystemRenderer particles;
	public Material normalMaterial;
	public Material arrowMaterial;

	public void CustomUpdate(MapCoordinates mapPosition)
	{
		if (GlobalGameInfo.trackedObjectId != -1)
		{
			SwitchMaterial(arrowMaterial);
			var stashInfo = GlobalGameInfo.GetStashInfoById(GlobalGameInfo.trackedObjectId);
			if (stashInfo != null)
			{
                UpdateRotationArrow(mapPosition, stashInfo.position);
				return;
			}

			var placeInfo = GlobalGameInfo.GetPlaceInfoById(GlobalGameInfo.trackedObjectId);
			if (placeInfo != null)
			{
				UpdateRotationArrow(mapPosition, placeInfo.position);
				return;
			}
		}
		SwitchMaterial(normalMaterial);
	}

	/// <summary>
	/// Compares before assigning, so a per-frame call does not reassign unchanged materials. Both
	/// the particle and trail materials are set.
	/// </summary>
	public void SwitchMaterial(Material material)
	{
	    if (particles.sharedMaterial != material)
	    {
	        particles.sharedMaterial = material;
	    }

	    if (particles.trailMaterial != material)
	    {
            particles.trailMaterial= material;
            
	    }
	}

	/// <summary>
	/// Angle2D is given longitude before latitude for each point. The negated angle becomes the
	/// world Y rotation with X and Z at zero. For example, a direction of 90 gives a Y rotation of
	/// -90.
	/// </summary>
	public void UpdateRotationArrow(MapCoordinates playerLocation, ServerTypes.GeoPosition position)
	{
	    var direction = MapUtils.Angle2D(playerLocation.longitude, playerLocation.latitude, position.lon, position.lat);
        Quaternion rotation = Quaternion.Euler(0, (float)-direction, 0);
		transform.rotation = rotation;
	}
}
}
