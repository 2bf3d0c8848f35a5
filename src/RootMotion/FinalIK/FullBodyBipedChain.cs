using UnityEngine;

namespace RootMotion.FinalIK {
    /*
	 * The effectors and chains so BipedIK for easier access from user scripts.
	 * */
    [System.Serializable]
    public enum FullBodyBipedChain
    {
        /// <summary>
        /// These are the limb chains of a biped.
        /// </summary>
        LeftArm,
        RightArm,
        LeftLeg,
        RightLeg
    }
}
