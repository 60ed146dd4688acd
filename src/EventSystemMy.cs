/*
 * Adds nothing to EventSystem, so it behaves exactly like the base class.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class EventSystemMy : EventSystem
{

}
