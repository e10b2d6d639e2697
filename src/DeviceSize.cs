/*
 * Sorts the main camera's aspect ratio into a shared enum once at Awake. It also estimates the
 * physical screen diagonal on demand to decide phone versus tablet. Both results live in static
 * fields that any script can read.
 */
using UnityEngine;

public class DeviceSize : MonoBehaviour
{
    static float screenWidth;
    static float screenHeight;

    public static double devSize;

    public enum ScreenAspect
    {
        ASPECT_3_2,
        ASPECT_4_3,
        ASPECT_5_3,
        ASPECT_16_9,
        ASPECT_16_10,
        ASPECT_80_47,
        ASPECT_128_69,
        ASPECT_128_75,
        ASPECT_427_240
    }

    public static ScreenAspect m_curAspectRatio;

    /// <summary>
    /// (W - aspect*H)/H equals W/H minus aspect, so a ratio within 0.02 of W:H is accepted. For
    /// 16:9 with aspect 1.7778 the difference is about 0.0001.
    /// </summary>
    static bool isAspectRatio(int W, int H)
    {
        if (Mathf.Abs((W - (Camera.main.aspect * H)) / H) <= 0.02f)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Every test runs and later matches overwrite earlier ones. A 1.7778 screen matches both 16:9
    /// and 427:240 (1.7792), so it ends as ASPECT_427_240. If nothing matches, the previous value
    /// stays, which starts as ASPECT_3_2.
    /// </summary>
    void detectAspectRatio()
    {
        if (isAspectRatio(3, 2))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_3_2;
        }
        if (isAspectRatio(4, 3))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_4_3;
        }
        if (isAspectRatio(5, 3))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_5_3;
        }
        if (isAspectRatio(16, 9))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_16_9;
        }
        if (isAspectRatio(16, 10))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_16_10;
        }
        if (isAspectRatio(80, 47))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_80_47;
        }
        if (isAspectRatio(128, 69))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_128_69;
        }
        if (isAspectRatio(128, 75))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_128_75;
        }
        if (isAspectRatio(427, 240))
        {
            m_curAspectRatio = ScreenAspect.ASPECT_427_240;
        }
    }

    /// <summary>
    /// Computes the diagonal from width and height, each divided by its DPI value. A diagonal above
    /// 6.5 counts as not a phone. Each call overwrites the static size fields and devSize.
    /// </summary>
    public static bool isPhone()
    {
        screenWidth = (DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI);
        screenHeight = (DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI);
        devSize = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

        if (devSize > 6.5)
        {
            return false;
        }
        return true;
    }

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // m_curAspectRatio is assigned only here, once per Awake.
        detectAspectRatio();
    }

    void Start()
    {
        Debug.Log("Aspect Ratio: " + m_curAspectRatio);
    }
}
