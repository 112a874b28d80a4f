/*
 * Stand-in for the speech vendor's text-to-speech library (its native msc library, reached through
 * P/Invoke). It holds only what src calls. The vendor service is not here: login answers with an
 * error code, so callers stop before synthesizing; the other calls answer "no session, no audio,
 * done".
 */
using System;

public class TTS
{
    private const int ServiceMissing = -1;

    public enum SynthStatus
    {
        MSP_TTS_FLAG_STILL_HAVE_DATA,
        MSP_TTS_FLAG_DATA_END
    }

    public static class mscdll
    {
        public static int MSPLogin(string usr, string pwd, string parameters)
        {
            return ServiceMissing;
        }

        public static int MSPLogout()
        {
            return 0;
        }

        public static IntPtr QTTSSessionBegin(string parameters, ref int errorCode)
        {
            errorCode = ServiceMissing;
            return IntPtr.Zero;
        }

        public static int QTTSTextPut(string sessionID, string textString, uint textLen, string parameters)
        {
            return ServiceMissing;
        }

        public static IntPtr QTTSAudioGet(string sessionID, ref uint audioLen, ref SynthStatus synthStatus, ref int errorCode)
        {
            audioLen = 0;
            synthStatus = SynthStatus.MSP_TTS_FLAG_DATA_END;
            errorCode = ServiceMissing;
            return IntPtr.Zero;
        }

        public static int QTTSSessionEnd(string sessionID, string hints)
        {
            return 0;
        }
    }
}
