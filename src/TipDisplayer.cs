/*
 * On start, draws one random tip, but only when SceneHopper's last queued change used a delay.
 */
using UnityEngine;


[System.Serializable]
public class TipDisplayer : MonoBehaviour {
  public string[] tips;
  public TextDisplay display;
  public virtual void Start () {
    if (tips.Length > 0 && SceneHopper.DefaultCenter().showTip()) {
      int tipIndex = Random.Range(0, tips.Length);
      display.DrawText(tips[tipIndex]);
    }
	}
}
