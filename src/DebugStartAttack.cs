using Assets.NetworkApi.Scripts.Api.Commands.Characters;
using UnityEngine;

public class DebugStartAttack : MonoBehaviour
{

    public void OnStart()
    {

    }
}
