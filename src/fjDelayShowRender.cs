/*
 * Hides a renderer at start, then shows it: with useInitial it appears once after initialDelay and
 * stays, otherwise it toggles every nointeractionDelay seconds.
 */
using UnityEngine;

[System.Serializable]
public class fjDelayShowRender : MonoBehaviour {

		public Renderer rend;
		public float initialDelay = 20;
		public bool useInitial;
		public float nointeractionDelay = 20;
		public float checkTime;
		public virtual void Start () {
			rend.enabled = false;
			checkTime = Time.time;
		}

		public virtual void Update () {
			if(!rend.enabled){
				if(useInitial && (Time.time - checkTime) > initialDelay){
					rend.enabled = true;
				}
				if(!useInitial && (Time.time - checkTime) > nointeractionDelay){
					rend.enabled = true;
					checkTime = Time.time;
				}
				return;
			}
			// Reached only while visible, so in initial mode the renderer stays on.
			if(!useInitial && (Time.time - checkTime) > nointeractionDelay){
				rend.enabled = false;
				checkTime = Time.time;
				}
		}
}
