/*
 * Chart overlay image that shades the region above or below a horizontal level. Initialize caches
 * the Image and both RectTransforms, sizes the overlay to the chart and makes it transparent.
 * NewPosition moves it to a y level, anchors it upward for long or downward for short, and starts
 * a delayed fade-in. NoPosition cancels any running fade and hides it again; both coordinate
 * through the isFadingIn flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace TradingSessionChart {
    public class ProfitAreaUI : AChartElement {
        /// <summary>
        /// Alpha that the fade-in climbs to, set in the Inspector.
        /// </summary>
        [SerializeField]
        private float targetAlfa;

        private RectTransform thisRectTrans;
        private RectTransform chartRectTrans;
        private Image image;
        private bool isFadingIn;

        private void Start() {
            OnCanvasCornersUpdate();
        }

        public override void Initialize(TradingSessionChart tradingSessionChart) {
            base.Initialize(tradingSessionChart);

            image = GetComponent<Image>();

            // image is already assigned here, so NoPosition clears the alpha instead of returning
            // early.
            NoPosition();

            thisRectTrans = GetComponent<RectTransform>();
            chartRectTrans = tradingSessionChart.GetComponent<RectTransform>();

            thisRectTrans.sizeDelta = chartRectTrans.sizeDelta;
        }

        public override void Show() {
            gameObject.SetActive(true);
        }

        public override void Hide() {
            gameObject.SetActive(false);
        }

        protected override void OnCanvasCornersUpdate() {
        }

        protected override void Destroy() {
        }

        protected override void OnStockPricesListUpdate() {

        }

        protected override void OnTimeUpdate() {

        }

        protected override void OnYScaleUpdate() {

        }

        public void NewPosition(float yValue, bool isShort) {
            // Both references stay null until Initialize runs, so calls made before then do
            // nothing.
            if (thisRectTrans == null && image == null) return;
            thisRectTrans.sizeDelta = chartRectTrans.sizeDelta;
            transform.position = new Vector3(transform.position.x, yValue, transform.position.z);

            if (isShort) {
                if (!UserDataController.Instance.Data.TechUnlockIDs.Contains(2)) {
                    thisRectTrans.pivot = new Vector2(thisRectTrans.pivot.x, 1);
                    thisRectTrans.offsetMin = new Vector2(thisRectTrans.offsetMin.x, 0);
                }
                else {
                    thisRectTrans.pivot = new Vector2(thisRectTrans.pivot.x, 1);
                    // With tech ID 2 unlocked, the bottom edge is raised by a third of the chart
                    // height; for a 300-unit chart that is 100.
                    thisRectTrans.offsetMin = new Vector2(thisRectTrans.offsetMin.x, (chartRectTrans.rect.height) / 3);
                }
                
            }
            else {
                thisRectTrans.pivot = new Vector2(thisRectTrans.pivot.x, 0);
                thisRectTrans.offsetMax = new Vector2(thisRectTrans.offsetMax.x, 0);
            }

            // The flag stops repeated calls from stacking several fade coroutines.
            if (image.color.a < targetAlfa && !isFadingIn) {
                StartCoroutine("FadeInArea");
            }
        }

        public void NoPosition() {
            if (image == null)
                return;

            if (isFadingIn) {
                // Stopping by name only works because the coroutine was started by the same string
                // name.
                StopCoroutine("FadeInArea");
                isFadingIn = false;
            }
            Color color = image.color;
            color.a = 0;
            image.color = color;
        }

        /// <summary>
        /// Waits half a second, then adds deltaTime to alpha each frame, so reaching targetAlfa 0.4
        /// takes about 0.4 s; the last step can overshoot slightly.
        /// </summary>
        IEnumerator FadeInArea() {
            isFadingIn = true;
            yield return new WaitForSeconds(0.5f);

            // Fading in

            float alpha = 0;
            while (alpha < targetAlfa) {
                yield return null;
                alpha += Time.deltaTime;

                Color newColor = image.color;
                newColor.a = alpha;

                image.color = newColor;
            }

            isFadingIn = false;
        }
    }
}
