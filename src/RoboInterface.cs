using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class RoboInterface : MonoBehaviour
{
    public enum RecordingState { Inactive, Recording, RecordingPaused, Saving, Selecting, Deleting, Playback, PlaybackPaused };

    [Serializable]
    public class Macro
    {
        public string id;
        public string name;
        public List<CommandRecord> commandList;

        /// <summary>
        /// XmlSerializer needs this parameterless constructor. It creates a fresh id, which
        /// deserialization then overwrites with the stored one.
        /// </summary>
        public Macro () : this ("macro", new List<CommandRecord> ())
        {
        }

        public Macro (string n, List<CommandRecord> c)
        {
            // Ids are GUID strings, unique per macro, and GetMacroByID matches on them rather than
            // on the name, which may repeat.
            id = System.Guid.NewGuid ().ToString ();
            name = n;
            commandList = c;
        }
    }

    [Serializable]
    public class ToggleEntry
    {
        public string code;
        public string irCode;

        public ToggleEntry ()
        {
        }
    }

    [Serializable]
    public class ToggleTable
    {
        public ToggleEntry[] entries;

        public ToggleTable ()
        {
        }
    }

    [Serializable]
    public class ButtonToggle
    {
        public RoboButton button;
        public int index;

        public ButtonToggle (RoboButton b, int i)
        {
            button = b;
            index = i;
        }
    }

    [Serializable]
    public class ToggleGroup
    {
        public string baseName;
        public ButtonToggle[] buttons;
        public int currentIndex;

        public ToggleGroup (string name)
        {
            baseName = name;
            buttons = new ButtonToggle[0];
            // Setting index 0 refreshes right away, with an empty button array at this point, so
            // nothing is touched yet.
            SetCurrentIndex (0);
        }

        public void AddButton (RoboButton b, int i)
        {
            // Groups grow one slot at a time. Adding the same button twice gives two entries that
            // are both refreshed.
            Array.Resize (ref buttons, buttons.Length + 1);
            buttons [buttons.Length - 1] = new ButtonToggle (b, i);
        }

        public void SetCurrentIndex (int i)
        {
            currentIndex = i;
            Refresh ();
        }

        public void Refresh ()
        {
            foreach (ButtonToggle bt in buttons) {
                // A button is shown only when its toggle index matches the group's current index.
                bool isActive = (currentIndex == bt.index);

                // if this button is on a different page, just ignore it. this state
                // will be corrected if it is ever reactivated.
                if (isActive && (bt.button.page != -1) && (bt.button.page != bt.button.parentInterface.currentPage)) {
                    isActive = false;
                }

                if (RoboManager.DEBUG_OUTPUT) {
                    Debug.Log ("Button " + bt.button.buttonName + " active " + isActive);
                }
                NGUITools.SetActive (bt.button.gameObject, isActive);
                NGUITools.SetActive (bt.button.labelForButton.gameObject, isActive);
            }
        }
    }



    public RoboManager manager;
    public string interfaceName;

    // local page state
    public int pageCount;
    public int currentPage;

    // children panels
    public GameObject backgroundPanelGO;
    public GameObject topPanelGO;
    public GameObject midPanelGO;
    public GameObject bottomPanelGO;
    public GameObject navPanelGO;
    public GameObject popUpLeftPanelGO;
    public GameObject popUpRightPanelGO;
    public bool leftPopUpVisible;
    public bool rightPopUpVisible;

    // shared prefab resources
    public bool isActiveInterface;
    public UIAtlas atlas;
    public UIFont font;
    public UILabel modeLabel;
    public GameObject playingOverlayGO;
    public UITexture playingOverlayTexture;
    protected LanguageManager languageManager;

    // recording features
    private RecordingState recState;
    public GameObject recordingPanel;
    public RoboRecordingList recordingList;
    public GameObject nameInputGO;
    public UIInput nameInput;
    public UILabel nameInputLabel;
    public GameObject fadeOutGO;
	public RoboButton pauseButton;
	public RoboButton playButton;
	public RoboButton recButton;
	public RoboImage recFlash;
	public RoboButton stopPlayButton;
    public RoboButton confirmButton;
    protected bool showRecordingList;
    protected string macroFilename;
    public UIFont defaultButtonFont;

    // list of activities
    protected List<Macro> macros;

    // to keep the interface organize the buttons and images are stored as children
    // but are also referenced here so we can visit them with broadcast messages
    // keep in mind this may not be a complete list and more could be added at runtime
    // because they are children of the object AND the panel object.
    public RoboButton[] allButtons;
    public RoboImage[] allImages;
    public RoboPage[] allPages;

    // the minium depth a collider can have to work properly
    public float minColliderDepth;

    // toggle groups
    public ToggleGroup[] toggleGroups;

    // toggle look up table so we can find the various states for each code
    public ToggleTable toggleTable;
    public Dictionary<string, string> toggleLookUp;

    // misc resources

    // only sprite that needs to be referenced directly const to the 5 way nav that is dimmed
    // when we've navigated as far left or right as possible
    public string iconSpriteName;

    // dim the playback buttons when the state changes
    public Color buttonDimmingColor;

    // code prefixes for toggle groups:
    // TGLGRP
    // TGLSTA <name> <state>

    // button properties:
    // CODE - for sounds
    // TOGGLE - children of toggle groups, adds this button to the group and sets the
    //           appropriate index for activation
    // IGNORE - SPriteButton only

    private const float buttonAppearDuration = 0.25f;



    private bool recordingNameValid;
    private bool stopPlaybackFlag;

    private bool recordingNameInputPromptVisible = true;
    private bool playButtonVisible = true;
    private bool recButtonVisible = true;
    private bool backButtonVisible = true;

    protected virtual void localizeScreen ()
    {
        languageManager = LanguageManager.Instance;

        // update the "enter name' prompt
        if (nameInputLabel != null) {
            GameObject nameLabelPrefab = languageManager.GetPrefab ("font_enter_name");
            // Without a localized font prefab, the prompt falls back to the default button font.
            if (nameLabelPrefab != null) {
                nameInputLabel.font = nameLabelPrefab.GetComponent<UIFont> ();
            } else {
                nameInputLabel.font = defaultButtonFont;
            }

            nameInput.defaultText = languageManager.GetTextValue ("text_enter_name");
            nameInput.text = string.Empty;
        }

        // localize the mode label
        if (modeLabel != null) {
            GameObject modePrefab = languageManager.GetPrefab ("font_mode_label");
            if (modePrefab != null) {
                modeLabel.font = modePrefab.GetComponent<UIFont> ();
            }
        }

        Texture playingTexture = languageManager.GetTexture ("texture_playing_overlay");
        if (playingTexture != null) {
            // The texture is only swapped when the language provides one, so the overlay otherwise
            // keeps its scene texture.
            playingOverlayTexture.mainTexture = playingTexture;
        }

        recordingList.localizeList ();
    }

    public RoboButton GetButton (string name)
    {
        if (allButtons == null) {
            return null;
        }

        if (allButtons.Length == 0) {
            return null;
        }

        foreach (RoboButton b in allButtons) {
            if (b.buttonName == name) {
                return b;
            }
        }
        return null;
    }

    public RoboImage GetImage (string name)
    {
        if (allImages == null) {
            return null;
        }

        if (allImages.Length == 0) {
            return null;
        }

        foreach (RoboImage i in allImages) {
            if (i.imageName == name) {
                return i;
            }
        }

        return null;
    }

    public ToggleGroup GetToggleGroup (string name)
    {
        foreach (ToggleGroup t in toggleGroups) {
            if (t.baseName == name) {
                return t;
            }
        }

        return null;
    }

    public ToggleGroup GetOrCreateToggleGroup (string name)
    {
        ToggleGroup t = GetToggleGroup (name);
        if (t != null) {
            return t;
        }

        t = new ToggleGroup (name);
        // The toggleGroups array must already exist, even if empty, or Length throws. The same
        // holds for GetToggleGroup's loop.
        Array.Resize (ref toggleGroups, toggleGroups.Length + 1);
        toggleGroups [toggleGroups.Length - 1] = t;
        return t;
    }


    public void RefreshToggleGroups ()
    {
        foreach (ToggleGroup tg in toggleGroups) {
            tg.Refresh ();
        }
    }

    public string GetToggleIRCode (string code)
    {
        if (!toggleLookUp.ContainsKey (code)) {
            if (RoboManager.DEBUG_OUTPUT) {
                Debug.LogError ("No toggle code: " + code);
            }
            // A missing code returns an empty string instead of throwing. Errors are logged only
            // when debug output is on.
            return string.Empty;
        } else {
            return toggleLookUp [code];
        }
    }

    public void AdjustAnchor (int height)
    {
        if (RoboManager.DEBUG_OUTPUT) {
            Debug.Log ("Adjusting " + interfaceName + " anchors based on screen settings");
        }

        switch (height) {
        // Only heights of 960 and 1136 are recognised. Any other height leaves the panels where
        // the scene put them.
        case 960:
            topPanelGO.transform.localPosition = new Vector3 (0, -176, 0);
            midPanelGO.transform.localPosition = new Vector3 (0, -75, 0);
            break;

        case 1136:
            // no-op. defaults to an iPhone 5 size, so no adjustment required
            break;
        }

        recordingList.AdjustAnchor (height);
    }

    // virtual init method to prepare interface
    public virtual void InitInterface ()
    {
        Debug.Log ("RoboInterface [" + interfaceName + "]: InitInterface");

        toggleLookUp = new Dictionary<string, string> ();
        foreach (ToggleEntry te in toggleTable.entries) {
            // Dictionary.Add throws on a duplicate code, so every code in the toggle table must be
            // unique.
            toggleLookUp.Add (te.code, te.irCode);
        }

        // load in any macros for this interface
        macroFilename = "macros_" + interfaceName + ".xml";
        LoadMacros ();
		
		// Anchors are adjusted before the first SetPage and Refresh, so the first layout already
		// uses the screen's offsets.
		AdjustAnchor (manager.screenSetup.settings.screenHeight);

        // set and hide interface and set position to lower because
        // of the menu shelf we are using.
        transform.localPosition = new Vector3 (0, 568, 0);

        SetModeLabel (string.Empty);
        SetPage (0, false);

        foreach (RoboButton b in allButtons) {
            b.defaultFont = defaultButtonFont;
        }

        // Localizing runs last, after every button has received its default font, so localized
        // fonts override the default.
        localizeScreen ();
    }

    public void SetModeLabel (string text)
    {
        if (modeLabel == null) {
            return;
        }
        modeLabel.text = text;
    }

    public void NextPage ()
    {
        if (pageCount < 1) {
            return;
        }

        int tempPage = Mathf.Clamp (currentPage + 1, 0, (pageCount - 1));
        SetPage (tempPage, true);
    }

    public void PreviousPage ()
    {
        if (pageCount < 1) {
            return;
        } 

        int tempPage = Mathf.Clamp (currentPage - 1, 0, (pageCount - 1));
        SetPage (tempPage, true);
    }

    public void SetPage (int page, bool send)
    {
        // With no pages, currentPage is left untouched and no broadcast or refresh happens.
        if (pageCount < 1) {
            return;
        }

        // Requests outside 0..pageCount-1 are clamped, so paging past either end leaves the page
        // where it is but still rebroadcasts and refreshes.
        currentPage = Mathf.Clamp (page, 0, (pageCount - 1)); 

        BroadcastMessage ("OnPageChanged", currentPage, SendMessageOptions.DontRequireReceiver);

        if (send) {
            // Sending SET PAGE through the command runner is what lets a recording capture page
            // changes. On playback it comes back through HandleSetValue.
            manager.CommandRunner.InsertCommand ("SET", "PAGE " + currentPage);
        }

        // Dims the arrows at either end, then refreshes.
        HandleNavSprites ();
    }

    // default HandleCommand from the RunnableCommand interface
    // processes commands for interface items like next/previous navigation, navigating
    // between interfaces, recording commands, and bubble help.
    public virtual float HandleCommand (string command)
    {

        // Every command returns a delay of zero, including unknown ones.
        switch (command) {
        case "APP:Back":
            HandleBackButton ();
            return 0;

        case "APP:Next":
            NextPage ();
            return 0;

        case "APP:Previous":
            PreviousPage ();
            return 0;

        case "APP:FallThrough":
            if (RoboManager.DEBUG_OUTPUT) {
                Debug.Log ("Fallthrough in base");
            }
            ShowLeftPopUp (false);
            ShowRightPopUp (false);
            return 0;

        case "APP:Rec":
            HandleRecordButton ();
            return 0;

        case "APP:Play":
            HandlePlayButton ();
            return 0;

        case "APP:Pause":
            HandlePauseButton ();
            return 0;

        case "APP:StopPlay":
            HandleStopPlayButton ();
            return 0;

        case "APP:Confirm":        
            Debug.Log ("Confirm");
            HandleRecordingNameEntry ();
            return 0;

        default:
            return 0;
        }
    }

    private void HandlePlayButton ()
    {
        recState = RecordingState.Selecting;
        Refresh ();
    }

    private void HandlePauseButton ()
    {
    }


    public void OnPlayingOverlayPress ()
    {
        HandleStopPlayButton ();
    }

    private void HandleStopPlayButton ()
    {
        // Stop has an effect only during playback. In every other state the press is ignored.
        switch (recState) {
        case RecordingState.Playback:
        case RecordingState.PlaybackPaused:
            StopPlayback ();
            break;
        }
    }



    // called when the back button is pressed
    // will adjust the interface mode back into normal mode or disable recording/playback
    // or navigate back to the home screen
    private void HandleBackButton ()
    {
        // On the recording list, Back returns to the main view. From any other state it leaves for
        // the home interface.
        if (recState == RecordingState.Selecting) {
            recState = RecordingState.Inactive;
            Refresh ();
            return;
        }

        // otherwise, we're not on the recording list screen,
        // so let's go back to the home screen
        manager.SetActiveInterface ("home");
    }

    private void HandleRecordButton ()
    {
        // the record button has one function for handling a state change and another for handling
        // saving batches of commands to be played back on demand.

        // determine if we are in record mode or not.
        if (recState == RecordingState.Inactive) {
            // start recording commands from the command states
            // and stop recording when auto-negotiation is complete
            recState = RecordingState.Recording;
            manager.CommandRunner.StartRecording ();

            // start the blink state for the flash mark
            StartCoroutine ("RecFlash");
            Refresh ();
        } else if (recState == RecordingState.Recording) {
            // pause the recording while buttons are being pressed
            manager.CommandRunner.StopRecording ();

            // let's save what we've recorded as a recording with 
            // let's enter a new view that prompts the user to enter a name
            recState = RecordingState.Saving;
            Refresh ();
        }
    }

    // called when the record button is pressed and the user has entered a recorded name
    // the recording is saved to disk to be reloaded later
    protected void HandleRecordingNameEntry ()
    {
        // The confirm button can be tapped while dimmed, so this flag, set from
        // OnRecordingNameChanged, is what actually blocks unnamed macros.
        if (recordingNameValid == false) {
            return;
        }

        // The input and the valid flag are cleared before the record checks, so a null or empty
        // recording still uses up the typed name. The state then stays Saving.
        string nameEntry = nameInput.text;
        nameInput.text = string.Empty;
        recordingNameValid = false;

        Debug.Log ("Name was entered: " + nameEntry);
        List<CommandRecord> recordedCommands = manager.CommandRunner.GetCommandRecords ();

        if (recordedCommands == null) {
            Debug.LogError ("Null record collection from command runner");
            return;
        }

        if (recordedCommands.Count == 0) {
            Debug.LogError ("Empty record collection from command runner - empty macro?");
            return;
        }

        Macro macro = new Macro (nameEntry, recordedCommands);
        // The new macro is written to disk at once, so the file always holds every macro added
        // since load.
        macros.Add (macro);
        SaveMacros ();

        recState = RecordingState.Selecting;
        recordingList.AddListItem (macro);

        Refresh ();
    }

    // load in the previously recorded macros from the XML file from the filesystem
    protected void LoadMacros ()
    {
        // The cast gives null rather than throwing when the file holds some other type, and that
        // case falls into the empty-collection branch below.
        macros = RoboUtils.DeserializeFromFile (macroFilename, typeof(List<Macro>)) as List<Macro>;

        // objects bind by reference, so we don't need a return value
        if (macros == null) {
            Debug.Log ("RoboInterface [" + interfaceName + "]: Could not read in stored macros. Creating new empty collection");
            // A missing or unreadable file gives an empty collection, so later Add and Contains
            // calls never meet null.
            macros = new List<Macro> ();
        }

        // load in the macros into the list interface
        recordingList.ClearList ();
        foreach (Macro m in macros) {
            recordingList.AddListItem (m);
        }
    }

    // save the macros to the filesystem
    protected void SaveMacros ()
    {
        if (!RoboUtils.SerializeToFile (macroFilename, typeof(List<Macro>), macros)) {
            Debug.LogError ("Error serializing macros");
        }
    }

    // search the macros for one with the desired id
    protected Macro GetMacroByID (string id)
    {
        if (macros == null) {
            Debug.LogError ("Macro collection does not exist");
            return null;
        }

        if (macros.Count == 0) {
            Debug.Log ("Macro collection is empty");
            return null;
        }

        foreach (Macro m in macros) {
            if (m.id == id) {
                return m;
            }
        }
        return null;
    }

    // called when a user clicks on the recording list -> delete icon
    // the prompt to confirm the deletion will be shown
    public void PromptDeleteMacro ()
    {
        recState = RecordingState.Deleting;
        Refresh ();
    }

    // when the user has either canceled the deletion or completed it, we return to the normal
    // view
    public void DeleteMacroComplete (bool wasDeleted)
    {
        recState = RecordingState.Selecting;
        Refresh ();
    }

    // actually remove the macro from the list and save to disk
    public void DeleteMacro (Macro m)
    {
        if (macros.Contains (m)) {
            macros.Remove (m);
        }

        // Saves even when the macro was not in the list, rewriting the file with the unchanged
        // collection.
        SaveMacros ();
    }

    // called when the recording list's item is tapped which plays back a set of recorded commands
    public bool PlaybackMacro (Macro m)
    {
        // Only the Playback state blocks a new run. A macro whose command list is null or empty is
        // refused before the state changes, so the screen stays as it was.
        if (recState == RecordingState.Playback) {
            Debug.LogError ("Already playing a macro. Won't start another");
            return false;
        }

        if (m == null) {
            Debug.LogError ("Cannot find macro to play: " + this.name);
            return false;
        }

        if (m.commandList == null) {
            Debug.LogError ("Macro " + m.name + " has no command list");
            return false;
        }

        if (m.commandList.Count == 0) {
            Debug.LogError ("Macro " + m.name + " has no commands");
            return false;
        }

        recState = RecordingState.Playback;
        Refresh ();
        StartCoroutine (MacroPlayer (m));

        return true;
    }

    // called to stop playback mode
    private void StopPlayback ()
    {
        stopPlaybackFlag = true;
        Debug.Log ("Forcing stop on macro playback");
    }

    // co-routine for playing a recorded series of commands.
    // this will simulate the button being tapped with a delay between commands to simulated
    // the actual time that passed between commands.
    private IEnumerator MacroPlayer (Macro m)
    {
        // Cleared at the start of every run so a stop left over from an earlier playback does not
        // end this one at once.
        stopPlaybackFlag = false;
        Debug.Log ("Playing back macro: " + m + " with " + m.commandList.Count + " commands");

        float prevCommandTime = 0.0f;

        for (int i = 0; i < m.commandList.Count; i++) {
            // The stop flag is only checked here, before the next wait, so a stop pressed during a
            // wait still lets the pending command fire before the loop breaks.
            if (stopPlaybackFlag) {
                break;
            }

            float timeUntilCommand = m.commandList [i].timeStamp - prevCommandTime;
            prevCommandTime = m.commandList [i].timeStamp;

            Debug.Log ("Waiting " + timeUntilCommand + " before issuing command");
            // Each wait is the gap since the previous command's time stamp, so stamps 0.5, 1.2 and
            // 3.0 give waits of 0.5, 0.7 and 1.8 seconds. The first wait is the first stamp
            // itself, measured from zero.
            yield return new WaitForSeconds (timeUntilCommand);

            // Actions other than the five listed are skipped silently, but their time stamps still
            // count towards the timing.
            switch (m.commandList [i].action) {
            case "PLAY":
                manager.CommandRunner.PlaySound (m.commandList [i].snd, false);
                break;
            case "REPEAT":
                manager.CommandRunner.PlaySound (m.commandList [i].snd, true);
                break;
            case "STOP":
                manager.CommandRunner.StopAllSounds ();
                break;

            case "SET":
                HandleSetValue (m.commandList [i].snd);
                break;

            case "BUTTON":
                HandleButtonActivation (m.commandList [i].snd);
                break;
            }
        }

        Debug.Log ("Macro playback complete");
        // Reached both on normal completion and after a stop, so the screen always returns to the
        // main view once the loop exits.
        recState = RecordingState.Inactive;
        Refresh ();
    }

    private void HandleButtonActivation (string data)
    {
        string[] tokens = data.Split (new char[] { ' ' });
        RoboButton btn = GetButton (tokens [0]);
        if (btn == null) {
            return;
        }
        // The second token must parse as an int, otherwise int.Parse throws and the playback
        // coroutine stops at this command.
        int page = int.Parse (tokens [1]);

        Debug.Log ("Bubble text from button " + btn.buttonName + " on page " + page);
        SetModeLabel (btn.BubbleTextForPage (page));

    }

    private void HandleSetValue (string data)
    {
        string[] tokens = data.Split (new char[] { ' ' });

        // The data must hold at least two space-separated tokens, such as "PAGE 2" as inserted by
        // SetPage. With fewer tokens the index throws.
        HandleSetValue (tokens [0], tokens [1]);
    }


    protected virtual void HandleSetValue (string id, string val)
    {
        // no-op for base interface;
    }


    protected void SetBottomPanelVisible (bool vis)
    {
        if (bottomPanelGO != null) {
            NGUITools.SetActive (bottomPanelGO, vis);
        }
    }

    protected void SetMidPanelVisible (bool vis)
    {
        if (midPanelGO != null) {
            NGUITools.SetActive (midPanelGO, vis);
        }
    }

    protected void SetNavPanelVisible (bool vis)
    {
        if (navPanelGO != null) {
            NGUITools.SetActive (navPanelGO, vis);
        }
    }


    // called from the record button handler to simply show the "tap to enter name" box
    protected void PromptForRecordingName ()
    {
        Debug.Log ("Prompt for recording name");
        nameInput.text = string.Empty;

        Refresh ();
    }

    // OnSubmit event handler for NGUI. Probably not used but could be useful.
    public void OnNameEntrySubmit ()
    {
    }

    // event handler when the name entry box has changed. We determine validity here because
    // we don't want our macros to be nameless
    public void OnRecordingNameChanged (bool isValid)
    {
        Debug.Log ("Name is valid: " + isValid);
        recordingNameValid = isValid;
        SetConfirmNameButtonAlpha ();
    }

    // helper method to set confirm button on the name input screen
    private void SetConfirmNameButtonAlpha ()
    {
        // Switching off UIButtonColor stops hover and press tints from overriding the dimmed
        // alpha.
        confirmButton.GetComponent<UIButtonColor> ().enabled = recordingNameValid;
        // A valid name gives full alpha. Otherwise the button is dimmed to 0.25.
        confirmButton.buttonSpite.alpha = recordingNameValid ? 1.0f : 0.25f;
    }


    protected void HandleNavSprites ()
    {
        // we only want to display the icons when on the first or last page to show that
        // there is indeed, no more pages.

        UISprite rightIcon = GetButton ("Next").buttonSpite;
        UISprite leftIcon = GetButton ("Previous").buttonSpite;
        		
		UIButtonColor leftButtonColor = GetButton ("Previous").gameObject.GetComponent<UIButtonColor>();
		UIButtonColor rightButtonColor = GetButton ("Next").gameObject.GetComponent<UIButtonColor>();
		
		// The same 0.25 value dims the arrow sprites and all their button colours at the first or
		// last page.
		const float alpha = 0.25f;

        // page might be -1 for a "always on" page. take this into consideration
        if (leftIcon != null) {
            bool showLeft = (currentPage > 0);
            if (showLeft) {
                leftIcon.alpha = 1.0f;
				leftButtonColor.hover = new Color(1,1,1,1);
				leftButtonColor.pressed = buttonDimmingColor;
				leftButtonColor.defaultColor = new Color(1,1,1,1);
            } else {
                leftIcon.alpha = alpha;
				leftButtonColor.hover = new Color (1,1,1,alpha);
				leftButtonColor.pressed = new Color(1,1,1,alpha);
				leftButtonColor.defaultColor = new Color(1,1,1,alpha);
            }
        }

        if (rightIcon != null) {
            // With one page, both arrows are dimmed, because currentPage is 0 and equals pageCount
            // - 1.
            bool showRight = (currentPage < (pageCount - 1));
            if (showRight) {
                rightIcon.alpha = 1.0f;
				rightButtonColor.hover = new Color(1,1,1,1);
				rightButtonColor.pressed = buttonDimmingColor;
				rightButtonColor.defaultColor = new Color(1,1,1,1);
            } else {
                rightIcon.alpha = alpha;
                rightButtonColor.hover = new Color(1,1,1,alpha);
				rightButtonColor.pressed = new Color(1,1,1,alpha);
				rightButtonColor.defaultColor = new Color(1,1,1,alpha);
            }
        } 

        leftPopUpVisible = false;
        rightPopUpVisible = false;

        Refresh ();
    }

    public virtual void SetAsActiveInterface (bool isActive)
    {
        // know as soon as possible that we are now active (if we are)
        isActiveInterface = isActive;

        if (RoboManager.DEBUG_OUTPUT) {
            Debug.Log ("Interface: " + interfaceName + " Active: " + isActiveInterface);
        }

        if (isActiveInterface) {
            // fall through any clicks that were not used in this interface
            UICamera.fallThrough = this.gameObject;
            SetModeLabel (string.Empty);

            // Buttons are snapped to their hidden positions so the Refresh below can tween them
            // back in.
            HideButtons ();

            // hide the name input box until required
            HideRecordingNameInputPrompt ();

            localizeScreen ();
        }

        Refresh ();
    }

    public void OnClick ()
    {
        if (RoboManager.DEBUG_OUTPUT) {
            Debug.Log ("Handling fallthrough: " + interfaceName);
        }
        HandleCommand ("APP:FallThrough");

    }

    public bool ShowLeftPopUp (bool show)
    {
        leftPopUpVisible = show;
        Refresh ();
        return leftPopUpVisible;
    }

    public bool ToggleLeftPopUp ()
    {
        return ShowLeftPopUp (!leftPopUpVisible);
    }

    public bool ShowRightPopUp (bool show)
    {
        rightPopUpVisible = show;
        Refresh ();
        return rightPopUpVisible;
    }

    public bool ToggleRightPopUp ()
    {
        return ShowRightPopUp (!rightPopUpVisible);
    }

    private void HideRecordingNameInputPrompt ()
    {
        // 250 units up is the same hidden position that ShowRecordingNameInputPrompt tweens to.
        nameInputGO.transform.localPosition = new Vector3 (0, 250, 0);
    }

    private void HideButtons ()
    {
        // Buttons are snapped 120 units above their resting spot, the same hidden position the
        // Show methods tween to, and the cached flags are cleared to match.
        recButton.transform.localPosition = recButton.correctPosition + new Vector3 (0, 120, 0);
        recButtonVisible = false;

        RoboButton backButton = GetButton ("Back");
        backButton.transform.localPosition = backButton.correctPosition + new Vector3 (0, 120, 0);
        backButtonVisible = false;

        playButton.transform.localPosition = playButton.correctPosition + new Vector3 (0, 120, 0);
        playButtonVisible = false;
    }

    private void ShowRecordingNameInputPrompt (bool show)
    {
        if (show != recordingNameInputPromptVisible) {
            recordingNameInputPromptVisible = show;
            // The prompt rests at the parent's origin when shown and at 250 units up when hidden.
            TweenPosition.Begin (nameInputGO, buttonAppearDuration, (recordingNameInputPromptVisible) ? Vector3.zero : new Vector3 (0, 250, 0));
        }

        // Runs on every call, even when visibility did not change, so the confirm button always
        // reflects the current name validity.
        SetConfirmNameButtonAlpha ();
    }

    private void ShowRecordingList ()
    {
        SetBottomPanelVisible (false);
        SetMidPanelVisible (false);
        SetNavPanelVisible (false);

        NGUITools.SetActive (recordingPanel, true);
    }

    private void ShowMainScreen ()
    {
        ShowConfirmDeleteMacroBox (false);
        SetBottomPanelVisible (true);
        SetMidPanelVisible (true);
        SetNavPanelVisible (true);
        NGUITools.SetActive (recordingPanel, false);
    }

    private void ShowPlayButton (bool s)
    {
        // The tween runs only when visibility changes, so repeated Refresh calls do not restart
        // it. The cached flag must therefore match the real position, which HideButtons keeps in
        // step.
        if (s != playButtonVisible) {
            playButtonVisible = s;
            TweenPosition.Begin (playButton.gameObject, buttonAppearDuration, (playButtonVisible) ? playButton.correctPosition : playButton.correctPosition + new Vector3 (0, 120, 0));
        }
    }

    private void ShowPauseButton (bool s)
    {
        NGUITools.SetActive (pauseButton.gameObject, s);
    }

    private void ShowRecButton (bool s)
    {
        if (s != recButtonVisible) {
            recButtonVisible = s;
            TweenPosition.Begin (recButton.gameObject, buttonAppearDuration, (recButtonVisible) ? recButton.correctPosition : recButton.correctPosition + new Vector3 (0, 120, 0));
        }
    }

    private void ShowRecFlash (bool s)
    {
        NGUITools.SetActive (recFlash.gameObject, s);
    }

    private void ShowStopButton (bool s)
    {
        NGUITools.SetActive (stopPlayButton.gameObject, s);
    }

    private void ShowConfirmDeleteMacroBox (bool s)
    {
        recordingList.ShowConfirmDeleteMacroBox (s);
    }

    private void ShowBackButton (bool s)
    {
        if (s != backButtonVisible) {
            backButtonVisible = s;
            RoboButton backButton = GetButton ("Back");
            TweenPosition.Begin (backButton.gameObject, buttonAppearDuration, (backButtonVisible) ? backButton.correctPosition : backButton.correctPosition + new Vector3 (0, 120, 0));
        }
    }


    private void ShowFadeBG (bool s)
    {
        NGUITools.SetActive (fadeOutGO, s);
    }

    private void ShowPlayingOverlay (bool s)
    {
        NGUITools.SetActive (playingOverlayGO, s);
    }

    // iOS style flash
    private IEnumerator RecFlash ()
    {
        bool showRecFlash = false;
        // Blinks every 0.25 seconds, starting hidden, while recording lasts. The flash is turned
        // off once the state moves on.
        while (recState == RecordingState.Recording) {
            ShowRecFlash (showRecFlash);
            yield return new WaitForSeconds (buttonAppearDuration);
            showRecFlash = !showRecFlash;
        }
        ShowRecFlash (false);
    }

    // called when various state changes have been made to update the interface
    protected virtual void Refresh ()
    {
        // Turning this object on or off comes first, because the page, toggle and button updates
        // below act only on an active interface.
        NGUITools.SetActive (this.gameObject, isActiveInterface);

        if (isActiveInterface) {
            foreach (RoboButton b in allButtons) {
                b.RefreshLabelForPage (currentPage);
            }

            foreach (RoboPage p in allPages) {
                bool enableInCurrentPage = true;

                // Page -1 means "always on", so such pages show whatever the current page is.
                if (p.page == -1) {
                    enableInCurrentPage = true;
                } else {
                    enableInCurrentPage = (p.page == currentPage);
                }

                NGUITools.SetActive (p.gameObject, enableInCurrentPage);
            }

            // needa do this so that the refresh takes place
            RefreshToggleGroups ();

            // Each state sets every piece of recording UI explicitly, so the screen depends only
            // on recState and not on the state before it.
            switch (recState) {
            case RecordingState.Inactive:
                ShowMainScreen ();
                ShowRecordingNameInputPrompt (false);

                ShowBackButton (true);
                ShowPlayButton (true);
                ShowPauseButton (false);
                ShowStopButton (false);
                ShowRecButton (true);
                ShowRecFlash (false);
                ShowFadeBG (false);
                ShowPlayingOverlay (false);
                break;

            case RecordingState.Recording:
                ShowMainScreen ();
                ShowRecordingNameInputPrompt (false);

                ShowBackButton (false);
                ShowPlayButton (false);
                ShowPauseButton (false);
                ShowStopButton (false);
                ShowRecButton (true);
                ShowFadeBG (false);
                ShowPlayingOverlay (false);
                break;

            // This case leaves the pause button and the rec flash as they were.
            case RecordingState.RecordingPaused:
                ShowMainScreen ();
                ShowRecordingNameInputPrompt (false);

                ShowBackButton (false);
                ShowPlayButton (false);
                ShowStopButton (false);
                ShowRecButton (true);
                ShowFadeBG (false);
                ShowPlayingOverlay (false);
                break;

            case RecordingState.Saving:
                ShowMainScreen ();
                ShowRecordingNameInputPrompt (true);

                ShowBackButton (false);
                ShowPlayButton (false);
                ShowPauseButton (false);
                ShowRecButton (false);
                ShowStopButton (false);
                ShowRecFlash (false);
                ShowFadeBG (true);
                ShowPlayingOverlay (false);

                // hide the popups
                leftPopUpVisible = rightPopUpVisible = false;
                break;

            case RecordingState.Playback:
                ShowMainScreen ();
                ShowRecordingNameInputPrompt (false);

                ShowBackButton (false);
                ShowPlayButton (false);
                ShowPauseButton (false);
                ShowStopButton (false);
                ShowRecButton (false);
                ShowRecFlash (false);
                ShowFadeBG (true);
                ShowPlayingOverlay (true);
                break;

            case RecordingState.PlaybackPaused:
                ShowMainScreen ();
                ShowRecordingNameInputPrompt (false);

                ShowBackButton (false);
                ShowPlayButton (false);
                ShowPauseButton (true);
                ShowStopButton (true);
                ShowRecButton (false);
                ShowRecFlash (false);
                ShowFadeBG (false);
                ShowPlayingOverlay (false);
                break;

            case RecordingState.Selecting:
                ShowRecordingList ();
                ShowConfirmDeleteMacroBox (false);
                ShowRecordingNameInputPrompt (false);

                ShowBackButton (true);
                ShowPlayButton (false);
                ShowPauseButton (false);
                ShowStopButton (false);
                ShowRecButton (false);
                ShowRecFlash (false);
                ShowFadeBG (false);
                ShowPlayingOverlay (false);

                // hide the popups
                leftPopUpVisible = rightPopUpVisible = false;
                break;

            case RecordingState.Deleting:
                ShowRecordingList ();
                ShowConfirmDeleteMacroBox (true);
                ShowRecordingNameInputPrompt (false);

                ShowBackButton (false);
                ShowPlayButton (false);
                ShowPauseButton (false);
                ShowStopButton (false);
                ShowRecButton (false);
                ShowRecFlash (false);
                ShowFadeBG (false);
                ShowPlayingOverlay (false);

                // hide the popups
                leftPopUpVisible = rightPopUpVisible = false;
                break;
            }

            // toggle the popup UI if we have it.
            if (popUpLeftPanelGO != null) {
                NGUITools.SetActive (popUpLeftPanelGO, leftPopUpVisible);
                if (RoboManager.DEBUG_OUTPUT) {
                    Debug.Log ("Setting left popup visible: " + leftPopUpVisible);
                }
            }

            if (popUpRightPanelGO != null) {
                NGUITools.SetActive (popUpRightPanelGO, rightPopUpVisible);
                if (RoboManager.DEBUG_OUTPUT) {
                    Debug.Log ("Setting right popup visible: " + rightPopUpVisible);
                }
            }
        }
    }
}
