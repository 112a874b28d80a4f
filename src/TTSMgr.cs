/*
 * Turns text into speech through a native synthesis library. CombineTTS logs in, opens a session
 * set up from the singleton's engine type, voice, speed and pitch, and submits the text. It then
 * polls audio chunks into a memory stream behind a 44-byte placeholder, overwrites the placeholder
 * with a 16 kHz, 16-bit mono PCM WAV header, and saves the result under the persistent data path,
 * named after the text. A coroutine then loads that file and plays it on the attached AudioSource.
 * The call runs synchronously, sleeping 150 ms between polls, and each error return undoes the
 * steps that succeeded before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using UnityEngine.Networking;

[RequireComponent(typeof(AudioSource))]
public class TTSMgr : MonoSingleton<TTSMgr>
{
    /// <summary>
    /// Inserted into the login configuration as "appid = " followed by this value.
    /// </summary>
    public string appId = "YOUR_APP_ID";
    public SoundType soundType;
    public TTSType ttsType;
    /// <summary>
    /// Range limits the Inspector value to 0-100; speed and pitch go into the session parameters as
    /// they are.
    /// </summary>
    [Range(0,100)]
    public int speed;
    [Range(0,100)]
    public int pitch;
    /// <summary>
    /// Set in Initialize and used by loadAudioClip to play the synthesized clip.
    /// </summary>
    private AudioSource ass;
    /// <summary>
    /// Field order and types give exactly 44 bytes with no padding under default sequential layout,
    /// so StructToBytes yields the canonical WAV header; reordering or retyping a field changes the
    /// bytes written.
    /// </summary>
    private struct WAVE_Header
    {
        public int RIFF_ID;
        public int File_Size;
        public int RIFF_Type;
        public int FMT_ID;
        public int FMT_Size;
        public short FMT_Tag;
        public ushort FMT_Channel;
        public int FMT_SamplesPerSec;
        public int AvgBytesPerSec;
        public ushort BlockAlign;
        public ushort BitsPerSample;
        public int DATA_ID;
        public int DATA_Size;
    }
    /// <summary>
    /// Maps the enum to the voice_name sent to the engine; any value not listed falls back to the
    /// same name as the first case.
    /// </summary>
    public static string GetVoicerName(SoundType type)
    {
        switch (type)
        {
            case SoundType.讯飞小燕:
                return "xiaoyan";
            case SoundType.讯飞许久:
                return "aisjiuxu";
            case SoundType.讯飞小萍:
                return "aisxping";
            case SoundType.讯飞小婧:
                return "aisjinger";
            case SoundType.讯飞许小宝:
                return "aisbabyxu";
            default:
                return "xiaoyan";
        }
    }
    /// <summary>
    /// Static handle from QTTSSessionBegin, shared by every call; each later native call receives
    /// it converted with PtrToStringAnsi.
    /// </summary>
    static IntPtr session_ID;
    public string TestMessage;
    /// <summary>
    /// Inspector context-menu entry that synthesizes TestMessage through the same static path.
    /// </summary>
    [ContextMenu("Test")]
    public void Test()
    {
        CombineTTS(TestMessage);
    }
    protected override void Initialize()
    {
        base.Initialize();
        // Caches the required AudioSource; loadAudioClip plays through this reference.
        ass = GetComponent<AudioSource>();
    }
    public static void CombineTTS(string str)
    {
        int ret = 0;
        // All settings come from the singleton instance rather than from parameters, so an
        // instance must exist before this static method is called.
        string strLoginConfig = "appid = " + MonoSingleton<TTSMgr>.Instance.appId;
        string encode_text = str;
        // The text is split at every invalid file-name character and rejoined with underscores,
        // e.g. "a/b" becomes "a_b.wav"; identical texts map to the same file, which
        // FileMode.Create later overwrites.
        string encString = PathMgr.PersistentDataPath+"/" +string.Join("_", str.Split(Path.GetInvalidFileNameChars()))+".wav";
        uint audio_len = 0;
        TTS.SynthStatus synth_status = TTS.SynthStatus.MSP_TTS_FLAG_STILL_HAVE_DATA;
        // A nonzero code means failure here and at each later native step; nothing is open yet, so
        // a failed login just returns.
        ret = TTS.mscdll.MSPLogin(null, null, strLoginConfig);
        if (ret != 0)
        {
            UnityEngine.Debug.Log(Localization.Get(90161) + ret);
            return;
        }
        // The fixed 16000 Hz sample rate must match FMT_SamplesPerSec in getWave_Header, or the
        // saved file plays at the wrong speed.
        session_ID = TTS.mscdll.QTTSSessionBegin(string.Format("engine_type ={0} ,voice_name={1}, "
            + "speed={2},pitch={3},text_encoding = UTF8,sample_rate = 16000",MonoSingleton<TTSMgr>.Instance.ttsType.ToString(),GetVoicerName(MonoSingleton<TTSMgr>.Instance.soundType),MonoSingleton<TTSMgr>.Instance.speed,MonoSingleton<TTSMgr>.Instance.pitch), ref ret);
        if (ret != 0)
        {
            UnityEngine.Debug.Log(Localization.Get(90162) + ret);
            ret = TTS.mscdll.MSPLogout();
            return;
        }
        ret = TTS.mscdll.QTTSTextPut(Marshal.PtrToStringAnsi(session_ID), encode_text, (uint)System.Text.Encoding.Default.GetByteCount(encode_text), string.Empty);
        // On failure the session is ended before logging out, the reverse of the order they were
        // opened.
        if (ret != 0)
        {
            UnityEngine.Debug.Log(Localization.Get(90163) + ret);
            ret = TTS.mscdll.QTTSSessionEnd(Marshal.PtrToStringAnsi(session_ID), "");
            ret = TTS.mscdll.MSPLogout();
            return;
        }

        MemoryStream sWriter = new MemoryStream();
        // Zeroed bytes reserve the header's place so audio starts at offset 44; they are
        // overwritten once the total length is known.
        byte[] WaveHeader_t = new byte[44];

        sWriter.Write(WaveHeader_t, 0, WaveHeader_t.Length);//写入44字节，
        // Loops until the engine reports data end or a nonzero code; each pass appends the chunk
        // length it reports, which may be zero.
        do
        {
            IntPtr data = TTS.mscdll.QTTSAudioGet(Marshal.PtrToStringAnsi(session_ID), ref audio_len, ref synth_status, ref ret);

            // For a zero-length chunk the native copy is skipped and Write appends nothing.
            byte[] bdata = new byte[audio_len];
            if (audio_len > 0)
                Marshal.Copy(data, bdata, 0, (int)audio_len);

            sWriter.Write(bdata, 0, (int)audio_len);
            Thread.Sleep(150);
        }
        while (synth_status != TTS.SynthStatus.MSP_TTS_FLAG_DATA_END && ret == 0);
        if (ret != 0)
        {
            UnityEngine.Debug.Log("QTTSAudioGet error: " + ret);
            sWriter.Close();
            ret = TTS.mscdll.QTTSSessionEnd(Marshal.PtrToStringAnsi(session_ID), "");
            ret = TTS.mscdll.MSPLogout();
            return;
        }
        var data_len = (int)sWriter.Length;
        // The marshalled header is exactly 44 bytes, so writing it at position 0 replaces only the
        // placeholder.
        byte[] wave_header = StructToBytes(getWave_Header(data_len));
        sWriter.Position = 0;//重置流读取位置为0
        sWriter.Write(wave_header, 0, wave_header.Length);


        //保存下来供参考
        sWriter.Position = 0;
        // encString is always built above, so every successful synthesis writes the file before
        // starting the loader that reads it.
        if (encString != null)
        {
            Debug.Log(encString);
            FileStream fs = new FileStream(encString, FileMode.Create,FileAccess.Write);
            // MemoryStream.WriteTo copies the whole buffer whatever the current Position is.
            sWriter.WriteTo(fs);
            sWriter.Close();
            fs.Close();
            // Playback starts asynchronously in the coroutine, so CombineTTS returns before any
            // audio is heard.
            MonoSingleton<TTSMgr>.Instance.StartCoroutine(MonoSingleton<TTSMgr>.Instance.loadAudioClip(encString));
        }


        // The success path also ends the session and logs out, so each call begins with a fresh
        // login.
        ret = TTS.mscdll.QTTSSessionEnd(Marshal.PtrToStringAnsi(session_ID), "");
        ret = TTS.mscdll.MSPLogout();
        UnityEngine.Debug.Log(Localization.Get(90164));
        UnityEngine.Debug.Log(Localization.Get(90165));
    }
    /// <summary>
    /// Loads the saved WAV with UnityWebRequestMultimedia and, only if the request finishes without
    /// an error, assigns the clip to the cached AudioSource and plays it; on failure nothing is
    /// played or logged.
    /// </summary>
    IEnumerator loadAudioClip(string filename)
    {
        var path = filename;
        using (var req = UnityWebRequestMultimedia.GetAudioClip(path, AudioType.WAV))
        {
            yield return req.SendWebRequest();

            if (req.isDone && req.error == null)
            {
                var dh = req.downloadHandler as DownloadHandlerAudioClip;
                Debug.Log(dh.audioClip);
                ass.clip = dh.audioClip;
                ass.Play();
            }
        }
    }
    /// <summary>
    /// Marshals the struct into unmanaged memory and copies Marshal.SizeOf bytes back out; finally
    /// frees that memory even if marshalling throws.
    /// </summary>
    static byte[] StructToBytes(object structure)
    {
        int size = Marshal.SizeOf(structure);
        IntPtr buffer = Marshal.AllocHGlobal(size);

        try
        {
            Marshal.StructureToPtr(structure, buffer, false);
            byte[] bytes = new byte[size];
            Marshal.Copy(buffer, bytes, 0, size);

            return bytes;
        }
        finally
        {
            Marshal.FreeHGlobal(buffer);
        }
    }
    /// <summary>
    /// data_len is the stream length including the header; e.g. 32000 audio bytes give data_len
    /// 32044, so File_Size is 32036 and DATA_Size is 32000.
    /// </summary>
    static WAVE_Header getWave_Header(int data_len)
    {
        WAVE_Header WAV_Header = new WAVE_Header()
        {
            RIFF_ID = 0x46464952,    //RIFF 的ASCII码
            File_Size = data_len - 8, //文件的实际大小，
            RIFF_Type = 0x45564157,    //WAVE 的ASCII码
            FMT_ID = 0x20746D66,      //fmt 的ASCII码
            FMT_Size = 16,            //FMT标志的结构体的大小，此值置为0x10=16
            FMT_Tag = 1,              //编码方式，1为PCM，
            FMT_Channel = 1,          //声道数，单声道为1，双声道为2
            FMT_SamplesPerSec = 16000,//采样频率=16000Hz
            AvgBytesPerSec = 16000 * 2,//每seconde数据量，
            BlockAlign = 2,           //数据块的对齐：通道数*比特数   1*16/8=2;
            BitsPerSample = 16,       //采样比特率，每次采样得到的样本位数，eg:8,16,24
            DATA_ID = 0x61746164,     //即字符“data”，以launchpad 合成的WAV格式的音频文件为例，以16进制输入可见其值为“64 61 74 61”。
            DATA_Size = data_len - 44//语音数据的长度
        };
        return WAV_Header;
    }


}
