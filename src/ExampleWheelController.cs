/*
 * Spins a wheel rigidbody about its local x axis from the arrow keys and feeds its spin rate to a
 * material's motion amount for blur.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private Rigidbody m_Rigidbody;
    public float acceleration;
    public Renderer motionVectorRenderer; // for motion blur

    // Motion vectors
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // With spin capped at 100 rad/s this ranges up to ±1, but it is clamped to ±0.25 below;
        // for example, −50 rad/s gives 0.5, which is clamped to 0.25.
        float amount = -m_Rigidbody.angularVelocity.x / 100f;

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -0.25f, 0.25f));
    }
}
