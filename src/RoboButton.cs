/*
 * Drives a localized UI button across pages, where each page's settings supply label text, bubble
 * text and a command. RefreshLabelForPage picks the settings for a page, falling back to page 0,
 * and stores them in currentSettings. OnPress then uses those settings to update the parent
 * interface's mode label and, on press down, hands the command to the manager's command runner.
 * Text lookups go through LanguageManager using the static LANG code, and the raw text is kept
 * when no translation comes back. ButtonEvent turns one of a command's three strings into a queue
 * of space-separated sub-commands consumed front to back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoboButton : MonoBehaviour {
	
	/// <summary>
	/// Language code shared by every button; changing it affects lookups on the next refresh or
	/// press, not labels already shown.
	/// </summary>
	public static string LANG = "en";
	
	public Vector3 correctPosition;
	
	public string buttonName;
	public int page;
	public UILabel labelForButton;
	public PageSettings[] pageSettings;
	private PageSettings currentSettings = null;
	
	public RoboInterface parentInterface;
	public RoboInterface.ToggleGroup toggleGroup;
	
	public UISprite buttonSpite;
	
	public float colliderDepth;
	
	public UIFont defaultFont;
	
	private PageSettings PageSettingsForPage (int page) {
		foreach (PageSettings setting in pageSettings) {
			if (setting.page == page) {
				return setting;
			}
		}
		return null;
	}
	
	public void RefreshLabelForPage (int newPage) {
		PageSettings settings = PageSettingsForPage(newPage);
		
		if (settings == null) {
			settings = PageSettingsForPage(0);
		}
		
		// If neither the requested page nor page 0 has an entry, the previous settings are kept,
		// so the label is rewritten from the last known page.
		if (settings != null) {
			currentSettings = settings;
		}
		
		if (currentSettings != null) {
			string normalText = currentSettings.LabelForLanguage(LANG);
			string outputText = null;
			if (normalText != null && normalText.Length > 0) {
				outputText = LanguageManager.Instance.GetTextValue(normalText);
			}
			if (outputText == null) {
				labelForButton.text = normalText;
			} else {
				// A translated label first looks for a font prefab named after the key plus
				// "_font", then the shared font_robobutton prefab, then defaultFont; if none of
				// these exist, the current font stays.
				string prefabName = normalText+"_font";
				GameObject fontObj = LanguageManager.Instance.GetPrefab(prefabName);
				if (fontObj != null) {
					labelForButton.font = fontObj.GetComponent<UIFont>();
				} else {
					prefabName = "font_robobutton";
					fontObj = LanguageManager.Instance.GetPrefab(prefabName);
					if (fontObj != null) {
						labelForButton.font = fontObj.GetComponent<UIFont>();
					} else if (defaultFont != null) {
						labelForButton.font = defaultFont;
					}
				}
				labelForButton.text = outputText;
			}
			
		}
	}
	
	/// <summary>
	/// Unlike RefreshLabelForPage, there is no page-0 fallback here, so an unknown page gives an
	/// empty string.
	/// </summary>
	public string BubbleTextForPage (int page) {
		PageSettings settings = PageSettingsForPage(page);
		if (settings == null) {
			return string.Empty;
		}
		
		string normalText = settings.BubbleTextForLangugage(LANG);
		string outputText = LanguageManager.Instance.GetTextValue(normalText);
		if (outputText == null) {
			return normalText;
		} else {
			return outputText;
		}
	}
	
	private bool buttonPressed = false;
	
	public bool ButtonIsDown {
		get { return gameObject.active && buttonPressed; }
	}
	
	/// <summary>
	/// buttonPressed is stored before the settings check, so ButtonIsDown follows the touch even
	/// when the press does nothing else.
	/// </summary>
	private void OnPress (bool isDown) {
		buttonPressed = isDown;
		if (currentSettings == null) {
			if (RoboManager.DEBUG_OUTPUT) {
				Debug.Log("No settings");
			}
			return;
		}
		RoboButtonCommandRunner commandRunner = parentInterface.manager.CommandRunner;
		// While the runner is busy the press is ignored; otherwise the mode label updates on both
		// down and release, but a command starts only on down.
		if (!commandRunner.RunningButtonProcess) {
			if (RoboManager.DEBUG_OUTPUT) {
				Debug.Log("Not running button process");
			}
			string normalText = currentSettings.BubbleTextForLangugage(LANG);
			string modeText = LanguageManager.Instance.GetTextValue(normalText);
			if (modeText == null) {
				parentInterface.SetModeLabel(normalText);
			} else {
				parentInterface.SetModeLabel(modeText);
			}
			
			if (isDown) {
				if (RoboManager.DEBUG_OUTPUT) {
					Debug.Log("Button down, starting command process");
				}
				commandRunner.RunCommand(this, currentSettings.command);
			}
		}
	}
	
	[System.Serializable]
	public class LabelLang {
		public string label;
		public string lang;
		
		public LabelLang (string label, string lang) {
			this.label = label;
			this.lang = lang;
		}
	}
	
	[System.Serializable]
	public class ButtonCommand {
		public bool HasPressCommand { get { return onPressCommand.Trim().Length > 0; } }
		public bool HasDownCommand { get { return onDownCommand.Trim().Length > 0; } }
		public bool HasReleaseCommand { get { return onReleaseCommand.Trim().Length > 0; } }
		
		public string commandDescription;
		
		public string buttonName;
		public int page;
		
		public string onPressCommand;
		public string onDownCommand;
		public string onReleaseCommand;
		
		public int commandIRGap;
		
	}
	
	[System.Serializable]
	public class PageSettings {
		public int page;
		
		public LabelLang[] labelLang;
		
		public LabelLang[] bubbleLang;
		
		public string buttonType;
		
		public ButtonCommand command;
		
		public string LabelForLanguage (string lang) {
			if (labelLang != null) {
				foreach (LabelLang llang in labelLang) {
					if (llang.lang == lang) {
						return llang.label;
					}
				}
			}
			return string.Empty;
		}
		
		public string BubbleTextForLangugage (string lang) {
			if (bubbleLang != null) {
				foreach (LabelLang llang in bubbleLang) {
					if (llang.lang == lang) {
						return llang.label;
					}
				}
			}
			return string.Empty;
		}
		
	}
	
	public class ButtonEvent {
		public enum EventType {OnPress, OnDown, OnRelease};
		public EventType type;
		public ButtonCommand command;
		public string commandString;
		public Queue<string> subCommands;
		public ButtonEvent(EventType type, ButtonCommand command) {
			this.type = type;
			this.command = command;
			commandString = string.Empty;
			switch (type) {
				case EventType.OnPress:
				commandString = command.onPressCommand;
				break;
				case EventType.OnDown:
				commandString = command.onDownCommand;
				break;
				case EventType.OnRelease:
				commandString = command.onReleaseCommand;
				break;
			}
			subCommands = new Queue<string>();
			// Splits on single spaces, so "a b" queues two sub-commands, while an empty string
			// queues one empty entry.
			string[] parts = commandString.Split(' ');
			for (int i=0;i<parts.Length;i++) {
				subCommands.Enqueue(parts[i]);
			}
		}
		public bool HasCommands() {
			return subCommands.Count > 0;
		}
		public string ActiveCommand () {
			if (!HasCommands()) {
				return string.Empty;
			}
			return subCommands.Peek();
		}
		/// <summary>
		/// Removes the front sub-command so ActiveCommand moves on to the next one; returns false
		/// when nothing was left to remove.
		/// </summary>
		public bool PopCommand() {
			if (subCommands.Count > 0) {
				subCommands.Dequeue();
				return true;
			}
			return false;
		}
		public override string ToString()
		{
			return command.commandDescription+", "+type.ToString()+" -> "+ActiveCommand();
		}
	}
}
