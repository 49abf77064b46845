/*
 * Scrolls each material of the attached LineRenderer upward in fixed steps, one step after each
 * intervalTime seconds of real time, so a texture laid out as a vertical strip of frames plays as
 * a flipbook. Start works out the step for each material from texNum, OnEnable puts every offset
 * back to zero, and Update advances them.
 */
using UnityEngine;

public class FlashAni : MonoBehaviour
{
    public float intervalTime = 0.5f;
    public int[] texNum;
    private float[] perFrame;
    private Vector2[] _offset;
    private float time;
    private LineRenderer lineRenderer;

    // Use this for initialization
    void Start()
    {
        perFrame = new float[texNum.Length];
        for (int i = 0; i < texNum.Length; i++)
        {
            // For texNum[i] = 4 the step is 0.25, so four steps move the texture through one full
            // height.
            perFrame[i] = 1.0f / texNum[i];
        }
    }

    void OnEnable()
    {
        if (lineRenderer == null)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }
        _offset = new Vector2[texNum.Length];
        for (int i = 0; i < texNum.Length; i++)
        {
            lineRenderer.materials[i].SetTextureOffset("_MainTex", Vector2.zero);
        }
    }

    void Update()
    {
        if (Time.realtimeSinceStartup - time > intervalTime)
        {
            for (int i = 0; i < texNum.Length; i++)
            {
                _offset[i] += new Vector2(0, perFrame[i]);
                lineRenderer.materials[i].SetTextureOffset("_MainTex", _offset[i]);
            }
            time = Time.realtimeSinceStartup;
        }
    }
}
