/*
 * Keeps five slider values in static fields of Info, persisted through SaveInPlayerPref<Info>.
 * OnEnable loads the fields and pushes them into the sliders. Update copies the slider values back
 * every frame, and OnDisable saves them.
 */
using Assets.AR_RPG.Scripts.SavePrefs;
using UnityEngine;

using UnityEngine.UI;

public class SaveLoadDebugInfo : MonoBehaviour
{
    public Slider X;
    public Slider Y;
    public Slider Z;
    public Slider scale;
    public Slider scaleModel;

    [System.Serializable]
    public class Info : SaveInPlayerPref<Info>
    {
        public static float x;
        public static float y;
        public static float z;
        /// <summary>
        /// The 0.5 is the scale in use until Load sets the fields.
        /// </summary>
        public static float scale = 0.5f;
        public static float scaleModel;
    }

    void OnEnable()
    {

        Info.Load();
        X.value = Info.x;
        Y.value = Info.y;
        Z.value = Info.z;
        scale.value = Info.scale;
        scaleModel.value = Info.scaleModel;
    }

    void OnDisable()
    {
        Info.Save();
    }


    void Start()
    {


    }

    void Update()
    {
        // Copied every frame, so the last slider positions before OnDisable are the values that
        // get saved.
        Info.x = X.value;
        Info.y = Y.value;
        Info.z = Z.value;
        Info.scale = scale.value;
        Info.scaleModel = scaleModel.value;
    }

}
