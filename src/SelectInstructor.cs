/*
 * Drives the instructor selection screen, where a tick marks the chosen instructor and the
 * continue button stays disabled and dimmed until one is picked. On start, if the PlayerPrefs key
 * exists, the tick is restored from the name held in RALVENIXGameConstants. A button press calls
 * SelectCharacter with an index, which sets that name, moves the tick, refreshes UIManager and
 * enables continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectInstructor : MonoBehaviour
{
    public GameObject[] Chosen_CharacterTick;       // 0 == katie || 1 == owen || 2 == Beckie || 3 == Lucas etc

    public Button ContinueCharacterSelection;
    public Text ContinueBtnText;

    private void Start()
    {
        if (PlayerPrefs.HasKey("CurrentlyChosenCharacter"))
        {
            UpdateCharacterInfo();
        }
        else
        {
            ContinueCharacterSelection.interactable = false;
			// Alpha 0.25 dims the label, and SelectCharacter sets it back to 1.
			ContinueBtnText.GetComponent<Text> ().color = new Color (0.96f, 0.85f, 0f, 0.25f);
        }
    }

    private void UpdateCharacterInfo()
    {
        // A name outside the four cases leaves the index at -1, so the loop below turns every tick
        // off.
        int selectedIndex = -1;
        switch (RALVENIXGameConstants.CurrentlyChosenCharacter)
        {
            case "Katie":
                selectedIndex = 0;
                break;
            case "Owen":
                selectedIndex = 1;
                break;
            case "Beckie":
                selectedIndex = 2;
                break;
            case "Lucas":
                selectedIndex = 3;
                break;
        }
        for (int i = 0; i < Chosen_CharacterTick.Length; i++)
        {
            if (i == selectedIndex)
                Chosen_CharacterTick[i].SetActive(true);
            else
                Chosen_CharacterTick[i].SetActive(false);
        }
        // The analytics event is sent each time a saved choice is restored on start.
        GAHelper.LogEvent("Select Instructor", "Instrcutor Name", RALVENIXGameConstants.CurrentlyChosenCharacter, 1);
    }
    public void SelectCharacter(int TickNo)
    {
        // An index outside 0 to 3 leaves the name unchanged, yet the loop below still shows tick
        // TickNo if it exists.
        switch (TickNo)
        {
            case 0:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Katie";
                break;
            case 1:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Owen";
                break;
            case 2:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Beckie";
                break;
            case 3:
                RALVENIXGameConstants.CurrentlyChosenCharacter = "Lucas";
                break;
        }
        for (int i = 0; i < Chosen_CharacterTick.Length; i++)
        {
            if (i == TickNo)
                Chosen_CharacterTick[i].SetActive(true);
            else
                Chosen_CharacterTick[i].SetActive(false);
        }
        // The null check lets this screen work in a scene with no UIManager.
        if (UIManager.ui != null)
        {
            UIManager.ui.UpdateCharacter();
        }
        ContinueCharacterSelection.interactable = true;
		ContinueBtnText.GetComponent<Text> ().color = new Color (0.96f, 0.85f, 0f, 1f);
    }
}
