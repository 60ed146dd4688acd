/*
 * Fixes the generic pool to MonoBehaviour so any component can be pooled through one non-generic
 * type.
 */
using System;
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.AR_RPG.Scripts.Utils
{
public class PoolObjectsMonoBehaviour : PoolObjectsBase<MonoBehaviour>
{

}
}
