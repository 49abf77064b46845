/*
 * StartRecording begins AudioRecord capture, schedules a timeout that forwards to the Lua
 * EndRecordingMaxTime handler after AudioRecord.MaxTime, and polls UpVolume every 0.1 s.
 * EndRecording cancels both and returns AudioRecord's result. Volume holds the recent peak sample
 * scaled by 99.
 */
using UnityEngine;
using SimpleFramework;

public class BaseAudioRecordLua : LuaBehaviour
{
    [HideInInspector] 
    public float Volume;
    public BaseAudioRecordLua() {
    }
    // Use this for initialization
    public void Awake()
    {
        base.Awake();
    }

    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// 开始录音
    /// </summary>
    public bool StartRecording() {
        // Cancelling first stops a repeated start from stacking a second timeout and volume poll.
        base.CancelInvoke();
        Volume = 0;
        Invoke("EndRecordingMaxTime", AudioRecord.MaxTime);
        InvokeRepeating("UpVolume", 0.5f, 0.1f);
        return AudioRecord.StartRecording();
    }
    /// <summary>
    /// 停止录音
    /// </summary>
    /// <returns>返回录音时间(秒)</returns>
    public int EndRecording() {
        Volume = 0;
        base.CancelInvoke();
        return AudioRecord.EndRecording();
    }
    /// <summary>
    /// 超时回调
    /// </summary>
    public void EndRecordingMaxTime()
    {
        CallMethod("EndRecordingMaxTime");
    }
    //计算音量
    public void UpVolume() {
        if (Microphone.IsRecording(null))
        {
            //使用的默认的声音输入设备
            int sampleCount = 128 ;
            float[] samples = new float[sampleCount];
            // Starts 129 samples before the default microphone's write position, so the 128
            // samples read are the latest ones.
            int startPosition = Microphone.GetPosition(null) - (sampleCount  + 1); // null代表使用的默认的声音输入设备
            AudioRecord.clip.GetData(samples, startPosition);
            float peak = 0;
            for (int n = 0; n < sampleCount; n++)
            {
                float v = samples[n];
                if (peak < v)
                {
                    peak = v;
                }
            }
            // Only positive peaks count, so a full-scale sample of 1.0 gives a Volume of 99.
            Volume = peak * 99;
        }
        else {
            Volume = 0;
        }
    }
}
