using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    /// <summary>
    /// Displays menu of options around selector
    /// </summary>
    public class ActionTweenMenu : MonoBehaviour
    {
        //icons are labelled accordingly and should be selfexplanatory

        public Image SelectorIcon, TopActionIcon, RightActionIcon, BottomActionIcon, LeftActionIcon;

        public Text SelectorTextDisplay, TopActionText, RightActionText, BottomActionText, LeftActionText;

        /// <summary>
        /// With every default at 1, fading and scaling produce no visible change until these values
        /// are set.
        /// </summary>
        public float FadeStep=1, FadeMin=1, FadeCurrent = 1, ScaleStep = 1, ScaleMax = 1;

        /// <summary>
        /// Marks whether the menu is currently opening.
        /// </summary>
        public bool IsOpening = false;
        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
                
        }
    }
}
