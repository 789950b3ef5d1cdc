using UnityEngine;

namespace Assets.Scripts.Component.Effect
{
    /// <summary>
    /// Pulses this object's scale (grows, then shrinks back) while the component is enabled and
    /// IsEnable is set. The scale it had when the pulse began is put back when it stops.
    /// </summary>
    public class ScaleEff : MonoBehaviour
    {
        private float growTime = 0.5f;
        private float shrinkTime = 0.5f;
        private float scaleAdd = 0.1f;
        private bool loop = true;
        private bool isEnable = true;

        private bool pulsing;
        private float elapsed;
        private Vector3 restScale;

        public bool IsEnable
        {
            get { return isEnable; }
            set
            {
                isEnable = value;
                if (value)
                {
                    Begin();
                }
                else
                {
                    Stop();
                }
            }
        }

        /// <summary>
        /// growTime and shrinkTime are the seconds of the two halves of a pulse; scaleAdd is how
        /// far it grows (0.2 = 20% larger); loop false makes one pulse per enable.
        /// </summary>
        public void Init(float growTime, float shrinkTime, float scaleAdd, bool loop)
        {
            this.growTime = Mathf.Max(growTime, 0.01f);
            this.shrinkTime = Mathf.Max(shrinkTime, 0.01f);
            this.scaleAdd = scaleAdd;
            this.loop = loop;
        }

        private void OnEnable()
        {
            Begin();
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Begin()
        {
            if (pulsing || !isEnable || !enabled)
            {
                return;
            }
            restScale = transform.localScale;
            elapsed = 0f;
            pulsing = true;
        }

        private void Stop()
        {
            if (!pulsing)
            {
                return;
            }
            pulsing = false;
            transform.localScale = restScale;
        }

        private void Update()
        {
            if (!pulsing)
            {
                return;
            }
            elapsed += Time.unscaledDeltaTime;
            float cycle = growTime + shrinkTime;
            if (!loop && elapsed >= cycle)
            {
                Stop();
                return;
            }
            float t = elapsed % cycle;
            float k = t < growTime ? t / growTime : 1f - (t - growTime) / shrinkTime;
            transform.localScale = restScale * (1f + scaleAdd * k);
        }
    }
}
