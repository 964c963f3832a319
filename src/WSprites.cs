/*
 * Serializable per-case sprite pools, one array per rarity tier, indexed by ws[currentCase].
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WSprites
{
	public Sprite[] blueW;
	public Sprite[] purpleW;
	public Sprite[] pinkW;
	public Sprite[] redW;
	public Sprite[] knifeW;
}
