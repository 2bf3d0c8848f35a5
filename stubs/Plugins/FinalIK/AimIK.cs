// Stand-in for Final IK's AimIK component (RootMotion.FinalIK plug-in): nothing is posed, so the
// aim solver always reports full weight and the character counts as aimed.
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class AimIK : MonoBehaviour
	{
		readonly IKSolver solver = new IKSolver();

		public IKSolver GetIKSolver() { return solver; }
	}

	public class IKSolver
	{
		public float GetIKPositionWeight() { return 1f; }
	}
}
