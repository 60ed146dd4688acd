/*
 * Shows and hides a waiting indicator by playing showAnimation over durationShowHide seconds; Hide
 * runs the same animation with its last flag set and hands CoroutinesHalpers.WaitCoroutine a
 * callback that deactivates the object.
 */
using Assets.AR_RPG.Scripts.Utils;
using Assets.AR_RPG.Scripts.Utils.AnimationToTime;
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Utils
{
/// <summary>
/// Индикатор ожидания
/// </summary>
public class RotateIndicator : MonoBehaviour
{
    public AnimationToTimeMassive showAnimation;
    public float durationShowHide = 0.5f;

    /// <summary>
    /// Показать
    /// </summary>
    public void Show()
    {
        // Activation comes first because Unity cannot start a coroutine on an inactive GameObject.
        gameObject.SetActive(true);
        StartCoroutine(showAnimation.PlayToTime(durationShowHide, null, false));
    }
    /// <summary>
    /// Спрятать
    /// </summary>
    public void Hide()
    {
        StartCoroutine(CoroutinesHalpers.WaitCoroutine(this, showAnimation.PlayToTime(durationShowHide,null,true) ,(transform1 =>
        {
            gameObject.SetActive(false);
        })));
    }


    void Start()
    {

    }

    void Update()
    {

    }
}
}
