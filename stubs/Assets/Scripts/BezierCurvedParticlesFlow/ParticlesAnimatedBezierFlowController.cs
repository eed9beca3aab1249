// Stand-in for the Bezier particles-flow asset (Assets.Scripts.BezierCurvedParticlesFlow): a cubic
// Bezier curve from startPoint to endPoint, bent towards startHandle and endHandle; the scene sets
// the four transforms and the curve follows them as they move.
using UnityEngine;

namespace Assets.Scripts.BezierCurvedParticlesFlow
{
    public class ParticlesAnimatedBezierFlowController : MonoBehaviour
    {
        public Transform startPoint, startHandle, endHandle, endPoint;

        /// <summary>The point of the curve at t, from startPoint (t = 0) to endPoint (t = 1).</summary>
        public Vector3 GetPoint(float t)
        {
            float u = 1f - t;
            return u * u * u * startPoint.position + 3f * u * u * t * startHandle.position
                + 3f * u * t * t * endHandle.position + t * t * t * endPoint.position;
        }
    }
}
