/*
 * On each call, passes the current flag to every CharacterAnimator on this transform or its
 * children and then inverts the flag. Successive calls therefore alternate between one and two
 * weapons, starting with false.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Character;
using UnityEngine;

public class DebugSwitchWeaponTest : MonoBehaviour
{

    public bool isTwoWeapon = false;
    public void OnSwitchWiapon()
    {


        var characterScr = transform.GetComponentsInChildren<CharacterAnimator>();
        foreach (var item in characterScr)
        {
            item.SwitchWeaponsOneOrTwo(isTwoWeapon);
        }
        isTwoWeapon = !isTwoWeapon;

    }
}
