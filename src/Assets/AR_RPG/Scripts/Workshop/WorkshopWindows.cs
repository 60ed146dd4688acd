/*
 * Holds an inspector reference to the workshop creation window and has no behaviour of its own.
 */
using Assets.AR_RPG.Scripts.Map3d.Windows;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Workshop
{
    public class WorkshopWindows : MonoBehaviour
    {
        public WorkshopWindowCreateThing windowCreateThing;
    }
}
