/*
 * Spins a Rigidbody from the arrow keys and passes the resulting angular speed to a motion-vector
 * material. Start caches the Rigidbody and raises its angular velocity cap. Update then adds
 * torque about the local x axis and writes a clamped speed to the shader.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float acceleration;
    public Renderer motionVectorRenderer;
	Rigidbody m_Rigidbody;
    static class Uniforms
    {
        /// <summary>
        /// The property id is looked up once, so SetFloat skips a string lookup every frame.
        /// </summary>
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
			m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0f, 0f), ForceMode.Acceleration);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{

			m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0f, 0f), ForceMode.Acceleration);
		}

        // Dividing by 100 scales by the cap set in Start, e.g. -40 rad/s gives 0.4, which is then
        // clamped to 0.25.
        var relVelocity = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(relVelocity, -0.25f, 0.25f));
        }
    }
}
