/*
 * Switches between day and night skyboxes and light objects, checking GlobalValues.CheckIsNightNow
 * once every delayChackTime seconds. Update also puts updateMaterial back whenever
 * RenderSettings.skybox is changed elsewhere, so the last material chosen here wins.
 */
using UnityEngine;

namespace Assets.AR_RPG.Scripts.Map3d
{
    public class DayNightSwitcher : MonoBehaviour
    {
        private const float delayChackTime = 60f;
        [Header("Sky boxes")]
        public Material dayGroundSkybox;
        public Material nightGroundSkybox;

        public Transform dayLight;
        public Transform nightLight;
        
        public Material defaultSkybox;
        public Material updateMaterial;

        private bool isDayEditor;
        
        /// <summary>
        /// Starts at the interval so the very first Update already applies the skybox for the
        /// current time.
        /// </summary>
        private float currentTime = delayChackTime;

        public void ShowSkyboxByTime()
        {
            SetSkybox(!GlobalValues.CheckIsNightNow());
        }
        
        public void SetSkybox(bool isDay)
        {
            // The scene skybox in place on the first call is kept as the default, so
            // ReturnDefaultSkybox can restore it later.
            if (defaultSkybox == null)
                defaultSkybox = RenderSettings.skybox;

            if (dayLight != null)
                dayLight.gameObject.SetActive(isDay);
            if (nightLight != null)
                nightLight.gameObject.SetActive(!isDay);

            if (isDay)
                SetSkybox(dayGroundSkybox);
            else
                SetSkybox(nightGroundSkybox);
        }

        private void SetSkybox(Material mat)
        {
            updateMaterial = mat;
            RenderSettings.skybox = mat;
        }

        public void ReturnDefaultSkybox()
        {
            if (defaultSkybox != null)
                SetSkybox(defaultSkybox);
        }

        private void Update()
        {
            currentTime += Time.deltaTime;
            
            if (currentTime > delayChackTime)
            {
                currentTime = 0;
                ShowSkyboxByTime();
            }

            if (RenderSettings.skybox != updateMaterial && updateMaterial != null)
            {
                RenderSettings.skybox = updateMaterial;
                UnityEngine.Debug.Log("Set");
            }
        }
        
        
        public void OnEditorSwitchDayNight()
        {
            // isDayEditor starts false, so the first call shows day; the next timed check replaces
            // it with the state for the real time.
            isDayEditor = !isDayEditor;
            SetSkybox(isDayEditor);
        }
    }
}
