/*
 * Builds and animates a ring of UI circle images that serves as a busy indicator. CreateIndicatior
 * lays the images out around root, and StartAnimation cycles gray shades through them while the
 * object is shown. ShowMaxTime adds a timer coroutine that hides the indicator after a given
 * number of seconds. Hide stops every coroutine on the component, so the animation and the timer
 * end together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Map3d
{
    /// <summary>
    /// Индикатор ожидания. 
    /// Использование: Show(); - показать, Hide(); - спрятать.
    /// </summary>
    public class WaitIndicator : MonoBehaviour
    {
        public Transform root;
        public int countCircles;

        public Sprite sptireCircle;
        public float radius;

        /// <summary>
        /// Images placed by CreateIndicatior; StartAnimation colors them in list order.
        /// </summary>
        public List<Image> elements = new List<Image>();

        public float timeDelay = 0.2f;

        public float scaleElement = 0.3f;

        /// <summary>
        /// Handle of the auto-hide coroutine started by ShowMaxTime, kept so a later Show can
        /// cancel it.
        /// </summary>
        Coroutine timerShow;

        private void CreateIndicatior()
        {
            RemoveOldElements();

            // Angles step by 2π / countCircles from the top (x uses sine, y uses cosine), so the
            // images run clockwise; with countCircles 8 they sit every 45°. If countCircles is 0
            // the step is infinite and only the image at angle 0 is made.
            float accurancy = (2 * Mathf.PI) / countCircles;
            int count = 0;
            for (float i = 0; i <= (2 * Mathf.PI); i += accurancy)
            {
                var posX = radius * Mathf.Sin(i);
                var posY = radius * Mathf.Cos(i);

                GameObject go = new GameObject("Circle");
                Image image = go.AddComponent<Image>();
                image.sprite = sptireCircle;

                go.transform.SetParent(root);
                go.transform.localPosition = new Vector3(posX, posY, 0);

                go.transform.localScale = new Vector3(scaleElement, scaleElement, scaleElement);

                elements.Add(image);

                count++;
            }
        }

        public void Show()
        {
            // Cancels a pending auto-hide so that a plain Show stays visible until Hide is called.
            StopTimerShow();
            gameObject.SetActive(true);
            // StartCoroutine cannot run on an object that is inactive in the hierarchy, so the
            // animation starts only when the parents are active too.
            if (gameObject.activeInHierarchy)
                StartCoroutine(StartAnimation(timeDelay));
        }

        public void ShowMaxTime(float time) {
            StopTimerShow();
            Show();
            timerShow = StartCoroutine(TimerShow(time));
        }

        void StopTimerShow()
        {
            if (timerShow != null)
            {
                StopCoroutine(timerShow);
                timerShow = null;
            }
        }

        IEnumerator TimerShow(float time)
        {
            yield return new WaitForSeconds(time);
            Hide();
        }

        public void Hide()
        {
            StopAllCoroutines();
            gameObject.SetActive(false);
        }

        IEnumerator StartAnimation(float time)
        {
            int step = 0;
            while (true)
            {
                elements.ForEach(image => {
                    image.color = new Color(0, 0, 0);
                });

                // Wraps the offset so the shading pattern repeats every elements.Count ticks; with
                // an empty list nothing is colored.
                if (step >= elements.Count)
                    step = 0;
                int colorNmbr = 0;
                for (int i = 0; i < elements.Count; i++)
                {
                    int num = i + step;
                    if (num >= elements.Count)
                        num -= elements.Count;
                    // The element at the current offset gets the darkest gray, 0.5, and each
                    // following one is 0.05 lighter. With 4 elements and step 1, elements 1, 2, 3
                    // and 0 get 0.5, 0.55, 0.6 and 0.65, so the dark spot moves one place per
                    // tick.
                    Color color = new Color(0.5f + (colorNmbr * 0.05f), 0.5f + (colorNmbr * 0.05f), 0.5f + (colorNmbr * 0.05f));
                    elements[num].color = color;
                    colorNmbr++;
                }
                step++;

                yield return new WaitForSeconds(time);
            }
        }

        void RemoveOldElements()
        {
            elements.ForEach(image => {
                if (image != null)
                {
                    // Destroy takes effect at the end of the frame, so the image is deactivated
                    // first to make it vanish at once; destroyed entries compare equal to null and
                    // are skipped.
                    image.gameObject.SetActive(false);

                    Destroy(image.gameObject);
                }
            });
            elements.Clear();
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
