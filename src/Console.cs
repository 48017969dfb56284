/*
 * Acts as an on-screen log. Initialize publishes this instance, and WriteLine appends each line to
 * the attached text list.
 */
using UnityEngine;

public class Console : MonoBehaviour, IInitialiazable {
    public UILabel textLabel;

    public UITextList textList;

    private UILabel TextLabel {
        get { return textLabel; }
    }

    public static Console Instance { get; private set; }

    void IInitialiazable.Initialize() {
        Instance = this;
    }

    public void WriteLine(string text) {
        textList.Add(text);
    }
}
