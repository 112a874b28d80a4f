/*
 * Repeats a button's click while it is held. After one second of holding, onClick fires, and each
 * further repeat comes 0.1 s sooner down to a 0.1 s floor, so clicks land near 1.0, 1.9 and 2.7 s.
 * Releasing, pressing again or destroying the object resets the timer and the interval.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class GodSkillButton : MonoBehaviour ,IPointerDownHandler, IPointerUpHandler
{

    Button btn;
    public float longtime = 1;
    public float acc;
    bool isdown = false;
    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isdown)
        {
            if (btn != null && acc >= longtime)
            {
                btn.onClick.Invoke();
                longtime = Mathf.Clamp(longtime - 0.1f, 0.1f, 1.0f);
                acc = 0;
            }
            acc += Time.deltaTime;
        }
        else
        {
            acc = 0;
            longtime = 1;
        }
    }

    void OnDestroy()
    {
        isdown = false;
        acc = 0;
        longtime = 1;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        isdown = true;
        acc = 0;
        longtime = 1;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isdown = false;
        acc = 0;
        longtime = 1;
    }
}
