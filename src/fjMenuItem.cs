/*
 * Serializable menu entry data; source chooses what fjSimpleMenuButton does and shows for the
 * entry.
 */
using UnityEngine;
using System;

[Serializable]
public class fjMenuItem  {
	public  String title = "title:";
	public  String source = "resolution";
	public  String description = "change the resolution";
	public  int useTemplate;
}
