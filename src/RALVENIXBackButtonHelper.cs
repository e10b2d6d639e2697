/*
 * Handles the Android back key, which Unity reports as Escape, for the whole game from one object
 * that survives scene changes. Each frame Update checks for a press and closes one layer. The
 * additively loaded Store scene goes first, then the settings panel, then the topmost popup or
 * overlay in the active scene. If none is open, it loads the previous menu scene. Which layer is
 * open is read from static flags in the game constants and from the activeInHierarchy state of
 * panels on the scene singletons. Those flags must therefore be cleared whenever the matching
 * layer closes by other means.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RALVENIXBackButtonHelper : MonoBehaviour
{
    /// <summary>
    /// Holds the first instance. Later copies destroy themselves in Awake, so only one handler
    /// reacts to each press.
    /// </summary>
    static RALVENIXBackButtonHelper instance = null;

    void Awake()
    {
        if (instance)
        {
            // DestroyObject removes the duplicate's GameObject, and the return keeps it from
            // claiming the static or persisting.
            DestroyObject(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
    }

    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding the key triggers a
        // single action.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The store overlay is closed first unless settings is open on top of it. In that case
            // the next branch closes settings instead.
            if (RALVENIXGameConstants.isStoreLoaded==true && RALVENIXGameConstants.SettingsOpen==false)
            {
                RALVENIXGameConstants.isStoreLoaded = false;

                // After the store closes, the banner call passes false in these four scenes and
                // true in every other scene. The ad unit is chosen by device size, phone or
                // tablet.
                if ((SceneManager.GetActiveScene().name == "ChapterSelect") || (SceneManager.GetActiveScene().name == "Garage") ||
                    (SceneManager.GetActiveScene().name == "roadsigns") || (SceneManager.GetActiveScene().name == "roadsigns_dusk"))
                {
                    MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
                }
                else
                {
                    MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
                }

                // Store is loaded on top of another scene, so unloading it leaves the scene
                // underneath active, and the checks below read that scene.
                SceneManager.UnloadScene("Store");

                if (SceneManager.GetActiveScene().name == "ChapterSelect")
                {
                    // Returning to ChapterSelect from the store shows its update popup.
                    ChapterSelect._inst.ShowUpdatePopup();
                }
                else if (SceneManager.GetActiveScene().name == "Garage")
                {
                }
            }
            else if (RALVENIXGameConstants.SettingsOpen == true)
            {
                // The flag is cleared even when no Settings instance exists, so the next press
                // moves on to the scene layers.
                RALVENIXGameConstants.SettingsOpen = false;

                if (Settings.settings)
                {
                    Settings.settings.GoBack();
                }
            }
            else
            {
                // Reached only when settings is closed. The branches below go back one level per
                // press.
                if (SceneManager.GetActiveScene().name == "ChapterSelect" && RALVENIXGameConstants.isStoreLoaded == false)
                {
                    // The free-drive and congrats popups are closed together when any of them is
                    // showing. The order of the checks below decides which popup a press closes
                    // first.
                    if (ChapterSelect._inst.FreeDriveLockedPopUp.activeInHierarchy || ChapterSelect._inst.FreeDriveUnLockedPopUp.activeInHierarchy || ChapterSelect._inst.CongratsPopUp.activeInHierarchy)
                    {
                        ChapterSelect._inst.FreeDriveLockedPopUp.SetActive(false);
                        ChapterSelect._inst.FreeDriveUnLockedPopUp.SetActive(false);
                        ChapterSelect._inst.CongratsPopUp.SetActive(false);
                    }
                    else if (ChapterSelect._inst.permissionPopup.activeInHierarchy)
                    {
                        // For the permission popup, back calls RequestPermission rather than
                        // hiding it.
                        ChapterSelect._inst.RequestPermission();
                    }
                    else if (ChapterSelect._inst.TimePanel.activeInHierarchy)
                    {
                        ChapterSelect._inst.TimePanel.gameObject.SetActive(false);
                    }
                    else if (ChapterSelect._inst.ProfilePanel.activeInHierarchy)
                    {
                        ChapterSelect._inst.ProfilePanel.gameObject.SetActive(false);
                    }
                    else if (RALVENIXGameConstants.SettingsOpen == true)
                    {
                        RALVENIXGameConstants.SettingsOpen = false;

                        Settings.settings.GoBack();
                    }
                    else
                    {
                        // With nothing open, gameState is set before LoadScene, whose load
                        // completes later, so the Intro scene starts with the new state.
                        RALVENIXGameConstants.gameState = GameStates.INTRO;
                        SceneManager.LoadScene("Intro");
                    }
                }
                else if ((SceneManager.GetActiveScene().name == "LevelSelect" || SceneManager.GetActiveScene().name == "LevelSelect_Challenge") && RALVENIXGameConstants.isStoreLoaded == false)
                {
                    if (RALVENIXGameConstants.SettingsOpen == true)
                    {
                        RALVENIXGameConstants.SettingsOpen = false;

                        Settings.settings.GoBack();
                    }
                    else if (RALVENIXGameConstants.isRewardedScreenOpen == true)
                    {
                        // DailyReward is an overlay scene. Clearing the flag and unloading it
                        // returns to the level list without reloading that list.
                        RALVENIXGameConstants.isRewardedScreenOpen = false;
                            
                        SceneManager.UnloadScene("DailyReward");
                    }
                    else
                    {
                        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                        SceneManager.LoadScene("ChapterSelect");
                    }                   
                }
                else if (SceneManager.GetActiveScene().name == "GameOver")
                {
                    if (RALVENIXGameConstants.isStoreLoaded == true)
                    {
                        RALVENIXGameConstants.isStoreLoaded = false;
                        SceneManager.UnloadScene("Store");
                    }
                    else if (RALVENIXGameConstants.isRewardedScreenOpen == true)
                    {
                        RALVENIXGameConstants.isRewardedScreenOpen = false;

                        SceneManager.UnloadScene("DailyReward");
                    }
                    else if (GameOver._inst.FeedbackPanel.activeInHierarchy)
                    {
                        GameOver._inst.FeedbackPanel.SetActive(false);
                    }
                    else if (NewCarUnlocked.instance != null && NewCarUnlocked.instance.CarUnlockPopUpActive)
                    {
                        // NewCarUnlocked is null-checked first because that object may not exist
                        // in this scene. The flag is cleared before the CarUnlocked overlay scene
                        // is unloaded.
                        NewCarUnlocked.instance.CarUnlockPopUpActive = false;
                        SceneManager.UnloadScene("CarUnlocked");
                    }
                    else if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
                    {
                        // With no overlay left, challenge mode clears GarageFromLevelSelect and
                        // returns to LevelSelect_Challenge. Any other mode goes to LevelSelect.
                        RALVENIXGameConstants.GarageFromLevelSelect = false;
                        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;

                        SceneManager.LoadScene("LevelSelect_Challenge");
                    }
                    else
                    {
                        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
                        SceneManager.LoadScene("LevelSelect");
                    }
                }
                else if (SceneManager.GetActiveScene().name == "Garage" && RALVENIXGameConstants.isStoreLoaded == false)
                {
                    // Whichever of the two popups is showing, both Later calls run.
                    if (BaseGarage._inst.CarLockedPopUp.activeInHierarchy || BaseGarage._inst.NotEnoughCoinsSlider.activeInHierarchy)
                    {
                        BaseGarage._inst.LaterCar();
                        BaseGarage._inst.LaterColorSlider();
                    }
                    else if (BaseGarage._inst.NoInternetPopup.activeInHierarchy)
                    {
                        BaseGarage._inst.NoInternetPopup.SetActive(false);
                    }
                    else if (BaseGarage._inst.noInternelLevelPanel.activeInHierarchy)
                    {
                        BaseGarage._inst.noInternelLevelPanel.SetActive(false);
                    }
                    else if (BaseGarage._inst.GarageLoadingPopup.activeInHierarchy)
                    {
                        // While the loading popup shows, back cancels the download instead of
                        // leaving the Garage.
                        BaseGarage._inst.CancelDownload();
                    }
                    else if (RALVENIXGameConstants.GarageFromLevelSelect)
                    {
                        // The origin flags are checked in this order: LevelSelect, LevelEnd,
                        // ChapterSelect, Store, Pause. The first flag that is set wins and only it
                        // is cleared, except in the level-end branch, which also clears
                        // GarageFromLevelSelect.
                        RALVENIXGameConstants.GarageFromLevelSelect = false;
                        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
                        // gameState is set to LEVEL_SELECT even if gameModePF is neither CITY_DRIVING
                        // nor CHALLENGE. In that case no scene loads.
                        if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
                        {
                            SceneManager.LoadScene("LevelSelect");
                        }
                        else if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
                        {
                            SceneManager.LoadScene("LevelSelect_Challenge");
                        }
                    }
                    else if (RALVENIXGameConstants.GarageFromLevelEnd)
                    {
                        RALVENIXGameConstants.GarageFromLevelSelect = false;
                        RALVENIXGameConstants.GarageFromLevelEnd = false;
                        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
                        if (RALVENIXGameConstants.gameModePF == GameModePF.CITY_DRIVING)
                        {
                            SceneManager.LoadScene("LevelSelect");
                        }
                        else if (RALVENIXGameConstants.gameModePF == GameModePF.CHALLENGE)
                        {
                            SceneManager.LoadScene("LevelSelect_Challenge");
                        }
                    }
                    else if (RALVENIXGameConstants.GarageFromChapterSelect)
                    {
                        RALVENIXGameConstants.GarageFromChapterSelect = false;
                        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                        SceneManager.LoadScene("ChapterSelect");
                    }
                    else if (RALVENIXGameConstants.GarageFromStore)
                    {
                        RALVENIXGameConstants.GarageFromStore = false;
                        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                        SceneManager.LoadScene("ChapterSelect");
                    }
                    else if (RALVENIXGameConstants.GarageFromPause)
                    {
                        RALVENIXGameConstants.GarageFromPause = false;
                        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                        SceneManager.LoadScene("ChapterSelect");
                    }
                    else
                    {
                        // With no origin flag set, the Garage falls back to ChapterSelect and
                        // clears GarageFromCarUnlock.
                        RALVENIXGameConstants.GarageFromCarUnlock = false;
                        RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
                        SceneManager.LoadScene("ChapterSelect");
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
    }
}
