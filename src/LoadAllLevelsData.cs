/*
 * Defines the serializable level list and a persistent singleton. At start the singleton loads the
 * list from the AllLevels text resource. Then, if online, it downloads each level's intro image
 * once per URL and marks isImageLoaded on that level's entry.
 */
using UnityEngine;
using System.Collections;
using System.IO;

[System.Serializable]
public class AllLevelData 
{
    /// <summary>
    /// The ten default entries are replaced by whatever array FromJson reads from the resource.
    /// </summary>
    public LevelData[] _levelsData = new LevelData[10];
}

[System.Serializable]
public class LevelData
{
    public string IntroText;
    public string IntroImageLink;
    public string DestinationName;
    /// <summary>
    /// Set true by the image fetch when a cached or newly downloaded image exists. No shown code
    /// sets it false.
    /// </summary>
    public bool isImageLoaded;
}

/// <summary>
/// Holds per-level intro text and image links read from the AllLevels resource, and caches intro
/// images under Application.persistentDataPath by level index.
/// </summary>
public class LoadAllLevelsData : MonoBehaviour 
{
    public static LoadAllLevelsData instance;
    [SerializeField]
    public AllLevelData LD;

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(this.gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

	void Start () 
    {
        // Must run before LoadIntroImages, because that coroutine reads LD._levelsData.
        LoadLevelData();

        LoadIntroImages();
    }


    private void SaveLevelData()
    {
        Debug.Log("path....." + Application.persistentDataPath);
        // Writes LD as JSON to a file named AllLevels in persistentDataPath, separate from the
        // Resources asset that LoadLevelData reads.
        string json = JsonUtility.ToJson(LD);

        string filePath = Path.Combine(Application.persistentDataPath, "AllLevels");

        File.WriteAllText(filePath, json);
    }

    private void LoadLevelData()
    {
        string fileJson = Resources.Load<TextAsset>("AllLevels").ToString();

        if (fileJson != null)
        {
            LD = JsonUtility.FromJson<AllLevelData>(fileJson);
        }
    }

    private void LoadIntroImages()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(FetchLevelIntroImages());
        }
    }

    private IEnumerator FetchLevelIntroImages()
    {
        // Waits half a second before the first request.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < LD._levelsData.Length; i++)
        {
            // A stored URL matching the link means the cached file is reused. A null link leaves
            // the level without an image.
            if (LD._levelsData[i].IntroImageLink != null && PlayerPrefs.GetString("ImageUrlTrumpLevel_" + i) != LD._levelsData[i].IntroImageLink)
            {
                WWW img = new WWW(LD._levelsData[i].IntroImageLink);
                // Images download one at a time in level order. A failure leaves isImageLoaded
                // false and the stored URL unchanged, so the next run retries.
                yield return img;
                if (img.error == null && img.texture != null)
                {
                    LD._levelsData[i].isImageLoaded = true;
                    byte[] savedImg = img.texture.EncodeToPNG();
                    File.WriteAllBytes(Application.persistentDataPath + "/TrumpLevelImg_" + i + ".img", savedImg);
                    PlayerPrefs.SetString("ImageUrlTrumpLevel_" + i, LD._levelsData[i].IntroImageLink);
                }
            }
            else if (LD._levelsData[i].IntroImageLink != null)
            {
                LD._levelsData[i].isImageLoaded = true;
            }
        }
    }
}
