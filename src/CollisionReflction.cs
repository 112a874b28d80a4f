/*
 * Launches a rigidbody along its forward axis and bounces it by mirroring its stored velocity
 * about each contact normal. It destroys the object on the collision after maxBounces bounces, or
 * once duration seconds have passed.
 */
using UnityEngine;

public class CollisionReflction : MonoBehaviour
{
    public float duration = 6;
	public int maxBounces = 3; // 最大弹跳次数
	public float initialSpeed = 10f; // 初始速度
	
	private Rigidbody rb;
	public int bounceCount = 0; // 已经弹跳的次数
    /// <summary>
    /// Holds the velocity set at launch or at the last bounce. Reflection uses this stored value
    /// rather than reading rb.velocity at collision time, and Reflect keeps its length, so speed
    /// stays at initialSpeed.
    /// </summary>
    private Vector3 lastVelocity;
    private float acc;
    void Start()
	{
		rb = GetComponent<Rigidbody>();
		// 设置初始速度
		rb.velocity = transform.forward * initialSpeed;
		// 存储最后的速度
		lastVelocity = rb.velocity;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// With maxBounces 3, collisions 1 to 3 reflect and the 4th destroys the object.
		if (bounceCount < maxBounces)
		{
			// 获取碰撞法线
			Vector3 collisionNormal = collision.contacts[0].normal;
			
			// 绘制射线表示子弹的速度方向
			Debug.DrawRay(transform.position, lastVelocity * 5, Color.green, 1f);
			
			// 计算反射方向
			Vector3 reflectDir = Vector3.Reflect(lastVelocity, collisionNormal);
			
			// 绘制射线表示子弹的反射方向
			Debug.DrawRay(transform.position, collisionNormal * 2, Color.yellow, 1f);
			Debug.DrawRay(transform.position, reflectDir * 5, Color.red, 1f);
			
			// 应用反射方向
			rb.velocity = reflectDir;
			lastVelocity = rb.velocity;
			bounceCount++;
		}
		else
		{
			// 超过最大弹跳次数，销毁子弹
			Destroy(gameObject);
		}
	}
    void Update()
    {
        if(acc>= duration)
        {
            Destroy(gameObject);
        }
        acc += Time.deltaTime;
    }
}
