/*
 * Bouncing projectile: it starts at initialSpeed along its forward axis, reflects off each surface
 * it hits up to maxBounces times, and destroys itself on the next hit after that or once duration
 * seconds pass. When FacadeMgr.gameData reports HasHallowInCurrentMap("7"), the limits become 15
 * bounces and 11 seconds.
 */
using UnityEngine;

public class TrapPhoton : MonoBehaviour
{
    public string buffId;
    public float duration=4;//存在时间
    public int maxBounces = 3; // 设置最大反弹次数
    public int bounceCount; // 当前反弹次数
    public float initialSpeed = 10f; // 初始速度大小
    private Rigidbody rb;
    private Vector3 lastVelocity; // 保存上一帧的速度向量
    float acc;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.velocity = transform.forward * initialSpeed;
        lastVelocity = rb.velocity;
        if (FacadeMgr.gameData != null && FacadeMgr.gameData.HasHallowInCurrentMap("7"))
        {
            maxBounces = 15;
            duration = 11;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (bounceCount < maxBounces)
        {
            // 获取碰撞法线和当前速度的反射向量
            Vector3 normal = collision.contacts[0].normal;
            Debug.DrawRay(transform.position, lastVelocity*5, Color.green, 1f); // 通过 Debug.DrawRay 绘制射线
            // Reflection uses lastVelocity, which is set only at start and after each bounce
            // rather than read from the physics body, so the rebound keeps the pre-impact speed.
            Vector3 newVelocity = Vector3.Reflect(lastVelocity, normal);
            Debug.DrawRay(transform.position, normal*2, Color.yellow, 1f); // 通过 Debug.DrawRay 绘制射线
            Debug.DrawRay(transform.position, newVelocity*5, Color.red, 1f); // 通过 Debug.DrawRay 绘制射线

            // 更新速度并保存上一帧的速度向量
            rb.velocity = newVelocity;
            lastVelocity = rb.velocity;
            bounceCount++;
            Debug.Log($"碰撞{collision.gameObject}");
        }
        else
        {
            Destroy(gameObject); // 销毁对象
        }
    }

    private void Update()
    {
        if (acc >= duration)
        {
            Destroy(gameObject);
        }
        acc += Time.deltaTime;
    }
}
