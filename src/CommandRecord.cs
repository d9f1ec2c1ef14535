/*
 * Serializable record pairing an action string and an snd string with a time stamp; the
 * parameterless constructor gives empty strings and zero time.
 */
using UnityEngine;

[System.Serializable]
public class CommandRecord {
    public string action;
    public string snd;
    public float timeStamp;
    public CommandRecord () {
        this.action = string.Empty;
        this.snd = string.Empty;
        this.timeStamp = 0;
    }
    public CommandRecord (string a, string s, float t) {
        this.action = a;
        this.snd = s;
        this.timeStamp = t;
    }

    /// <summary>
    /// A record with time 1.5 prints as "1.5: " followed by action, a space and snd.
    /// </summary>
    public override string ToString () {
        return timeStamp + ": " + action + " " + snd;
    }
}
