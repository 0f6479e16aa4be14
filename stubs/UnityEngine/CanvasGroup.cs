// Stand-in for UnityEngine.CanvasGroup (Unity can't run here): a UI group's alpha, kept within 0 and 1.
using System;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1;

        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Math.Clamp(value, 0f, 1f); }
        }
    }
}
