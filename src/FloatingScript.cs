/*
 * Bobs the object between BaseY+Min and BaseY+Max while StartLerp is set, swapping the ends after
 * each leg.
 */
using UnityEngine;

public class FloatingScript : MonoBehaviour
{
    public float Min;
    public float Max;
    public bool StartLerp;
    public float T;
    private float BaseY;

    void Start()
    {
        BaseY = transform.position.y;
    }

    void Update()
    {
        if (StartLerp)
        {
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(Min + BaseY, Max + BaseY, T), transform.position.z);
            // At 0.5 per second, each leg takes two seconds.
            T += 0.5f * Time.deltaTime;
            if (T > 1)
            {
                float x = Max;
                Max = Min;
                Min = x;
                T = 0;
            }
        }
       
    }
}
