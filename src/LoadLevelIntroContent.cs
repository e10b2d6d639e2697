/*
 * Prepares the intro screen for the current level. The level number is read from PlayerPrefs
 * (default 1) into GameManager along with the next level's number, and the level's intro text and
 * downloaded image are shown from the shared level data.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadLevelIntroContent : MonoBehaviour {

    public Text IntroText;
    public RawImage Image;
    private void Awake()
    {
        GameManager.gameManager.thisLevelNumber = PlayerPrefs.GetInt("TrumpCurrentLevel", 1);
        GameManager.gameManager.nextLevelNumber = GameManager.gameManager.thisLevelNumber + 1;
    }

    void Start()
    {
        LoadImage();
    }

    public void LoadText()
    {
        // Levels are 1-based and the data list is 0-based, so level 1 reads entry 0.
        IntroText.text = LoadAllLevelsData.instance.LD._levelsData[GameManager.gameManager.thisLevelNumber - 1].IntroText;
    }




    void LoadImage()
    {
        // The image is read from disk only when the level data marks it as loaded. Otherwise the
        // RawImage keeps its current texture.
        if (LoadAllLevelsData.instance.LD._levelsData[GameManager.gameManager.thisLevelNumber - 1].isImageLoaded)
        {
            // The file suffix is also zero-based: level 3 reads "TrumpLevelImg_2.img" from the
            // persistent data path.
            byte[] bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/TrumpLevelImg_" + (GameManager.gameManager.thisLevelNumber - 1) + ".img");
            Texture2D tex = new Texture2D(250, 250, TextureFormat.RGBA32, false);
            // LoadImage resizes the texture to the decoded image, so the initial 250x250 size is
            // only a placeholder.
            tex.LoadImage(bytes);
            Image.texture = tex;
        }
    }
}
