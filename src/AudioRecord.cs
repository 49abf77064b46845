using UnityEngine;
using System;

public class AudioRecord {
    // 录音设备的采样速率 - 参数越大录进来声音精度越高
    public static int SamplingRate = 8000;
    // 录音声音文件最大时间 秒
    public static int MaxTime = 30;
    // 	最后的音频文件
    public static AudioClip clip;
    public static byte[] recordData;
    // 录音后压缩的数据
    public static byte[] recordDataZlib;
    // 录音长度
    public static int audioLength;

    public static bool StartRecording() {
        try {
            // Stops any recording already running on the default device, so each call starts a new
            // clip.
            Microphone.End(null);
            // 录音设备名称 = null(使用默认设备)
            clip = Microphone.Start(null, false, MaxTime, SamplingRate);
        }
        catch (Exception) {
            return false;
        }
        return true;
    }

    // 强制结束录音
    public static int EndRecording() {
        // Read the position before End, because ending the recording makes it unavailable.
        int recModePos = Microphone.GetPosition(null);
        if (Microphone.IsRecording(null)) {
            // 更改真实的录音时间
            audioLength = recModePos / SamplingRate;
        }
        else {
            // Recording stopped on its own after hitting MaxTime, so the full length is used; with
            // no clip (never started, or no microphone) nothing was recorded.
            audioLength = clip == null ? 0 : MaxTime;
        }
        Microphone.End(null);
        // 判断时间长度，设置录音时间
        // 说得太短没有意义
        if (audioLength < 1) {
            return 0;
        }
        // Rounds up the truncated seconds. For example, 20000 samples at 8000 Hz gives 2, and the
        // method returns 3.
        audioLength++;
        recordData = GetData(clip);
        return audioLength;
    }

    /// <summary>
    /// 获取二进制数组
    /// </summary>
    /// <returns> byte[] </returns>
    /// <param name="clip">Clip.</param>
    public static byte[] GetData(AudioClip clip) {
        float[] samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        byte[] bytes = new byte[samples.Length * 4];
        Buffer.BlockCopy(samples, 0, bytes, 0, bytes.Length);
        return bytes;
    }

    // 根据二进制数组生成AudioClip
    public static AudioClip GetAudioClip(string audioClipName, int samplingRate, int time, byte[] bytes) {
        // Each float sample is 4 bytes; trailing bytes past a multiple of 4 are ignored.
        int sampleCount = bytes.Length / 4;
        // A mono clip of samplingRate * time samples. For example, 8000 * 3 gives 24000 samples.
        AudioClip clip = AudioClip.Create(audioClipName, samplingRate * time, 1, samplingRate, false);
        float[] floatData = new float[sampleCount];
        Buffer.BlockCopy(bytes, 0, floatData, 0, floatData.Length * 4);
        clip.SetData(floatData, 0);
        return clip;
    }

    // 录音后压缩的数据
    public static byte[] RecordDataZlib() {
        // Uses recordData from the last EndRecording that returned nonzero; a clip under one
        // second leaves it unchanged.
        recordDataZlib = ZlibCompress.CompressBytes(recordData);
        return recordDataZlib;
    }



    // 根据二进制数组 压缩 生成byte[]
    public static byte[] GetDataZlib(AudioClip clip) {
        return ZlibCompress.CompressBytes(GetData(clip));
    }

    // 根据二进制数组 解压 生成AudioClip
    public static AudioClip GetAudioClipZlib(string audioClipName, int samplingRate, int time, byte[] bytes) {
        // The reverse of GetDataZlib. The rate and time must match the sender's for correct
        // playback length.
        return GetAudioClip(audioClipName, samplingRate, time, ZlibCompress.DecompressBytes(bytes));
    }
}
