/*
 * Fills a local ranking panel each time it is enabled: score labels take the comma-separated
 * values of the "ListScore" preference in order, or show 0 when that key is absent, and every name
 * label is cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class RankingLocal : MonoBehaviour
{
	public List<Text> lstscore = new List<Text> ();
	public List<Text> lstName = new List<Text> ();
	// Use this for initialization
	void Start ()
	{
		
	}

	void OnEnable ()
	{
		string sscore = string.Empty;
		if (!PlayerPrefs.HasKey ("ListScore")) {
			for (int i = 0; i < lstscore.Count; i++) {
				lstscore [i].text = "0";
			}
		} else {
			sscore = PlayerPrefs.GetString ("ListScore");
			string[] tokens = sscore.Split (',');
			for (int i = 0; i < tokens.Length; i++) {
				lstscore [i].text = tokens [i];
			}
		}
		foreach (var item in lstName) {
			item.text = string.Empty;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
