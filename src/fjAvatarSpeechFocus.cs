/*
 * Shows messages in a fixed ring of speech bubbles. Each message shows for five seconds, and each
 * new one reuses the oldest slot.
 */
using UnityEngine;

[System.Serializable] public class fjAvatarSpeechFocus : MonoBehaviour {

	public fjSpeechBubble[] speechBubbles;
	public int maxSpeechBubbles = 3;
	protected int nextBubble;
	public Camera targetCamera;

	public virtual void Start () {
		speechBubbles = new fjSpeechBubble[maxSpeechBubbles];
	} // Start

	public virtual void dropSpeech (string message) {
		StartCoroutine(speechBubbles[nextBubble].UpdateMessage(message,string.Empty,string.Empty,5));
		// With three bubbles the index runs 0, 1, 2, then wraps back to 0.
		nextBubble++;
		if (nextBubble >= maxSpeechBubbles) nextBubble = 0;
	} // dropSpeech

	public virtual void Main () {
	} // Main program
} // fjAvatarSpeechFocus class
