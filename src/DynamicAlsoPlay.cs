/*
 * Keeps one persistent instance that, when the network is reachable at start, downloads a JSON
 * feed and up to four promo images in slots "one" to "four" under more_games. Each image is saved
 * as a PNG file in persistentDataPath, and its image and click URLs are stored in PlayerPrefs. A
 * static flag per slot tells other scripts that an image is available. Slots are handled one after
 * another, and each download finishes before the next slot is checked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class DynamicAlsoPlay : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set by the first instance to wake. Later copies destroy their own
    /// GameObject.
    /// </summary>
    public static DynamicAlsoPlay alsoPlay;

    private WWW imgLink01, imgLink02, imgLink03, imgLink04;
    /// <summary>
    /// Static flags set true when a slot has an image, either freshly downloaded or matched by its
    /// stored URL. Nothing here sets them back to false.
    /// </summary>
    public static bool AlsoPlay_1_Loaded, AlsoPlay_2_Loaded, AlsoPlay_3_Loaded, AlsoPlay_4_Loaded;

    /// <summary>
    /// Cleared before each Add, so it holds at most one slot's PNG bytes. It only carries the bytes
    /// to File.WriteAllBytes.
    /// </summary>
    private Dictionary<int, byte[]> savedAlsoPlays = new Dictionary<int, byte[]>();

    void Awake()
    {
        if (alsoPlay == null)
        {
            DontDestroyOnLoad(gameObject);
            alsoPlay = this;
        }
        else if (alsoPlay != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // With no connection at Start, no fetch is made this run and the flags keep their previous
        // values.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(FetchPromoData_alsoplay());
        }
    }

    public IEnumerator FetchPromoData_alsoplay()
    {
        WWW jsonTextFile = new WWW(RALVENIXGameConstants.dynamicDataLink);
        yield return jsonTextFile;
        // If the feed request fails, the error is only logged and no slot is touched.
        if (jsonTextFile.error == null)
        {
            Hashtable rootHashtable = (Hashtable)MiniJSON.jsonDecode(jsonTextFile.text);

            Hashtable result = rootHashtable["result"] as Hashtable;
            Hashtable moreGames = result["more_games"] as Hashtable;

            // --------- Checking game_one ---------
            if (moreGames != null)
            {
                Hashtable promoGameSlot_1 = moreGames[("one")] as Hashtable;
                // A URL equal to the stored one means the file from an earlier run is reused
                // without downloading.
                if (promoGameSlot_1 != null && PlayerPrefs.GetString("also_play_image_url_1") != promoGameSlot_1["image_url"].ToString())
                {
                    imgLink01 = new WWW(promoGameSlot_1["image_url"].ToString());
                    yield return imgLink01;
                    // A failed image download leaves the flag false and the stored URL unchanged,
                    // so the next run tries again.
                    if (imgLink01.error == null && imgLink01.texture != null)
                    {
                        Debug.Log("Also Pay Image URL: " + promoGameSlot_1["image_url"].ToString());
                        Debug.Log("Also Pay Click URL : " + promoGameSlot_1["click_url"].ToString());
                        AlsoPlay_1_Loaded = true;
                        savedAlsoPlays.Clear();
                        // The texture is re-encoded as PNG, so the saved .alsoplay file holds PNG
                        // data whatever format was served.
                        savedAlsoPlays.Add(1, imgLink01.texture.EncodeToPNG());
                        File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_1.alsoplay", savedAlsoPlays[1]);
                        // The URL is recorded only after the file write returns, which is what
                        // lets a later run treat a matching URL as a cached file.
                        PlayerPrefs.SetString("also_play_image_url_1", promoGameSlot_1["image_url"].ToString());
                        PlayerPrefs.SetString("also_play_click_url_1", promoGameSlot_1["click_url"].ToString());
                    }
                }
                else if (promoGameSlot_1 != null)
                {
                    // This slot keeps the click URL that was stored when its image was last
                    // downloaded.
                    AlsoPlay_1_Loaded = true;
                }

                // --------- Checking game_two ---------
                Hashtable promoGameSlot_2 = moreGames[("two")] as Hashtable;

                // Slots two to four repeat slot one's steps, using their own number in the
                // PlayerPrefs keys and file names.
                if (promoGameSlot_2 != null && PlayerPrefs.GetString("also_play_image_url_2") != promoGameSlot_2["image_url"].ToString())
                {
                    imgLink02 = new WWW(promoGameSlot_2["image_url"].ToString());
                    // Execution pauses here until the download completes, so slot three is not
                    // checked before slot two's image finishes.
                    yield return imgLink02;
                    if (imgLink02.error == null && imgLink02.texture != null)
                    {
                        Debug.Log("Also Pay Image URL: " + promoGameSlot_2["image_url"].ToString());
                        Debug.Log("Also Pay Click URL : " + promoGameSlot_2["click_url"].ToString());
                        AlsoPlay_2_Loaded = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(2, imgLink02.texture.EncodeToPNG());
                        File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_2.alsoplay", savedAlsoPlays[2]);
                        PlayerPrefs.SetString("also_play_image_url_2", promoGameSlot_2["image_url"].ToString());
                        PlayerPrefs.SetString("also_play_click_url_2", promoGameSlot_2["click_url"].ToString());
                    }
                }
                else if (promoGameSlot_2 != null)
                {
                    AlsoPlay_2_Loaded = true;
                }

                // --------- Checking game_three ---------
                Hashtable promoGameSlot_3 = moreGames[("three")] as Hashtable;

                if (promoGameSlot_3 != null && PlayerPrefs.GetString("also_play_image_url_3") != promoGameSlot_3["image_url"].ToString())
                {
                    imgLink03 = new WWW(promoGameSlot_3["image_url"].ToString());
                    yield return imgLink03;
                    if (imgLink03.error == null && imgLink03.texture != null)
                    {
                        Debug.Log("Also Pay Image URL: " + promoGameSlot_3["image_url"].ToString());
                        Debug.Log("Also Pay Click URL : " + promoGameSlot_3["click_url"].ToString());
                        AlsoPlay_3_Loaded = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(3, imgLink03.texture.EncodeToPNG());
                        File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_3.alsoplay", savedAlsoPlays[3]);
                        PlayerPrefs.SetString("also_play_image_url_3", promoGameSlot_3["image_url"].ToString());
                        PlayerPrefs.SetString("also_play_click_url_3", promoGameSlot_3["click_url"].ToString());
                    }
                }
                else if (promoGameSlot_3 != null)
                {
                    AlsoPlay_3_Loaded = true;
                }

                // --------- Checking game_four ---------
                Hashtable promoGameSlot_4 = moreGames[("four")] as Hashtable;

                if (promoGameSlot_4 != null && PlayerPrefs.GetString("also_play_image_url_4") != promoGameSlot_4["image_url"].ToString())
                {
                    imgLink04 = new WWW(promoGameSlot_4["image_url"].ToString());
                    yield return imgLink04;
                    if (imgLink04.error == null && imgLink04.texture != null)
                    {
                        Debug.Log("Also Pay Image URL: " + promoGameSlot_4["image_url"].ToString());
                        Debug.Log("Also Pay Click URL : " + promoGameSlot_4["click_url"].ToString());
                        AlsoPlay_4_Loaded = true;
                        savedAlsoPlays.Clear();
                        savedAlsoPlays.Add(4, imgLink04.texture.EncodeToPNG());
                        File.WriteAllBytes(Application.persistentDataPath + "/alsoPlayImg_4.alsoplay", savedAlsoPlays[4]);
                        PlayerPrefs.SetString("also_play_image_url_4", promoGameSlot_4["image_url"].ToString());
                        PlayerPrefs.SetString("also_play_click_url_4", promoGameSlot_4["click_url"].ToString());
                    }
                }
                else if (promoGameSlot_4 != null)
                {
                    AlsoPlay_4_Loaded = true;
                }
            }
        }
        else
        {
            // A failed feed leaves every flag and cached file as it was.
            Debug.Log("Error! Error!");
        }
    }
}
